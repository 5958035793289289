/*
 * Shows a close-up of one aquarium fish over a dimmed background. The selected fish object is
 * lifted out of its tank parent into a holder under the SubCamera-tagged object, glided on screen,
 * and handed back when it is replaced or hidden. ShowFishInfo queues each fish in two parallel
 * lists, one of transforms and one of saved local position and scale. Update advances that queue
 * every frame: with two entries the newer fish glides to the center while the older glides out and
 * is returned by EndAnimation; with one entry the fish glides to the center, or out once a hide
 * coroutine sets the disappear flag. Drag events on the touch-zone button feed spin and pinch-zoom
 * values, which Update applies only while a single fish is shown and which act only once
 * m_eAniState has left Start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class iQuariumFishInfoCamera : MonoBehaviour
{
	public static iQuariumFishInfoCamera Instance;
	private iQuariumProc m_iQuariumProc = null;

	public UIPanel		m_blackPanel;			
	private UIPanel		m_fishInfoPanel = null;	
	public PackedSprite	m_spriteBlackBG;		
	public GameObject	m_goFishInfoLight;		

	private bool		m_bShow = false;
	private bool		m_bDisappearAni = false;

	
	/// <summary>
	/// Tank parent found under the main camera; EndAnimation reparents each displayed fish back
	/// here.
	/// </summary>
	private Transform  m_tmOriginal;		
	private Transform  m_tmParent;			
	/// <summary>
	/// Holder created in Start under the SubCamera object, so fish positions set while displayed
	/// are relative to that camera.
	/// </summary>
	private Transform  m_tmFishParent;		

	private Vector3[]  m_vOriginTm = null;	
	private Vector3 m_vStartPos;			
	private Vector3 m_vTargetCenterPos;		
	private Vector3 m_vTargetEndPos;		
	
	private Quaternion m_qtFishRot;
	/// <summary>
	/// Parallel to m_listOriginTm: entry i in both lists is the same fish, so every removal takes
	/// index 0 from both together.
	/// </summary>
	private List<Transform> m_listFishChain = null;
	private List<Vector3[]> m_listOriginTm = null;

	
	/// <summary>
	/// Scale the lone fish eases back to when zoom is off; ShowFishInfoAfter overwrites it with the
	/// scale from the fish data.
	/// </summary>
	private Vector3 first_fish_Scale = new Vector3(1.3f, 1.3f, 1.3f);
	public UIButton m_fishTouchZoneBtn;		
	/// <summary>
	/// Spin in degrees, taken from horizontal drag; only its y component is ever set by touch, and
	/// Update decays it when no finger is down.
	/// </summary>
	private Vector3 fish_Rotation;	
	private bool b_zoomIn = false;			

	
	private enum FishAniState
	{
		Invalid = -1,
		Start,
		End
	}

	/// <summary>
	/// Start while a fish is gliding in; End once EndAnimation has run; Invalid after Reset or
	/// after RemoveFirstChain finds the queue empty.
	/// </summary>
	private FishAniState m_eAniState;


	private void OnDestroy()
	{
		Instance = null;

		if (D.L)
			Debug.LogWarning("FishInfoCamera OnDestroy()");
	}

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		// Start must run before any show call, because it creates the lists and the holder that
		// ShowFishInfoAfter writes into.
		m_iQuariumProc = Singleton<iQuariumProc>.Instance;

		Transform cameraParent = GameObject.FindWithTag("MainCamera").transform;
		UnityUtil.GetChild(cameraParent, "FishParentObj", out m_tmOriginal);

		
		GameObject go = new GameObject();
		go.name = "FishObjParent";

		m_tmParent = GameObject.FindWithTag("SubCamera").transform;
		m_tmFishParent = go.transform;
		m_tmFishParent.parent = m_tmParent;
		m_tmFishParent.localPosition = Vector3.zero;

		
		// Defaults only: ShowFishInfoAfter rewrites start, center and end for each fish, and sets
		// end x to -3 rather than -2.3.
		m_vStartPos = new Vector3(2.0f, 0.56f, 3f);
		m_vTargetCenterPos = new Vector3(0.1f, 0.56f, 3f);
		m_vTargetEndPos = new Vector3(-2.3f, 0.56f, 3f);

		
		m_listFishChain = new List<Transform>();
		m_listOriginTm = new List<Vector3[]>();
		m_vOriginTm = new Vector3[2];

		
		m_goFishInfoLight.SetActive(false);
		m_blackPanel.gameObject.SetActive(false);

		
		UnityUtil.SetFullSizeMore(m_spriteBlackBG, 1.1f);


		// Called after the lists exist, so its Clear calls act on them.
		Reset();

		UnityUtil.SetFullSizeMore(m_fishTouchZoneBtn, 1.1f);
		m_fishTouchZoneBtn.AddInputDelegate(OnTouchZoomIn);
		m_fishTouchZoneBtn.gameObject.SetActive(false);
	}

	public void Reset()
	{
		m_bShow = false;
		m_bDisappearAni = false;
		m_eAniState = FishAniState.Invalid;

		if (m_listFishChain!=null) m_listFishChain.Clear();
		if (m_listOriginTm != null) m_listOriginTm.Clear();
	}

	private void EndAnimation()
	{
		EndAnimation(false);
	}

	/// <summary>
	/// With false, the head is kept while it is the only fish, so a lone fish stays centered; with
	/// true (the hide path), even the last fish is returned.
	/// </summary>
	private void EndAnimation(bool bLastIdxRemove)
	{
		
		// The state is set before the early return, so a lone fish reaching the center still
		// switches the gestures on through IsEndAnimation.
		m_eAniState = FishAniState.End;

		if ( !bLastIdxRemove && m_listFishChain.Count <= 1) return;

		
		Vector3[] arr = m_listOriginTm[0];
		Vector3 orignTm = arr[0];
		// The fish goes back to its saved local position and scale, except that x is forced to 7.
		orignTm.x = 7f;
		m_listFishChain[0].parent = m_tmOriginal;
		m_listFishChain[0].localPosition = orignTm;
		m_listFishChain[0].localScale = arr[1];

		
		// Undoes the flag that ShowFishInfoAfter sets on selection.
		m_listFishChain[0].GetComponent<AquaFishObject>().m_bIgnore = false;

	
		// Restores the animation speed to 0.7 after the 0.5 used while the fish was displayed.
		m_listFishChain[0].GetChild(0).GetComponent<Animation>()[FishAni.strAni[0]].speed = 0.7f;

		
		m_listOriginTm.RemoveAt(0);
		m_listFishChain.RemoveAt(0);
	}


	
	
	void Update()
	{
		
		if (m_listFishChain.Count <= 0) return;

		Transform tmFish;
		
		// Two queued fish: index 1 glides to the center while index 0 glides out. When index 0
		// comes within 0.01 of the end, it is removed and the newcomer becomes index 0.
		if (m_listFishChain.Count > 1)
		{
			tmFish = m_listFishChain[1];
			if (tmFish == null) return;
			tmFish.localPosition = MathUtil.SimpleFeedback(tmFish.localPosition, m_vTargetCenterPos, 6.5f, Time.deltaTime);
			
			tmFish = m_listFishChain[0];
			if (tmFish == null) return;
			tmFish.localPosition = MathUtil.SimpleFeedback(tmFish.localPosition, m_vTargetEndPos, 6.5f, Time.deltaTime);
			if (MathUtil.IsVector3ValueEqual(tmFish.localPosition, m_vTargetEndPos, 0.01f))
			{
				EndAnimation(false);
			}
			
			// Spin and zoom are cleared during a handover, so the next fish starts unrotated at
			// its own scale.
			fish_Rotation = Vector3.zero;
			b_zoomIn = false;
		}
		
		else
		{
			// Single fish: it heads to the center, or to the end once a hide has set
			// m_bDisappearAni. Reaching the end removes it, and the early return skips the zoom
			// and spin steps.
			Vector3 vTarget = m_vTargetCenterPos;
			bool bLastIdxRemove = false;
			if (m_bDisappearAni)
			{
				vTarget = m_vTargetEndPos;
				bLastIdxRemove = true;
			}

			tmFish = m_listFishChain[0];
			if (tmFish == null) return;
			tmFish.localPosition = MathUtil.SimpleFeedback(tmFish.localPosition, vTarget, 6.5f, Time.deltaTime);

			if (MathUtil.IsVector3ValueEqual(tmFish.localPosition, vTarget, 0.01f))
			{
				tmFish.localPosition = vTarget;
				EndAnimation(bLastIdxRemove);
				if (bLastIdxRemove) return;
			}

			
			// Scale eases toward 1.85 when a pinch has spread, otherwise back to first_fish_Scale,
			// at rate deltaTime*10.
			if (b_zoomIn == true)
				tmFish.localScale = Vector3.Slerp(tmFish.localScale, new Vector3(1.85f, 1.85f, 1.85f), Time.deltaTime * 10f); 
			
			else if (b_zoomIn == false)
				tmFish.localScale = Vector3.Slerp(tmFish.localScale, first_fish_Scale, Time.deltaTime * 10f); 

			
			// Each frame the fish turns by a deltaTime-sized share of fish_Rotation, so a larger
			// drag value spins it faster.
			tmFish.Rotate(Vector3.Slerp(Vector3.zero, fish_Rotation, Time.deltaTime));
			
			if(Input.touchCount == 0)
			{
				// With no touch, the y spin decays toward zero. It is cut to zero outright when
				// the fish's y angle lands in a one-degree window just past 90, 180 or 270, or
				// between 359 and 360, so the fish comes to rest near a quarter turn.
				Vector3 zero_rot = fish_Rotation;
				zero_rot.y = 0f;
				fish_Rotation = Vector3.Slerp(fish_Rotation, zero_rot, Time.deltaTime);

				if(Mathf.Abs(tmFish.localEulerAngles.y) > 90f && Mathf.Abs(tmFish.localEulerAngles.y) < 91f)
					fish_Rotation.y = 0f;

				if(Mathf.Abs(tmFish.localEulerAngles.y) > 180f && Mathf.Abs(tmFish.localEulerAngles.y) < 181f)
					fish_Rotation.y = 0f;

				if(Mathf.Abs(tmFish.localEulerAngles.y) > 270f && Mathf.Abs(tmFish.localEulerAngles.y) < 271f)
					fish_Rotation.y = 0f;

				if(Mathf.Abs(tmFish.localEulerAngles.y) > 359f && Mathf.Abs(tmFish.localEulerAngles.y) < 360f)
					fish_Rotation.y = 0f;
			}
		}
	}

	public void SetFishInfoPanel(UIPanel fishInfoPanel)
	{
		m_fishInfoPanel = fishInfoPanel;
	}

	/// <summary>
	/// Drops the head of both lists without reparenting or restoring the fish.
	/// </summary>
	public void RemoveFirstChain()
	{
		if (m_listFishChain != null && m_listFishChain.Count > 0)
		{
			m_listFishChain.RemoveAt(0);
			m_listOriginTm.RemoveAt(0);
		}
		else
			m_eAniState = FishAniState.Invalid;

		if (D.L) Debug.LogWarning("m_listFishChain.count : " + m_listFishChain.Count);
	}


	public bool IsShowFishInfo()
	{
		return m_bShow;
	}

	public void ShowFishInfo(long fishUid, string strFishId, int index)
	{
		m_eAniState = FishAniState.Start;
		StartCoroutine(ShowFishInfoAfter(fishUid, strFishId, index));

		// Runs after the coroutine has already executed up to its first yield; any earlier
		// disappear request is cancelled.
		m_bDisappearAni = false;
	}

	public void HideFishInfo()
	{
		StartCoroutine(HideFishInfoAfter());
	}

	public void HideFishInfoForMove()
	{
		StartCoroutine(HideFishInfoMoveAfter());
	}

	/// <summary>
	/// True in both End and Invalid; only a fish still gliding in blocks the gestures.
	/// </summary>
	public bool IsEndAnimation()
	{
		if (m_eAniState != FishAniState.Start)
			return true;

		return false;
	}


	public IEnumerator ShowFishInfoAfter(long fishUid, string fishId, int index)
	{
		b_zoomIn = false;
		
		// The black panel and touch zone are turned on only for the first fish; later fish in a
		// chain skip this step and the 0.3 s wait.
		if (!m_bShow)
		{
			
			m_blackPanel.gameObject.SetActive(true);
			m_fishTouchZoneBtn.gameObject.SetActive(true);
			yield return null;
			m_blackPanel.BringIn();
			yield return new WaitForSeconds(0.3f);
		}

		
		GameObject goSelectFish = m_iQuariumProc.GetFishObject(fishUid);
		if (goSelectFish == null)
		{
			if (D.L)
				Debug.LogError("goSelectFish null");

			yield break;
		}

		
		// Set here, and cleared by EndAnimation when the fish is returned.
		goSelectFish.GetComponent<AquaFishObject>().m_bIgnore = true;

		
		GameObject goFishModel = goSelectFish.transform.GetChild(0).gameObject;
		
		
		Transform tmSelectFish = goSelectFish.transform;

		
		// A fresh array on each call, so each list entry keeps its own saved position and scale.
		m_vOriginTm = new Vector3[2];
		m_vOriginTm[0] = tmSelectFish.localPosition;
		m_vOriginTm[1] = tmSelectFish.localScale;

		
		m_listOriginTm.Add(m_vOriginTm);
		m_listFishChain.Add(tmSelectFish);

		
		// Reparented before any position is set, so the start, center and end values are all
		// relative to the holder.
		tmSelectFish.parent = m_tmFishParent;

		
		string strFishID = fishId;
		AquaFishData fishData = GameData.GetAquaFish(strFishID);

		if (fishData == null)
		{
			if (D.L) Debug.LogWarning("AquaFishData null : " + strFishID);
			// An unknown id falls back to the first fish data entry; only when that is also null
			// is the fish left untransformed.
			fishData = GameData.GetFirstAquaFish();
		}

		if (fishData != null)
		{
			float fScale = fishData.m_fFishInfoScale;
			tmSelectFish.localScale = new Vector3(fScale, fScale, fScale);

			m_qtFishRot = Quaternion.Euler(new Vector3(fishData.m_fFishInfoRotX, fishData.m_fFishInfoRotY, fishData.m_fFishInfoRotZ));
			tmSelectFish.localRotation = m_qtFishRot;

			// Every fish enters at x = 2 and leaves at x = -3, sharing the data's y and z; only
			// its center x comes from the data.
			m_vStartPos.x = 2.0f;
			m_vStartPos.y = fishData.m_fFishInfoPosY;
			m_vStartPos.z = fishData.m_fFishInfoPosZ;

			m_vTargetEndPos = m_vStartPos;  
			m_vTargetEndPos.x = -3.0f;

			
			m_vTargetCenterPos.x = fishData.m_fFishInfoPosX;
			m_vTargetCenterPos.y = fishData.m_fFishInfoPosY;
			m_vTargetCenterPos.z = fishData.m_fFishInfoPosZ;

			
			tmSelectFish.localPosition = m_vStartPos;

			
			goFishModel.GetComponent<Animation>().Play(FishAni.strAni[0]);
			goFishModel.gameObject.GetComponent<Animation>()[FishAni.strAni[0]].speed = 0.5f;

			// Saved so that zooming out returns to this per-fish scale.
			first_fish_Scale = tmSelectFish.localScale;
		}
		else
		{
			if (D.L) Debug.LogWarning("AquaFishData null");
		}

		yield return null;

		
		// m_fishInfoPanel must already be set through SetFishInfoPanel. The panel is brought in
		// only on the first show.
		if (!m_bShow)
		{
			m_fishInfoPanel.BringIn();
			m_bShow = true;
		}
	}

	/// <summary>
	/// Dims and blocks input immediately, then after 0.5 s sets the disappear flag so Update glides
	/// the lone fish out and returns it.
	/// </summary>
	public IEnumerator HideFishInfoAfter()
	{
		
		m_blackPanel.Dismiss();
		m_fishTouchZoneBtn.gameObject.SetActive(false);
		
		if (m_bShow)
		{
			m_fishInfoPanel.Dismiss();
		}

		yield return new WaitForSeconds(0.5f);

		m_bDisappearAni = true;

		m_bShow = false;
	}

	/// <summary>
	/// Same as HideFishInfoAfter, but the black panel and touch zone stay up for the 0.5 s wait and
	/// go only when the fish starts leaving.
	/// </summary>
	public IEnumerator HideFishInfoMoveAfter()
	{
		
		if (m_bShow)
		{
			m_fishInfoPanel.Dismiss();
		}

		yield return new WaitForSeconds(0.5f);

		
		m_blackPanel.Dismiss();
		m_fishTouchZoneBtn.gameObject.SetActive(false);

		m_bDisappearAni = true;
		m_bShow = false;
	}

	private void OnGUI()
	{

	}

	private void OnTouchZoomIn(ref POINTER_INFO ptr)
	{
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.PRESS:		
			case POINTER_INFO.INPUT_EVENT.TAP:	
				break;
			case POINTER_INFO.INPUT_EVENT.RELEASE:									
				break;
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:		
				break;
			// Only drag events act. Both handlers run on each drag and split by finger count: one
			// finger spins, two fingers zoom.
			case POINTER_INFO.INPUT_EVENT.DRAG:
				OnZoomIn();
				OnSpiningFish();
				break;
			case POINTER_INFO.INPUT_EVENT.MOVE:		
				break;
		}
	}

	
	private void OnSpiningFish()
	{
		if (m_listFishChain.Count <= 0) return;

		
		if (m_listFishChain.Count >= 1)
		{
			if (IsEndAnimation() &&
			    Input.touchCount == 1)
			{
				 
				// Example: a 5 px horizontal drag gives 100, so y spin is -100. A 10 px drag gives
				// 200, which is clamped to 150, so y spin is -150.
				float horzTouch_fishSpin = Input.touches[0].deltaPosition.x * 20f;

				
				if (horzTouch_fishSpin > 150f) 	horzTouch_fishSpin = 150f;
				if (horzTouch_fishSpin < -150f) horzTouch_fishSpin = -150f;

				fish_Rotation = Vector3.zero;
				fish_Rotation.y -= horzTouch_fishSpin;
			}
		}
	}

	
	private void OnZoomIn()
	{
		if (m_listFishChain.Count <= 0) return;

		
		if (m_listFishChain.Count >= 1)
		{
			if (IsEndAnimation() &&
			    Input.touchCount == 2 &&
			    Input.touches[0].phase == TouchPhase.Moved &&  
			    Input.touches[1].phase == TouchPhase.Moved) 
			{
				
				Vector2 touch_0_1_vDistance = Input.touches[0].position - Input.touches[1].position;
				// Each touch's previous-frame position is its current position minus its delta, so
				// this is the separation one frame ago.
				Vector2 deltaPos_0_1_vDistance = (Input.touches[0].position - Input.touches[0].deltaPosition) - (Input.touches[1].position - Input.touches[1].deltaPosition);

				
				// Only the sign of the result is used: fingers moving apart turn zoom on, fingers
				// moving together turn it off, and no change leaves it as it was.
				float diff_vDistance = (touch_0_1_vDistance.magnitude - deltaPos_0_1_vDistance.magnitude) / 50f;

				
				float smooth_diff_vDistance = diff_vDistance * Time.deltaTime;

				
				if (smooth_diff_vDistance > 0f) b_zoomIn = true;
				if (smooth_diff_vDistance < 0f) b_zoomIn = false;

			}
		}
	}
}
