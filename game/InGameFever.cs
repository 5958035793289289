using UnityEngine;
using System.Collections;

/// <summary>
/// The fever notice of the fishing scene. It shows only while a fever is running; Show(false)
/// hides it, after fDelay seconds.
/// </summary>
public class InGameFever : MonoBehaviour
{
	public void Show(bool bShow, float fDelay)
	{
		StopAllCoroutines();
		if (fDelay > 0f)
			StartCoroutine(ShowAfter(bShow, fDelay));
		else
			SetShow(bShow);
	}

	private IEnumerator ShowAfter(bool bShow, float fDelay)
	{
		yield return new WaitForSeconds(fDelay);
		SetShow(bShow);
	}

	private void SetShow(bool bShow)
	{
		gameObject.SetActive(bShow && FeverTimeInfo.instance.isActive());
	}
}
