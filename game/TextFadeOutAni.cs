/*
 * Shows a text that moves from one position to another while fading to half alpha, then hides it.
 * Init must run first, because it creates the animation that Play restarts with a new length;
 * Update steps that animation once it exists. SetTextColor and SetAnimationPos supply the colours
 * and positions used when each play begins.
 */
using UnityEngine;

public class TextFadeOutAni : MonoBehaviour {
	public SpriteText m_text;
	Vector3 m_vInitPos;
	Vector3 m_vTargetPos;
	
	TimeAnimation m_aniFadeOut;
	bool m_bUpdateAlpha = false;
	Color	m_cOutline = Color.black;
	Color	m_cInner = Color.white;
	
		// Animation Delegate
	void DelegateAniFadeOut(float v, TimeAnimation.Ani ani)	//	fadeOut ani
	{
		// The start handling runs before the alpha block, so the first frame fades from the
		// freshly set colours.
		if( ani == TimeAnimation.Ani.BeginShow ) {
			if( D.L ) Debug.Log("DelegateAniFadeOut");
			
			m_bUpdateAlpha = true;
			Show(); 
			m_text.SetColor( m_cInner );
			m_text.SetColorOut( m_cOutline );
			
			// The start position goes to this object's transform, while the movement below moves
			// the text's own transform.
			transform.localPosition = m_vInitPos;
		}
		else if( ani == TimeAnimation.Ani.EndShow ) {
			// Clearing the flag before the block below stops updates to the hidden text.
			m_bUpdateAlpha = false;
			Hide();
		}
		
		if( m_bUpdateAlpha == true ) {
			Color tempColor = m_cInner;
			// Inner and outline alpha both go linearly from 1 to 0.5 over the animation length.
			tempColor.a = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, v, m_aniFadeOut.Max, 1.0f, 0.5f);
			m_text.SetColor( tempColor );
			
			tempColor = m_text.ColorOut;
			tempColor.a = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, v, m_aniFadeOut.Max, 1.0f, 0.5f);
			m_text.SetColorOut( tempColor );
			
			Vector3 pos = m_vInitPos;
			pos.x = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, v, 1.0f, m_vInitPos.x, m_vTargetPos.x);
			pos.y = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, v, 1.0f, m_vInitPos.y, m_vTargetPos.y);
			pos.z = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, v, 1.0f, m_vInitPos.z, m_vTargetPos.z);
			
			m_text.transform.localPosition = pos;
		}
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(m_aniFadeOut !=null) {
			m_aniFadeOut.Update();
		}
	}

	public void Init()
	{
		gameObject.SetActive(false);
		// Starts inactive and on the hidden layer.
		UnityUtil.SetLayerRecursively(gameObject, UnityLayer.Hide);
		
		m_aniFadeOut = new TimeAnimation(0.5f, DelegateAniFadeOut);
		m_aniFadeOut.HideJust();
	}
	
	public void SetText(string strText)
	{
		m_text.TextSPO = strText;
	}
	
	public void SetTextColor(Color cInner, Color cOutline)
	{
		m_cInner = cInner;			m_cOutline = cOutline;
		m_text.SetColor(m_cInner);		m_text.SetColorOut(m_cOutline);	
	}
	
	public void SetAnimationPos(Vector3 vInitPos, Vector3 vTargetPos)
	{
		m_vInitPos = vInitPos;	m_vTargetPos = vTargetPos;
	}
	
	public void Play(float fTime)
	{
		// The length is set before the restart, so the new play uses it.
		m_aniFadeOut.Max = fTime;
		m_aniFadeOut.HideJust();
		m_aniFadeOut.Show(true);
	}
	
	void Show()
	{
		gameObject.SetActive(true);
		UnityUtil.SetLayerRecursively(gameObject, UnityLayer.Show_NoInput);
       	transform.localScale = Vector3.one;
	}
	
	void Hide()
	{
		gameObject.SetActive(false);
		UnityUtil.SetLayerRecursively(gameObject, UnityLayer.Hide);
       	// Hiding also sets the scale to zero; Show restores unit scale.
       	transform.localScale = Vector3.zero;
	}
}
