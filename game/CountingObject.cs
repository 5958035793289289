using UnityEngine;
using System.Collections;

/// <summary>
/// The big count shown over the scene (tag CountingObject): 3, 2, 1 before a retried fight
/// starts, a reverse count at the end of a practice, and the finish sign.
/// </summary>
public class CountingObject : MonoBehaviour
{
	public SpriteText m_textCount;
	public GameObject m_objFinish;

	private const int COUNT_FROM = 3;

	public void Init()
	{
		StopAllCoroutines();
		ShowCount(false);
		if (m_objFinish != null)
			m_objFinish.SetActive(false);
	}

	/// <summary>
	/// Counts 3, 2, 1 and then hooks the same fish again for the retried fight.
	/// </summary>
	public void StartCounting()
	{
		Init();
		StartCoroutine(Count(delegate ()
		{
			Singleton<InGameProc>.Instance.ChangeFishingState(FISHING_STATE.Hooking);
		}));
	}

	/// <summary>
	/// Counts 3, 2, 1 and then calls delEnd.
	/// </summary>
	public void StartReverseCounting(System.Action delEnd)
	{
		Init();
		StartCoroutine(Count(delEnd));
	}

	/// <summary>
	/// Shows the finish sign for a second and then calls delEnd.
	/// </summary>
	public void ShowFinish(System.Action delEnd)
	{
		Init();
		StartCoroutine(Finish(delEnd));
	}

	private IEnumerator Count(System.Action delEnd)
	{
		for (int i = COUNT_FROM; i > 0; --i)
		{
			ShowCount(true);
			if (m_textCount != null)
				m_textCount.Text = i.ToString();
			yield return new WaitForSeconds(1.0f);
		}
		ShowCount(false);

		if (delEnd != null)
			delEnd();
	}

	private IEnumerator Finish(System.Action delEnd)
	{
		if (m_objFinish != null)
			m_objFinish.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		if (m_objFinish != null)
			m_objFinish.SetActive(false);

		if (delEnd != null)
			delEnd();
	}

	private void ShowCount(bool bShow)
	{
		if (m_textCount != null)
			m_textCount.gameObject.SetActive(bShow);
	}
}
