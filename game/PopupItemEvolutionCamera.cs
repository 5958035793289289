/*
 * Drives the equipment evolution popup: Init builds a shared PopupItemEvolutionStatus from the
 * item and fills the material slots, the info panel and the NPC tip pages, and Show then animates
 * the popup in. Child popups for materials and drugs report back through callbacks that write into
 * that status object and refresh the slots, info panel and bottom button. OnEvolution confirms the
 * gold price and sends the evolution request. When the result popup finishes, success hides this
 * popup and failure resets materials and drugs for another try. Hide animates out, fires
 * m_delHide, pops the camera stack and destroys the GameObject. Tutorial progress and seen drug
 * counts are stored as UserInfo first-enter entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupItemEvolutionCamera : MonoBehaviour, IPopupCamera
{
	public delegate void DelegateHide();
	/// <summary>
	/// Starts as an empty delegate so it can be invoked with no subscriber. HideAfter calls it
	/// after the dismiss delay, before the popup is popped and destroyed.
	/// </summary>
	public DelegateHide m_delHide = delegate {};

	public delegate void DelegateEvolution(bool bSuccess);
	/// <summary>
	/// Receives the server's success flag once the result popup's update callback runs, before this
	/// popup hides on success or resets on failure.
	/// </summary>
	public DelegateEvolution m_delEvolution = delegate {};

	#region data
	/// <summary>
	/// Hold the premium and normal drug counts as strings, written by SaveCurrentDrugCount and read
	/// by CheckDrugNewMark to decide the NEW mark.
	/// </summary>
	public const string EVO_DRUG_P_SAVE_KEY = "EvoDrugPCount";
	public const string EVO_DRUG_N_SAVE_KEY = "EvoDrugNCount";

	/// <summary>
	/// A tutorial counts as complete once UserInfo.GetFirstEnter returns non-null for its key.
	/// </summary>
	public const string MAT_LOCK_TUT_KEY = "EV_TUT_LOCK";
	public const string EVOLUTION_TUT_KEY = "EV_TUT_EVO";
	public const string SIX_EVOLUTION_TUT_KEY = "EV_TUT_EVO6";
	#endregion

	/// <summary>
	/// Fades the black backdrop over 0.2 seconds, and it only advances when Update ticks it.
	/// </summary>
	private TimeAnimation m_aniBlack = TimeAnimation.Empty;
	public SpriteRoot m_imgBlack;

	public UIPanel m_panel;

	#region title
	public SpriteText m_textTitle;
	#endregion

	#region desc
	public UIScrollList m_sclNpcDesc;
	public UIListItemContainer m_npcDescContainer;
	public SpriteText m_textNpcDescPage;
	#endregion

	#region main desc
	public SpriteText m_textEvolutionDesc;
	private LoopAnimation m_aniDescBlink = LoopAnimation.Empty;
	#endregion

	#region EvolutionInfoUI
	public Transform m_tmEvolutionInfoWrapper;
	private PopupItemEvolutionInfo m_itemEvolutionInfo;
	#endregion

	#region material
	public PopupItemEvolutionMatItem[] m_arrMatItemBtns = null;
	#endregion

	#region Drug 
	public UIButton m_btnDrug;
	public SpriteRoot m_imgDrugGradeColor;
	public SpriteText m_textDrug;
	public SpriteText m_textDrugCount;
	#endregion

	#region init npc desc
	private bool m_bInitNpcDesc = false;
	private int m_iCurrentNpcDesc;
	private List<string> m_listNpcDesc;

	/// <summary>
	/// Static, so it is shared by every instance. Each InitNpcDesc starts at this page and advances
	/// it by one, so the next opening shows the next tip. ResetPageNumber sets it back to 0.
	/// </summary>
	static int ms_iStartNpcDesc = 0;
	#endregion

	#region bottom common
	public UIButton m_btnBottom;
	public SpriteText m_textBtnBottom;
	public Transform m_tmBtnBottom;
	public Transform m_tmBtnTooltip;

	// tut
	public GameObject m_objTutBlackScreen;
	private GameObject m_objTutArrow;
	#endregion
	
	public Camera GetCamera() { return GetComponent<Camera>(); }

	/// <summary>
	/// Created in Init, which must therefore run before Show's later steps, material or drug
	/// selection, or evolution touch m_status.
	/// </summary>
	PopupItemEvolutionStatus m_status;
	/// <summary>
	/// Captured just before the request is sent, so the success popup can compare against the
	/// damage from before evolution.
	/// </summary>
	int m_iPrevDamage;
	GameObject m_objEvolutionMark;

	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		// v runs 0 to 1, so the backdrop alpha peaks at 0.8.
		m_imgBlack.Color = new Color(1f, 1f, 1f, v * 0.8f);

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

	private void InitGrayButton()
	{
		if (D.L) { Debug.LogError("InitGrayButton"); }

		SetBottomGray("#Evolution_MaterialMorePopup");
	}

	/// <summary>
	/// Created lazily on the first SetBottomGray call. It copies the real button's parent,
	/// position, scale and size so it sits exactly over it.
	/// </summary>
	UIButton m_btnBottomGray = null;
	/// <summary>
	/// A null msg shows the real bottom button and hides the gray one. Any other msg hides the real
	/// button and shows the gray one with the same label and msg as its message.
	/// </summary>
	public void SetBottomGray(string msg)
	{
		if (D.L) { Debug.LogError("SetBottomGray: " + msg); }

		if (m_btnBottomGray == null)
		{
			m_btnBottomGray = ButtonGray.CreateButton();
			m_btnBottomGray.gameObject.layer = UnityLayer.Show_Input;
			m_btnBottomGray.name = "ButtonBottomGray_" + msg;
			m_btnBottomGray.transform.parent = m_btnBottom.transform.parent;
			m_btnBottomGray.transform.localPosition = m_btnBottom.transform.localPosition;
			m_btnBottomGray.transform.localScale = m_btnBottom.transform.localScale;
			m_btnBottomGray.SetSize(m_btnBottom.width, m_btnBottom.height);
		}

		if (msg == null)
		{
			m_btnBottom.gameObject.SetActive(true);
			m_btnBottomGray.gameObject.SetActive(false);
		}
		else
		{
			m_btnBottom.gameObject.SetActive(false);
			m_btnBottomGray.gameObject.SetActive(true);
			m_btnBottomGray.LocalizedText = m_btnBottom.spriteText.Text;
			ButtonGray.SetMessage(m_btnBottomGray, msg);
		}
	}

	public void OnEscape()
	{
		if (D.L) { Debug.Log("OnEscape. Upgrade reset camera"); }
		OnClose();
	}

	void Awake()
	{
		m_textTitle.LocalizedText = "#Evolution_Equipment";
		m_textDrug.LocalizedText = "#Evolution_Adjurvants";
		m_imgDrugGradeColor.Color = new Color(0f, 0f, 0f, 0f);

		m_textBtnBottom.LocalizedText = "#Evolution";

		m_aniBlack = new TimeAnimation(0.2f, DelegateAniBlack);

		m_aniDescBlink = UnityUtil.MakeCommonTextBlinkAnimation(m_textEvolutionDesc);

		m_objEvolutionMark = UnityUtil.LoadEvolutionMark(m_tmBtnBottom, new Vector3(20, 5, -3));
		GameObjectUtil.SmartActive(m_objEvolutionMark, false);
	}

	/// <summary>
	/// On first access, loads the info prefab under m_tmEvolutionInfoWrapper. HideAfter reads the
	/// field directly, so it relies on Init or ShowAfter having created it through this property
	/// first.
	/// </summary>
	PopupItemEvolutionInfo ItemEvolutionInfo
	{
		get
		{
			if (m_itemEvolutionInfo == null)
			{
				Object oPrefab = Resources.Load("UI/PopupPanel/PopupItemEvolutionInfo");
				GameObject goPopupInfoUI = Instantiate(oPrefab) as GameObject;
				goPopupInfoUI.transform.parent = m_tmEvolutionInfoWrapper;
				goPopupInfoUI.transform.localPosition = Vector3.zero;

				m_itemEvolutionInfo = goPopupInfoUI.GetComponent<PopupItemEvolutionInfo>();
			}

			return m_itemEvolutionInfo;
		}
	}

	void Start()
	{
	}

	void Update()
	{
		// Both animations advance only here, once per frame.
		m_aniBlack.Update();
		m_aniDescBlink.Update();
	}

	public void Show()
	{
		// Input stays locked until the end of ShowAfter, one frame plus 0.3 seconds later.
		UIManager.SafeLockInput();

		PopupCameraManager.Push(this, GetType().ToString());

		StartCoroutine(ShowAfter());
		// Runs before the coroutine's first yield returns, so the gray button is in place from the
		// first frame.
		InitGrayButton();
	}

	IEnumerator ShowAfter()
	{
		yield return null;

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);
		m_aniBlack.Show(true);

		m_panel.BringIn();

		yield return new WaitForSeconds(0.3f);

		// While the tutorial is unfinished, the tooltip button is moved 1 unit in front of the
		// black screen on z so it stays visible. An arrow is placed 3 units to its left, rotated
		// 90 degrees.
		if (IsCompleteTutorial() == false)
		{
			m_objTutBlackScreen.SetActive(true);

			Vector3 v3Pos = m_tmBtnTooltip.position;
			v3Pos.z = m_objTutBlackScreen.transform.position.z - 1f;
			m_tmBtnTooltip.position = v3Pos;

			v3Pos = m_tmBtnTooltip.localPosition;
			v3Pos.x -= 3f;
			m_objTutArrow = UnityUtil.LoadArrow(m_tmBtnTooltip.parent, v3Pos, Quaternion.Euler(0, 0, 90));
		}
		else
		{
			m_objTutBlackScreen.SetActive(false);
		}

		CheckDrugNewMark();

		m_aniDescBlink.Reset();
		m_aniDescBlink.Play();

		ItemEvolutionInfo.ShowAfter();
		UIManager.SafeUnlockInput();
	}

	public void Hide()
	{
		m_aniDescBlink.Stop();

		StartCoroutine(HideAfter());
	}

	IEnumerator HideAfter()
	{
		yield return null;

		m_itemEvolutionInfo.HideAfter();

		// Hides the shared parent of the material buttons, which requires the array to have at
		// least one entry.
		m_arrMatItemBtns[0].transform.parent.gameObject.SetActive(false);

		GameObjectUtil.SmartActive(m_objEvolutionMark, false);

		m_aniBlack.Show(false);
		m_panel.Dismiss();

		yield return new WaitForSeconds(0.3f);

		// The hide callback runs before the pop and the destroy, while this object still exists.
		m_delHide();

		PopupCameraManager.Pop(this);
		Destroy(gameObject);
	}

	public void Init(ShopItemData data)
	{
		m_status = new PopupItemEvolutionStatus(data);

		m_textEvolutionDesc.LocalizedText = "#Evolution_MainDesc_02";

		// Slots below the required count are initialised as enabled and the rest as disabled. For
		// example, with 3 required and 5 slots, indices 0 to 2 get true and 3 to 4 get false.
		int iMatCount = m_status.GetRequiredMaterialCount();
		for (int ix = 0; ix < m_arrMatItemBtns.Length; ++ix)
		{
			if (ix < iMatCount)
			{
				m_arrMatItemBtns[ix].Init(ix, m_status.GetItemGradeOld(), true);
			}
			else
			{
				m_arrMatItemBtns[ix].Init(ix, m_status.GetItemGradeOld(), false);
			}
		}

		ItemEvolutionInfo.Init(m_status);

		SetNpcDesc();

		m_textBtnBottom.LocalizedText = "#Evolution";
	}

	/// <summary>
	/// Wraps the page index at both ends. With 4 pages, Prev from 0 goes to -1 and becomes 3, and
	/// Next from 3 goes to 4 and becomes 0.
	/// </summary>
	void SetNpcDesc()
	{
		if (m_bInitNpcDesc == false)
		{
			InitNpcDesc();
		}

		if (m_iCurrentNpcDesc < 0)
		{
			m_iCurrentNpcDesc = m_listNpcDesc.Count - 1;
		}
		else if (m_iCurrentNpcDesc >= m_listNpcDesc.Count)
		{
			m_iCurrentNpcDesc = 0;
		}

		m_npcDescContainer.Text = Localization.Get(m_listNpcDesc[m_iCurrentNpcDesc]);

		float textHeight = m_npcDescContainer.spriteText.TotalHeight;
		if (D.L) { Debug.Log(textHeight); }
		// The visible height is capped at 19, so longer text scrolls inside the list instead of
		// growing it.
		if (textHeight > 19f) { textHeight = 19f; }
		m_sclNpcDesc.viewableArea = new Vector2(m_sclNpcDesc.viewableArea.x, textHeight);
		m_sclNpcDesc.UpdateCamera();
		// The page label is 1-based, for example "2/4" when the index is 1.
		m_textNpcDescPage.Text = string.Format("{0}/{1}", m_iCurrentNpcDesc + 1, m_listNpcDesc.Count);
	}

	/// <summary>
	/// Probes the keys _01, _02, and so on until one is missing in Localization, since {0:00} pads
	/// to two digits. If none exist, the _00 key is added so the list is never empty.
	/// </summary>
	void InitNpcDesc()
	{
		m_listNpcDesc = new List<string>();

		int i = 1;
		string strForm = "#Evolution_NpcNotice_{0:00}";
		bool bFind = false;
		do
		{
			string strDesc = string.Format(strForm, i);
			bFind = Localization.IsExists(strDesc);
			if (bFind == true)
			{
				++i;
				m_listNpcDesc.Add(strDesc);
			}
		} while (bFind == true);

		if (m_listNpcDesc.Count == 0)
		{
			m_listNpcDesc.Add(string.Format(strForm, 0));
		}

		// With 3 pages and a static value of 2, this instance starts at page 2 and the static
		// wraps from 3 to 0. SetNpcDesc wraps any index that is out of range.
		m_iCurrentNpcDesc = ms_iStartNpcDesc;
		++ms_iStartNpcDesc;
		if (ms_iStartNpcDesc >= m_listNpcDesc.Count) { ms_iStartNpcDesc = 0; }

		m_bInitNpcDesc = true;
	}

	public void OnPrevDesc()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		--m_iCurrentNpcDesc;
		SetNpcDesc();
	}

	public void OnNextDesc()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		++m_iCurrentNpcDesc;
		SetNpcDesc();
	}

	void OnClose()
	{
		if (D.L) { Debug.Log("OnClose"); }
		PluginManager.LockInputTimer(0.5f);

		SoundManager.Instance.PlayXButtonSound();

		Hide();
	}

	public void OnMaterial()
	{
		if (D.L) { Debug.Log("OnMaterial"); }
		PluginManager.LockInputTimer(0.5f);

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if (IsCompleteTutorial() == false)
		{
			// The arrow is created only in ShowAfter when the tutorial is unfinished, and this
			// check uses the same condition.
			m_objTutArrow.SetActive(false);
		}

		PopupEvolutionMatCamera popupAlchemy = PopupEvolutionMatCamera.Instantiate();
		// Updates the status first, then the slots, the info panel and finally the bottom button,
		// which reads the selected count from the status.
		popupAlchemy.m_delSelectMaterial = delegate(List<ShopItemData> list)
		{
			m_status.SetMaterials(list);
			SetMaterials();
			ItemEvolutionInfo.UpdateUI();
			ResetBottomButton();
		};
		
		popupAlchemy.Show(m_status.GetItemData(), m_status.GetMaterials());
	}

	/// <summary>
	/// Fills the slots in order and clears the rest with null. A null list leaves the slots
	/// untouched.
	/// </summary>
	void SetMaterials()
	{
		List<ShopItemData> listMat = m_status.GetMaterials();
		if (listMat != null)
		{
			for (int i = 0; i < m_arrMatItemBtns.Length; ++i)
			{
				m_arrMatItemBtns[i].SetData(i < listMat.Count ? listMat[i] : null);
			}
		}
	}

	void ClearMaterials()
	{
		m_status.SetMaterials(null);
		foreach (PopupItemEvolutionMatItem mtb in m_arrMatItemBtns)
		{
			mtb.SetData(null);
		}
	}

	/// <summary>
	/// Enough materials enables the real button, stops the blink, forces the text alpha to 1 and
	/// shows the evolution mark. Otherwise the gray button comes back and the blinking prompt
	/// restarts.
	/// </summary>
	void ResetBottomButton()
	{
		if (m_status.CheckSelectedCount() == true)
		{
			SetBottomGray(null);

			m_aniDescBlink.Stop();
			m_textEvolutionDesc.LocalizedText = "#Evolution_MainDesc_05";
			Color col = m_textEvolutionDesc.Color;
			col.a = 1f;
			m_textEvolutionDesc.Color = col;
			GameObjectUtil.SmartActive(m_objEvolutionMark, true);
		}
		else
		{
			SetBottomGray("#Evolution_MaterialMorePopup");

			m_aniDescBlink.Reset();
			m_aniDescBlink.Play();
			m_textEvolutionDesc.LocalizedText = "#Evolution_MainDesc_02";
			GameObjectUtil.SmartActive(m_objEvolutionMark, false);
		}
	}

	#region 진화 촉진제
	/// <summary>
	/// Cases are checked in order. No materials shows an info popup. No drugs owned offers to go to
	/// the shop. An item rate at or above 100 with no drug selected shows a notice. Otherwise the
	/// drug picker opens and the current counts are saved, which clears the NEW mark.
	/// </summary>
	public void OnEvoBooster()
	{
		if (D.L) { Debug.Log("OnEvoBooster"); }
		PluginManager.LockInputTimer(0.5f);

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		if (m_status.GetMaterials() == null || m_status.GetMaterials().Count == 0)
		{
			PopupEvoDrugCamera popup = PopupEvoDrugCamera.Instantiate();
			popup.m_delegateCommand = delegate(PopupEvoDrugCamera p, bool yes)
			{
				popup.Hide();
			};
			popup.Show();
		}
		else if (UserInfo.Data.m_iEvoDrugPremium <= 0 && UserInfo.Data.m_iEvoDrugNormal <= 0)
		{
			PopupCamera popup = PopupCamera.InstantiateSimpleTitle("#Evolution_Adj_Not_Enough", "#Evolution_Adj_Go_Shop");
			UnityUtil.SetLayerRecursively(popup.m_buttonNo, UnityLayer.Show_Input);
			popup.m_delegateCommand = delegate(PopupCamera popupGoShop, bool yes)
			{
				popup.Hide();
				if (yes == true)
				{
					UnityScene.GoGacha();
				}
			};
		}
		else if (m_status.EvoRateItem >= 100f && m_status.GetSelectedDrugID() == string.Empty)
		{
			PopupCamera.InstantiateSimpleTitle("#PopupTitle_Notice", "#Evolution_Adj_Item_Rate_Max");
		}
		else
		{
			PopupItemEvolutionDrugCamera p = PopupItemEvolutionDrugCamera.Instantiate();
			p.m_delegateSelect = DelegateSelectDrug;
			p.Show(m_status);

			SaveCurrentDrugCount();
			CheckDrugNewMark();
		}
	}
	#endregion

	public void OnEvolution()
	{
		if (D.L) { Debug.Log("OnEvolution"); }
		PluginManager.LockInputTimer(0.5f);

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		// On the first evolution from grade 5, an NPC dialog is shown first. Closing it opens the
		// price popup and sends an event-reward request, whose reply records the six-star key so
		// the dialog is skipped next time.
		if (IsCompleteSixEvolution() == false && m_status.GetItemGradeOld() == 5)
		{
			NpcDialogUISytle style = new NpcDialogUISytle(DialogType.Long
				, DialogInputType.BlackScreen, DescAlignment.Left, NpcType.Camilla, 0.8f);
			PopupNpcDialogCamera popup = PopupNpcDialogCamera.Instantiate();
			popup.ShowCustomDialog("#Evolution_Star6TutorDesc", style);
			popup.m_delegateClose = delegate()
			{
				ShowPricePopup();
				FishingReqEventReward req = new FishingReqEventReward();
				req.m_strEventID = SIX_EVOLUTION_TUT_KEY;
				req.m_bDoNotSessionClear = true;
				PhpManager.Instance.SendRequest(req, delegate(FishingResEventReward res)
				{
					UserInfo.Instance.AppendFirstEnter(req.m_strEventID);
				});
			};
		}
		else
		{
			ShowPricePopup();
		}
	}

	void ShowPricePopup()
	{
		int iGoldPrice = m_status.GetEvolutionGold();

		PopupSimpleCurrencyCamera popup = PopupSimpleCurrencyCamera.Instantiate();
		// Grades below 5 use the normal confirmation text, and grade 5 and above use the six-star
		// text.
		if (m_status.GetItemGradeOld() < 5)
		{
			popup.Init("#PopupTitle_Notice", "#Evolution_RunPopup", iGoldPrice, 0);
		}
		else
		{
			popup.Init("#PopupTitle_Notice", "#Evolution_RunPopup_Star6", iGoldPrice, 0);
		}

		// The bottom button takes no input while the price popup is open, and the popup's
		// m_delHide restores it.
		UnityUtil.SetLayerRecursively(m_btnBottom, UnityLayer.Show_NoInput);

		popup.m_delCommand = delegate(PopupSimpleCurrencyCommandType type)
		{
			if (type == PopupSimpleCurrencyCommandType.Gold)
			{
				//패킷전송
				if (UserInfo.Data.m_iGold < iGoldPrice)
				{
					PopupShopV7Camera.Instance.Popup_BuyFail_NotEnoughGold();
					// Returning here skips popup.Hide, so the price popup stays open after the
					// not-enough-gold message.
					return;
				}

				SoundManager.Instance.PlayUISound(UI_SOUND.ButtonBuy);

				FishingReqItemEvolution req = new FishingReqItemEvolution();
				req.m_nItemUID = m_status.GetItemData().m_nItemUID;

				req.m_strEvoDrugID = m_status.GetSelectedDrugID();
				req.m_iEvoDrugCount = m_status.GetSelectedDrugCount();

				List<ShopItemData> listMat = m_status.GetMaterials();
				foreach (ShopItemData mat in listMat)
				{
					FishingUID uid = new FishingUID();
					uid.m_nUID = mat.m_nItemUID;
					req.m_listEvoMaterials.Add(uid);
				}
				req.m_iGoldPrice = iGoldPrice;

				m_iPrevDamage = m_status.GetOldDamage();

				// Input stays locked until the result popup's m_delUpdate runs. The failure branch
				// unlocks it after showing the error.
				UIManager.SafeLockInput();
				PhpManager.Instance.SendRequest(req, delegate(FishingResItemEvolution res)
					{
						if (res.IsReturnFail)
						{
							//팝업메시지 띄우기
							PopupCamera.ShowProtocolErrorMsg(res);
							UIManager.SafeUnlockInput();
						}
						else
						{
							FishingItem item = UserInfo.Instance.GetItem(res.m_nItemUID);

							// The saved drug counts are refreshed only when drugs were spent, so
							// the NEW check sees the new totals.
							if (req.m_iEvoDrugCount > 0)
							{
								SaveCurrentDrugCount();
							}

							GameObjectUtil.SmartActive(m_objEvolutionMark, false);

							PopupItemEvolutionResultCamera popupResult = PopupItemEvolutionResultCamera.Instantiate();
							// Runs when the result popup is done. Success closes this popup, and
							// failure clears materials and drugs and recomputes the status and UI.
							// Both paths release the input lock taken before the request.
							popupResult.m_delUpdate = delegate()
							{
								m_delEvolution(res.m_bSuccess);
								if (res.m_bSuccess == true)
								{
									Hide();
								}
								else
								{
									ClearMaterials();
									m_status.InitDrugValues();
									m_status.RefreshValues();
									RefreshDrugSlot();
									ItemEvolutionInfo.UpdateUI();
									ResetBottomButton();
								}
								UIManager.SafeUnlockInput();
							};

							// The progress animation plays first. Its callback then updates the
							// item data from the inventory item with the returned UID and shows
							// the result popup.
							if (res.m_bSuccess == true)
							{
								ItemEvolutionInfo.PlayEvolutionProgress(delegate()
									{
										m_status.GetItemData().UpdateEvolutionInfo(item);
										popupResult.ShowSuccess(m_status.GetItemData(), m_iPrevDamage);
									});
							}
							else
							{
								ItemEvolutionInfo.PlayEvolutionProgressFail(delegate()
									{
										m_status.GetItemData().UpdateMyItem(item);
										popupResult.ShowFail(m_status.GetItemData());
									});
							}
						}
					});
			}

			popup.Hide();
		};

		popup.m_delHide = delegate()
		{
			UnityUtil.SetLayerRecursively(m_btnBottom, UnityLayer.Show_Input);
		};
		popup.Show();
	}

	public void OnToolTip()
	{
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
		// Opening the tooltip hides the arrow. When the tooltip closes during the tutorial, the
		// black screen goes away and the arrow moves to the first material slot, 3 units closer on
		// z and unrotated.
		GameObjectUtil.SmartActive(m_objTutArrow, false);
		string strResult = Localization.Get("#Evolution_MainHelp");
		PopupTooltipCamera popup = GParticleCamera.ShowToolTip(strResult, transform, TextAnchor.MiddleCenter);
		popup.m_delHide = delegate()
		{
			if (IsCompleteTutorial() == false)
			{
				m_objTutBlackScreen.SetActive(false);

				Vector3 v3Pos = m_arrMatItemBtns[0].transform.position;
				v3Pos.z -= 3f;
				m_objTutArrow.transform.position = v3Pos;
				m_objTutArrow.transform.localRotation = Quaternion.identity;
				m_objTutArrow.SetActive(true);
			}
		};
	}

	#region Popup
	/// <summary>
	/// Returns null, after destroying the clone, if the prefab lacks this component.
	/// </summary>
	public static PopupItemEvolutionCamera Instantiate()
	{
		Object oPrefab = Resources.Load("UI/PopupPanel/PopupItemEvolutionCamera");
		GameObject go = Object.Instantiate(oPrefab) as GameObject;
		PopupItemEvolutionCamera popup = go.GetComponent<PopupItemEvolutionCamera>();
		if (null == popup)
		{
			if (D.L) { Debug.LogError("Resources.Load(PopupItemEvolutionCamera) -> GetComponent<PopupItemEvolutionCamera>() fail"); }
			Destroy(go);
			return null;
		}
		return popup;
	}
	#endregion

	#region tutorial
	public static bool IsCompleteTutorial()
	{
		if (UserInfo.GetFirstEnter(EVOLUTION_TUT_KEY) == null) return false;
		return true;
	}

	public static bool IsCompleteMatTutorial()
	{
		if (UserInfo.GetFirstEnter(MAT_LOCK_TUT_KEY) == null) return false;
		return true;
	}

	public static bool IsCompleteSixEvolution()
	{
		if (UserInfo.GetFirstEnter(SIX_EVOLUTION_TUT_KEY) == null) return false;
		return true;
	}
	#endregion

	/// <summary>
	/// Restarts the NPC tip paging here and in PopupMatItemIndicator.
	/// </summary>
	public static void ResetPageNumber()
	{
		ms_iStartNpcDesc = 0;
		PopupMatItemIndicator.ResetPageNumber();
	}

	/// <summary>
	/// Stores the picked drug tab and count in the status, then refreshes the rate display and the
	/// drug slot.
	/// </summary>
	void DelegateSelectDrug(int drugTab, int count)
	{
		m_status.SetDrugs(drugTab, count);
		ItemEvolutionInfo.ChangeDrugRate();
		RefreshDrugSlot();
	}

	string m_strLastDrugID = string.Empty;
	GameObject m_objDrugIcon;
	/// <summary>
	/// The count text is refreshed on every call, but the icon is rebuilt only when the drug ID
	/// changes. The last ID starts empty, so a first call with no drug returns early. The icon
	/// loads through a callback and is parented to the drug button at 0.7 scale.
	/// </summary>
	void RefreshDrugSlot()
	{
		string strDrugID = m_status.GetSelectedDrugID();

		if (string.IsNullOrEmpty(strDrugID) == false)
		{
			m_textDrugCount.Text = "x" + m_status.GetSelectedDrugCount();
		}
		else
		{
			m_textDrugCount.Text = string.Empty;
		}

		if (m_strLastDrugID.Equals(strDrugID)) return;
		m_strLastDrugID = strDrugID;

		if (m_objDrugIcon != null)
		{
			UnityUtil.RemoveSubjectOnParentPanel(m_objDrugIcon);
			UnityUtil.DestroyIcon(m_objDrugIcon);
		}

		if (string.IsNullOrEmpty(strDrugID) == false)
		{
			UnityUtil.SetLayerRecursively(m_textDrug, UnityLayer.Hide);

			ItemLoader.LoadIcon(this, strDrugID, delegate(IconLoadResult result)
				{
					m_objDrugIcon = result.go;

					if (m_objDrugIcon)
					{
						Transform tm = m_objDrugIcon.transform;
						tm.parent = m_btnDrug.transform;
						tm.localPosition = new Vector3(0, 0, -1);
						tm.localScale = Vector3.one * 0.7f;

						UnityUtil.AddSubjectOnParentPanel(m_objDrugIcon);
					}
				}, true);

			ItemEtcData itemEtc = GameData.GetItemEtc(strDrugID);
			m_imgDrugGradeColor.Color = ShopInfo.GetGradeColor(itemEtc.m_iGrade);
		}
		else
		{
			UnityUtil.SetLayerRecursively(m_textDrug, UnityLayer.Show_NoInput);
			m_imgDrugGradeColor.Color = new Color(0f, 0f, 0f, 0f);
		}
	}

	/// <summary>
	/// The mark shows only when both saved counts are absent, unparsable or zero and the user owns
	/// a drug. For example, saved "0" and "0" with 2 normal drugs shows NEW. After
	/// SaveCurrentDrugCount stores "0" and "2", the mark does not show.
	/// </summary>
	void CheckDrugNewMark()
	{
		string strEvoCountP = UserInfo.GetFirstEnter(EVO_DRUG_P_SAVE_KEY);
		string strEvoCountN = UserInfo.GetFirstEnter(EVO_DRUG_N_SAVE_KEY);
		int iEvoCountP = 0, iEvoCountN = 0;
		if (strEvoCountP != null) { int.TryParse(strEvoCountP, out iEvoCountP); }
		if (strEvoCountN != null) { int.TryParse(strEvoCountN, out iEvoCountN); }

		bool bNewDrug = false;
		if (iEvoCountN == 0 && iEvoCountP == 0)
		{
			if (UserInfo.Data.m_iEvoDrugPremium > 0 || UserInfo.Data.m_iEvoDrugNormal > 0)
			{
				bNewDrug = true;
			}
		}

		SetEvoDrugNew(bNewDrug);
	}

	public static void SaveCurrentDrugCount()
	{
		UserInfo.Instance.AppendFirstEnter(EVO_DRUG_P_SAVE_KEY, UserInfo.Data.m_iEvoDrugPremium.ToString());
		UserInfo.Instance.AppendFirstEnter(EVO_DRUG_N_SAVE_KEY, UserInfo.Data.m_iEvoDrugNormal.ToString());
	}

	#region NEW Mark
	bool m_bNewDrug = false;
	GameObject m_objNewDrug;
	/// <summary>
	/// Does nothing if the state is unchanged. The mark is loaded lazily, and if loading fails the
	/// flag is left false so a later call tries again.
	/// </summary>
	void SetEvoDrugNew(bool bNewDrug)
	{
		if (m_bNewDrug == bNewDrug) return;

		if (m_objNewDrug == null)
		{
			m_objNewDrug = UnityUtil.LoadNewMark(m_btnDrug.transform, new Vector3(6.5f, 6.0f, -3));
			if (m_objNewDrug == null)
			{
				m_bNewDrug = false;
				return;
			}
		}

		GameObjectUtil.SmartActive(m_objNewDrug, bNewDrug);
		m_bNewDrug = bNewDrug;
	}
	#endregion
}
