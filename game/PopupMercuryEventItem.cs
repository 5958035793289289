/*
 * One event banner in the popup's list. LoadImage requests the event image through PictureManager,
 * puts the texture on the banner renderer, scales the banner to a width of 7.12 with height
 * following the image ratio, and sets the touch area height. It then reports the ratio to the
 * caller. GoMercury sends the event id to PluginManager.
 */
using UnityEngine;

public class PopupMercuryEventItem : MonoBehaviour {
	
	const float m_fResizeScale = 7.12f;
	const float m_fBanner_Height = 112f;
	
	public delegate void DelegateLoadComplete(LiveMercuryEventInfo data, float aspect);

	public GameObject m_picBanner;
	public UIButton m_btnInputArea;
	
	private LiveMercuryEventInfo m_data;
	
	// Use this for initialization
	void Start () {
		UnityUtil.SetButtonScript(this);
	}
	
	public void LoadImage(LiveMercuryEventInfo data, DelegateLoadComplete delLoadComplete)
	{
		m_data = data;
		
		UnityUtil.SetLayerRecursively(m_picBanner, (int)UILayers.UI_3D);
		
		PictureManager.Instance.RequestURL(m_data.ImageURL, 3.2f, delegate(Texture tex)
		{	
			// On a missing texture the banner keeps its template's picture and reports that picture's
			// ratio through delLoadComplete, so the popup's banner chain goes on.
			if (null == tex)
			{
				if (D.L)Debug.LogError("tex null");
				Vector3 size = m_picBanner.transform.localScale;
				delLoadComplete(m_data, size.y / size.x);
				return;
			}
			
			// The item can be destroyed before the download returns, and Unity's equality makes
			// this true in that case.
			if (null == this)
			{
				if (D.L)Debug.LogError("this null");
				return;
			}
			
			
			UnityUtil.SetLayerRecursively(m_picBanner,(int) UILayers.UI);
				
			Renderer rd = m_picBanner.GetComponent<Renderer>();
			
			rd.material.SetTexture("_MainTex", tex);
			
			Transform tm = m_picBanner.transform;
			
			// 이미지가 정사각형이여서... 이상
			float fAspect = tex.height / (float)tex.width;
					
			// Every branch gives x = 7.12 and y = 7.12 × ratio. For example, a 400×200 texture
			// gives a ratio of 0.5, a scale of (7.12, 3.56) and an input area 56 high.
			Vector3 scale = tm.localScale;
			if (D.L) {
				Debug.Log("fAspect : " + fAspect);
			}
			if(fAspect > 1)
			{
				scale.x = m_fResizeScale;
				scale.y = m_fResizeScale * fAspect;
			}
			else if(fAspect == 1)
			{
				scale.x = m_fResizeScale;
				scale.y = m_fResizeScale;
			}
			else
			{
				scale.x = m_fResizeScale;
				scale.y = m_fResizeScale * fAspect;
			}
			tm.localScale = scale;
			
			m_btnInputArea.SetHeight(m_fBanner_Height*fAspect);
			
			delLoadComplete(m_data, fAspect);
		});
		
	}
	
	/// <summary>
	/// The item that the scroll list creates from a template receives its event here, because
	/// GoMercury reads m_data.
	/// </summary>
	public void SetEventUrlInfo(LiveMercuryEventInfo data)
	{
		m_data = data;
	}
	
	public void GoMercury()
	{
		// Sends the event id as mq_redirect, together with api "eventbanner", to the plugin along
		// with the user's hub id.
		JSONObject account = JSONObject.obj;
		account.SetField("mq_redirect", m_data.EventID);
		
		account.SetField("api", "eventbanner");
		string encoded = JSONObject.EncodeJsonEscape(account.ToString());
		
		PluginManager.Instance.Mercury_mercuryShowEx(UserInfo.HubUID, -15, account.ToString());
		
	}
}
