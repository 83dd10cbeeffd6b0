/*
 * Holds an int in encoded form, keyed to the manager's shared sequence plus a per-value seq, and
 * recomputes a check value on every read. Value returns 0 when the check fails or the value is
 * inactive. SecureIntMgr.UpdateSecureValues re-encodes each live instance through Update whenever
 * the shared key changes.
 */
using UnityEngine;

public class SecureInt
{
	public bool active;
	private int encoded;
	private int seq;
	private int checkVal;

	public SecureInt(SecureIntMgr owner)
	{ 
		this.Value = 0;
	}

	public void Update(int oldMgrSeq, int newMgrSeq, int newSeq)
	{
		// Decodes with the old manager key before seq is replaced, because both feed the key.
		var decodedVal = decodeVal(encoded, oldMgrSeq);
		this.seq = newSeq;
		this.encoded = encodeVal(decodedVal, newMgrSeq);
		this.checkVal = calcCheckVal(decodedVal);
	}

	int encodeVal(int v, int mgrSeq)
	{
		return -v ^ (mgrSeq + seq);
	}
	
	int decodeVal(int v, int mgrSeq)
	{
		return -(v ^ (mgrSeq + seq));
	}

	int calcCheckVal(int decodedVal)
	{
		return 111 - decodedVal * seq ^ decodedVal ^ seq;
	}

	public int Value {
		get {
			int xor = SecureIntMgr.Instance.SecureValuesSeq;
			var decodedVal = decodeVal(encoded, xor);
			var localCheckVal = calcCheckVal(decodedVal);
			if (checkVal == localCheckVal && active) {
				return decodedVal;
			}
			return 0;
		}
		set {
			var decodedVal = value;
			var mgrSeq = SecureIntMgr.Instance.SecureValuesSeq;
			// Each write advances seq, so the same value encodes differently after every set.
			seq = seq * 13 - 11;
			encoded = encodeVal(decodedVal, mgrSeq);
			checkVal = calcCheckVal(decodedVal);
		}
	}

	public override string ToString()
	{
		return Value.ToString();
	}
}
