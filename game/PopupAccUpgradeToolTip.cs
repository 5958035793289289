/*
 * Shows a tooltip bubble with an optional item icon and localized text. Init picks the text layout
 * by whether an icon id is given, starts the icon load, sizes the background to the content and
 * raises the tooltip by part of its height. Instantiate builds it from a Resources prefab, and
 * OnHide deactivates it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// PopupAccUpgradeToolTip.
/// </summary>
public class PopupAccUpgradeToolTip : MonoBehaviour
{
	public Transform m_tmIconPos;
	public UIButton m_btnVirtualArea;
	public SpriteRoot m_imgBG;
	public SpriteText m_text;
	
	private GameObject m_objIcon = null;
	
	// Use this for initialization
	void Start ()
	{
		m_btnVirtualArea.scriptWithMethodToInvoke = this;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// If the current icon already carries this item id as its name, it is kept; otherwise it is
	/// destroyed and reloaded.
	/// </summary>
	private void LoadIcon (string strItemID)
	{
		Vector3 vPos = new Vector3 (0.0f, 0.0f, -0.2f);
		bool bApply = true;
		if (null != m_objIcon) {
			if (m_objIcon.name.CompareTo (strItemID) == 0) {
				return;
			} else {
				UnityUtil.DestroyIcon (m_objIcon);
				m_objIcon = null;
			}
		}

		ItemLoader.LoadIcon (this, strItemID, delegate(IconLoadResult result) {
			GameObject objLoaded = result.go;
			m_objIcon = objLoaded;
			if (null == m_objIcon) {
				if (D.L) { Debug.LogError ("----------------LoadIcon fail: icon load fail, strID=" + result.strID); } else {}
				return;
			}

			// Moves the icon anchor to 4 units inside the background's left edge, so a width of
			// 100 gives x -46.
			Vector3 vPos2 = m_tmIconPos.localPosition;
			vPos2.x = -m_imgBG.width * 0.5f + 4f;
			vPos2.y = 0;
			vPos2.z = -0.2f;
			m_tmIconPos.localPosition = vPos2;
			objLoaded.transform.parent = m_tmIconPos;
			objLoaded.transform.localPosition = vPos;
			objLoaded.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
			objLoaded.name = strItemID;
					
			UnityUtil.ResizeIcon (objLoaded, 24.0f);
		}, bApply);
	}
	
	#region INIT.
	/// <summary>
	/// Init the specified strIconId and strText.
	/// strIconId = null일 시 icon 비활성 상태로 text만 표시.
	/// </summary>
	/// <param name="strIconId">String icon identifier.</param>
	/// <param name="strText">String text.</param>
	public void Init (string strIconId, string strText)
	{
		// With an icon, the text is left-anchored, limited to width 60 and placed at x -19.
		// Without one, it is centred, limited to width 90 and placed at the origin.
		UnityUtil.SetFullSizeMore (m_btnVirtualArea, 1.1f);
		
		Transform tmText = m_text.transform;
		Vector3 vPos;
		
		// icon.
		if (null != strIconId) {
			LoadIcon (strIconId);
			m_text.Anchor = SpriteText.Anchor_Pos.Middle_Left;
			m_text.maxWidth = 60;
			vPos = m_text.transform.localPosition;
			vPos.x = -19f;
		} else {
			m_text.Anchor = SpriteText.Anchor_Pos.Middle_Center;
			m_text.maxWidth = 90;
			vPos = new Vector3 (0, 0, -0.1f);
		}
		
		tmText.localPosition = vPos;
		m_text.LocalizedText = strText;
		
		// position y.
		vPos = m_btnVirtualArea.transform.localPosition;
		// The virtual button area follows the tooltip's own y position.
		vPos.y = this.transform.localPosition.y;
		m_btnVirtualArea.transform.localPosition = vPos;
		
		// resize text BG.
		ResizeBG ();
		// Raises the tooltip by 40% of the background height, so a height of 30 lifts it by 12.
		vPos = this.transform.localPosition;
		vPos.y += m_imgBG.height * 0.4f;
		this.transform.localPosition = vPos;
	}
	#endregion
	
	#region RESIZE BG
	/// <summary>
	/// text에 맞게 bg 크기를 조절 한다.
	/// </summary>
	private void ResizeBG ()
	{
		// Width is the text width plus the icon width plus the text's x offset plus 8, and height
		// is the larger of text and icon plus 8. A 50×10 text with no icon at x 0 gives 58×18.
		float fWidth = m_text.TotalWidth;
		float fHeight = m_text.TotalHeight;
		
		// icon.
		if (null != m_objIcon) {
			SpriteRoot spriteIcon = m_objIcon.GetComponent<SpriteRoot> ();
			float fWidthIcon = spriteIcon.width;
			float fHeightIcon = spriteIcon.height;
			
			if (fHeight < fHeightIcon) {
				fHeight = fHeightIcon;
			}
			fWidth += fWidthIcon;
		}

		fWidth += Mathf.Abs(m_text.transform.localPosition.x);
		float fAddWidth = 8;
		fWidth += fAddWidth;
		fHeight += fAddWidth;
		
		m_imgBG.SetSize (fWidth, fHeight);
	}
	#endregion
		
	/// <summary>
	/// The coroutine activates the object again and waits one frame.
	/// </summary>
	public void Show ()
	{
		this.gameObject.SetActive (true);
		StartCoroutine (ShowAfter ());
	}

	private IEnumerator ShowAfter ()
	{
		this.gameObject.SetActive (true);
		yield return null;
	}

	private void OnHide ()
	{
		this.gameObject.SetActive (false);
	}
	
	#region INTSTANTIATE
	public static PopupAccUpgradeToolTip Instantiate ()
	{
		// Returns null if the prefab is missing.
		Object prefab = Resources.Load ("UI/PopupPanel/PopupAccUpgradeToolTip");
		if (null == prefab) {
			if (D.L) { Debug.LogError("Resources.Load(PopupAccUpgradeToolTip) fail"); } else {}
			return null;
		}
		
		GameObject obj = Instantiate (prefab) as GameObject;
		PopupAccUpgradeToolTip popupToolTip = obj.GetComponent<PopupAccUpgradeToolTip> ();
		
		// If the component is missing, the new object is destroyed so that no stray instance
		// remains.
		if (null == popupToolTip) {
			if (D.L) { Debug.LogError("Resources.Load(PopupAccUpgradeToolTip) -> GetComponent<PopupAccUpgradeToolTip>() fail" ); } else {}
			Destroy (obj);
			return null;
		}
		
		return popupToolTip;
	}
	#endregion
}
