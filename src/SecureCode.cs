/*
 * Builds a random string from a character set using a cryptographic RNG. Each character draws four
 * bytes and takes that value modulo the set size. A null or empty set throws ArgumentException.
 */
using System;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

public class SecureCode
{
	public static string RandomString(int length, string allowedChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789")
	{
		if (String.IsNullOrEmpty(allowedChars))
			throw new ArgumentException("allowedChars may not be empty.");

		var sb = new StringBuilder(length);
		using (var rng = new RNGCryptoServiceProvider())
		{
			var buffer = new byte[4];
			for (var i = 0; i < length; i++)
			{
				rng.GetBytes(buffer);
				var r = BitConverter.ToUInt32(buffer, 0);
				sb.Append(allowedChars[(int)(r % (uint)allowedChars.Length)]);
			}
		}
		return sb.ToString();
	}
}
