/*
 * Stores a value's bytes twice: encoded with the shared BCryption2 table in m_enc, and in reversed
 * order in m_raw_rev. Typed Set methods convert to bytes and pass through Set(byte[]), and typed
 * getters run IsGood first, which checks that both copies still agree. On a mismatch
 * AccessViolation runs, reads return the type's default and writes are dropped.
 */
using System;
using System.Text;

public class BCryptValue {
	BCryption2 m_table;
	byte[] m_enc;
	byte[] m_raw_rev;

	public BCryptValue (){
	}

	public void Set(int v){
		byte[] raw = BitConverter.GetBytes (v);

		Set (raw);
	}

	public void Set(long v){
		Set (BitConverter.GetBytes (v));
	}

	public void Set(bool v){
		Set (BitConverter.GetBytes (v));
	}

	public void Set(float v){
		Set (BitConverter.GetBytes (v));
	}

	public void Set (string v){
		if( v == null ) {
			Set (Encoding.UTF8.GetBytes (string.Empty));
		} else {
			Set (Encoding.UTF8.GetBytes (v));
		}
	}

	// ----------------------------------------------------

	public int GetInt(){
		if (false == IsGood ())
			return 0;

		// Reverse in place to the original order for the conversion, then back again, so m_raw_rev
		// stays reversed for the next comparison.
		Reverse (m_raw_rev);
		int v = BitConverter.ToInt32 (m_raw_rev, 0);
		Reverse (m_raw_rev);

		return v;
	}

	public long GetInt64(){
		if( IsGood() == false ) return 0;

		Reverse (m_raw_rev);
		long v = BitConverter.ToInt64 (m_raw_rev, 0);
		Reverse (m_raw_rev);

		return v;
	}

	public bool GetBool(){
		if( IsGood() == false ) return false;

		Reverse (m_raw_rev);
		bool v = BitConverter.ToBoolean (m_raw_rev, 0);
		Reverse (m_raw_rev);

		return v;
	}

	public float GetFloat(){
		if( IsGood() == false ) return 0f;

		Reverse (m_raw_rev);
		float v = BitConverter.ToSingle (m_raw_rev, 0);
		Reverse (m_raw_rev);

		return v;
	}

	public string GetString () {
		if( IsGood() == false ) return string.Empty;

		Reverse (m_raw_rev);
		string v = Encoding.UTF8.GetString(m_raw_rev);
		Reverse (m_raw_rev);

		return v == null ? string.Empty : v; 
	}

	// ----------------------------------------------------
	static void Reverse(byte[] raw){
		// Swaps ends toward the middle; for length 5, pairs (0,4) and (1,3) swap and index 2
		// stays.
		if( raw.Length < 1 ) return;

		byte tmp;

		int k = raw.Length-1;
		int s = raw.Length/2;

		for (int i=0; i<s; ++i) {

			tmp = raw[i];
			raw[i] = raw[k-i];
			raw[k-i] = tmp;
		}
	}

	public static bool IsSameBytesAndReverse(byte[] a, byte[] a_inv){
		if (a.Length != a_inv.Length) return false;

		int k = a.Length - 1;
		for (int i=0; i<a.Length; ++i) {
			if (a[i] != a_inv[k-i] ) {
				return false;
			}
		}

		return true;
	}

	void Set(byte[] raw){
		if( m_enc != null && m_table != null ){
			if( m_table.CompareEncAndReverse(m_enc, m_raw_rev) == false ){
				AccessViolation();
				return;
			}
		}

		// Empty input, as from an empty or null string, leaves m_table null, so IsGood fails and
		// GetString returns empty.
		if (raw.Length <= 0) {
			m_table = null;
			m_enc = raw;
			m_raw_rev = raw;
		} else {
			m_table = BCryption2.Instance;

			// Encode sees the bytes in original order before they are reversed in place into
			// m_raw_rev.
			m_enc = m_table.Encode (raw); 
			m_raw_rev = raw;
			Reverse (m_raw_rev);
		}
	}

	bool IsGood(){
		if (m_enc == null || m_table == null) {
			return false;
		}
		if (false == m_table.CompareEncAndReverse(m_enc, m_raw_rev)) {
			AccessViolation();
			return false;
		}
		return true;
	}

	public void Test(){
		if (m_enc == null) return;
		if (m_table == null) return;

		m_enc [0] = 0;
	}

	void AccessViolation(){
		PhpManager.CheckMemory ();
	}
}
