/*
 * Draws a centered row of page indicator dots and turns left/right presses into page requests.
 * Init runs once and creates one dot per page. ChangeIndex stores the current page and calls
 * RefreshUI to highlight it. OnLeft and OnRight only compute the neighbouring index, with wrap or
 * clamp, and pass it to m_delChangeIndex. The caller must then call ChangeIndex for the highlight
 * to move.
 */
using UnityEngine;
using System.Collections.Generic;

public class PageIndexComponent : MonoBehaviour
{
	public delegate void DelegateChangePageIndex(int index);
	public DelegateChangePageIndex m_delChangeIndex = delegate(int index) { };

	public Transform m_tmIndexParent;
	public bool m_bRorateIndex;

	int m_iMaxIndex;
	int m_iCurIndex;
	static float INDEX_GAP = 4.0f;
	bool m_bInit;

	List<Transform> m_listIndices = new List<Transform>();

	void Awake()
	{
		UnityUtil.SetButtonScript(this);
	}

	public void Init(int maxIndex, int curIndex = 0)
	{
		// 이미 초기화됐다면...
		if (m_bInit)
			return;

		m_iMaxIndex = maxIndex;
		m_iCurIndex = curIndex;

		UnityEngine.Object objFrag = Resources.Load("UI/WorldMapPanel/MapPage");
		// For maxIndex 3, start_x = 2 * 4 / 2 = 4, so the dots sit at x = -4, 0 and 4. Init does
		// not call RefreshUI, so the dots keep their prefab alpha until ChangeIndex is called.
		float start_x = (m_iMaxIndex - 1) * INDEX_GAP / 2;
		for (int i = 0; i < m_iMaxIndex; i++)
		{
			GameObject copyIndex = Instantiate(objFrag) as GameObject;
			Transform tmIndex = copyIndex.transform;
			tmIndex.parent = m_tmIndexParent;
			float fPosX = -start_x + (i * INDEX_GAP);
			tmIndex.localPosition = new Vector3(fPosX, 0.0f, 0.0f);
			m_listIndices.Add(tmIndex);
		}

		m_bInit = true;
	}

	public void ChangeIndex(int curIndex)
	{
		// 아직 초기화 전이라면...
		if (!m_bInit)
			return;

		// Out-of-range indices are ignored and leave the highlight unchanged.
		if ((curIndex < 0) || (curIndex >= m_iMaxIndex))
			return;
		
		m_iCurIndex = curIndex;
		RefreshUI();
	}
	
	public void RefreshUI()
	{
		// 아직 초기화 전이라면...
		if (!m_bInit)
			return;

		if ((m_iCurIndex < 0) || (m_iCurIndex >= m_iMaxIndex))
			return;
		
		for (int i = 0; i < m_iMaxIndex; i++)
		{
			Transform tmIndex = m_listIndices[i];
			
			if(i == m_iCurIndex)
			{
				// The current dot gets alpha 0.8; all others get 0.3.
				UnityUtil.SetSpriteAlphaRecursive(tmIndex, 0.8f);
			}
			else
			{
				UnityUtil.SetSpriteAlphaRecursive(tmIndex, 0.3f);
			}
		}
	}

	enum Direction
	{
		Left,
		Right
	}

	void OnLeft()
	{
		if (D.L) Debug.Log("OnLeft");
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);	// 페이지 좌우버튼 누를 때 소리
		int promising_index = GetPromisingIndex(Direction.Left);

		// The request fires only when the index would change. At an end without rotation, the
		// clamp returns the current index, so nothing fires.
		if(promising_index != m_iCurIndex)
		{
			m_delChangeIndex(promising_index);
		}
	}

	void OnRight()
	{
		if (D.L) Debug.Log("OnRight");
		PluginManager.LockInputTimer(0.5f);
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);	// 페이지 좌우버튼 누를 때 소리
		int promising_index = GetPromisingIndex(Direction.Right);

		if(promising_index != m_iCurIndex)
		{
			m_delChangeIndex(promising_index);
		}
	}

	/// <summary>
	/// With 4 pages, Left from index 0 gives 3 when rotating and 0 otherwise. Right from index 3
	/// gives 0 when rotating and 3 otherwise.
	/// </summary>
	int GetPromisingIndex(Direction dir)
	{
		int candidate_index = m_iCurIndex;
		if (dir == Direction.Left)
		{
			candidate_index--;

			if (candidate_index < 0)
			{
				if (m_bRorateIndex)
					candidate_index = m_iMaxIndex - 1;
				else
					candidate_index = 0;
			}
		}
		else
		{
			candidate_index++;
	
			if (candidate_index >= m_iMaxIndex)
			{
				if (m_bRorateIndex)
					candidate_index = 0;
				else
					candidate_index = m_iMaxIndex - 1;
			}
		}

		return candidate_index;
	}
}
