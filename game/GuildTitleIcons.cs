/*
 * Shows a hive UID's guild title icons as a horizontal strip that ends at local x = 0, with a
 * clickable button sized behind it. Icons for each UID load asynchronously and are cached in a
 * sprite list under a per-UID parent object, so switching back to an earlier UID only relayouts.
 * UpdateUI shows the current UID's group and hides the rest, recomputes the width, lays the icons
 * out and resizes the button. Initialize must run before SetData, ChangeGuildTitle or
 * RefreshGuildTitle, because it creates the caches those methods depend on.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildTitleIcons : MonoBehaviour {
	public delegate void DelegateInitAfter();
	public delegate void OnButtonDelegate();
	
	private float m_width = 0;
	private float m_height = 0;
	[SerializeField]
	private float m_yOffset = 0;

	public DelegateInitAfter m_delInitAfter = null;
	
	private List<SpriteBase> m_listIcon = null;
	private Dictionary<long, List<SpriteBase>> m_dicIcons = null;
	private Dictionary<long, GameObject> m_dicIconsObj = null;

	public float ICON_GAP_SCALE = 0.5f;

	private UIButton m_button = null;
	private Material m_material = null;
	private OnButtonDelegate m_delegate = null;

	private long m_nHiveUID = 0;

	private int m_nIconCount = 0;

	/// <summary>
	/// The button is active only while a handler is set.
	/// </summary>
	public OnButtonDelegate Delegate
	{
		get 
		{
			return m_delegate;
		}
		set
		{
			m_delegate = value;
			if(m_button != null)
			{
				if(m_delegate != null)
				{
					m_button.gameObject.SetActive(true);
				}
				else
				{
					m_button.gameObject.SetActive(false);
				}
			}
		}
	}

	void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);
	}

	/// <summary>
	/// Calling this again replaces both caches. The button is created only once, and setting
	/// Delegate to null hides it until a handler is assigned.
	/// </summary>
	public void Initialize(float height, float yOffset, DelegateInitAfter delInitAfter)
	{
		m_dicIcons = new Dictionary<long, List<SpriteBase>>();
		m_dicIconsObj = new Dictionary<long, GameObject>();

		if(m_button == null)
		{
			GameObject goButton = new GameObject("BUTTON");
			m_button = goButton.AddComponent<UIButton>();
			m_button.transform.parent = transform;
			m_button.gameObject.layer = UnityLayer.Show_Input;
			TransformUtil.LocalPosition(m_button.transform, 0, 0, -0.1f);
			m_button.SetCustomMeshResize3x3();
			m_button.scriptWithMethodToInvoke = this;
			// The button calls OnButton by name, so renaming that method breaks clicks.
			m_button.methodToInvoke = "OnButton";
			Delegate = null;
		}

		m_height = height;
		m_yOffset = yOffset;
		m_delInitAfter = delInitAfter;
	}

	public void SetData(long nHiveUID)
	{
		m_nHiveUID = nHiveUID;
		RefreshGuildTitle();
	}

	private void LoadIconAfter(IconLoadResult result, long nHiveUID, int nIconCount)
	{
		List<SpriteBase> listIcon = null;
		GameObject objParent = null;

		// The UID can change while loads are pending, so results are filed under the UID they were requested for.
		if (!m_dicIcons.ContainsKey(nHiveUID) || !m_dicIconsObj.ContainsKey(nHiveUID))
		{
			if(D.L)
				Debug.LogError(string.Format("HiveUID[{0}] sprite list or parent object is null.", nHiveUID));

			return;
		}

		listIcon = m_dicIcons[nHiveUID];
		objParent = m_dicIconsObj[nHiveUID];

		if(result.go != null)
		{
			SpriteBase sp = result.go.GetComponent<SpriteBase>();

			
			// The height is fixed and the width keeps the image's aspect ratio: a 64x32 image at
			// height 20 becomes 40 wide.
			float fCalculatedWidth = m_height;
			if(sp != null)
			{
				listIcon.Add(sp);
				result.go.transform.parent = objParent.transform;
				result.go.transform.name = result.go.transform.name.Replace("(Clone)", string.Empty);
				float fImageOriginalWidth = sp.ImageSize.x;
				float fImageOriginalHeight = sp.ImageSize.y;
				fCalculatedWidth = fImageOriginalWidth * (m_height/fImageOriginalHeight);
				if(D.L)
					Debug.Log(string.Format("Load GuildTitle Sprite[{0}/{1}] Resize Icon [{2}/{3}] Ratio [{4}/{5}]", fImageOriginalWidth, fImageOriginalHeight, fCalculatedWidth, m_height, fCalculatedWidth/fImageOriginalWidth, m_height/fImageOriginalHeight));

				sp.SetSize(fCalculatedWidth, m_height);
				// The first sprite's material is reused for the button, which stays hidden until a
				// material has been captured.
				if(m_material == null)
					m_material = sp.GetComponent<Renderer>().sharedMaterial;
				
				// 로딩후에 시점에 맞춰 레이어 변경
				UnityUtil.AddSubjectOnParentPanel(result.go);
				UnityUtil.ScanChildrenOfUIListItem(result.go);
			}
		}

		// Layout runs only after the list holds as many sprites as were requested for this UID.
		if(listIcon.Count == nIconCount)
		{
			m_listIcon = listIcon;
			UpdateUI();
		}
	}

	/// <summary>
	/// Runs in the editor whenever a serialized value such as m_yOffset or ICON_GAP_SCALE changes.
	/// </summary>
	void OnValidate()
	{
		UpdateUI();
	}

	/// <summary>
	/// Icons are placed from last to first, moving left. Each icon is centred half its width left
	/// of a running x, and the next one overlaps it by half its width times ICON_GAP_SCALE. With
	/// two 40-wide icons at scale 0.5, the centres land at -20 and -50, so the strip spans -70 to
	/// 0.
	/// </summary>
	private void SetIconLayout()
	{
		float ICON_GAP = 1f;
		if (m_dicIconsObj.ContainsKey(m_nHiveUID))
		{
			ICON_GAP = m_dicIconsObj[m_nHiveUID].transform.localScale.y;
		}

		if(m_listIcon != null)
		{
			int nLast = m_listIcon.Count - 1;
			float fPosX = 0;
			float fGapSum = 0;
			float fAdjust = 0;
			for(; nLast >= 0; nLast--)
			{
				float fSpriteWidth = m_listIcon[nLast].width / 2;
				fPosX -= fSpriteWidth;
				// With 2 icons, index 1 gets z -0.01 and index 0 gets -0.02, keeping the
				// overlapping sprites at distinct depths.
				fGapSum = (-0.01f * m_listIcon.Count) + (0.01f * nLast);
				fAdjust = fSpriteWidth * ICON_GAP_SCALE;
				TransformUtil.LocalPosition(m_listIcon[nLast].transform, fPosX, m_yOffset, fGapSum);
				m_listIcon[nLast].gameObject.layer = gameObject.layer;
				fPosX +=  -fSpriteWidth + fAdjust;
			}
		}
		
		// The callback fires after every layout pass, including when there are no icons.
		if(m_delInitAfter != null)
			m_delInitAfter();
	}
	
	/// <summary>
	/// The width sums the icon widths minus each later icon's overlap, so two 40-wide icons at
	/// scale 0.5 give 40 + 30 = 70, matching the laid-out span. The sum is then multiplied by the
	/// parent's x scale.
	/// </summary>
	private void CalcWidth()
	{
		if (m_listIcon == null && m_dicIcons != null && m_dicIcons.ContainsKey(m_nHiveUID))
		{
			m_listIcon = m_dicIcons[m_nHiveUID];
		}

		if(m_listIcon != null)
		{
			float fSpriteWidth = 0f;
			float fAdjust = 0f;
			for (int i = 0; i < m_listIcon.Count; ++i)
			{
				SpriteBase sprite = m_listIcon[i];
				if (i != 0)
				{
					fAdjust = sprite.width / 2 * ICON_GAP_SCALE;
				}

				fSpriteWidth += sprite.width - fAdjust;
			}

			GameObject obj = null;
			float yRatio = 1f;
			if (m_dicIconsObj != null && m_dicIconsObj.TryGetValue(m_nHiveUID, out obj) && obj != null)
			{
				yRatio = obj.transform.localScale.x;
			}
			m_width = fSpriteWidth * yRatio;
		}
		else
		{
			m_width = 0;
		}
	}

	private void UpdateUI()
	{
		if (m_dicIconsObj == null) return;

		foreach (KeyValuePair<long, GameObject> kvp in m_dicIconsObj)
		{
			long hiveUID = kvp.Key;
			GameObject goParentObj = kvp.Value;

			if (goParentObj == null) continue;

			// Only the current UID's group stays active on the Overlay layer; other groups are
			// hidden on OverlayBG.
			if (hiveUID == m_nHiveUID)
			{
				goParentObj.SetActive(true);
				UnityUtil.SetLayerRecursively(goParentObj, LayerMask.NameToLayer("Overlay"));
			}
			else
			{
				goParentObj.SetActive(false);
				UnityUtil.SetLayerRecursively(goParentObj, LayerMask.NameToLayer("OverlayBG"));
			}
		}

		if (m_dicIcons == null) return;


		m_listIcon = m_dicIcons.ContainsKey(m_nHiveUID) ? m_dicIcons[m_nHiveUID] : null;
		
		CalcWidth();

		SetIconLayout();

		if(m_listIcon != null)
		{
			// bg영역제외] 조정된 scale 만큼 스프라이트에 반대 값을 적용한다.
			foreach (SpriteBase sprite in m_listIcon)
			{
				Vector3 vScale = sprite.transform.lossyScale;
				Vector3 vAdjustScale = new Vector3(1/vScale.x, 1/vScale.y, 1/vScale.z);
				sprite.transform.localScale = vAdjustScale;
			}
		}
		
		if(m_button)
		{
			if(m_material != null)
			{
				m_button.GetComponent<Renderer>().sharedMaterial = m_material;
				m_button.SetSize(m_width, m_height);
				// The button is centred at -m_width/2 so that it covers the strip, which ends at x
				// = 0.
				TransformUtil.LocalPositionX(m_button.transform, -m_width / 2);
				TransformUtil.LocalPositionY(m_button.transform, m_yOffset);
			}
			else
				m_button.gameObject.SetActive(false);
		}
		

	}

	public float GetWidth()
	{
		CalcWidth();
		return m_width;
	}

	/// <summary>
	/// Does the same as SetData.
	/// </summary>
	public void ChangeGuildTitle(long nHiveUID)
	{
		m_nHiveUID = nHiveUID;
		RefreshGuildTitle();
	}

	public void RefreshGuildTitle()
	{
		if (m_dicIcons == null)
		{
			return;
		}

		m_width = 0f;

		// A UID counts as cached only when both its sprite list and its parent object exist.
		bool bContain = m_dicIcons.ContainsKey(m_nHiveUID) && m_dicIconsObj.ContainsKey(m_nHiveUID);

		if (!bContain)
		{
			List<string> listIconId = GuildInfo.GetCurrentTitleIcon(m_nHiveUID);
			if(listIconId == null || listIconId.Count == 0)
			{
				// With no title icons, UpdateUI still runs so that any other UID's group is
				// hidden.
				UpdateUI ();
				return;
			}

			m_nIconCount = listIconId.Count;

			if (!m_dicIcons.ContainsKey(m_nHiveUID))
			{
				List<SpriteBase> list = new List<SpriteBase>();
				m_dicIcons.Add(m_nHiveUID, list);
			}

			if (!m_dicIconsObj.ContainsKey(m_nHiveUID))
			{
				GameObject goParentObj = new GameObject("GuildTitleIcons_" + m_nHiveUID);
				m_dicIconsObj.Add(m_nHiveUID, goParentObj);
				goParentObj = m_dicIconsObj[m_nHiveUID];
				goParentObj.transform.parent = this.transform;
				goParentObj.transform.localPosition = Vector3.zero;
			}

			// The UID and count are copied into locals so that each callback keeps the values from
			// the time of its request.
			long nLoadUID = m_nHiveUID;
			int nLoadCount = m_nIconCount;
			for(int n = 0; n < listIconId.Count; n++)
			{
				ItemLoader.LoadIcon(this, listIconId[n], (r) => LoadIconAfter(r, nLoadUID, nLoadCount), true);
			}
		}
		else
		{
			m_listIcon = m_dicIcons[m_nHiveUID];
			UpdateUI();
		}
	}

	private void OnButton()
	{
		if(Delegate != null)
			Delegate();
	}

}
