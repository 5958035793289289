using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Popup listing the player's aquariums (UI/PopupPanel/PopupAquaListCamera). Entering one shows
/// it in the aquarium scene; tapping one's picture makes it the main aquarium; closing the popup calls
/// m_delegateHide, which pops it.
/// </summary>
public class PopupAquaListCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateHide(PopupAquaListCamera popup);

	public static PopupAquaListCamera Instance;

	public DelegateHide m_delegateHide;

	public UIScrollList m_scrollAqua;
	public GameObject m_prefabAquaItem;
	public UIButton m_btnClose;

	private List<AquaV2ListItem> m_listItem = new List<AquaV2ListItem>();

	public static void Show()
	{
		if (Instance == null)
		{
			Object res = Resources.Load("UI/PopupPanel/PopupAquaListCamera");
			if (res == null)
			{
				DebugUtil.LogError("Resources.Load(PopupAquaListCamera) fail");
				return;
			}
			Instance = (Object.Instantiate(res) as GameObject).GetComponent<PopupAquaListCamera>();
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		PopupCameraManager.Push(Instance, Instance.GetType().ToString());
		Instance.gameObject.SetActive(true);
		Instance.UpdateAquaListUI();
	}

	private void Awake()
	{
		Instance = this;
		if (m_btnClose != null)
			m_btnClose.AddInputDelegate(delegate (ref POINTER_INFO ptr)
			{
				if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
					OnEscape();
			});
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// Rebuilds the list from the player's aquariums.
	/// </summary>
	public void UpdateAquaListUI()
	{
		foreach (AquaV2ListItem item in m_listItem)
			Destroy(item.gameObject);
		m_listItem.Clear();
		if (m_scrollAqua != null)
			m_scrollAqua.ClearList(false);

		BCryptList<FishingAquarium> listAqua = UserInfo.Data.m_listAquarium;
		for (int i = 0; i < listAqua.Count; ++i)
		{
			AquariumData data = GameData.GetAquariumByIdAndUpgrade(listAqua[i]);
			if (data == null)
				continue;

			GameObject objItem = Instantiate(m_prefabAquaItem) as GameObject;
			AquaV2ListItem item = objItem.GetComponent<AquaV2ListItem>();
			item.Init(i, data);
			item.m_delEnterAqua = OnEnterAqua;
			item.m_delMainAqua = OnMainAqua;
			m_listItem.Add(item);
			if (m_scrollAqua != null)
				m_scrollAqua.AddItem(objItem);
		}
	}

	private void OnEnterAqua(AquaV2ListItem item)
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		Singleton<iQuariumProc>.Instance.ChangeAquarium(item.m_strAquaId, delegate ()
		{
		});
		gameObject.SetActive(false);
		PopupCameraManager.Pop(this);
	}

	// The row's aquarium becomes the main one (as the old list row did, MyAquaListInfo.OnTapPicture).
	private void OnMainAqua(AquaV2ListItem item)
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		FishingReqSetMainAqua req = new FishingReqSetMainAqua();
		req.m_strMainAquaID = item.Data.m_strBaseID;
		PhpManager.Instance.SendRequest(req, delegate (FishingResSetMainAqua res)
		{
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			UserInfo.Data.m_strMainAquaID = item.m_strAquaId;
			UserInfo.Save();
			foreach (AquaV2ListItem it in m_listItem)
				it.UpdateUI();
		});
	}

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	public void OnEscape()
	{
		gameObject.SetActive(false);
		if (m_delegateHide != null)
			m_delegateHide(this);
	}
}
