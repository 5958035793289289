/*
 * Plays the reveal animation for the current user's guild title icons. Init looks up the icon IDs,
 * requests each large icon asynchronously, and the load callback wraps every loaded icon in a
 * GuildTitleIconAni with its own delay, scale time, move time and end position. Play or
 * PlayOnlyScale can then start every badge whose icon has already loaded and return the total
 * duration. The badge list is shared between the load callbacks and the play methods, so Init must
 * run first and loads should finish before playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildTitleIconAniPlayer : MonoBehaviour
{
	private float SCALE_TIME_FOR_WIN = 0.4f;
	private float SCALE_TIME_FOR_LOSE = 0.3f;
	private float MOVE_TIME_FOR_WIN = 0.9f;
	private float ICON_GAP_FOR_WIN = 26.6f;// 28f * (1 - 5%)
	private float ICON_GAP_FOR_LOSE = 23.800001f;
	private const float ICON_SIZE = 28f;

	private Transform m_tmTitleIconStart = null;
	private int m_iTotalTitleCnt = 0;

	private float m_fMaxGap = 0f;
	private float m_fMaxDelay = 0f;

	private List<GuildTitleIconAni> m_listScript = null;

	/// <summary>
	/// Pending loads are cancelled first so no load callback can reach the list after it is cleared
	/// and nulled.
	/// </summary>
	void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);
		ClearList();
	}

	void Start()
	{

	}

	void Update()
	{

	}

	/// <summary>
	/// An empty or missing title list returns before the badge list is created, so IsExist stays
	/// false and both play methods return 0.
	/// </summary>
	public void Init(bool bWinAni)
	{
		m_tmTitleIconStart = transform;
		List<string> list = GuildInfo.GetCurrentTitleIcon(UserInfo.HubUID);
		if(list == null || list.Count == 0)
			return;

		NewList();

		m_iTotalTitleCnt = list.Count;

		ItemLoader.DelegateIconLoaded del = null;
		if(bWinAni)
		{
			m_fMaxGap = ICON_GAP_FOR_WIN * (m_iTotalTitleCnt - 1);
			del = DelegateLoadedForWin;
		}
		else
		{
			del = DelegateLoadedForLose;
		}
			
		for(int iLoop = 0; iLoop < m_iTotalTitleCnt; iLoop++)
			LoadTitleIcon(iLoop, list[iLoop], del);

		
	}

	/// <summary>
	/// The end time comes from the last index's timing. With 3 icons that is 0.4 delay + 0.4 scale
	/// + 0.4725 move = 1.2725 s, and particles start at 70% of it, about 0.89 s. Only badges that
	/// have finished loading are played.
	/// </summary>
	public float Play()
	{
		float fEndTime = 0f;

		if(IsExist() == true)
		{
			int iTargetIdx = m_iTotalTitleCnt - 1;

			m_fMaxDelay = GetDelayTime(iTargetIdx);

			for(int iLoop = 0; iLoop < m_listScript.Count; iLoop++)
				m_listScript[iLoop].Play();

			fEndTime = m_fMaxDelay + GetScaleTime(iTargetIdx) + GetMoveTime(iTargetIdx);

			StartCoroutine(PlayAfter(fEndTime * 0.7f));
		}

		return fEndTime;
	}

	/// <summary>
	/// Particles fire on every badge together, and the finish sound follows 0.2 s later.
	/// </summary>
	IEnumerator PlayAfter(float fDelay)
	{
		yield return new WaitForSeconds(fDelay);

		for(int i = 0; i < m_listScript.Count; i++)
		{
			m_listScript[i].PlayParticle();
		}

		yield return new WaitForSeconds(0.2f);

		SoundManager.Instance.PlayUISound(UI_SOUND.Finish_Effect);
	}

	public float PlayOnlyScale()
	{
		float fEndTime = 0f;

		if(IsExist() == true)
		{
			for(int iLoop = 0; iLoop < m_listScript.Count; iLoop++)
				m_listScript[iLoop].PlayOnlyScale();


			// The lose layout staggers badges by 0.15 s each, so 3 icons report 0.6 s.
			fEndTime = SCALE_TIME_FOR_LOSE * (m_iTotalTitleCnt - 1);
		}

		return fEndTime;
	}

	private string GetLargeIconID(string strIconId)
	{
		return strIconId  + "_Large";
	}

	private void LoadTitleIcon(int idx, string strIconId, ItemLoader.DelegateIconLoaded delLoaded)
	{
		string iconId = GetLargeIconID(strIconId);
		ItemLoader.LoadIcon(this, idx, iconId, delLoaded, true);
	}

	/// <summary>
	/// The icon is reparented under this player's transform, which Init stores, before the
	/// animation component is attached.
	/// </summary>
	private GuildTitleIconAni GetScript(GameObject obj)
	{
		if(obj == null)
			return null;

		Transform trans = obj.transform;
		trans.parent = m_tmTitleIconStart;

		obj.AddComponent<GuildTitleIconAni>();
		
		return obj.GetComponent<GuildTitleIconAni>();
	}

	private void DelegateLoadedForWin(IconLoadResult result)
	{
		int iIdx = result.iIdx;
		GuildTitleIconAni script = GetScript(result.go);
		if(script != null)
		{
			// Badges end 26.6 apart starting at x = -112: index 0 ends at -112, index 1 at -85.4
			// and index 4 at -5.6.
			float fGap = ICON_GAP_FOR_WIN * iIdx;// 26.6f * iIdx;
			float fTargetPos = (-112f) + fGap;
			// Each later badge sits another 0.5 along negative z so that no two badges share a
			// depth.
			float fStartDepth = -(iIdx * 0.5f);
			float fDelay = GetDelayTime(iIdx);
			float fScaleTime = GetScaleTime(iIdx);
			float fMoveTime = GetMoveTime(iIdx);

			Vector3 vStartPos = new Vector3(0, 0, fStartDepth);
			Vector3 vEndPos = new Vector3(fTargetPos, 0, fStartDepth);

				script.transform.localPosition = vStartPos;
			script.Init(fDelay, fScaleTime, fMoveTime, vEndPos);

			// Insert at the load index, clamped to Count since loads can arrive out of order;
			// each badge already carries its own timing and position.
			m_listScript.Insert(Mathf.Min(iIdx, m_listScript.Count), script);
		}
	}

	private void DelegateLoadedForLose(IconLoadResult result)
	{
		int iIdx = result.iIdx;
		GuildTitleIconAni script = GetScript(result.go);
		if(script != null)
		{
			float fGap = ICON_GAP_FOR_WIN * iIdx;
			float fStartDepth = -iIdx * 0.5f;
			// The lose layout spreads icons rightward from x = 0 with no move phase, starting each
			// scale 0.15 s after the previous one.
			float fDelay = SCALE_TIME_FOR_LOSE * 0.5f * iIdx;

			Vector3 vStartPos = new Vector3(0, 0, fStartDepth);
			Vector3 vEndPos = new Vector3(fGap , 0, fStartDepth);

			script.transform.localPosition = vStartPos;
			script.Init(fDelay, SCALE_TIME_FOR_LOSE, 0f, vEndPos);

			m_listScript.Insert(Mathf.Min(iIdx, m_listScript.Count), script);
		}
	}

	/// <summary>
	/// The start is staggered by half a scale time per index: index 2 waits 0.4 * 2 * 0.5 = 0.4 s.
	/// </summary>
	private float GetDelayTime(int idx)
	{
		if(idx == 0)
			return 0f;

		return GetScaleTime(idx) * idx * 0.5f;
	}

	/// <summary>
	/// The result is SCALE_TIME_FOR_WIN for every index.
	/// </summary>
	private float GetScaleTime(int idx)
	{
		if(idx == 0)
			return SCALE_TIME_FOR_WIN;

		return SCALE_TIME_FOR_WIN;
	}

	/// <summary>
	/// Move time is proportional to the distance travelled from 0 to the target x. Index 2 targets
	/// -58.8, which is 0.525 of 112, so it takes 0.9 * 0.525 = 0.4725 s.
	/// </summary>
	private float GetMoveTime(int idx)
	{
		if(idx == 0)
			return MOVE_TIME_FOR_WIN;

		float fGap = ICON_GAP_FOR_WIN * idx;
		float fTargetPos = (-112f) + fGap;
		float fRatio = Mathf.Abs(fTargetPos / (-112f));
		float fTime = MOVE_TIME_FOR_WIN * fRatio;
		return fTime;
	}

	private void NewList()
	{
		if(m_listScript == null)
			m_listScript = new List<GuildTitleIconAni>();
	}

	private void ClearList()
	{
		if(m_listScript != null)
		{
			m_listScript.Clear();
			m_listScript = null;
		}
	}

	private bool IsExist()
	{
		if(m_listScript == null || m_listScript.Count == 0)
			return false;

		return true;
	}
}
