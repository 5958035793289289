/// <summary>
/// Keeps an int inside a BCryptValue behind val, Get and Set; each constructor creates the value
/// and stores 0, then init when given, and Test forwards to BCryptValue.Test.
/// </summary>
public class BCryptInt {
	BCryptValue m_Crypt;

	public BCryptInt(){
		_SetCrypt ();
	}
	public BCryptInt(bool crypt){
		_SetCrypt ();
	}
	public BCryptInt(bool crypt, int init ){
		_SetCrypt ();
		m_Crypt.Set (init);
	}

	public void SetCrypt (){
	}

	private void _SetCrypt(){
		int old = 0;
		if (m_Crypt != null) {
			old = this.val;
		}

		m_Crypt = new BCryptValue();
		this.val = old;
	}

	public void Test(){
		m_Crypt.Test ();
	}

	public int val{ 
		get{ return m_Crypt.GetInt();} 
		set{ m_Crypt.Set (value); } 
	}
	public int Get() { return val; }
	public void Set(int v) { val = v; }
}
