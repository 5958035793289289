using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Aquarium move list popup of the aquarium scene (UI/PopupPanel/PopupAquaMoveListCamera): the player's
/// aquariums as move rows (MyAquaListInfo), the shown fish's own marked as current; a tap on another
/// moves the fish there (FishingReqMoveAquaFish2) and calls m_delMoved. While it is open it is reachable
/// through Instance, so a quest change can refresh the quest mark it shows for aquarium (fishtank) quests.
/// </summary>
public class PopupAquaMoveListCamera : MonoBehaviour, IPopupCamera
{
	public static PopupAquaMoveListCamera Instance = null;

	public Transform m_tmQuestMark;
	public UIScrollList m_scrollAqua;
	public GameObject m_prefabAquaItem;
	public UIButton m_btnClose;

	public System.Action m_delMoved;

	GameObject m_objQuestMark = null;
	FishingAquaFish m_fish;
	string m_strCurrAquaId;
	List<MyAquaListInfo> m_listItem = new List<MyAquaListInfo>();

	public static void Show(FishingAquaFish fish, string strCurrAquaId, System.Action delMoved)
	{
		if (Instance == null)
		{
			Object res = Resources.Load("UI/PopupPanel/PopupAquaMoveListCamera");
			if (res == null)
			{
				DebugUtil.LogError("Resources.Load(PopupAquaMoveListCamera) fail");
				return;
			}
			Instance = (Object.Instantiate(res) as GameObject).GetComponent<PopupAquaMoveListCamera>();
		}

		Instance.m_fish = fish;
		Instance.m_strCurrAquaId = strCurrAquaId;
		Instance.m_delMoved = delMoved;
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		PopupCameraManager.Push(Instance, Instance.GetType().ToString());
		Instance.gameObject.SetActive(true);
		Instance.UpdateAquaListUI();
	}

	void Awake()
	{
		Instance = this;
		if (m_btnClose != null)
			m_btnClose.AddInputDelegate(delegate (ref POINTER_INFO ptr)
			{
				if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
					OnEscape();
			});
	}

	void Start()
	{
		UpdateQuestMark();
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void UpdateQuestMark()
	{
		m_objQuestMark = m_objQuestMark.SetQuestMark("fishtank", m_tmQuestMark, new Vector3(0, 0, -0.2f));
	}

	// One move row for each of the player's aquariums, with its fish count.
	private void UpdateAquaListUI()
	{
		foreach (MyAquaListInfo item in m_listItem)
			Destroy(item.gameObject);
		m_listItem.Clear();
		if (m_scrollAqua != null)
			m_scrollAqua.ClearList(false);

		BCryptList<FishingAquarium> listAqua = UserInfo.Data.m_listAquarium;
		for (int i = 0; i < listAqua.Count; ++i)
		{
			GameObject objItem = Instantiate(m_prefabAquaItem);
			MyAquaListInfo item = objItem.GetComponent<MyAquaListInfo>();
			item.Init(i, listAqua[i].m_strAquariumID, listAqua[i].m_nAquariumUpgrade, MyAquaListInfo.AquaListUIType.MoveFish);
			item.ChangeUIType(MyAquaListInfo.AquaListUIType.MoveFish);
			item.SetActive(true);
			item.SetCurrFishCnt(listAqua[i].m_listAquaFish.Count);
			item.SetCurrentAqua(listAqua[i].m_strAquariumID == m_strCurrAquaId);
			item.m_delMoveFish = OnMoveFish;
			m_listItem.Add(item);
			if (m_scrollAqua != null)
				m_scrollAqua.AddItem(objItem);
		}
	}

	private void OnMoveFish(MyAquaListInfo item)
	{
		FishingReqMoveAquaFish2 req = new FishingReqMoveAquaFish2();
		req.m_nAquaFishUID = m_fish.m_nAquaFishUID;
		req.m_strAquaID = item.m_strAquaId;
		PhpManager.Instance.SendRequest(req, delegate (FishingResMoveAquaFish2 res)
		{
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			OnEscape();
			if (m_delMoved != null)
				m_delMoved();
		});
	}

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	public void OnEscape()
	{
		gameObject.SetActive(false);
		PopupCameraManager.Pop(this);
	}
}
