/*
 * A popup tooltip that fades and scales in on the frame after Start, then fades and shrinks out
 * and destroys its own object. Show sizes the background to the text, capping the text at 90% of
 * the first UI camera's view width. It then offsets the tooltip from its current position by the
 * anchor and pulls it back inside the camera horizontally. Without toggle, Update hides it once no
 * touch remains; with toggle, only OnHide or Hide close it. HideAfter waits for m_show, so a hide
 * asked for during the fade-in runs after that fade-in ends.
 */
using System.Collections;

using UnityEngine;

/// <summary>
/// Popup 창
/// </summary>
public class ToolTip : MonoBehaviour
{
	public UIButton		m_btn;
	public SpriteRoot	m_img;
	public SpriteText	m_txt;


	bool	m_show;
	bool	m_hide;
	/// <summary>
	/// When true, lifting the finger does not hide the tooltip; only OnHide or Hide do.
	/// </summary>
	bool	m_hideToggle;	// 마우스를 떼도 없어지지 않는 hide
	
	// Use this for initialization
	void Start ()
	{
		UnityUtil.SetRenderCamera(this);
		StartCoroutine(this.ShowAfter());
	}
	
	void Update ()
	{
		if(m_hide)
			return;
		if(m_hideToggle)
			return;
		
		// m_hide is set before the coroutine starts, so Update starts at most one hide.
		bool bTouch = Input.touchCount > 0;
		if(!bTouch) {
			m_hide = true;
			StartCoroutine(this.HideAfter());
		}
	}
	
	//-------------------------------------------------
	void OnHide() {
		if(!m_hideToggle)
			return;
		
		Hide();
	}
	
	//-------------------------------------------------
	public void	Hide() {
		m_hide = true;
		StartCoroutine(this.HideAfter());
	}
	
	void CheckWidth(Camera cam) {
		float camPos = cam.transform.position.x;
		float pos = this.transform.position.x;
		
		// 화면을 넘어가는 부분 보정
		float half_w = cam.orthographicSize * cam.aspect;
		float f_width = m_img.width / 2.0f;
		
		// Example: camera x 0, size 5, aspect 2 gives half_w 10. A 6-wide image at -9 pokes past
		// -10, so it moves to -10 + 3 + 1 = -6, leaving a 10% margin.
		if(camPos - half_w > pos - f_width) {
			Vector3 vTemp = this.transform.position;
			vTemp.x = camPos - half_w + f_width + half_w * 0.1f;
			this.transform.position = vTemp;
		}
		else if(camPos + half_w < pos + f_width) {
			Vector3 vTemp = this.transform.position;
			vTemp.x = camPos + half_w - f_width - half_w * 0.1f;
			this.transform.position = vTemp;
		}
	}
	
	
	public void Show(TextAnchor eAnchor) {
		Camera ortho = UIManager.instance.uiCameras[0].camera;
		
		float far_height = ortho.orthographicSize * 2.0f;
		float far_width = (far_height * ortho.aspect);
		
		m_txt.SetMaxWidth(far_width * 0.9f);
		
		Vector3 vImgSize = m_txt.Size;
		vImgSize.x += 5.0f;
		vImgSize.y += 5.0f;
		
		m_img.SetSize(vImgSize.x, vImgSize.y);
		
		Vector3 vPos = this.transform.localPosition;
		
		float off_x = far_width * 0.03f;
		float off_y = far_height * 0.03f;
		
		// Half the box plus 3% of the view, so the box sits clear of the anchor point. LowerRight,
		// for instance, places it left of and above its starting position.
		float half_w = vImgSize.x * 0.5f + off_x;
		float half_h = vImgSize.y * 0.5f + off_y;
		
		switch(eAnchor) {
		case TextAnchor.LowerRight:
			vPos.x -= half_w;
			vPos.y += half_h;
			break;
		case TextAnchor.LowerLeft:
			vPos.x += half_w;
			vPos.y += half_h;
			break;
		case TextAnchor.UpperRight:
			vPos.x -= half_w;
			vPos.y -= half_h;
			break;
		case TextAnchor.UpperLeft:
			vPos.x += half_w;
			vPos.y -= half_h;
			break;
		case TextAnchor.MiddleLeft:
			vPos.x += half_w;
			break;
		case TextAnchor.MiddleRight:
			vPos.x -= half_w;
			break;
		case TextAnchor.UpperCenter:
			vPos.y -= half_h;
			break;
		case TextAnchor.LowerCenter:
			vPos.y += half_h;
			break;
		case TextAnchor.MiddleCenter:
			break;
		}
		
		this.transform.localPosition = vPos;
		
		CheckWidth(ortho);
	}
	
	public void Show(TextAnchor eAnchor, bool bToggle) {
		m_hideToggle = bToggle;
		Show(eAnchor);
	}
	
	/// <summary>
	/// Unlike Show(TextAnchor), this neither resizes the background nor applies an offset; it only
	/// clamps horizontally.
	/// </summary>
	public void Show(Vector3 vPos, bool bToggle) {
		m_hideToggle = bToggle;
		this.transform.localPosition = vPos;
		
		Camera ortho = UIManager.instance.uiCameras[0].camera;
		CheckWidth(ortho);
	}
	
	IEnumerator ShowAfter() {
		// Waits one frame after Start before the fade-in begins.
		yield return null;
		
		float min_s = 0.8f;
		float max_s = 1.0f;
		Vector3 s = Vector3.zero;
		Color c = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		m_img.gameObject.layer = UnityLayer.Show_NoInput;
		m_txt.gameObject.layer = UnityLayer.Show_NoInput;
		
		m_btn.scriptWithMethodToInvoke = this;
		
		
		TimeHolder timer = new TimeHolder(0.15f);
		do {
			timer.Update();
			// Alpha reaches 1 once Ratio is 0.5, so the fade-in finishes in half the 0.15 s.
			c.a = timer.Ratio * 2.0f;
			m_img.Color = c;
			m_txt.Color = c;
			
			// Eases the image scale between 0.8 and 1.0 while it fades in.
			s.x = s.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.CubicOut, timer.Ratio, 1.0f, 
							min_s, max_s);
			m_img.transform.localScale = s;
			
			yield return null;
		}while(timer.IsLive);
		
		Vector3 vPos = this.transform.localPosition;
		m_btn.transform.localPosition = vPos;
		UnityUtil.SetFullSizeMore(m_btn, 2.0f);
		// Set last, so a waiting HideAfter starts only after the button has been placed and the
		// fade-in has finished.
		m_show = true;
	}
	
	IEnumerator HideAfter() {
		while(!m_show) {
			yield return null;
		}
		
		float min_s = 0.5f;
		float max_s = 1.0f;
		Vector3 s = Vector3.zero;
		Color c = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		m_img.gameObject.layer = UnityLayer.Show_NoInput;
		m_txt.gameObject.layer = UnityLayer.Show_NoInput;
		
		TimeHolder timer = new TimeHolder(0.15f);
		do {
			timer.Update();
			// Alpha falls as Ratio rises while the scale eases between 1.0 and 0.5.
			c.a = (1.0f - timer.Ratio);
			m_img.Color = c;
			m_txt.Color = c;
			
			s.x = s.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.CubicIn, 
							timer.Ratio, 1.0f, max_s, min_s);
			m_img.transform.localScale = s;
			
			yield return null;
		}while(timer.IsLive);
		
		// Removes the whole tooltip object, button included, once the fade-out ends.
		Destroy(this.gameObject);
	}
}
