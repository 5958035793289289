using UnityEngine;
using System.Collections;

/// <summary>
/// One option row (a copy of the option row template) of the equipment popups. It shows a rod or
/// pearl option's name and value, and its button opens the option tooltip: Set points the button
/// at the popup, and at the popup's OnToopTip_{index} handler when the popup has one.
/// </summary>
public class PopupRodOptionItem
{
	public Transform m_tm;
	public SpriteText m_text;
	public UIButton m_btn;

	int m_iIndex;
	bool m_bJewellery;
	string m_strKey = string.Empty;
	bool m_bSet = false;

	public PopupRodOptionItem(GameObject go, int index, bool isJewellery = false)
	{
		m_tm = go.transform;
		m_text = go.GetComponentInChildren<SpriteText>();
		m_btn = go.GetComponentInChildren<UIButton>();
		m_iIndex = index;
		m_bJewellery = isJewellery;
		go.name = go.name + "_" + index;
	}

	/// <summary>
	/// The option key, used to find the option's tooltip text.
	/// </summary>
	public string Key
	{
		get { return m_strKey; }
	}

	/// <summary>
	/// True once Set has given this row an option.
	/// </summary>
	public bool IsSet
	{
		get { return m_bSet; }
	}

	public void Set(RodOptionValue value, MonoBehaviour script)
	{
		m_strKey = value.key;
		m_bSet = true;
		m_text.Text = m_bJewellery ? GameData.LocalizationPearlOptionNameValue(value) : GameData.LocalizationRodOptionNameValue(value);

		if (m_btn != null)
		{
			m_btn.scriptWithMethodToInvoke = script;
			string strMethod = "OnToopTip_" + m_iIndex;
			if (script.GetType().GetMethod(strMethod, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null)
			{
				m_btn.methodToInvoke = strMethod;
			}
		}
	}

	/// <summary>
	/// Empties the row so it can be set to another option.
	/// </summary>
	public void Reset()
	{
		m_strKey = string.Empty;
		m_bSet = false;
		m_text.Text = string.Empty;
	}

	public void Show(bool bShow)
	{
		m_tm.gameObject.SetActive(bShow);
	}

	/// <summary>
	/// Makes the text transparent so Play can fade it in.
	/// </summary>
	public void PlayReady()
	{
		Color co = m_text.Color;
		co.a = 0f;
		m_text.Color = co;
	}

	/// <summary>
	/// Fades the text in over fTime seconds.
	/// </summary>
	public void Play(float fTime)
	{
		if (!m_text.gameObject.activeInHierarchy)
		{
			Color co = m_text.Color;
			co.a = 1f;
			m_text.Color = co;
			return;
		}
		m_text.StartCoroutine(FadeIn(fTime));
	}

	IEnumerator FadeIn(float fTime)
	{
		float fStart = Time.realtimeSinceStartup;
		float fRatio = 0f;
		while (fRatio < 1f)
		{
			fRatio = fTime > 0f ? Mathf.Clamp01((Time.realtimeSinceStartup - fStart) / fTime) : 1f;
			Color co = m_text.Color;
			co.a = fRatio;
			m_text.Color = co;
			yield return null;
		}
	}
}
