/*
 * Lists the daily store items as rows in a popup, and opens a purchase popup for the row the
 * player taps. Instantiate loads the prefab and runs Init, and Show then registers the popup with
 * PopupCameraManager. Show rebuilds the rows from DailyStoreData.m_dicDailyStoreInfos before
 * fading in a frame later. Each row's buy button calls OnBuy01 to OnBuy09 by name, and those feed
 * the row index to PopupShow. Hide unregisters the popup, then on the next frame dismisses the
 * panel, calls m_delHide and destroys the object.
 */
using UnityEngine;
using System;
using System.Collections;


public class PopupLimitStorelistCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateCommand(bool bYes);
	public DelegateCommand m_delegateCommand = (bool a) => {};

	public Camera m_camera;
	public UIPanel m_panel;
	public SpriteRoot m_imgBlack;
	public SpriteText m_textTitle;

	TimeAnimation m_aniBlack = TimeAnimation.Empty;

	private GameObject[] m_ItemGameObjs = null;
	public UIButton m_btnOK;
	public UIButton m_btnClose;

	public delegate void DelegateBuyEnd();
	public DelegateBuyEnd m_delBuyEnd;

	private SpriteText[] m_sprTextItemNames = null;
	private string[] m_strItemName = null;

	public DelegateCommand m_delCommand = (bool a) => {};

	public delegate void DelegateHide();
	public DelegateHide m_delHide = () => {};

	public static bool m_bFirstOpen = false;


	public Camera GetCamera()
	{
		return m_camera;
	}


	public void OnEscape()
	{
		OnClose();
	}


	void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// Backdrop alpha is half of v, so v = 1 gives 0.5.
		m_imgBlack.Color = new Color(1, 1, 1, v * 0.5f);
		if (ani == TimeAnimation.Ani.BeginShow)
		{
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	void Start () {
	    
	}
	
	/// <summary>
	/// Clones the hidden 1_ITEM template once per store entry, in dictionary order, and records
	/// each entry's ID for PopupShow. With no entries it returns before touching the template, and
	/// the arrays stay null.
	/// </summary>
	int Reflash()
	{
		m_sprTextItemNames = null;
		m_strItemName = null;
		m_ItemGameObjs = null;
		int iItemCount = DailyStoreData.m_dicDailyStoreInfos.Count;

		if (iItemCount <= 0)
		{
			return 0;
		}

		m_sprTextItemNames = new SpriteText[iItemCount];
		m_strItemName = new string[iItemCount];
		m_ItemGameObjs = new GameObject[iItemCount];

		GameObject itemObj = gameObject.transform.FindChild("PopupPanel/1_ITEM").gameObject;
		// Rows stack downward from y = 62 in steps of 15, so rows 0, 1 and 2 sit at 62, 47 and 32.
		Vector3 pos = new Vector3(0.0f, 62.0f, -1.5f);

		int idx = 0;
		foreach (DailyStoreInfo info in DailyStoreData.m_dicDailyStoreInfos.Values)
		{
			m_ItemGameObjs[idx] = GameObject.Instantiate(itemObj);
			m_ItemGameObjs[idx].name = (idx + 1) + "_ITEM";
			m_ItemGameObjs[idx].transform.parent = itemObj.transform.parent;
			m_ItemGameObjs[idx].transform.localPosition = pos;

			pos.y -= 15.0f;

			GameObject o = m_ItemGameObjs[idx].transform.FindChild("0_TEXT_ITEM_NAME").gameObject;
			m_sprTextItemNames[idx] = (SpriteText)o.GetComponent(typeof(SpriteText));
			m_strItemName[idx] = info.m_strID;

			m_sprTextItemNames[idx].LocalizedText = m_strItemName[idx];

			o = m_ItemGameObjs[idx].transform.FindChild("BTN_BUY").gameObject;
			UIButton button = o.GetComponent<UIButton>();


			// Row idx 0 gets "OnBuy01", which calls PopupShow(0); handlers are defined for the
			// first nine rows only.
			button.methodToInvoke = "OnBuy0" + (idx + 1);
			button.scriptWithMethodToInvoke = this;

			idx++;
		}

		// Hides the template so that only the clones remain visible.
		itemObj.SetActive(false);

		return 0;
	}

	void Update () {
		m_aniBlack.Update();
	}
	
	/// <summary>
	/// Called by Instantiate before Show, so the buttons are bound and the fade exists before the
	/// first Update.
	/// </summary>
	void Init()
	{
		UnityUtil.SetButtonScript(this);		
		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);
		m_aniBlack.HideJust();
	}
	
	public void Show()
	{
		// Registers the popup first, so the back key reaches OnEscape while the popup is open.
		PopupCameraManager.Push(this, GetType().ToString());

		Reflash();

	    StartCoroutine(ShowAfter());
	}

	public void Hide()
	{
		PopupCameraManager.Pop(this);

        // Unregisters at once, but the teardown waits one frame.
        StartCoroutine(HideAfter());
	}

	IEnumerator ShowAfter()
	{
		yield return null;

		m_aniBlack.Show(true);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
	}
	IEnumerator HideAfter()
	{
		yield return null;

		m_panel.Dismiss();
		m_aniBlack.Show(false);
		// m_delHide runs before the object is destroyed.
		m_delHide();

		GameObject.Destroy(gameObject);
	}

	public static PopupLimitStorelistCamera Instantiate()
	{
		GameObject prefab = Resources.Load("UI/PopupPanel/PopupLimitStorelistCamera") as GameObject;
		GameObject obj = GameObject.Instantiate(prefab);
		PopupLimitStorelistCamera popup = obj.GetComponent<PopupLimitStorelistCamera>();
		
		// If the prefab has no PopupLimitStorelistCamera component, the clone is destroyed and the
		// caller gets null.
		if (null == popup)
		{
            if (D.L) Debug.LogError("Resources.Load(PopupLimitStorelistCamera) -> GetComponent<PopupLimitStorelistCamera>() fail");
			GameObject.Destroy(obj);
			return null;
		}

		popup.Init();
		
		return popup;
	}
	
	void OnYes()
	{
       if (D.L) Debug.Log("OnYes");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	    Hide();
	}

	void OnClose()
	{
       if (D.L) Debug.Log("OnClose");
		SoundManager.Instance.PlayXButtonSound();
        Hide();
	}


	void OnBuy01()
	{
		PopupShow(0);
	}

	void OnBuy02()
	{
		PopupShow(1);
	}

	void OnBuy03()
	{
		PopupShow(2);
	}

	void OnBuy04()
	{
		PopupShow(3);
	}

	void OnBuy05()
	{
		PopupShow(4);
	}

	void OnBuy06()
	{
		PopupShow(5);
	}

	void OnBuy07()
	{
		PopupShow(6);
	}

	void OnBuy08()
	{
		PopupShow(7);
	}

	void OnBuy09()
	{
		PopupShow(8);
	}

	void PopupShow(int iIndex)
	{
		// The index comes from the button's handler name and must be within the arrays built by
		// Reflash.
		if (null == m_sprTextItemNames[iIndex])
		{
			return;
		}

		// The entry is looked up again by its stored ID, so an entry removed since Reflash does
		// nothing.
		if (!DailyStoreData.m_dicDailyStoreInfos.ContainsKey(m_strItemName[iIndex]))
		{
			return;
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		DailyStoreInfo info = DailyStoreData.m_dicDailyStoreInfos[m_strItemName[iIndex]];

			if (null != info)
			{
				if(MainTitleScene.Instance != null /* MainTitleScene 에서만 체크 하는 이유는 AppTopScene에서 할 경우 추가 수정 및 QA 체크 필요 하고, 일정을 얼마 남기지 않은 시점이기 때문에 안정성을 위해서 여기만 처리 한다. */)
				{
					// The ready check applies only when MainTitleScene.Instance exists; elsewhere
					// the purchase popup opens without it.
					if(!MainTitleScene.m_bStoreReady)
					{
						PopupCamera.InstantiateSimple("#DailyStore_ReadyInApp");
						return;
					}
				}

				PopupLimitStoreCamera limitStorePopup = PopupLimitStoreCamera.Instantiate(MainTitleScene.DoNotShowAgainDailyStore);
				limitStorePopup.m_delegateCheckBox = (PopupLimitStoreCamera popup, bool isCheck) =>
				{
					if (isCheck)
					{
						// 체크했으면 해당 팝업을 오늘은 다시 안띄운다.
						UserInfo.Instance.AppendEvent("PopupLimitStoreCamera", System.DateTime.Today.ToString());
					}
					else
					{
						// 체크하지 않았으면 해당 이벤트를 찾아 제거 or
						// 빈문자로 해주면 해당 팝업은 다시 띄운다.
						UserInfo.Instance.AppendEvent("PopupLimitStoreCamera", string.Empty);
					}

					// Saves right away in both branches, so the checkbox choice persists without a
					// later save.
					UserInfo.SaveNow();
				};
				// The purchase popup receives the entry looked up here.
				limitStorePopup.Show(info);
			}
			else
			{
				PopupCamera.InstantiateSimple("#DailyStore_Close");
			}
	}
}
