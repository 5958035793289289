/*
 * A Unity popup where the player builds a guild emblem from four parts: background, shape, frame
 * and decoration. Each part has a snapping scroll list filled in Awake from game data, filtered by
 * the guild's emblem update group. Show takes a slash-joined emblem ID and scrolls each list to
 * the part it names. Each snap handler stores that part's ID, rebuilds the emblem ID and
 * recomputes m_eUIMode from the lock, achievement and buy flags of the four selected items. That
 * mode drives the description text and what OnYes does. The class also serves as a topbar, showing
 * guild gold and cash with animated count changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupEmblemSelectCamera : MonoBehaviour, ITopbar, IPopupCamera
{
	public delegate void DelegateHide();
	public delegate void DelegateOK(string emblemID);

	/// <summary>
	/// Both delegates start as empty lambdas, so HideAfter and OnYes can invoke them when no caller
	/// has assigned a handler.
	/// </summary>
	public PopupEmblemSelectCamera.DelegateHide m_delegateHide = () => { };
	public PopupEmblemSelectCamera.DelegateOK m_delegateOK = (string emblemID) => { };

	private const float EMBLEM_LIST_SIZE = 22;

	/// <summary>
	/// CheckUIMode computes this value. Select means all four chosen parts are unlocked. Every
	/// other value picks a description, a button label and a branch in OnYes.
	/// </summary>
	public enum Mode
	{
		Select = 0,
		Achievement_OnCreate,
		Achievement,
		Buy_OnCreate,
		Buy_Master,
		Buy_Other,
		Update,
	};

	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;

	public Transform m_tmGuildGold;
	public Transform m_tmCash;

	public SpriteText m_textGuildGold;
	public SpriteText m_textCash;

	public SpriteText m_textTitle;
	public SpriteText m_textGuildEmblem;
	public SpriteText m_textGuildEmblemDesc;
	public SpriteText m_textPartBG;
	public SpriteText m_textPartBGCount;
	public SpriteText m_textPartShape;
	public SpriteText m_textPartShapeCount;
	public SpriteText m_textPartFrame;
	public SpriteText m_textPartFrameCount;
	public SpriteText m_textPartDeco;
	public SpriteText m_textPartDecoCount;
	public SpriteText m_textBottomBtn;

	public EmblemComponent m_emblemComponent;
	public UIScrollList m_sclListPartBG;
	public UIScrollList m_sclListPartShape;
	public UIScrollList m_sclListPartFrame;
	public UIScrollList m_sclListPartDeco;

	public GameObject m_objPartListItem;

	/// <summary>
	/// Holds the item each list last snapped to. It stays null until that list snaps for the first
	/// time, and every Check and Get method below treats any null as an incomplete selection.
	/// </summary>
	IUIListObject m_selectedItemBG;
	IUIListObject m_selectedItemShape;
	IUIListObject m_selectedItemFrame;
	IUIListObject m_selectedItemDeco;

	/// <summary>
	/// Holds the four part IDs joined by '/' with a trailing slash. For example, parts "B1", "S2",
	/// "F3" and "D4" give "B1/S2/F3/D4/".
	/// </summary>
	string m_strEmblemID;

	/// <summary>
	/// These IDs come from the snapped items' GameObject names, which CreatePartItemList sets to
	/// each part's m_strID.
	/// </summary>
	string m_strIDBG;
	string m_strIDShape;
	string m_strIDFrame;
	string m_strIDDeco;

	/// <summary>
	/// Keyed by part type 1 to 4. Awake's calls pair 1 with frame, 2 with background, 3 with shape
	/// and 4 with decoration.
	/// </summary>
	Dictionary<int, List<EmblemPartData>> m_dicAvailableParts;

	TimeAnimation m_aniBlack = TimeAnimation.Empty;

	/// <summary>
	/// Keeps its default, Select (0), until the first snap runs CheckUIMode. The description
	/// SetLocal shows from Awake is therefore the Select text.
	/// </summary>
	Mode m_eUIMode;

	public Camera GetCamera()
	{
		return gameObject.GetComponent<Camera>();
	}

	public void OnEscape()
	{
		if (D.L) Debug.Log("OnEscape");
		OnClose();
	}

	void OnClose()
	{
		if (D.L) Debug.Log("OnClose");
		SoundManager.Instance.PlayXButtonSound();
		Hide();
	}
	
	/// <summary>
	/// The order matters here. ArrangeData must fill m_dicAvailableParts before CreatePartItemList
	/// reads it. The template m_objPartListItem is destroyed only after all four lists have cloned
	/// it.
	/// </summary>
	void Awake()
	{
		SetLocal();
		ArrangeData();

		// The backdrop fades over 0.2 seconds through DelegateAniBlack.
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();

		// The second argument is the part-type key into m_dicAvailableParts, which picks the parts
		// this list shows.
		CreatePartItemList(m_sclListPartBG, 2, DelegateScollSnapBG);
		CreatePartItemList(m_sclListPartShape, 3, DelegateScollSnapShape);
		CreatePartItemList(m_sclListPartFrame, 1, DelegateScollSnapFrame);
		CreatePartItemList(m_sclListPartDeco, 4, DelegateScollSnapDeco);

		// clone object 떄문에 일단 지우자 (+_+)
		m_objPartListItem.SetActive(false);
		GameObject.Destroy(m_objPartListItem);
	}

	void Start()
	{
		
	}
	
	void Update()
	{
		
	}

	/// <summary>
	/// Open type 4 parts are added only when their update group is exactly one above the guild's.
	/// Every other part is added when its group is at or below the guild's. For example, with guild
	/// group 2, type 4 parts of group 3 are listed, plus all other parts of groups 0 to 2.
	/// </summary>
	void ArrangeData()
	{
		if(null == m_dicAvailableParts)
		{
			m_dicAvailableParts = new Dictionary<int, List<EmblemPartData>>();
		}

		foreach(var data in GameData.ListEmblemPartData)
		{
			if(data.m_iOpenType == 4)
			{
				if(data.m_iUpdateGroup == GuildInfo.EmblemUpdateGroup + 1)
				{
					AddData(data.m_iPartType, data);
				}
			}
			else
			{
				if(data.m_iUpdateGroup <= GuildInfo.EmblemUpdateGroup)
				{
					AddData(data.m_iPartType, data);
				}
			}
		}

		// Sort
		foreach(var item in m_dicAvailableParts.Values)
		{
			// Sorts each type's parts by ascending shop order. List.Sort is not stable, so parts
			// with equal shop order may appear in any order.
			item.Sort( (x, y)=> { return x.m_iShopOrder.CompareTo(y.m_iShopOrder); } );
		}
	}

	/// <summary>
	/// Parts whose type is outside 1 to 4, and null data, are silently dropped. Each type's list is
	/// created the first time a part of that type arrives.
	/// </summary>
	void AddData(int type, EmblemPartData data)
	{
		if(type < 1 || type > 4)
		{
			return;
		}

		if(null == data)
		{
			return;
		}

		if(!m_dicAvailableParts.ContainsKey(type))
		{
			m_dicAvailableParts.Add(type, new List<EmblemPartData>());
		}

		m_dicAvailableParts[type].Add(data);
	}

	/// <summary>
	/// Clones the template once per part and names the clone after the part ID, which SetEmblemID
	/// and the snap handlers later match on. It then gives each clone its data and a tap handler.
	/// If the list is null, the type is invalid or the type has no parts, it logs and returns
	/// early, so that list never gets a snap delegate and never updates the selection.
	/// </summary>
	void CreatePartItemList(UIScrollList sclList, int type, UIScrollList.ItemSnappedDelegate delSnap)
	{
		if(sclList == null)
		{
			if (D.L) Debug.LogError("PopupEmblemSelectCamera.CreatePartItemList() - sclList is null.");
			return;
		}

		if(type < 1 || type > 4)
		{
			if (D.L) Debug.LogError("PopupEmblemSelectCamera.CreatePartItemList() - invalid type.");
			return;
		}

		List<EmblemPartData> listDatas;
		m_dicAvailableParts.TryGetValue(type, out listDatas);
		if(listDatas == null)
		{
			if (D.L) Debug.LogError("PopupEmblemSelectCamera.CreatePartItemList() - data list is null.");
			return;
		}

		foreach(var data in listDatas)
		{
			IUIListObject listItem = sclList.CreateItem(m_objPartListItem);
			if(listItem != null)
			{
				listItem.gameObject.name = data.m_strID;
				var listContanier = (listItem as UIListItemContainer);
				var comp = listContanier.gameObject.GetComponent<PopupEmblemPartListItem>();
				if(comp == null)
				{
					if (D.L) Debug.LogError("PopupEmblemSelectCamera.CreatePartItemList() - GetComponent<PopupEmblemPartListItem>() is null.");
					continue;
				}

				// 가운데 정렬 기능을 위해
				// Delegate를 등록해 준다
				comp.m_delSelect = (PopupEmblemPartListItem selected) =>
				{
					sclList.ScrollToItem(selected.gameObject.GetComponent<UIListItemContainer>(), 0.3f);
				};

				// Set data
				comp.SetData(data);
			}
			// Runs after every part, including when CreateItem returned null, so the list's view
			// tracks each added item.
			sclList.UpdateCamera();
		}

		// 초기 포지션 정리
		IUIListObject findListItem = sclList.GetItem(0);
		sclList.AddItemSnappedDelegate(delSnap);
		sclList.ScrollToItem(findListItem, 0);
	}

	/// <summary>
	/// Records the snapped background item and takes its ID from the object name. It scans the list
	/// for the item's 1-based position to build the counter: the third of 10 items shows "3/10",
	/// and an item not found shows "0/10". It then rebuilds the emblem.
	/// </summary>
	void DelegateScollSnapBG(IUIListObject item)
	{
		if (D.L) Debug.LogError("selected " + item.gameObject.name);

		m_selectedItemBG = item;

		// 문양의 순서를 보여준다
		m_strIDBG = item.gameObject.name;
		int foundIndex = 0;
		for (int i = 0; i < m_sclListPartBG.Count; i++)
		{
			var currentItem = m_sclListPartBG.GetItem(i);
			if(currentItem == item)
			{
				foundIndex = i + 1;
				break;
			}
		}
		m_textPartBGCount.Text = string.Format("{0}/{1}", foundIndex, m_sclListPartBG.Count);

		RefreshEmblem();
	}

	/// <summary>
	/// Same steps as the background handler, applied to the shape list and its counter.
	/// </summary>
	void DelegateScollSnapShape(IUIListObject item)
	{
		if (D.L) Debug.LogError("selected " + item.gameObject.name);

		m_selectedItemShape = item;

		// 문양의 순서를 보여준다
		m_strIDShape = item.gameObject.name;
		int foundIndex = 0;
		for (int i = 0; i < m_sclListPartShape.Count; i++)
		{
			var currentItem = m_sclListPartShape.GetItem(i);
			if (currentItem == item)
			{
				foundIndex = i + 1;
				break;
			}
		}
		m_textPartShapeCount.Text = string.Format("{0}/{1}", foundIndex, m_sclListPartShape.Count);

		RefreshEmblem();
	}

	/// <summary>
	/// Same steps as the background handler, applied to the frame list and its counter.
	/// </summary>
	void DelegateScollSnapFrame(IUIListObject item)
	{
		if (D.L) Debug.LogError("selected " + item.gameObject.name);

		m_selectedItemFrame = item;

		// 문양의 순서를 보여준다
		m_strIDFrame = item.gameObject.name;
		int foundIndex = 0;
		for (int i = 0; i < m_sclListPartFrame.Count; i++)
		{
			var currentItem = m_sclListPartFrame.GetItem(i);
			if (currentItem == item)
			{
				foundIndex = i + 1;
				break;
			}
		}
		m_textPartFrameCount.Text = string.Format("{0}/{1}", foundIndex, m_sclListPartFrame.Count);

		RefreshEmblem();
	}

	/// <summary>
	/// Same steps as the background handler, applied to the decoration list and its counter.
	/// </summary>
	void DelegateScollSnapDeco(IUIListObject item)
	{
		if (D.L) Debug.LogError("selected " + item.gameObject.name);

		m_selectedItemDeco = item;

		// 문양의 순서를 보여준다
		m_strIDDeco = item.gameObject.name;
		int foundIndex = 0;
		for (int i = 0; i < m_sclListPartDeco.Count; i++)
		{
			var currentItem = m_sclListPartDeco.GetItem(i);
			if (currentItem == item)
			{
				foundIndex = i + 1;
				break;
			}
		}
		m_textPartDecoCount.Text = string.Format("{0}/{1}", foundIndex, m_sclListPartDeco.Count);

		RefreshEmblem();
	}

	void RefreshEmblem()
	{
		// Any part not yet snapped formats as an empty segment. For example, with only m_strIDBG
		// set to "B1", the ID is "B1////".
		m_strEmblemID = string.Format("{0}/{1}/{2}/{3}/", m_strIDBG, m_strIDShape, m_strIDFrame, m_strIDDeco);
		m_emblemComponent.SetEmblemID(m_strEmblemID);

		// The mode must be recomputed before RefreshEmblemDesc, because the description and button
		// text are chosen from it.
		CheckUIMode();

        RefreshEmblemDesc();
	}

	/// <summary>
	/// An achievement lock takes priority over a buyable part. For example, if the guild exists and
	/// a selected part needs an achievement, the mode is Achievement when GuildInfo.CanBuyEmblem()
	/// is true and Buy_Other when it is false. With no guild (null data or UID 0), the mode is the
	/// _OnCreate variant. A locked selection with neither flag set falls to Update.
	/// </summary>
	void CheckUIMode()
	{
		if (CheckAllPartsAreAllowed())
		{
			m_eUIMode = Mode.Select;
		}
		else
		{
			// Little super magic destructive check
			if (CheckAchievement())
			{
				if (GuildInfo.Data == null || GuildInfo.Data.m_nGuildUID == 0)
				{
					m_eUIMode = Mode.Achievement_OnCreate;
				}
				else
				{
					if (GuildInfo.CanBuyEmblem())
					{
						m_eUIMode = Mode.Achievement;
					}
					else
					{
						m_eUIMode = Mode.Buy_Other;
					}
				}
			}
			else if (CheckCanBuy())
			{
				if (GuildInfo.Data == null || GuildInfo.Data.m_nGuildUID == 0)
				{
					m_eUIMode = Mode.Buy_OnCreate;
				}
				else
				{
					if (GuildInfo.CanBuyEmblem())
					{
						m_eUIMode = Mode.Buy_Master;
					}
					else
					{
						m_eUIMode = Mode.Buy_Other;
					}
				}
			}
			else 
			{
				m_eUIMode = Mode.Update;
			}
		}
	}

	/// <summary>
	/// Rejects a null or empty ID. Otherwise it splits on '/', skips empty segments, and uses each
	/// segment's first letter to pick the list whose item of that name is scrolled to. Segments
	/// starting with any other letter are ignored.
	/// </summary>
	void SetEmblemID(string emblemID)
	{
		if(emblemID == null || emblemID == string.Empty || emblemID.Length == 0)
		{
			if (D.L) Debug.LogError("PopupEmblemSelectCamera.SetEmblemID() - invalid emblem id.");
			return;
		}

		m_strEmblemID = emblemID;
		m_emblemComponent.SetEmblemID(m_strEmblemID);
		string[] partIDs = emblemID.Split('/');
		foreach( string id in partIDs )
		{
			if( id.Length == 0 ) continue;

			switch(id[0])
			{
			case 'B': SetSelectedPart(id, m_sclListPartBG, DelegateScollSnapBG); break;
			case 'S': SetSelectedPart(id, m_sclListPartShape, DelegateScollSnapShape); break;
			case 'F': SetSelectedPart(id, m_sclListPartFrame, DelegateScollSnapFrame); break;
			case 'D': SetSelectedPart(id, m_sclListPartDeco, DelegateScollSnapDeco); break;
			}
		} // foreach
	}

	/// <summary>
	/// Scans every item and instantly scrolls to each one whose name equals id. If nothing matches,
	/// the list stays where it was.
	/// </summary>
	void SetSelectedPart(string id, UIScrollList sclList, UIScrollList.ItemSnappedDelegate delSelected)
	{
		if (sclList == null)
		{
			if (D.L) Debug.LogError("PopupEmblemSelectCamera.SetSelectedPart() - sclList is null.");
			return;
		}

		if (id == null || id == string.Empty || id.Length == 0)
		{
			if (D.L) Debug.LogError("PopupEmblemSelectCamera.SetSelectedPart() - invalid id.");
			return;
		}

		int itemCount = sclList.Count;
		for (int i = 0; i < itemCount; i++)
		{
			var listItem = sclList.GetItem(i);
			if (listItem.gameObject.name == id)
			{
				sclList.ScrollToItem(listItem, 0);
			}
		}
	}
	
	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// The alpha is half the animation value, so the backdrop is at most 50% opaque.
		m_imgBlack.Color = new Color(1, 1, 1, v * 0.5f);
		if(ani == TimeAnimation.Ani.BeginShow)
		{
			// The backdrop is sized to 1.1 times full size before it is shown.
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);			
			m_imgBlack.gameObject.SetActive(true);
		}
		else if(ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Pushes the popup camera stack, selects the given parts, fades in from ShowAfter, then pushes
	/// the topbar. Hide pops both stacks in the same order.
	/// </summary>
	public void Show(string emblemID)
	{
		PopupCameraManager.Push(this, GetType().ToString());

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		SetEmblemID(emblemID);

		StartCoroutine("ShowAfter");

		GParticleCamera.PushTopbar(this);
	}
	
	/// <summary>
	/// Waits one frame before fading in the backdrop and bringing in the panel. The emblem update
	/// is saved 0.3 seconds later.
	/// </summary>
	IEnumerator ShowAfter()
	{
		yield return null;

		m_aniBlack.Show(true);
		m_panel.BringIn();

		yield return new WaitForSeconds(0.3f);

		UserInfo.SaveEmblemUpdate();
	}
	
	public void Hide()
	{
		PopupCameraManager.Pop(this);
		
		StartCoroutine("HideAfter");

		GParticleCamera.PopTopbar(this);
	}
	
	/// <summary>
	/// Waits one frame, then dismisses the panel, fades out, calls the hide delegate and destroys
	/// this GameObject. Each instance is therefore used once, and reopening requires Instantiate
	/// again.
	/// </summary>
	IEnumerator HideAfter()
	{
		yield return null;

		m_panel.Dismiss();
		m_aniBlack.Show(false);
		m_delegateHide();
		GameObject.Destroy(gameObject);
	}
	
	/// <summary>
	/// Loads the prefab from Resources and clones it. If the clone lacks this component, it
	/// destroys the clone and returns null.
	/// </summary>
	public static PopupEmblemSelectCamera Instantiate()
	{
		var res = Resources.Load("UI/PopupPanel/PopupEmblemSelectCamera");
		var res_object = Instantiate(res) as GameObject;
		var comp = res_object.GetComponent<PopupEmblemSelectCamera>();

		if (null == comp)
		{
			if (D.L) Debug.LogError("Resources.Load(PopupEmblemSelectCamera) -> GetComponent<PopupEmblemSelectCamera>() fail");
			GameObject.Destroy(res_object);
			return null;
		}
		return comp;
	}
	
	/// <summary>
	/// Runs in Awake before any list has snapped, so RefreshEmblemDesc here uses the default Select
	/// mode.
	/// </summary>
	void SetLocal()
	{
		m_textTitle.LocalizedText					= "#Guild_SelectEmblem_Title";			// 길드 엠블렘 선택
		m_textGuildEmblem.LocalizedText				= "#GUILD_EMBLEM";						// 문양
		m_textPartBG.LocalizedText					= "#Guild_Emblem_BG";					// 배경
		m_textPartShape.LocalizedText				= "#Guild_Emblem_Shape";				// 문양
		m_textPartFrame.LocalizedText				= "#Guild_Emblem_Frame";				// 테두리
		m_textPartDeco.LocalizedText				= "#Guild_Emblem_Deco";					// 장식
		m_textBottomBtn.LocalizedText				= "#ButtonOK";								// 확인

		RefreshEmblemDesc();
	}

	/// <summary>
	/// Maps the mode to a description key and a bottom-button key. Achievement_OnCreate,
	/// Achievement and Update share one description but differ in the button label.
	/// </summary>
	void RefreshEmblemDesc()
	{
		switch (m_eUIMode)
		{
			case Mode.Select:
				{
					m_textGuildEmblemDesc.LocalizedText = "#Guild_SelectEmblem_Desc";	// 아이템을 원하는 위치로 끌어올려 문양을 만듭니다.
					m_textBottomBtn.LocalizedText = "#ButtonOK";							// 확인
				}
				break;

			case Mode.Achievement_OnCreate:
				{
					m_textGuildEmblemDesc.LocalizedText = "#ErrorEMBLEM_Select";	// 달성업적 보상 포함, 문양에 모든 효과는 갖춰졌습니다. 원하시는 모양으로 구성해 보세요.
					m_textBottomBtn.LocalizedText = "#ButtonClose";							// 닫기
				}
				break;

			case Mode.Achievement:
				{
					m_textGuildEmblemDesc.LocalizedText = "#ErrorEMBLEM_Select";	// 달성업적 보상 포함, 문양에 모든 효과는 갖춰졌습니다. 원하시는 모양으로 구성해 보세요.
					m_textBottomBtn.LocalizedText = "#S7_Buy";				// 구매하기
				}
				break;

			case Mode.Buy_OnCreate:
				{
					m_textGuildEmblemDesc.LocalizedText = "#Guild_SelectEmblem_DescBuy";	// 문양의 효과를 해금하려면 구매해야합니다.
					m_textBottomBtn.LocalizedText = "#S7_Buy";						// 구매하기
				}
				break;

			case Mode.Buy_Master:
				{
					m_textGuildEmblemDesc.LocalizedText = "#Guild_SelectEmblem_DescBuy";	// 문양의 효과를 해금하려면 구매해야합니다.
					m_textBottomBtn.LocalizedText = "#S7_Buy";						// 구매하기
				}
				break;

			case Mode.Buy_Other:
				{
					m_textGuildEmblemDesc.LocalizedText = "#ErrorEMBLEM_CanBuyMasterOnly";	// 길드장만 구매 가능합니다.
					m_textBottomBtn.LocalizedText = "#ButtonClose";							// 닫기
				}
				break;

			case Mode.Update:
				{
					m_textGuildEmblemDesc.LocalizedText = "#ErrorEMBLEM_Select";	// 달성업적 보상 포함, 문양에 모든 효과는 갖춰졌습니다. 원하시는 모양으로 구성해 보세요.
					m_textBottomBtn.LocalizedText = "#ButtonClose";							// 닫기
				}
				break;
		}

		// TEXT Resized
		UIScrollList findList = UnityUtil.GetComponentInParent<UIScrollList>(m_textGuildEmblemDesc.transform);
		if(findList != null)
		{
			findList.UpdateCamera();
		}
	}

	/// <summary>
	/// Returns true only when all four parts are selected, each has a PopupEmblemPartListItem, and
	/// none of them is Lock.
	/// </summary>
	bool CheckAllPartsAreAllowed()
	{
		if (m_selectedItemBG == null ||
			m_selectedItemShape == null ||
			m_selectedItemFrame == null ||
			m_selectedItemDeco == null)
		{
			if (D.L) Debug.LogError("CheckAllPartsAreAllowed() - emblem part not selected.");
			return false;
		}

		var bg = m_selectedItemBG.gameObject.GetComponent<PopupEmblemPartListItem>();
		var shape = m_selectedItemShape.gameObject.GetComponent<PopupEmblemPartListItem>();
		var frame = m_selectedItemFrame.gameObject.GetComponent<PopupEmblemPartListItem>();
		var deco = m_selectedItemDeco.gameObject.GetComponent<PopupEmblemPartListItem>();

		if (bg == null || shape == null || frame == null || deco == null)
		{
			if (D.L) Debug.LogError("CheckAllPartsAreAllowed() - GetComponent<PopupEmblemPartListItem>() failed.");
			return false;
		}

		if (bg.Lock) return false;
		if (shape.Lock) return false;
		if (frame.Lock) return false;
		if (deco.Lock) return false;

		return true;
	}

	/// <summary>
	/// Checks parts in the order background, shape, frame, decoration and returns the data of the
	/// first one that is LockAchievement. It returns null when none is, or when the selection is
	/// incomplete.
	/// </summary>
	EmblemPartData GetFirstAchievementPart()
	{
		if (m_selectedItemBG == null ||
			m_selectedItemShape == null ||
			m_selectedItemFrame == null ||
			m_selectedItemDeco == null)
		{
			if (D.L) Debug.LogError("CheckCanBuy() - emblem part not selected.");
			return null;
		}

		var bg = m_selectedItemBG.gameObject.GetComponent<PopupEmblemPartListItem>();
		var shape = m_selectedItemShape.gameObject.GetComponent<PopupEmblemPartListItem>();
		var frame = m_selectedItemFrame.gameObject.GetComponent<PopupEmblemPartListItem>();
		var deco = m_selectedItemDeco.gameObject.GetComponent<PopupEmblemPartListItem>();

		if (bg == null || shape == null || frame == null || deco == null)
		{
			if (D.L) Debug.LogError("CheckCanBuy() - GetComponent<PopupEmblemPartListItem>() failed.");
			return null;
		}

		if (bg.LockAchievement) return bg.Data;
		if (shape.LockAchievement) return shape.Data;
		if (frame.LockAchievement) return frame.Data;
		if (deco.LockAchievement) return deco.Data;

		return null;
	}

	/// <summary>
	/// Returns true when any of the four selected parts is LockAchievement. An incomplete selection
	/// gives false.
	/// </summary>
	bool CheckAchievement()
	{
		if (m_selectedItemBG == null ||
			m_selectedItemShape == null ||
			m_selectedItemFrame == null ||
			m_selectedItemDeco == null)
		{
			if (D.L) Debug.LogError("CheckCanBuy() - emblem part not selected.");
			return false;
		}

		var bg = m_selectedItemBG.gameObject.GetComponent<PopupEmblemPartListItem>();
		var shape = m_selectedItemShape.gameObject.GetComponent<PopupEmblemPartListItem>();
		var frame = m_selectedItemFrame.gameObject.GetComponent<PopupEmblemPartListItem>();
		var deco = m_selectedItemDeco.gameObject.GetComponent<PopupEmblemPartListItem>();

		if (bg == null || shape == null || frame == null || deco == null)
		{
			if (D.L) Debug.LogError("CheckCanBuy() - GetComponent<PopupEmblemPartListItem>() failed.");
			return false;
		}

		if (bg.LockAchievement || shape.LockAchievement || frame.LockAchievement || deco.LockAchievement)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Returns true when any of the four selected parts is CanBuy. An incomplete selection gives
	/// false.
	/// </summary>
	bool CheckCanBuy()
	{
		if(m_selectedItemBG == null ||
			m_selectedItemShape == null ||
			m_selectedItemFrame == null ||
			m_selectedItemDeco == null)
		{
			if (D.L) Debug.LogError("CheckCanBuy() - emblem part not selected.");
			return false;
		}
		
		var bg = m_selectedItemBG.gameObject.GetComponent<PopupEmblemPartListItem>();
		var shape = m_selectedItemShape.gameObject.GetComponent<PopupEmblemPartListItem>();
		var frame = m_selectedItemFrame.gameObject.GetComponent<PopupEmblemPartListItem>();
		var deco = m_selectedItemDeco.gameObject.GetComponent<PopupEmblemPartListItem>();

		if (bg == null || shape == null || frame == null || deco == null)
		{
			if (D.L) Debug.LogError("CheckCanBuy() - GetComponent<PopupEmblemPartListItem>() failed.");
			return false;
		}

		if(bg.CanBuy || shape.CanBuy || frame.CanBuy || deco.CanBuy)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Collects the data of every CanBuy part in the order background, shape, frame, decoration. It
	/// returns an empty list, never null, on an incomplete selection.
	/// </summary>
	List<EmblemPartData> GetListBuyPart()
	{
		List<EmblemPartData> ret = new List<EmblemPartData>();

		if (m_selectedItemBG == null ||
			m_selectedItemShape == null ||
			m_selectedItemFrame == null ||
			m_selectedItemDeco == null)
		{
			if (D.L) Debug.LogError("GetListBuyPart() - emblem part not selected.");
			return ret;
		}

		var bg = m_selectedItemBG.gameObject.GetComponent<PopupEmblemPartListItem>();
		var shape = m_selectedItemShape.gameObject.GetComponent<PopupEmblemPartListItem>();
		var frame = m_selectedItemFrame.gameObject.GetComponent<PopupEmblemPartListItem>();
		var deco = m_selectedItemDeco.gameObject.GetComponent<PopupEmblemPartListItem>();

		if (bg == null || shape == null || frame == null || deco == null)
		{
			if (D.L) Debug.LogError("GetListBuyPart() - GetComponent<PopupEmblemPartListItem>() failed.");
			return ret;
		}

		if(bg.CanBuy)
		{ 
			ret.Add(bg.Data);
		}

		if (shape.CanBuy)
		{
			ret.Add(shape.Data);
		}

		if (frame.CanBuy)
		{
			ret.Add(frame.Data);
		}

		if (deco.CanBuy)
		{
			ret.Add(deco.Data);
		}

		return ret;
	}

	/// <summary>
	/// Calls RefreshUI on every item in all four lists, so lock and buy states redraw after the buy
	/// popup closes.
	/// </summary>
	void RefreshItems()
	{
		RefreshScrollList(m_sclListPartBG);
		RefreshScrollList(m_sclListPartShape);
		RefreshScrollList(m_sclListPartFrame);
		RefreshScrollList(m_sclListPartDeco);
	}

	void RefreshScrollList(UIScrollList list)
	{
		if (list == null)
		{
			return;
		}

		int count = list.Count;
		for(  int i = 0; i < count; i++ )
		{
			var item = list.GetItem(i);
			var partItem = item.gameObject.GetComponent<PopupEmblemPartListItem>();
			if (partItem != null)
			{
				partItem.RefreshUI();
			}
		}
	}
	
	void OnYes()
	{
		if (D.L) Debug.Log ("OnYes");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		// In Select mode the current emblem ID goes to m_delegateOK and the popup closes. All
		// other modes show a notice, open the buy popup or simply close.
		switch (m_eUIMode)
		{
			case Mode.Select :
				{
					m_delegateOK(m_strEmblemID);
					Hide();
				}
				break;

			case Mode.Achievement:
				{
					// When a part is also buyable, the player is told to claim the achievement
					// reward first. Otherwise the notice names the achievement needed.
					if (CheckCanBuy())
					{
						PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#ErrorEMBLEM_Buy_AchvRewardFirst", null);
					}
					else
					{
						// The Achievement mode is reached only when CheckAchievement was true, so
						// with the selection unchanged this returns a part. Its
						// m_strAchievementID1 selects the achievement whose title fills the
						// message.
						var achvFindRet = GetFirstAchievementPart();
						var achievementdata = GameData.GetGuildAchievement(achvFindRet.m_strAchievementID1);
						string msg = Localization.Get("#ErrorEMBLEM_Go_Achv", Localization.Get(achievementdata.m_strTitle));
						PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", msg, null);
					}
				}
				break;

			case Mode.Buy_OnCreate :
				{
					PopupCamera.InstantiateSimpleTitle("#Guild_Emblem_Buy", "#ErrorEMBLEM_Buy_BeforeCreate", null);	// 길드 문양 구매 - 길드 생성부터 해주세요.
				}
				break;

			case Mode.Buy_Master :
				{
					// Buy부분을 체크해서 준다.
					PopupEmblemBuyCamera comp = PopupEmblemBuyCamera.Instantiate();
					comp.m_delegateHide = () =>
					{
						RefreshItems();
						RefreshEmblem();
					};
					comp.Show(GetListBuyPart());
				}
				break;

			case Mode.Achievement_OnCreate :
			case Mode.Update :
			case Mode.Buy_Other:
				{
					Hide();
				}
				break;
		}
	}
	
	void OnTooltip()
	{
		if (D.L) Debug.Log ("OnTooltip");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		string desc = Localization.Get("#Guild_SelectEmblem_Tooltip");	// 지출 골드는 배경을 제외한 부분만 표시됩니다.

		// The tooltip is anchored to this popup's transform, aligned middle right.
		GParticleCamera.ShowToolTip(desc, transform, TextAnchor.MiddleRight);
	}

	// ITopbar
	public Component GetComponent()
	{
		return this;
	}
		
	public Vector3 GetGoldScreenPos()
	{
		return Vector3.zero;
	}
	
	public Vector3 GetCashScreenPos()
	{
		// Projects the cash anchor through this popup's own camera.
		return GetCamera().WorldToScreenPoint(m_tmCash.position);
	}
	
	public Vector3 GetXpScreenPos()
	{
		return Vector3.zero;
	}
	
	public Vector3 GetEnergyScreenPos()
	{
		return Vector3.zero;
	}
		
	/// <summary>
	/// Guild gold shows 0 when there is no guild data. The "n0" format adds digit grouping, for
	/// example 12345 becomes "12,345".
	/// </summary>
	public void SetShow()
	{
		long gold = 0L;
		if(GuildInfo.Data != null)
		{
			gold = GuildInfo.Data.m_nGold;
		}

		m_textGuildGold.Text = string.Format("{0:n0}", gold);
		m_textCash.Text = string.Format("{0:n0}", UserInfo.Data.m_iCash);

		m_textGuildGold.SetCharacterSize(6);
		m_textGuildGold.ResizeByLineCount(1);
		m_textCash.SetCharacterSize(6);
		m_textCash.ResizeByLineCount(1);
	}
	
	public void SetGold()
	{
	}
	
	public void SetCash()
	{
		// Commas are stripped before the shown cash is parsed, so the animation starts from the
		// value currently displayed.
		string cashText = m_textCash.Text.Replace(",", string.Empty);
		int start = int.Parse(cashText, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
		
		StartCoroutine(SetCashAfter(start, UserInfo.Data.m_iCash));
	}
	
	public void SetExp()
	{
	}
	
	public void SetEnergy()
	{
	}
	
	/// <summary>
	/// Counts from start to end over one second of real time, which Time.timeScale does not affect,
	/// easing with ExponentialOut. The do-while draws at least one frame. After the loop, the exact
	/// end value is written, for example "2,000" for end 2000.
	/// </summary>
	IEnumerator SetCashAfter(int start, int end)
	{
		SpriteText text = m_textCash;
		float last = Time.realtimeSinceStartup;
		
		float life = 1.0f;
		float delta = 0f;
		do
		{
			delta = Time.realtimeSinceStartup - last;
			float ratio = delta / life;
			
			int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.ExponentialOut, ratio, 1, start, end);
			text.Text = string.Format("{0:n0}", cur);
			ResizeText(text);

			yield return null;
		} 
		while(delta < life);
		
		text.Text = string.Format("{0:n0}", end);
		ResizeText(text);
	}

	/// <summary>
	/// Same animation as SetCashAfter, but with long values for guild gold, interpolated through
	/// InterpolationD.
	/// </summary>
	IEnumerator SetGuildGoldAfter(long start, long end)
	{
		SpriteText text = m_textGuildGold;
		float last = Time.realtimeSinceStartup;

		float life = 1.0f;
		float delta = 0f;
		do
		{
			delta = Time.realtimeSinceStartup - last;
			float ratio = delta / life;
			
			long cur = (long)UnityUtil.InterpolationD(EZAnimation.EASING_TYPE.ExponentialOut, ratio, 1, start, end);
			text.Text = string.Format("{0:n0}", cur);
			ResizeText(text);

			yield return null;
		} 
		while(delta < life);
		
		text.Text = string.Format("{0:n0}", end);
		ResizeText(text);
	}

	/// <summary>
	/// Resets the text to character size 6 and fits it on one line after each change.
	/// </summary>
	void ResizeText(SpriteText text)
	{
		text.SetCharacterSize(6);
		text.ResizeByLineCount(1);
	}

	public Vector3 GetGuildGoldPos()
	{
		// Projects the guild gold anchor through this popup's own camera.
		return GetCamera().WorldToScreenPoint(m_tmGuildGold.position);
	}

	public Vector3 GetGuildPointPos()
	{
		return Vector3.zero;
	}
	
	/// <summary>
	/// Parses the shown gold after stripping commas and animates it to the guild's current gold, or
	/// to 0 when there is no guild data.
	/// </summary>
	public void SetGuildGold()
	{
		string guildGoldText = m_textGuildGold.Text.Replace(",", string.Empty);
		long start = long.Parse(guildGoldText, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);
		long dest = 0L;
		if (GuildInfo.Data != null)
		{
			dest = GuildInfo.Data.m_nGold;
		}

		StartCoroutine(SetGuildGoldAfter(start, dest));
	}
	
	public void SetGuildPoint()
	{
	}
}
