/*
 * Puts the info toggle button into state 0 when the component starts.
 */
using UnityEngine;
using System.Collections;

public class InformationMarkAni : MonoBehaviour
{

	public UIStateToggleBtn	m_stateBtnInfo;

	private IEnumerator Start()
	{
		m_stateBtnInfo.SetToggleState(0);
		yield return null;
	}
}
