/*
 * Shows the player's pearl flour total and animates changes to it. Refresh reads the total from
 * UserInfo.Data. PlayDiffFlour takes a signed difference, shows a floating +/- label through one
 * of two TimeAnimations, and counts the total text toward the new value with a third. Update steps
 * all three animations, and their callbacks share m_iFlourCount and m_iDiffFlour. When the count
 * animation ends it calls Refresh and then the caller's completion action; touching the background
 * button runs m_delTouchFlour.
 */
using UnityEngine;

public class PearlFlourCountUI : MonoBehaviour
{
	public SpriteText m_textHoldingPearlFlour;
	public SpriteText m_textPearlFlourCount;
	public SpriteText m_textDiffFlour;
	public UIButton m_btnBg;
	public Transform m_tmImgPearlFlour;
	
	/// <summary>
	/// Invoked from OnTouchFlour; it may stay null, in which case a touch only locks input.
	/// </summary>
	public System.Action m_delTouchFlour;
	
	/// <summary>
	/// Base total shown before a change, and the signed change being animated; Refresh sets the
	/// base and zeroes the difference.
	/// </summary>
	int m_iFlourCount = 0;	int m_iDiffFlour = 0;
	
	GameObject m_objImgFlour = null;
	GameObject m_objDiffFlour;	Transform m_tmDiffFlour;
	
	/// <summary>
	/// Outline text colours for the total: cTextFlour at rest and cTextPlusFlour while a gain
	/// plays; cTextMinusFlour is the starting tint of the loss label.
	/// </summary>
	static Color cTextFlour			= new Color (242.0f/255.0f, 242.0f/255.0f, 204.0f/255.0f);
	static Color cTextMinusFlour	= new Color (227.0f/255.0f, 181.0f/255.0f, 82.0f/255.0f);
	static Color cTextPlusFlour		= new Color (128.0f/255.0f, 224.0f/255.0f, 255.0f/255.0f);
	

	// Animation
		// Diff
	TimeAnimation m_aniDiffPlus		= TimeAnimation.Empty;					System.Action m_delDiffComplete;
	TimeAnimation m_aniDiffMinus	= TimeAnimation.Empty;
	TimeAnimation m_aniDiffCount	= TimeAnimation.Empty;
	Color cDiffText;		Color cDiffOutline;
	Vector3 m_posDiffPlusInit;		Vector3 m_posDiffPlusEnd;
	Vector3 m_posDiffMinusInit;		Vector3 m_posDiffMinusEnd;
	
		// Callback
	void DelegateAniDiffPlus(float v, TimeAnimation.Ani ani)	//	+ ani
	{
		// The gain label is interpolated between its start and end positions on every callback,
		// before the phase checks below override it on BeginShow.
		m_tmDiffFlour.localPosition = Vector3.Lerp( m_posDiffPlusInit, m_posDiffPlusEnd, v );
		
		// On start, the total's outline takes the gain colour and the label is reset to its start
		// position and shown; ending, whether shown or hidden, restores the rest colour.
		if( ani == TimeAnimation.Ani.BeginShow ) {
			if( D.L ) Debug.Log("DelegateAniDiffPlus");
			
			m_textPearlFlourCount.OutlineTextColor = cTextPlusFlour;
			
			m_tmDiffFlour.localPosition = m_posDiffPlusInit;
			m_objDiffFlour.SetActive(true);
		}
		else if( ani == TimeAnimation.Ani.EndShow ) {
			m_textPearlFlourCount.OutlineTextColor = cTextFlour;
			m_objDiffFlour.SetActive(false);
		}
		else if( ani == TimeAnimation.Ani.EndHide ){
			m_textPearlFlourCount.OutlineTextColor = cTextFlour;
		}
	}
	void DelegateAniDiffMinus(float v, TimeAnimation.Ani ani)	//	- ani
	{
		// Fades the loss label: each RGB channel eases from cTextMinusFlour down to half its
		// value, e.g. red runs from 227/255 to 113.5/255, while alpha goes linearly from 1 to 0.5.
		Color colorOutline = Color.white;
		
			// Text Color
		colorOutline.r = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.CircularInOut, v, 1.0f,
												  cTextMinusFlour.r, cTextMinusFlour.r/2.0f );
		colorOutline.g = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.CircularInOut, v, 1.0f,
												  cTextMinusFlour.g, cTextMinusFlour.g/2.0f );
		colorOutline.b = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.CircularInOut, v, 1.0f,
												  cTextMinusFlour.b, cTextMinusFlour.b/2.0f );
		colorOutline.a = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, v, 1.0f,	1.0f, 0.5f);
			
		m_textDiffFlour.OutlineTextColor = colorOutline;
		
			// Out Line Color
		colorOutline = m_textDiffFlour.GetComponent<Renderer>().material.GetColor("_OutlineColor");
		colorOutline.a = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, v, 1.0f,	1.0f, 0.5f);
		
		m_textDiffFlour.OutlineLineColor = colorOutline;
		
			// Pos
		Vector3 pos = m_posDiffMinusInit;
		// Moves the label linearly from (0,-9,-60) to (0,-25,-20), downward, where the gain label
		// moves upward from (0,9,-60) to (0,25,-20).
		pos.x = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, v, 1.0f, m_posDiffMinusInit.x, m_posDiffMinusEnd.x);
		pos.y = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, v, 1.0f, m_posDiffMinusInit.y, m_posDiffMinusEnd.y);
		pos.z = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, v, 1.0f, m_posDiffMinusInit.z, m_posDiffMinusEnd.z);
		
		m_tmDiffFlour.localPosition = pos;
				
		// Unlike the gain animation, this one leaves the total's outline colour unchanged.
		if( ani == TimeAnimation.Ani.BeginShow ) {
			if( D.L ) Debug.Log("DelegateAniDiffMinus");
			
			m_tmDiffFlour.localPosition = m_posDiffMinusInit;
			
			m_objDiffFlour.SetActive(true);
		}
		else if( ani == TimeAnimation.Ani.EndShow ) {
			m_objDiffFlour.SetActive(false);
		}
	}
	void DelegateAniDiffCount(float v, TimeAnimation.Ani ani)
	{
		// Partial count for progress v, truncated toward zero; with a base of 1000 and a
		// difference of 250, v = 0.5 gives 1125, shown as "1,125".
		int iFlourCount = m_iFlourCount + (int)( m_iDiffFlour * v );
		
		m_textPearlFlourCount.Text = string.Format("{0:#,##0}", iFlourCount);
		
		if( ani == TimeAnimation.Ani.BeginShow ) {
			// The counting sound plays only for gains.
			if( m_iDiffFlour > 0 ) PlayCountLengthSound();
		}
		else if( ani == TimeAnimation.Ani.EndShow ) {
			if( m_iDiffFlour > 0 ) StopCountLengthSound();
			
			// Refresh replaces the interpolated figure with the stored total from UserInfo.Data
			// and zeroes the difference, so the final text matches the data rather than base plus
			// difference.
			Refresh();
			
			m_aniDiffCount.HideJust();
			
			if( m_delDiffComplete != null ) {
				// The action is cleared before it runs, so an action that starts another
				// PlayDiffFlour can install its own completion without it being erased here.
				System.Action delDiffComplete = m_delDiffComplete;
				m_delDiffComplete = null;
				delDiffComplete();
			}
		}
	}
	
	void PlayCountLengthSound()
	{
        SoundManager.Instance.PlayUISound(UI_SOUND.CountLength);
	}
	void StopCountLengthSound()
	{
        SoundManager.Instance.StopUISound();
	}
	
	// Method
	void Start()
	{
		Init();
	}
	
	void Init()
	{
		// The button finds its handler by this name string, so OnTouchFlour must keep exactly this
		// name.
		m_btnBg.scriptWithMethodToInvoke = this;
		m_btnBg.methodToInvoke = "OnTouchFlour";
		
		m_textHoldingPearlFlour.lineSpacing = 0.6f;
		m_textHoldingPearlFlour.LocalizedText = "#PearlDust_Holding";
		m_textPearlFlourCount.OutlineTextColor = cTextFlour;
		
		m_textDiffFlour.OutlineTextColor = cTextFlour;
		cDiffText = m_textDiffFlour.GetComponent<Renderer>().material.GetColor("_Color");
		cDiffOutline = m_textDiffFlour.GetComponent<Renderer>().material.GetColor("_OutlineColor");
		// Runs once: the label object, its transform and both label animations' start and end
		// positions are filled only while m_objDiffFlour is still unset.
		if( m_objDiffFlour == null ) {
			m_objDiffFlour = m_textDiffFlour.gameObject;
			m_tmDiffFlour = m_textDiffFlour.transform;
			m_posDiffPlusInit	= new Vector3(0, 9, -60);
			m_posDiffPlusEnd	= new Vector3(0, 25, -20);
			m_posDiffMinusInit	= new Vector3(0, -9, -60);
			m_posDiffMinusEnd	= new Vector3(0, -25, -20);
		}
		m_textDiffFlour.gameObject.SetActive(false);
		
		// All three animations last 0.8 s, so the label motion and the count finish together.
		m_aniDiffPlus	= new TimeAnimation(0.8f, DelegateAniDiffPlus);
		m_aniDiffMinus	= new TimeAnimation(0.8f, DelegateAniDiffMinus);
		m_aniDiffPlus.HideJust();
		
		m_aniDiffCount	= new TimeAnimation(0.8f, DelegateAniDiffCount);
		
		if( m_objImgFlour == null ) {
			// The icon arrives through a callback; a returned object is parented under
			// m_tmImgPearlFlour with zero offset and unit scale, and a null result leaves the slot
			// empty.
			ItemLoader.LoadIcon( this, "Ie_9993_01", (IconLoadResult result)=>{
				m_objImgFlour = result.go;
			
				if( m_objImgFlour ) {
					m_objImgFlour.transform.parent = m_tmImgPearlFlour;
					m_objImgFlour.transform.localPosition = Vector3.zero;
					m_objImgFlour.transform.localScale = Vector3.one;
				}
			});
		}
		
		// Shows the stored total right away, so the text is correct before any change plays.
		Refresh();
	}
	
	void Update()
	{
			
			// Animation
		m_aniDiffPlus.Update();
		m_aniDiffMinus.Update();
		m_aniDiffCount.Update();
	}
	
	public void Refresh()
	{
		m_iFlourCount = UserInfo.Data.m_iPearlFlour;
		m_iDiffFlour = 0;
		
		m_textPearlFlourCount.Text = string.Format("{0:#,##0}", m_iFlourCount);
	}
	
	public void OnTouchFlour()
	{
		if( D.L ) Debug.Log("OnTouchFlour");
		
		// Blocks further input for half a second before forwarding the touch.
		PluginManager.LockInputTimer(0.5f);
		
		if( m_delTouchFlour != null) {
			m_delTouchFlour();
		}
	}
	
	/// <summary>
	/// Expects Refresh to have set the base total, since the count adds iDiffFlour to that base.
	/// </summary>
	public void PlayDiffFlour(int iDiffFlour, System.Action delDiffComplete)
	{	
		if( D.L ) Debug.Log("PlayDiffFlour " + iDiffFlour);
		
		m_iDiffFlour = iDiffFlour;
		
		string strDiff = string.Empty;
		TimeAnimation aniDiff = TimeAnimation.Empty;
		// Positive differences get an explicit plus, e.g. 1500 shows "+1,500"; negative values
		// carry their own minus from the format, e.g. "-1,500".
		if( m_iDiffFlour > 0 ) {
			strDiff = string.Format("+{0:#,##0}", m_iDiffFlour);
			aniDiff = m_aniDiffPlus;
		}
		else if( m_iDiffFlour < 0 ) {
			strDiff = string.Format("{0:#,##0}", m_iDiffFlour);
			aniDiff = m_aniDiffMinus;
		}
		else {		// 차이가 없을때
			if( delDiffComplete != null ) {
				delDiffComplete();
			}
			return;
		}
	
		m_textDiffFlour.Text = strDiff;
		m_delDiffComplete = delDiffComplete;
		
		// HideJust before Show(true) restarts the chosen label animation from its beginning, even
		// if it was already playing.
		aniDiff.HideJust();
		aniDiff.Show(true);
		m_aniDiffCount.Show(true);
	}
}
