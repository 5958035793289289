/*
 * Shows a popup store of up to six random-shop offers, each built from an item prefab and wired
 * back to OnPurchase, beside a top bar of energy, gold and cash counters. Instantiate loads the
 * prefab and calls Init, then Show pushes the popup onto PopupCameraManager and the topbar stack,
 * fills the grid through Reflash and starts ShowAfter, which waits for the NPC image before fading
 * in the black backdrop and bringing in the panel. A purchase sends a server request, marks the
 * shared RandomShopInfo entry as bought and redraws that item's button. Hide pops both stacks, and
 * HideAfter clears the shared offer list, fires m_delHide and destroys the object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;

public class PopupAshleyStoreCamera : MonoBehaviour, ITopbar, IPopupCamera
{
	private const string TutKeyword = "EV_ASHLEY";

	public Camera m_camera = null;
	public UIPanel m_panel = null;
	public SpriteRoot m_imgBlack = null;
	public SpriteText m_textTitle = null;
	public SpriteText m_textDesc = null;
	public SpriteText m_textEnergy = null;
	public SpriteText m_textGold = null;
	public SpriteText m_textCash = null;
	public SpriteText m_textLastLebi = null;
	public UIButton m_btnOK = null;

	public Transform m_tmEnergy = null;
	public Transform m_tmGold = null;
	public Transform m_tmCash = null;
	public Transform m_tmNpc = null;

    private SimpleImage m_imgNpc = null;

	public delegate void DelegateCommand(bool bYes);
	public DelegateCommand m_delCommand = (bool bYes) => {};
	public delegate void DelegateHide();
	public DelegateHide m_delHide = () => {};

	public delegate void DelegateBuyEnd();
	public DelegateBuyEnd m_delBuyEnd;

	/// <summary>
	/// Drives the backdrop fade through DelegateAniBlack, and Update must tick it every frame for
	/// the fade to advance.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;

	private GameObject[] m_btnToolTips = new GameObject[3];

	private TopbarUIType m_eTopbarUIType = TopbarUIType.None;


	private DailyStoreInfo m_DailyStoreinfo = null;
	private NPC_Dialog m_npcDialog = null;
	/// <summary>
	/// Item scripts built by Reflash, searched by OnPurchase to redraw the one whose item ID was
	/// bought.
	/// </summary>
	private List<PopupAshleyStoreItem> m_ItemsList = new List<PopupAshleyStoreItem>();

    #region INTERFACE

    public Camera GetCamera()
	{
		return m_camera;
	}

	public void OnEscape()
	{
		// Escape closes the popup the same way the close button does, with its sound and input
		// lock.
		OnYes();
	}

	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{		
		// Alpha is half the animation value, so the backdrop peaks at 50% opacity; for example v =
		// 0.6 gives alpha 0.3.
		m_imgBlack.Color = new Color(1.0f, 1.0f, 1.0f, v * 0.5f);

		if (ani == TimeAnimation.Ani.BeginShow)
		{
			// The backdrop is sized and turned on just before it shows, and is turned off only
			// after the hide finishes, so it stays up through the whole fade-out.
			UnityUtil.SetFullSizeMore(m_imgBlack, 1.1f);
			m_imgBlack.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgBlack.gameObject.SetActive(false);
		}
	}

	public void ShowNpcExplain()
	{
		// If either first-enter key is already recorded the dialog is skipped, and the m_npcDialog
		// check below limits it to one dialog per popup instance.
		if (UserInfo.GetFirstEnter(TutKeyword) != null || UserInfo.GetFirstEnter("PopupAshleyStoreCamera") != null)
		{
			return;
		}

		if (m_npcDialog == null)
		{
			UnityEngine.Object prefabObj = Resources.Load("UI/NPC_DIalogPanel/NPC_DialogUI");
			if (prefabObj == null)
			{
				DebugUtil.LogError("NPC_Dialog load fail");
			}
			GameObject goNPC_Dialog = Instantiate(prefabObj) as GameObject;
			m_npcDialog = goNPC_Dialog.GetComponent<NPC_Dialog>();

			//카메라 오려주기 입히기
			Camera uiCamera = UIManager.instance.uiCameras[0].camera;
			// Parented to the first UI camera and centred on it at local depth 2.
			goNPC_Dialog.transform.parent = uiCamera.transform;
			Vector3 localPos = goNPC_Dialog.transform.localPosition;
			localPos.x = 0;
			localPos.y = 0;
			localPos.z = 2.0f;
			goNPC_Dialog.transform.localPosition = localPos;

			m_npcDialog.Init(m_panel.gameObject.GetComponent<Camera>());
			NpcDialogUISytle tutSytle = new NpcDialogUISytle(
				DialogType.Long,
				DialogInputType.BlackScreen,
				DescAlignment.Left,
				NpcType.Ashley,
				0.75f
			);

			m_npcDialog.ShowCustomDialog("#InAppCash_Event_AsianGirl", tutSytle);

			// The event is sent and the first-enter key is saved only when the dialog hides, so a
			// dialog that never closes is shown again next time.
			m_npcDialog.m_delHide = () =>
			{
				EventInfo.SendEvent(TutKeyword);

				UserInfo.Instance.AppendFirstEnter(TutKeyword, "True" );
				UserInfo.SaveNow();
			};
		}
	}

	#endregion

	void Awake()
	{
		// Instantiate calls Init right after this, which replaces this animation with a fresh
		// hidden one.
		UnityUtil.CheckRenderCamera(this, GetComponent<Camera>());

		UnityUtil.SetButtonScript(this);

		m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(DelegateAniBlack));
		// HideJust starts the backdrop fully hidden without playing a fade.
		m_aniBlack.HideJust();
	}

	void Start()
	{
	}

	/// <summary>
	/// Clears the script list and builds one item per offer from RandomShopInfo.InstanceList in a
	/// 3-column grid, then fills the counters and the localized texts; it always returns 0.
	/// </summary>
	private int Reflash()
	{
		m_ItemsList.Clear();
		GameObject objAshleyItem = Resources.Load("UI/PopupPanel/PopupAshleyStoreItem") as GameObject;
		for (int i = 0; i < RandomShopInfo.InstanceList.Count; ++i)
		{
			// Only six slots exist, so offers past the sixth are not shown.
			if (i >= 6)
			{
				break;
			}

			GameObject ashleyItem = GameObject.Instantiate(objAshleyItem);
			ashleyItem.transform.parent = m_panel.gameObject.transform;
			// Column is i % 3 and row is i / 3; for example i = 4 gives x = 1, y = 1 and position
			// (0, -5, -0.1), and i = 0 gives (-34, -50).
			int x = i % 3;
			int y = i / 3;
			ashleyItem.transform.localPosition = new Vector3(-34f + (34 * x), -50f + (45f * y), -0.1f);
			ashleyItem.name = i + "_PopupAshleyStoreItem";

			var script = ashleyItem.GetComponent<PopupAshleyStoreItem>();
			var info = RandomShopInfo.InstanceList[i];

			// Each item calls OnPurchase with its item ID when its buy button is used.
			script.SetData(info, OnPurchase);

			m_ItemsList.Add(script);
		}

		m_textEnergy.Text = string.Format("{0}/{1}", UserInfo.Data.m_iEnergy, UserInfo.FullEnergy);
		m_textGold.Text = string.Format("{0:n0}", UserInfo.Data.m_iGold);
		m_textCash.Text = string.Format("{0:n0}", UserInfo.Data.m_iCash);

		// The balance label is refreshed only when IsLebi is set; otherwise it is moved to the
		// hidden layer.
		if (InAppCallBack.IsLebi)
		{
			UpdateCurLebi();
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Hide);
		}

		m_textTitle.maxWidth = 82;
		m_textTitle.lineSpacing = 0.9f;
		m_textTitle.multiline = true;

		m_textTitle.LocalizedText = "#InAppCash_Ashley_Title";
		m_textDesc.LocalizedText = "#InAppCash_Ashley_Desc";
		m_btnOK.spriteText.LocalizedText = "#ButtonClose";

		return 0;
	}

	/// <summary>
	/// Finds the offer by item ID in the shared list and does nothing if no offer matches; input is
	/// locked for 0.2 s first.
	/// </summary>
	private void OnPurchase(string strItemID)
	{
		PluginManager.LockInputTimer(0.2f);

		RandomShopInfo SelectInfo = null;
		foreach (var info in RandomShopInfo.InstanceList)
		{
			if (info.ItemID == strItemID)
			{
				SelectInfo = info;
				break;
			}
		}

		if (SelectInfo == null)
		{
			return;
		}

		// The request carries the offer's ID with its gold and cash prices, and the callback runs
		// only when the response arrives.
		PhpManager.Instance.SendRequest(SelectInfo.ItemID, SelectInfo.Gold, SelectInfo.Cash, new FishingReqRandomStoreReward.ResFunc(delegate (FishingResRandomStoreReward res)
		{
			if (res.IsReturnFail)
			{
				PopupCamera.ShowProtocolErrorMsg(res);
			}
			else
			{
				SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);
				// UpdateBuyBtn reads this flag to disable the button and switch to the bought
				// price icon.
				SelectInfo.isBuy = true;

				// Which message is shown depends on whether the server reports new mail.
				if (res.m_bNewMail)
				{
					PopupCamera.InstantiateSimple("#Error_NewMail_None");
				}
				else
				{
					PopupCamera.InstantiateSimple("#BuyWaitSuccess");
				}

				// Only the first item script with a matching ID is redrawn.
				foreach (var script in m_ItemsList)
				{
					if (script.IsCheckItemID(SelectInfo.ItemID))
					{
						script.UpdateBuyBtn();
						break;
					}
				}
			}
		}));
    }

	void Update()
	{
		m_aniBlack.Update();
	}

	private void Init()
	{
		UnityUtil.SetButtonScript(this);

		m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(DelegateAniBlack));
		m_aniBlack.HideJust();
	}

	public void Show()
	{
		// The popup is pushed before the grid is built, and the topbar is pushed last.
		PopupCameraManager.Push(this, GetType().ToString());

		Reflash();
		StartCoroutine(ShowAfter());

		GParticleCamera.PushTopbar(this);
	}

	/// <summary>
	/// Both stacks are popped at once, but the panel dismissal and destruction wait a frame in
	/// HideAfter.
	/// </summary>
	public void Hide()
	{
		GParticleCamera.PopTopbar(this);

		PopupCameraManager.Pop(this);

		StartCoroutine(HideAfter());
	}

	IEnumerator ShowAfter()
	{
        // The loader callback places the image under m_tmNpc at scale 340 and sets m_imgNpc, which
        // the loop below polls, so the panel comes in only after the image has arrived.
        NpcImageLoader.LoadNpcImage(new NpcImageLoader.NpcLoaderArgument() { fname = NpcImageLoader.FILENAME_NPC_IMG[2] },
                                        (SimpleImage simg) =>
                                        {
                                            simg.transform.parent = m_tmNpc;
                                            simg.transform.localPosition = new Vector3(0, 0, -1f);
                                            simg.transform.localScale = new Vector3(340f, 340f, 340f);

                                            m_imgNpc = simg;
                                        });
        while (m_imgNpc == null) { yield return null; }

		// One more frame passes after the image arrives before the fade and panel start.
		yield return null;

		m_aniBlack.Show(true);

		m_panel.BringIn();

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		ShowNpcExplain();
	}
	IEnumerator HideAfter()
	{
		yield return null;

		// Clears the shared offer list, so Reflash finds no offers on a later Show unless the list
		// is refilled first.
		RandomShopInfo.InstanceList.Clear();
		m_panel.Dismiss();

		m_aniBlack.Show(false);

		m_delHide();

		// Destruction runs OnDestroy, which cancels icon loads and pops both stacks again.
		DestroyImmediate(gameObject);
	}

	private void OnYes()
	{
		PluginManager.LockInputTimer(0.2f);

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

		Hide();
	}

	/// <summary>
	/// Loads and spawns the prefab, and returns null after destroying the instance if it lacks this
	/// component.
	/// </summary>
	public static PopupAshleyStoreCamera Instantiate()
	{
		UnityEngine.Object prefab = Resources.Load("UI/PopupPanel/PopupAshleyStoreCamera");
		GameObject inst = Instantiate(prefab) as GameObject;

		PopupAshleyStoreCamera script = inst.GetComponent<PopupAshleyStoreCamera>();
		if (null == script)
		{
			if (D.L)
			{
			    Debug.LogError("Resources.Load(PopupAshleyStoreCamera) -> GetComponent<PopupAshleyStoreCamera>() fail");
			}else{}

			Destroy(inst);
			return null;
		}

		script.Init();

		return script;
	}

	public Component GetComponent()
	{
		return this;
	}

	public Vector3 GetGoldScreenPos()
	{
		// Converts the counter anchor's world position to screen coordinates through this popup's
		// camera; XP has no counter and returns zero.
		return GetCamera().WorldToScreenPoint(m_tmGold.position);
	}
	public Vector3 GetCashScreenPos()
	{
		return GetCamera().WorldToScreenPoint(m_tmCash.position);
	}
	public Vector3 GetXpScreenPos()
	{
		return Vector3.zero;
	}
	public Vector3 GetEnergyScreenPos()
	{
		return GetCamera().WorldToScreenPoint(m_tmEnergy.position);
	}

	/// <summary>
	/// The start value is read back from the displayed text, so the text must hold only digits and
	/// group separators (e.g. "12,345" -&gt; 12345) or Parse throws.
	/// </summary>
	public void SetGold()
	{
		string temp = m_textGold.Text.Replace(",", string.Empty);
		int start = Int32.Parse(temp, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);

		// Counts the gold text from its shown value up or down to the current data value over one
		// second.
		StartCoroutine(SetGoldAfter(start, UserInfo.Data.m_iGold));
	}
	/// <summary>
	/// Sets the counters at once without animating, then fits the gold text.
	/// </summary>
	public void SetShow()
	{
		m_textGold.Text = string.Format("{0:n0}", UserInfo.Data.m_iGold);
		m_textCash.Text = string.Format("{0:n0}", UserInfo.Data.m_iCash);
		m_textEnergy.Text = string.Format("{0}/{1}", UserInfo.Data.m_iEnergy, UserInfo.FullEnergy);

		if (InAppCallBack.IsLebi)
		{
			UpdateCurLebi();
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Hide);
		}

        // 이쁘게 조절
        if (m_textGold.GetDisplayLineCount() > 1)
        {
            // Gold text that wraps is shrunk to one line; otherwise its size is set back to 6.2.
            Localization.ResizeToSinglelineText(m_textGold, m_textGold.Text);
        }
        else if (m_textGold.characterSize != 6.2f)
        {
            m_textGold.SetCharacterSize(6.2f);
        }
    }
	/// <summary>
	/// Animates cash like SetGold and also refreshes the balance label.
	/// </summary>
	public void SetCash()
	{
		string temp = m_textCash.Text.Replace(",", string.Empty);
		int start = Int32.Parse(temp, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.CurrentCulture);

		StartCoroutine(SetCashAfter(start, UserInfo.Data.m_iCash));

		if (InAppCallBack.IsLebi)
		{
			UpdateCurLebi();
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Hide);
		}
	}
	public void SetExp()
	{

	}
	public void SetEnergy()
	{
		// Reads the part before the slash, for example "30/50" gives 30; Parse uses default styles
		// here, so that part must be plain digits.
		string[] temp = m_textEnergy.Text.Split('/');
		int start = Int32.Parse(temp[0]);

		StartCoroutine(SetEnergyAfter(start, UserInfo.Data.m_iEnergy));
	}
	/// <summary>
	/// Times itself with realtimeSinceStartup over one second; the do-while draws at least one
	/// frame, and r can pass 1 on the last frame, so the exact end value is written after the loop.
	/// </summary>
	private IEnumerator SetEnergyAfter(int start, int end)
	{
		SpriteText text = m_textEnergy;
		float last = Time.realtimeSinceStartup;
		float life = 1.0f;
		float delta;
		do
		{
			delta = Time.realtimeSinceStartup - last;
			float r = delta / life;
			int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Spring, r, 1.0f, start, end);

			text.Text = string.Format("{0}/{1}", cur, UserInfo.FullEnergy);
			yield return null;

		} while (delta < life);

		text.Text = string.Format("{0}/{1}", end, UserInfo.FullEnergy);

        // 이쁘게 조절
        if (m_textEnergy.GetDisplayLineCount() > 1)
        {
            Localization.ResizeToSinglelineText(m_textEnergy, m_textEnergy.Text);
        }
        else if (m_textEnergy.characterSize != 6.2f)
        {
            m_textEnergy.SetCharacterSize(6.2f);
        }
    }
    private IEnumerator SetGoldAfter(int start, int end)
	{
		SpriteText text = m_textGold;
		float last = Time.realtimeSinceStartup;
		float life = 1.0f;
		float delta;
		do
		{
			delta = Time.realtimeSinceStartup - last;
			float r = delta / life;
			int cur = (int)UnityUtil.InterpolationD(EZAnimation.EASING_TYPE.Spring, r, 1.0f, start, end);

			text.Text = string.Format("{0:n0}", cur);
			yield return null;

		} while (delta < life);

		text.Text = string.Format("{0:n0}", end);

        // 이쁘게 조절
        if (m_textGold.GetDisplayLineCount() > 1)
        {
            Localization.ResizeToSinglelineText(m_textGold, m_textGold.Text);
        }
        else if (m_textGold.characterSize != 6.2f)
        {
            m_textGold.SetCharacterSize(6.2f);
        }
    }
	private IEnumerator SetCashAfter(int start, int end)
	{
		SpriteText text = m_textCash;
		float last = Time.realtimeSinceStartup;
		float life = 1.0f;
		float delta;
		do
		{
			delta = Time.realtimeSinceStartup - last;
			float r = delta / life;
			int cur = (int)UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Spring, r, 1.0f, start, end);

			text.Text = string.Format("{0:n0}", cur);
			yield return null;

		} while (delta < life);

		text.Text = string.Format("{0:n0}", end);
	}


	/// <summary>
	/// Asks the in-app plugin for the balance keyed by HubUID; without a plugin nLebi stays 0 and
	/// the label shows 0, while a negative result hides the label.
	/// </summary>
	public void UpdateCurLebi()
	{
		int nLebi = 0;
		if(PluginManager.Instance.InAppPlugIn != null)
		{
			nLebi = PluginManager.Instance.InAppPlugIn.iapRequestBalance(UserInfo.HubUID.ToString());			
		}

		if(nLebi >= 0)
		{
			UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Show_NoInput);			
			m_textLastLebi.LocalizedText = Localization.Get("#S7_Lebi") + " " + nLebi.ToString();
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_textLastLebi.transform, UnityLayer.Hide);			
		}
	}

	/// <summary>
	/// Cancels icon loads tied to this component and pops it from both stacks, including when it is
	/// destroyed without Hide.
	/// </summary>
	void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);

		GParticleCamera.PopTopbar(this);
		PopupCameraManager.Pop(this);
	}

    #region TopbarUI

    /// <summary>
    /// This popup has no guild counters, so these return zero or do nothing.
    /// </summary>
    public Vector3 GetGuildGoldPos()
    {
        return Vector3.zero;
    }

    public Vector3 GetGuildPointPos()
    {
        return Vector3.zero;
    }

    public void SetGuildGold()
    {

    }

    public void SetGuildPoint()
    {

    }

    #endregion
}
