/*
 * Drives the practice-mode title banners of the skill scene. It is a singleton set in Awake; on
 * Start it takes the fishing info from SkillSceneManager, hides both title panels and dismisses
 * all mini messages. ShowPracticeSelectTitle shows the large title for two seconds, while
 * ShowPracticeTitle cancels it, relabels the mini bar and shows the practice title for 1.5
 * seconds. The m_bShowMiniTitle flag links the two flows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkillPanelManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so other scripts can read it from their Start onward; a later instance
	/// overwrites it.
	/// </summary>
	public static SkillPanelManager Instance;

	public InGameSkillPanel m_uiInGamePanel;
	public InGameMiscUI2 m_InGameMiscUI;
	public InGameWhiteOut m_InGameWhiteOut;
	public InGameLineEffect m_InGameLineEffect;
	public InGameSkillMiniMsg m_InGameMiniMsg;
	[HideInInspector]
	public InGameFishingInfoV2 m_InGameFishingInfo;
	public InGameSkillTension m_InGameTension;
	public InGameTensionWarning m_InGameTensionWarning;
	public JerkingEffect m_JerkingEffect;	

	public CountingObject m_CountingObject;
	
	
	public UIPanel m_panelPracticeTitle;
	public GameObject m_objPracticeTitleMiniBar;
	public SpriteText m_textPracticeTitleMini;
	public UIPanel m_panelPracticeTitleSelect;
	public SpriteText m_textPracticeTitle;
	public PracticeTopUI m_PracticeTopUI;
	
	/// <summary>
	/// Cleared while the select title shows, so the next ShowPracticeTitle hides the mini bar; set
	/// back to true when the practice title coroutine runs.
	/// </summary>
	bool m_bShowMiniTitle = true;
	
	void Awake () {
		Instance = this;
	}

	// Use this for initialization
	void Start () {
		Init ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void Init() {
		m_InGameFishingInfo = SkillSceneManager.Instance.m_InGameFishingInfo;
		
		HidePracticeTitle();
		m_PracticeTopUI.InitButton ();
		
		m_InGameMiniMsg.DismissAllPanel (0f);
	}
	
	public void SetHelpBtnActive(bool bActive) {
		m_PracticeTopUI.SetHelpBtnActive (bActive);
	}

	public void ShowPracticeSelectTitle() {
		StartCoroutine("ShowPracticeSelectTitleAfter");
	}

	IEnumerator ShowPracticeSelectTitleAfter() {
		m_panelPracticeTitleSelect.gameObject.SetActive(true);
		m_textPracticeTitle.LocalizedText = "#SkillPractice_" + GameData.GetSkillPracticeData(SkillInfo.GetCurrSkillType()).m_strCategory + "_" + SkillInfo.GetCurrSkillType().ToString();
		m_bShowMiniTitle = false;
		m_panelPracticeTitleSelect.BringIn();
		yield return new WaitForSeconds(2f);
		m_panelPracticeTitleSelect.Dismiss ();
	}
	
	void HidePracticeSelectTitle() {
		// Stopping by name works only because the coroutine was started by name; its Dismiss step
		// is skipped, so the panel is deactivated directly.
		StopCoroutine("ShowPracticeSelectTitleAfter");
		m_panelPracticeTitleSelect.gameObject.SetActive (false);
	}
	
	public void ShowPracticeTitle() {
		m_textPracticeTitleMini.LocalizedText = "#SkillPractice_" + GameData.GetSkillPracticeData(SkillInfo.GetCurrSkillType()).m_strCategory + "_" + SkillInfo.GetCurrSkillType().ToString();
		UnityUtil.SetLayerRecursively (m_objPracticeTitleMiniBar.transform, UnityLayer.Show_NoInput);
		// The layer is set to Show_NoInput first and then overridden to Hide when the select title
		// came first.
		if (!m_bShowMiniTitle) {
			UnityUtil.SetLayerRecursively (m_objPracticeTitleMiniBar.transform, UnityLayer.Hide);
		}
		HidePracticeSelectTitle();
		
		StartCoroutine(ShowPracticeTitleAfter());
	}
	
	void HidePracticeTitle() {
		m_panelPracticeTitle.gameObject.SetActive (false);
		m_panelPracticeTitleSelect.gameObject.SetActive (false);
	}
	
	IEnumerator ShowPracticeTitleAfter() {
		m_bShowMiniTitle = true;
		m_panelPracticeTitle.BringIn();
		yield return new WaitForSeconds(1.5f);
		m_panelPracticeTitle.Dismiss ();
	}
	
}
