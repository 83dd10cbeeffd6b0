/*
 * Lazily created singleton that owns the shared key for all SecureInt values and tracks them by
 * weak reference, so values no longer used can be collected. UpdateSecureValues rolls the key
 * forward and re-encodes each live value with a fresh per-value seq.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SecureIntMgr
{
	private static SecureIntMgr instance;
	public static SecureIntMgr Instance
	{
		get
		{
			if (instance == null) {
				instance = new SecureIntMgr ();
			}
			return instance;
		}
	}
	
	private List<WeakReference> secureValues = new List<WeakReference>();
	private int secureValuesSeq = 23423423;

	public int SecureValuesSeq
	{
		get {
			return this.secureValuesSeq;
		}
	}

	public SecureInt CreateSecureInt(int v = 0)
	{
		// Prunes collected entries on each creation so the list does not fill with dead
		// references.
		secureValues.RemoveAll((w) => {
			return !w.IsAlive;
		});

		var i = new SecureInt(this);
		i.active = true;
		secureValues.Add(new WeakReference(i));
		i.Value = v;
		return i;
	}

	public SecureInt[] CreateSecureIntArray(int n)
	{
		var arr = new SecureInt[n];
		for (int i = 0; i < arr.Length; ++i)
			arr[i] = CreateSecureInt(0);
		return arr;
	}
	
	public void UpdateSecureValues()
	{
		var oldXor = this.secureValuesSeq;
		this.secureValuesSeq = this.secureValuesSeq * 1290234031 + 13;
		var newXor = this.secureValuesSeq;

		var newSeq = UnityEngine.Random.Range(0, int.MaxValue);

		// The key has already changed here, so every live value must be re-encoded; one that was
		// skipped would decode with the wrong key and read as 0.
		foreach(WeakReference w in this.secureValues) {
			var sv = w.Target as SecureInt;
			if (sv != null) {
				sv.Update(oldXor, newXor, newSeq);
				newSeq = newSeq * 19 + 7 ^ newSeq;
			}
		}
	}
}
