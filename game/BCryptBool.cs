/// <summary>
/// Keeps a bool inside a BCryptValue behind val, Get and Set; each constructor creates the value
/// and stores false, or init when given, and Test forwards to BCryptValue.Test.
/// </summary>
public class BCryptBool {
	BCryptValue m_Crypt;

	public BCryptBool(){
		_SetCrypt ();
	}
	public BCryptBool(bool crypt){
		_SetCrypt ();
	}
	public BCryptBool(bool crypt, bool init ){
		_SetCrypt ();
		val = init;
	}

	public void SetCrypt (){
	}

	private void _SetCrypt(){
		bool old = false;
		if (m_Crypt != null) {
			old = this.val;
		}

		m_Crypt = new BCryptValue();
		this.val = old;
	}
		
	public void Test(){
		m_Crypt.Test ();
	}

	public bool val{ 
		get{ return m_Crypt.GetBool();} 
		set{ m_Crypt.Set (value); } 
	}
	public bool Get() { return val; }
	public void Set(bool v) { val = v; }
}
