/*
 * Shows the result popup after a skill practice run: a dimmed backdrop, the gold, silver and
 * bronze target records with their reward items and NPC portraits, the previous best, and the new
 * record counting up from zero. Show runs Init, which reads the current skill type, loads its
 * record and table data and fills the UI. Show then registers with PopupCameraManager and starts
 * ShowAfter, a coroutine that sequences the sounds, the count-up, the completion and new-record
 * stamps, the fireworks and finally an NPC dialog, with input locked for most of it. Each reward
 * button sends a request for its tier and rebuilds the button states from the server's reply. Hide
 * unregisters the popup, fades it out and then calls m_delHide.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PopupSkillRecordCamera : MonoBehaviour, IPopupCamera
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it refers to the live popup only while one exists.
	/// </summary>
	public static PopupSkillRecordCamera Instance;
	
	public Camera m_camera;
	public UIPanel m_panel;
	public ParticleSystem[] m_particle;

	public SpriteRoot m_imgBlack;
	public SpriteRoot m_imgBG;
	public Transform m_tmBG;
	public Transform m_tmBottom;
	
	public UIPanel m_panelComplete;
	public UIPanel m_panelNewRecord;
	
	public SpriteText m_textTitle;
	
	public SpriteText m_textMyBestRecord;
	public SpriteText m_textMyBestRecordShadow;
	public SpriteText m_textMyBestRecordValue;
	public SpriteText m_textMyBestRecordValueShadow;
	
	public SpriteText m_textMyRecord;
	public SpriteText m_textMyRecordShadow;
	public SpriteText m_textMyRecordValue;
	public SpriteText m_textMyRecordValueShadow;
	
	public SpriteText m_textGoldRecordValue;
	public SpriteText m_textSilverRecordValue;
	public SpriteText m_textBronzeRecordValue;

	public SpriteText[] m_listTextReward;
	public UIButton[] m_listBtnGet;
	public SpriteText[] m_listBtnTextGet;
	public SpriteText m_textBtnName;

	public Transform m_tmItemInfoGold;
	public Transform m_tmItemInfoSilver;
	public Transform m_tmItemInfoBronze;
	
	public Transform m_tmStarGlow;
	public SpriteRoot m_imgStarGlow;

	public GameObject[] m_objNPCGold;
	public GameObject[] m_objNPCSilver;
	public GameObject[] m_objNPCBronze;

	/// <summary>
	/// Called with true from OnYes and with false from OnClose; the empty default lets both call it
	/// without a null check.
	/// </summary>
	public DelegateCommand m_delCommand = delegate (bool bYes) {};
	public DelegateHide m_delHide = delegate () {};

	/// <summary>
	/// Invoked by ShowAfter once the record count-up, or the 0.7 second wait when there is no
	/// record, has finished, and before any new-record effects.
	/// </summary>
	public DelegateHide m_delAfterShow = delegate () {};

	/// <summary>
	/// Current skill practice type; a stored type of 0 is replaced by 4 in Init.
	/// </summary>
	int m_iSkillType = 0;
	/// <summary>
	/// Value on screen during the count-up; ShowAfter raises it from 0 until it equals
	/// SkillInfo.m_fRecord.
	/// </summary>
	float m_fRecord = 0;

	TimeAnimation m_aniBlack = TimeAnimation.Empty;

	SkillPracticeRecordData m_recordData = null;
	SkillPracticeDesignTableData m_tableData = null;

	GameObject m_objItemInfoGold = null;
	GameObject m_objItemInfoSilver = null;
	GameObject m_objItemInfoBronze = null;

	ItemInfoCommonUI m_scriptItemInfoGold = null;
	ItemInfoCommonUI m_scriptItemInfoSilver = null;
	ItemInfoCommonUI m_scriptItemInfoBronze = null;

	TimeAnimation m_aniStarGlow = TimeAnimation.Empty;

	public Camera GetCamera()
	{
		return m_camera;
	}

	public void OnEscape()
	{
		OnClose();
	}

	/// <summary>
	/// Fade callback for the backdrop. The animation value is halved, so the black overlay peaks at
	/// 50% alpha. On BeginShow the overlay is sized with a 1.1 factor and activated, and on EndHide
	/// it is deactivated.
	/// </summary>
	private void DelegateAniBlack(float v, TimeAnimation.Ani ani)
	{
		m_imgBlack.Color = new Vector4(1, 1, 1, v * 0.5f);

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

	/// <summary>
	/// Same half-alpha fade as the backdrop, applied to the star glow that appears behind a new
	/// record.
	/// </summary>
	private void DelegateAniStarGlow(float v, TimeAnimation.Ani ani)
	{
		m_imgStarGlow.Color = new Vector4(1, 1, 1, v * 0.5f);

		if (ani == TimeAnimation.Ani.BeginShow)
		{
			m_imgStarGlow.gameObject.SetActive(true);
		}
		else if (ani == TimeAnimation.Ani.EndHide)
		{
			m_imgStarGlow.gameObject.SetActive(false);
		}
	}
	
	void OnDestroy()
	{
		Instance = null;
	}

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
	}

	/// <summary>
	/// Both animations have to be stepped here every frame, because Show and Hide only start them.
	/// While the glow is active it turns about the view axis at 45 degrees per second, which is one
	/// full turn every 8 seconds.
	/// </summary>
	void Update()
	{
		m_aniBlack.Update();
		m_aniStarGlow.Update();

		if (m_tmStarGlow.gameObject.activeSelf)
		{
			m_tmStarGlow.Rotate(Vector3.forward, Time.deltaTime * 45.0f);
		}
	}

	/// <summary>
	/// Prepares all the state for one showing; Show calls it before the popup is pushed.
	/// </summary>
	void Init()
	{
		UnityUtil.SetButtonScript(this);

		foreach (var input in m_listBtnGet)
		{
			input.transitions = UnityUtil.DefaultButtonAnimation(Vector3.one * 1.1f);
		}

		// The completion and new-record stamps start on the hidden layer and move to a visible
		// layer only when ShowAfter stamps them.
		UnityUtil.SetLayerRecursively(m_panelComplete.transform, UnityLayer.Hide);
		UnityUtil.SetLayerRecursively(m_panelNewRecord.transform, UnityLayer.Hide);

		m_iSkillType = SkillInfo.GetCurrSkillType();
		m_fRecord = 0.0f;

		// A type of 0 is written back to SkillInfo as 4, so the record and table lookups below,
		// which read the current type again, also use 4.
		if (m_iSkillType == 0)
		{
			SkillInfo.SetSkillType(4);
			m_iSkillType = 4;
		}
		
		m_recordData = SkillInfo.GetRecordData(SkillInfo.GetCurrSkillType());
		m_tableData = SkillInfo.GetTableData(SkillInfo.GetCurrSkillType());

		AssignTableDataToUI();

		// Built here and jumped straight to the hidden state, so the overlay stays off until
		// ShowAfter fades it in over 0.2 seconds.
		m_aniBlack = new TimeAnimation(0.2f, new TimeAnimation.DelegateAni(DelegateAniBlack));
		m_aniBlack.HideJust();
		
		SkillPracticeData skillPracticeData = GameData.GetSkillPracticeData(m_iSkillType);

		m_textTitle.LocalizedText = skillPracticeData.m_strResultTitle;

		m_textBtnName.LocalizedText = "#ButtonOK";

		// Particles are stopped and set not to loop, so fireworks play only when ShowAfter
		// triggers them for a new record.
		foreach (var input in m_particle)
		{
			input.loop = false;
			input.Stop();
		}
	}

	/// <summary>
	/// Init must run first because it fills the data the coroutine reads. The star glow animation
	/// is recreated and hidden on every showing.
	/// </summary>
	public void Show()
	{
		Init();

		PopupCameraManager.Push(this, GetType().ToString());

		m_aniStarGlow = new TimeAnimation(0.3f, new TimeAnimation.DelegateAni(DelegateAniStarGlow));
		m_aniStarGlow.HideJust();

		StartCoroutine(ShowAfter());
	}

	public void Hide()
	{
		PopupCameraManager.Pop(this);

		StartCoroutine(HideAfter());
	}

	/// <summary>
	/// Waits one frame before showing anything. Input stays locked from the backdrop fade through
	/// the count-up and any fireworks, and is unlocked one second before the NPC dialog.
	/// </summary>
	IEnumerator ShowAfter()
	{
		yield return null;

		m_aniBlack.Show(true);
		m_panel.BringIn();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPopUp);

		m_objItemInfoGold.SetActive(true);
		m_objItemInfoSilver.SetActive(true);
		m_objItemInfoBronze.SetActive(true);

		UIManager.SafeLockInput();

		// A record of 0 or less skips the count-up and the completion stamp and only pauses for
		// 0.7 seconds.
		if (SkillInfo.m_fRecord > 0)
		{
			yield return new WaitForSeconds(0.3f);
			SoundManager.Instance.PlayUISound(UI_SOUND.RouletteSpin);

			float fTime = 0.0f;
			// Each frame the shown value follows SimpleFeedbackFloat from 0 toward the record,
			// using the elapsed time. Once it is within 0.1 of the record it snaps to the record,
			// which also ends the loop. For a record of 12.5, a frame that yields 12.45 shows 12.5
			// and stops.
			while (m_fRecord < SkillInfo.m_fRecord)
			{
				yield return null;
				fTime += Time.deltaTime;
				m_fRecord = MathUtil.SimpleFeedbackFloat(0.0f, SkillInfo.m_fRecord, 1.0f, fTime);

				if (m_fRecord + 0.1f > SkillInfo.m_fRecord)
				{
					m_fRecord = SkillInfo.m_fRecord;
				}

				string strMyRecord = GetValueString(m_tableData.m_iValueType, m_fRecord);
				m_textMyRecordValue.Text = strMyRecord;
				m_textMyRecordValueShadow.Text = strMyRecord;
			}

			SoundManager.Instance.StopUISound();

			UnityUtil.SetLayerRecursively(m_panelComplete.transform, UnityLayer.Show_NoInput);
			m_panelComplete.BringIn();
			SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
		}
		else
		{
			yield return new WaitForSeconds(0.7f);
		}
		
		if (m_delAfterShow != null)
		{
			m_delAfterShow();
		}

		// New-record effects run in this order: after 0.7 seconds the stamp appears, and after
		// another 0.3 seconds the glow fades in. Then each particle system, in shuffled order,
		// plays with a firework sound, with a random gap of 0.4 to 0.7 seconds between them.
		if (SkillInfo.m_bIsNewRecord)
		{
			yield return new WaitForSeconds(0.7f);
			
			UnityUtil.SetLayerRecursively(m_panelNewRecord.transform, UnityLayer.Show_NoInput);
			m_panelNewRecord.BringIn();
			SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);

			yield return new WaitForSeconds(0.3f);
			
			m_aniStarGlow.Show(true);
			
			UnityUtil.Shuffle(m_particle);
			foreach (ParticleSystem input in m_particle)
			{
				input.loop = false;
				input.Play();
				SoundManager.Instance.PlayUISound(UI_SOUND.Firework);

				yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f, 0.7f));
			}
		}

		UIManager.SafeUnlockInput();

		yield return new WaitForSeconds(1.0f);

		// Show NPC Dialog
		ShowWinNPCDialog();
	}

	/// <summary>
	/// Waits a frame, then hides the three reward item views, dismisses the panel and fades the
	/// backdrop before notifying m_delHide.
	/// </summary>
	IEnumerator HideAfter()
	{
		yield return null;

		m_objItemInfoGold.SetActive(false);
		m_objItemInfoSilver.SetActive(false);
		m_objItemInfoBronze.SetActive(false);

		m_panel.Dismiss();

		m_aniBlack.Show(false);

		m_delHide();
	}

	void OnYes()
	{
		m_delCommand(true);
	}

	/// <summary>
	/// Reports a negative command before hiding, so m_delCommand runs ahead of m_delHide.
	/// </summary>
	void OnClose()
	{
		if (D.L) { Debug.Log("OnClose"); }

		m_delCommand(false);

		Hide();
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}

	/// <summary>
	/// Shows the previous best from SkillInfo.m_fPrevBestRecord and resets the current record text
	/// to the formatted value of 0, which ShowAfter then counts up.
	/// </summary>
	void AssignRecordDataToUI()
	{
		if (m_recordData == null)
		{
			if (D.L) { Debug.LogError("m_tableData is null."); }
			return;
		}

		m_textMyBestRecord.LocalizedText = "#SkillPractice_MyRecord_Best";
		m_textMyBestRecordShadow.LocalizedText = "#SkillPractice_MyRecord_Best";
		string strBestRecord = GetValueString(m_tableData.m_iValueType, SkillInfo.m_fPrevBestRecord);
		m_textMyBestRecordValue.Text = strBestRecord;
		m_textMyBestRecordValueShadow.Text = strBestRecord;
		
		// Result
		m_textMyRecord.LocalizedText = "#SkillPractice_MyRecord";
		m_textMyRecordShadow.LocalizedText = "#SkillPractice_MyRecord";
		string strMyRecord = GetValueString(m_tableData.m_iValueType, 0);
		m_textMyRecordValue.Text = strMyRecord;
		m_textMyRecordValueShadow.Text = strMyRecord;

		RefreshRewardButton();
	}

	/// <summary>
	/// Fills each tier in turn from the table data: the reward item view, the target value text and
	/// the NPC portrait, and then fills the record texts. Item views are created from the shared
	/// prefab only on first use, parented under their anchor with zero local position and unit
	/// scale, and reused on later calls.
	/// </summary>
	void AssignTableDataToUI()
	{
		if (m_tableData == null)
		{
			if (D.L) { Debug.LogError("m_tableData is null."); }
			return;
		}

		// Gold Item
		UnityEngine.Object oItemInfoCommonUI = Resources.Load("UI/Common/ItemInfoCommonUI");

		if (m_objItemInfoGold == null)
		{
			m_objItemInfoGold = Instantiate(oItemInfoCommonUI) as GameObject;
			var transItemInfo = m_objItemInfoGold.transform;
			transItemInfo.parent = m_tmItemInfoGold;
			transItemInfo.localPosition = Vector3.zero;
			transItemInfo.localScale = Vector3.one;

			m_scriptItemInfoGold = m_objItemInfoGold.GetComponent<ItemInfoCommonUI>();
		}

		// The grade comes from shop item data built from the same reward item ID.
		var itemDataGold = ShopItemData.Create(m_tableData.m_strGoldRewardItemID);
		m_scriptItemInfoGold.CreateItemInfo(m_tableData.m_strGoldRewardItemID, itemDataGold.m_iGrade, m_tableData.m_iGoldRewardCount, false);

		m_textGoldRecordValue.Text = GetValueString(m_tableData.m_iValueType, m_tableData.m_fGoldValue);
		
		SetNPC(m_objNPCGold, m_tableData.m_strGoldNPC);

		// Silver Item
		if (m_objItemInfoSilver == null)
		{
			m_objItemInfoSilver = Instantiate(oItemInfoCommonUI) as GameObject;
			var transItemInfo = m_objItemInfoSilver.transform;
			transItemInfo.parent = m_tmItemInfoSilver;
			transItemInfo.localPosition = Vector3.zero;
			transItemInfo.localScale = Vector3.one;

			m_scriptItemInfoSilver = m_objItemInfoSilver.GetComponent<ItemInfoCommonUI>();
		}
		
		var itemDataSilver = ShopItemData.Create(m_tableData.m_strSilverRewardItemID);
		m_scriptItemInfoSilver.CreateItemInfo(m_tableData.m_strSilverRewardItemID, itemDataSilver.m_iGrade, m_tableData.m_iSilverRewardCount, false);

		m_textSilverRecordValue.Text = GetValueString(m_tableData.m_iValueType, m_tableData.m_fSilverValue);
		SetNPC(m_objNPCSilver, m_tableData.m_strSilverNPC);

		if (m_objItemInfoBronze == null)
		{
			m_objItemInfoBronze = Instantiate(oItemInfoCommonUI) as GameObject;
			var transItemInfo = m_objItemInfoBronze.transform;
			transItemInfo.parent = m_tmItemInfoBronze;
			transItemInfo.localPosition = Vector3.zero;
			transItemInfo.localScale = Vector3.one;

			m_scriptItemInfoBronze = m_objItemInfoBronze.GetComponent<ItemInfoCommonUI>();
		}
		
		var itemDataBronze = ShopItemData.Create(m_tableData.m_strBronzeRewardItemID);
		m_scriptItemInfoBronze.CreateItemInfo(m_tableData.m_strBronzeRewardItemID, itemDataBronze.m_iGrade, m_tableData.m_iBronzeRewardCount, false);

		m_textBronzeRecordValue.Text = GetValueString(m_tableData.m_iValueType, m_tableData.m_fBronzeValue);
		SetNPC(m_objNPCBronze, m_tableData.m_strBronzeNPC);

		AssignRecordDataToUI();
	}

	/// <summary>
	/// Button indexes 0, 1 and 2 are gold, silver and bronze. A flag of 0 enables the button with
	/// the get label, and 1 disables it with the done label. Any other value disables the button
	/// but keeps the get label.
	/// </summary>
	void RefreshRewardButton()
	{
		// Gold
		if (m_recordData.m_iRewardGold == 0)
		{
			m_listBtnGet[0].controlIsEnabled = true;
		}
		else
		{
			m_listBtnGet[0].controlIsEnabled = false;
		}
		
		if (m_recordData.m_iRewardGold == 1)
		{
			m_listBtnTextGet[0].LocalizedText = "#SkillPractice_Reward_Done";
		}
		else
		{
			m_listBtnTextGet[0].LocalizedText = "#SkillPractice_Reward_Get";
		}
		
		// Silver
		if (m_recordData.m_iRewardSilver == 0)
		{
			m_listBtnGet[1].controlIsEnabled = true;
		}
		else
		{
			m_listBtnGet[1].controlIsEnabled = false;
		}
		
		if (m_recordData.m_iRewardSilver == 1)
		{
			m_listBtnTextGet[1].LocalizedText = "#SkillPractice_Reward_Done";
		}
		else
		{
			m_listBtnTextGet[1].LocalizedText = "#SkillPractice_Reward_Get";
		}
		
		// Bronze
		if (m_recordData.m_iRewardBronze == 0)
		{
			m_listBtnGet[2].controlIsEnabled = true;
		}
		else
		{
			m_listBtnGet[2].controlIsEnabled = false;
		}
		
		if (m_recordData.m_iRewardBronze == 1)
		{
			m_listBtnTextGet[2].LocalizedText = "#SkillPractice_Reward_Done";
		}
		else
		{
			m_listBtnTextGet[2].LocalizedText = "#SkillPractice_Reward_Get";
		}
	}

	/// <summary>
	/// Opens an NPC dialog only when a positive record was set and a gold target exists, since a
	/// gold value of -1 means there is none. SkillInfo.m_strShowWinMessage picks the tier (gold,
	/// silver or bronze), and any other text shows nothing. The dialog uses the NPC of that tier.
	/// </summary>
	void ShowWinNPCDialog()
	{
		if (SkillInfo.m_fRecord <= 0 )
		{
			return;
		}

		if (m_tableData.m_fGoldValue == -1)
		{
			return;
		}
		
		if (SkillInfo.m_strShowWinMessage.Equals("gold"))
		{
			if (D.L) { Debug.Log("Over Gold Record. "); }

			// UI Style
			NpcDialogUISytle dialogStyle = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, (NpcType)StrToNPCIndex(m_tableData.m_strGoldNPC), 0.8f);
			
			PopupNpcDialogCamera popupDialog = PopupNpcDialogCamera.Instantiate();
			popupDialog.ShowCustomDialog("#SkillPractice_Steve_Lose", dialogStyle);
		}
		else if (SkillInfo.m_strShowWinMessage.Equals("silver"))
		{
			if (D.L) { Debug.Log("Over Silver Record. "); }

			// UI Style
			NpcDialogUISytle dialogStyle = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, (NpcType)StrToNPCIndex(m_tableData.m_strSilverNPC), 0.8f);
			
			PopupNpcDialogCamera popupDialog = PopupNpcDialogCamera.Instantiate();
			popupDialog.ShowCustomDialog("#SkillPractice_Rachel_Lose", dialogStyle);
		}
		else if (SkillInfo.m_strShowWinMessage.Equals("bronze"))
		{
			if (D.L) { Debug.Log("Over Bronze Record. "); }

			// UI Style
			NpcDialogUISytle dialogStyle = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen, DescAlignment.Left, (NpcType)StrToNPCIndex(m_tableData.m_strBronzeNPC), 0.8f);
			
			PopupNpcDialogCamera popupDialog = PopupNpcDialogCamera.Instantiate();
			popupDialog.ShowCustomDialog("#SkillPractice_Camilla_Lose", dialogStyle);
		}
	}

	/// <summary>
	/// Type 1 formats the value as a distance, type 2 as a time, and any other type as the plain
	/// number.
	/// </summary>
	public static string GetValueString(int type, float value)
	{
		if (type == 1)
		{
			return GetDistanceValueString(value);
		}
		else if (type == 2)
		{
			return GetTimeValueString(value);
		}

		return value.ToString();
	}

	/// <summary>
	/// A value of -1 marks an absent record and prints as dashes.
	/// </summary>
	public static string GetDistanceValueString(float value)
	{
		if (value == -1)
		{
			return "--";
		}

		return Localization.GetLengthOfLineDistanceForSkill(value);
	}

	/// <summary>
	/// Formats the value as minutes, seconds and hundredths; for example, 75.256 seconds gives
	/// 01:15.25. Only the minutes component of the TimeSpan is used, so 3675 seconds shows
	/// 01:15.00.
	/// </summary>
	public static string GetTimeValueString(float value)
	{
		if (value == -1)
		{
			return "--:--.--";
		}
		
		TimeSpan timespan = TimeSpan.FromSeconds(value);
		return string.Format("{0:D2}:{1:D2}.{2:D2}", timespan.Minutes, timespan.Seconds, timespan.Milliseconds / 10);
	}

	/// <summary>
	/// Activates only the portrait at the parsed index and deactivates the rest; an index outside
	/// the array leaves all of them off.
	/// </summary>
	void SetNPC(GameObject[] arrNPC, string strNPC)
	{
		int NPCIndex = StrToNPCIndex(strNPC);

		for (int i = 0; i < arrNPC.Length; ++i)
		{
			if (i == NPCIndex)
			{
				arrNPC[i].SetActive(true);
			}
			else
			{
				arrNPC[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Parses the text after the first three characters as a 1-based number and returns it 0-based,
	/// so a suffix of 3 gives 2. A suffix that is not a number gives 0. strNPC must have at least
	/// three characters.
	/// </summary>
	int StrToNPCIndex(string strNPC)
	{
		string strIndex = strNPC.Substring(3);

		int index = 0;
		if (int.TryParse(strIndex, out index))
		{
			index--;
		}
		
		return index;
	}

	/// <summary>
	/// Returns whether fCurRecord beats fTargetRecord, where -1 means no record. A missing current
	/// record never wins, and any positive record beats a missing target. For type 1 the higher
	/// value wins and for type 2 the lower one does, so 48.0 beats 52.5 as a time but not as a
	/// distance. Other types never win.
	/// </summary>
	public static bool IsOverRecord(int type, float fTargetRecord, float fCurRecord)
	{
		if (D.L) { Debug.Log("IsOverRecord " + type + " " + fTargetRecord + " " + fCurRecord); }

		if (fCurRecord == -1)
		{
			return false;
		}
		
		if (fTargetRecord == -1)
		{
			if (fCurRecord > 0)
			{
				return true;
			}
			return false;
		}
		
		if (type == 1)
		{
			if (fCurRecord > fTargetRecord)
			{
				return true;
			}
			return false;
		}
		else if (type == 2)
		{
			if (fCurRecord < fTargetRecord)
			{
				return true;
			}
			return false;
		}

		return false;
	}

	// Reward
	public void OnRewardGold()
	{
		if (D.L) { Debug.Log("OnRewardGold"); }
		
		SendRewardPacket("gold");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}
	
	public void OnRewardSilver()
	{
		if (D.L) { Debug.Log("OnRewardSilver"); }
		
		SendRewardPacket("silver");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}
	
	public void OnRewardBronze()
	{
		if (D.L) { Debug.Log("OnRewardBronze"); }
		
		SendRewardPacket("bronze");
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}

	/// <summary>
	/// Locks input until the reply arrives. On failure it shows the protocol error and keeps the
	/// old data. On success the server's record data replaces m_recordData, the buttons are
	/// refreshed from it, and each reward item opens its own item detail popup.
	/// </summary>
	public void SendRewardPacket(string strRewardType)
	{
		UIManager.SafeLockInput();
		
		FishingReqSkillPracticeReward req = new FishingReqSkillPracticeReward();
		
		req.m_iSkillType = m_iSkillType;
		req.m_strRewardType = strRewardType;
		
		PhpManager.Instance.SendRequest(req,
		                                delegate(FishingResSkillPracticeReward res)
		{
			UIManager.SafeUnlockInput();
			
			// fail
			if (res.IsReturnFail)
			{
				if (D.L) { Debug.LogError("FishingReqSkillPracticeUpdate fail."); }
				
				PopupCamera.ShowProtocolErrorMsg(res);
				return;
			}
			
			// update data
			m_recordData = res.m_updatedRecordData;
			RefreshRewardButton();

			foreach (var item in res.m_listRewardItem)
			{
				var popupCamera = PopupItemDetailCamera.Instantiate();
				popupCamera.m_btnClose.LocalizedText = "#QuestGetReward";
				popupCamera.Show(item.m_strItemID, item.m_iCount);
			}
		}
		);
	}

	/// <summary>
	/// The tooltip is anchored to the popup's own transform on its middle-right side.
	/// </summary>
	public void OnTooltip()
	{
		if (D.L) { Debug.Log("OnTooltip"); }
		
		string strToolTip = Localization.Get("#SkillPractice_Reward_Help");
		GParticleCamera.ShowToolTip(strToolTip, transform, TextAnchor.MiddleRight);
		
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);
	}

	/// <summary>
	/// Loads and instantiates the popup prefab. If the prefab lacks this component, the new object
	/// is destroyed and null is returned.
	/// </summary>
	public static PopupSkillRecordCamera Instantiate()
	{
		UnityEngine.Object Object = Resources.Load("UI/PopupPanel/PopupSkillRecordCamera");
		GameObject gameObject = Instantiate(Object) as GameObject;
		PopupSkillRecordCamera popupSkillRecordCamera = gameObject.GetComponent<PopupSkillRecordCamera>();
		if (null == popupSkillRecordCamera)
		{
			if (D.L) { Debug.LogError("Resources.Load(PopupSkillRecordCamera) -> GetComponent<PopupSkillRecordCamera>() fail"); }
			Destroy(gameObject);
			return null;
		}

		return popupSkillRecordCamera;
	}

	public delegate void DelegateCommand(bool bYes);
	public delegate void DelegateHide();
}
