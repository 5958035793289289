/*
 * Plays a short fading, growing copy of a sprite or a text over the original. Start clones the
 * object once and keeps the clone as a hidden child. Show then runs a coroutine that, over 0.3
 * seconds of real time, fades the clone out while stretching it. The m_show flag blocks a second
 * run until the first one ends.
 */
using UnityEngine;
using System.Collections;

//	public Sprite - 파장
//		Layer 를 레이어 13으로 설정 후 이미지 사이즈를 키우면서 alpha를 0으로 만든다.
//		시간이 다된 후 Layer를 14로 설정.
//	public Sprite_Text - 폰트
//		SpriteText(진짜)의 정보들을 그대로 가져와 초기 세팅을 한 복제품(가짜)을 만들어서 보여주는 형태/.
//		가짜의 폰트를 띄워서 사이즈를 키우면서 alpha를 0으로 만든다.
public class UIAfterEffect : MonoBehaviour
{
	const float		Duration			= 0.3f;
	
	Transform		m_tm				=null;
	GameObject		m_go				=null;
    
	public SpriteRoot 	m_spr			=null;
	public SpriteText	m_txt			=null;
	public SpriteText	m_txtSrc		=null;
	
    bool			m_show				= false;
    Color           ColorDefault        = new Color(1,1,1,0);
	
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start()
	{
        // The clone copies this object with all its children. It is parked on the Hide layer until
        // an effect plays.
        m_go = Object.Instantiate(gameObject);
        m_go.name = this.name + "_effect";
        UnityUtil.SetLayerRecursively(m_go, UnityLayer.Hide);
        
		// The clone carries no UIAfterEffect of its own, so it cannot spawn further copies.
		Destroy(m_go.GetComponent<UIAfterEffect>());
		m_tm = m_go.transform;
		m_tm.parent = transform;
		
		m_tm.localPosition = Vector3.zero;
		m_tm.localScale = Vector3.one;
		
		m_spr = m_go.GetComponent<SpriteRoot>();
		m_txt = m_go.GetComponent<SpriteText>();
		
		if(m_txt != null)
			m_txtSrc = gameObject.GetComponent<SpriteText>();			
	}
    
    public void Show()   
    {
        Show(ColorDefault);
    }
	
	public void Show(Color c)
    {
		// A second call made while an effect is running is ignored rather than restarting it. If
		// the object has both a sprite and a text, only the sprite path runs.
		if(m_show) return;
        
        if(gameObject.active == false) return;
        
		if(m_spr != null)
		{
			StartCoroutine(ShowImageAfter(c));
		}
		else if(m_txt != null)
		{
			StartCoroutine(ShowTextAfter(c));
		}
	}
	
	IEnumerator ShowImageAfter(Color c)
	{
		m_show = true;
		
		yield return null;
		
		Vector3 s = new Vector3(1,1,1);
		// Only the clone's root layer is switched here, while Start set the whole hierarchy
		// recursively.
		m_go.layer = UnityLayer.Show_NoInput;
		
		m_spr.Color = c;
		m_tm.localScale = s;
		
		// Real time is used, so Time.timeScale has no effect. The alpha passed in is overwritten
		// before the first frame is drawn. For example, after 0.15 s r is 0.5, so alpha is 0.5 and
		// x and y are scaled by 1.5. The loop ends on the first frame where r reaches 1.
		float last = Time.realtimeSinceStartup;
        float r = 0;
		do
		 {
			float delta = Time.realtimeSinceStartup - last;
			r = delta / Duration;
			
			c.a = 1-r;
			m_spr.Color = c;
			
			s.x= s.y= 1 + r;
			m_tm.localScale = s;
			yield return null;
		}while(r < 1.0f);
		
		m_go.layer = UnityLayer.Hide;
		
		m_show = false;
	}
	
	IEnumerator ShowTextAfter(Color c)
	{
		m_show = true;
		
		yield return null;
		
		Vector3 s = new Vector3(1,1,1);
		m_go.layer = UnityLayer.Show_NoInput;
		
		m_txt.LocalizedText = m_txtSrc.Text;
		m_txt.Color = c;
		m_tm.localScale = s;
		
		// The clone is drawn centred, so a side-anchored text is moved by half the source width to
		// stay over it. For example, a width of 200 gives x = 100 for a left anchor. The x value
		// is replaced, not offset.
		Vector3 vPos = m_txt.transform.localPosition;
		if(m_txt.Anchor == SpriteText.Anchor_Pos.Middle_Left) 
			vPos.x = m_txtSrc.TotalWidth * 0.5f;
		else if(m_txt.Anchor == SpriteText.Anchor_Pos.Middle_Right) 
			vPos.x = -m_txtSrc.TotalWidth * 0.5f;
		
		m_txt.transform.localPosition = vPos;
		m_txt.Anchor = SpriteText.Anchor_Pos.Middle_Center;
		m_txt.LocalizedText = m_txtSrc.Text;
		
		float last = Time.realtimeSinceStartup;
        float r = 0;
		do
		 {
			float delta = Time.realtimeSinceStartup - last;
			r = delta / Duration;
			
			c.a = 1-r;
			m_txt.Color = c;
			
			s.x= s.y= 1 + r;
			m_tm.localScale = s;
			yield return null;
		}while(r < 1.0f);
		
		m_go.layer = UnityLayer.Hide;
		
		m_show = false;
	}
}
