/// <summary>
/// Keeps a long inside a BCryptValue behind val; both constructors create the value and store 0,
/// and Test forwards to BCryptValue.Test.
/// </summary>
public class BCryptInt64 {
	BCryptValue m_Crypt;

	public BCryptInt64(){
		_SetCrypt ();
	}
	public BCryptInt64(bool crypt){
		_SetCrypt ();
	}

	public void SetCrypt (){
	}

	private void _SetCrypt(){
		long old = 0;
		if (m_Crypt != null) {
			old = this.val;
		}

		m_Crypt = new BCryptValue();
		this.val = old;
	}
		
	public void Test(){
		m_Crypt.Test ();
	}

	public long val{ 
		get{ return m_Crypt.GetInt64();} 
		set{ m_Crypt.Set (value); } 
	}
}
