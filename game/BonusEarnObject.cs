/*
 * Runs a bonus button through timed steps: Show places it transparent at m_posStart and picks a
 * mid point, Update advances m_state through the m_times durations and calls UpdateState with each
 * step's progress r, and touching the button jumps to the move toward m_posEnd. When the step
 * index passes the end of m_times the object is destroyed.
 */
using UnityEngine;

public class BonusEarnObject : MonoBehaviour
{
	public UIButton m_button;
	public Vector3 m_posStart;
	public Vector3 m_posMid;
	public Vector3 m_posEnd;

	enum State
	{
		Idle,
		Wait,	//회색 버튼이 기다리고 있는 상태 ( 코인을 챙기기전 ) 바로 뜬다.
		GotoMid,
		WaitMid,
		GotoEnd,
		Hide,
		Dead,
	}
	
	int m_state;
	/// <summary>
	/// Seconds per State index from Idle to Hide; Dead has no entry, so reaching index 6 destroys
	/// the object. Show overwrites the Wait entry.
	/// </summary>
	float[] m_times = { 1.0f, 0.2f, 0.2f, 3.0f, 0.2f, 0.4f };
	float m_time;
	
	void InputDelegate(ref POINTER_INFO ptr)
	{
		if( D.L ){ Debug.Log("OnTouch"); }
		m_button.controlIsEnabled = false;
		m_time = 0;
		// The move to the end starts from m_posMid with m_time reset, wherever the button is at
		// the moment of the touch.
		m_state = (int)State.GotoEnd;
	}
	
	void Start ()
	{
		m_button.AddInputDelegate( InputDelegate );
		m_time = 0;
		m_state = (int)State.Idle;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( m_times.Length <= m_state )
			return;
		
		m_time += Time.deltaTime;
		float r = m_time/m_times[m_state];
		if( r > 1f )
			r = 1f;
		UpdateState(r);
		
		// UpdateState has already drawn this frame with r clamped to 1, so each step ends at its
		// final pose before the index advances.
		if( m_times[m_state] < m_time ) {
			m_state ++;
			m_time = 0;
			if( m_times.Length <= m_state ) {
				// 종료.
				Destroy(gameObject);
			}
		}
	}
	
	void UpdateState(float r)
	{
		if( m_state == (int)State.Idle ) {
		}
		else if( m_state == (int)State.Wait ) {
		}
		else if( m_state == (int)State.GotoMid ) {
			Color c = m_button.color;
			c.a = r;
			m_button.SetColor( c );
			Vector3 p = m_posMid - m_posStart;
			transform.localPosition = m_posStart + p *r * r;
		}
		else if( m_state == (int)State.WaitMid ) {
		}
		else if( m_state == (int)State.GotoEnd ) {
			Vector3 p = m_posEnd - m_posMid;
			transform.localPosition = m_posMid + p *r * r*r;
		}
		else if( m_state == (int)State.Hide ) {
			Color c = m_button.color;
			c.a = 1f-r*r;
			m_button.SetColor( c );
			m_button.spriteText.SetColor( c );
			Vector3 p = Vector2.zero;
			p.y = 10.0f*r;
			m_button.spriteText.transform.localPosition = p;
		}
		else if( m_state == (int)State.Dead ) {
		}
	}
	
	public void Show(int cur, int max)
	{
		float r = cur/(float)max;
		// Example: cur 3, max 4 gives a 0.75 s Wait; the same r swings the mid point from the
		// right of start (r 0) through straight up (0.5) to the left (1), at a fifth of the
		// start-to-end distance.
		m_times[1] = r * 1.0f;		// 회색에서 튀어오르기까지 시간~
		m_time = 0;
		m_state = (int)State.Idle;
		
		Color c = new Color(1f, 1f, 1f, 0f);
		m_button.SetColor( c );
		m_button.spriteText.SetColor( c );

		float distance = Vector3.Distance( m_posEnd , m_posStart ) * 0.2f;
		Vector3 d = new Vector3( 0f , 1f ,0f );
		d = Quaternion.Euler( 0f , 0f , ( 180f * r ) - 90f ) * d ;
		m_posMid = m_posStart + d*distance;
		
		transform.localPosition = m_posStart;
	}
}
