/*
 * Reads and writes text files encrypted with Triple DES, using a key and IV that are both built
 * from one identifier string. Read and Write wrap a given stream in a CryptoStream, so text can be
 * read back only with the same identifier it was written with.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

class EncryptionHelper
{
    const int KeyLength = 24;
    const int IVLength = 8;
    TripleDES algorithm;
    TripleDESCryptoServiceProvider serviceProvider;

    public EncryptionHelper(string uniqueID)
    {
        algorithm = TripleDES.Create();
        algorithm.Key = MakeKey(uniqueID);
        algorithm.IV = MakeIV(uniqueID);
        serviceProvider = new TripleDESCryptoServiceProvider();
    }

    /// <summary>
    /// Pads with '0' characters and cuts to 24. For example, "abc" becomes "abc" followed by 21
    /// zeros, and a longer input keeps only its first 24 characters; these ASCII bytes form the
    /// 192-bit key.
    /// </summary>
    byte[] MakeKey(string input)
    {
        string key = input.PadRight(KeyLength, '0').Substring(0, KeyLength);
        return Encoding.ASCII.GetBytes(key);
    }

    /// <summary>
    /// Uses the same padding rule at 8 characters, giving a 64-bit IV that matches the Triple DES
    /// block size, so only the identifier's first 8 characters affect it.
    /// </summary>
    byte[] MakeIV(string input)
    {
        string iv = input.PadRight(IVLength, '0').Substring(0, IVLength);
        return Encoding.ASCII.GetBytes(iv);
    }

    public string ReadFile(string filePath)
    {
        using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
        {
            return Read(fileStream);
        }
    }

    public string Read(Stream fileStream)
    {
        // Disposing the reader also disposes the CryptoStream, which closes the stream passed in.
        using (CryptoStream cryptoStream = new CryptoStream(fileStream, serviceProvider.CreateDecryptor(algorithm.Key, algorithm.IV), CryptoStreamMode.Read))
        {
            using (StreamReader streamReader = new StreamReader(cryptoStream))
            {
                return streamReader.ReadToEnd();
            }
        }
    }

    public void WriteFile(string filePath, string data)
    {
        using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
        {
            Write(fileStream, data);
        }
    }

    public void Write(Stream fileStream, string data)
    {
        using (CryptoStream cryptoStream = new CryptoStream(fileStream, serviceProvider.CreateEncryptor(algorithm.Key, algorithm.IV), CryptoStreamMode.Write))
        {
            using (StreamWriter streamWriter = new StreamWriter(cryptoStream))
            {
                streamWriter.Write(data);
                streamWriter.Flush();
                // Writes the final padded block before the writer and the CryptoStream are
                // disposed.
                cryptoStream.FlushFinalBlock();
            }
        }
    }
}
