/*
 * Shows a text tooltip whose background image grows to fit the text, closed by a touch anywhere or
 * by Escape. Show(tip) loads the prefab, sets the text and marks the instance as shown. Start,
 * which runs after that, destroys any instance that was not created through Show, and otherwise
 * registers it with PopupCameraManager and sizes the background. SetTextSize and SetPosition can
 * then change the text size or attach the image to another transform. Hide runs the m_delHide
 * callback and destroys the object one frame later.
 */
using System;
using System.Collections;
using UnityEngine;

public class PopupTooltipCamera : MonoBehaviour, IPopupCamera
{
	private bool m_show = false;
	private static PopupTooltipCamera m_popup;

	public delegate void DelegateHide();
	/// <summary>
	/// Starts as an empty delegate, so HideAfter can call it without a null check.
	/// </summary>
	public DelegateHide m_delHide = delegate() { };

	public UIButton m_btn;
	public SpriteRoot m_img;
	public SpriteText m_txt;

	public Camera GetCamera()
	{
		return GetComponent<Camera>();
	}

	public void OnEscape()
	{
		if (D.L)
			Debug.Log("OnEscape");

		Hide();
	}

	void Awake()
	{
		m_btn.Transitions = UnityUtil.DefaultButtonAnimation();
	}

	void Start()
	{
		// m_show is only set by Show, so any other instance of the prefab removes itself.
		if (m_show == false)
		{
			Destroy(gameObject);
			return;
		}

		PopupCameraManager.Push(this, GetType().ToString());

		m_btn.scriptWithMethodToInvoke = this;
		UnityUtil.SetFullSizeMore(m_btn, 1.1f);

		var size = m_txt.Size;
		// Adds 10 units of padding to the background, so text of 200 by 40 gives an image of 210
		// by 50.
		size.x += 10;
		size.y += 10;
		m_img.SetSize(size.x, size.y);

		m_btn.Color = new Color(1f, 1f, 1f, 0f);
	}

	void OnTouch()
	{
		Hide();
	}

	public void Hide()
	{
		StartCoroutine(HideAfter());
	}


	IEnumerator HideAfter()
	{
		if (m_popup != null)
			m_img.transform.parent = m_popup.transform;

		PopupCameraManager.Pop(this);

		GetComponent<Camera>().enabled = false;

		// The callback runs before the one-frame wait, while the popup object still exists.
		m_delHide();

		yield return null;

		Destroy(gameObject);
	}

	public static PopupTooltipCamera Show(string tip)
	{
		UnityEngine.Object prefab = Resources.Load("UI/PopupPanel/PopupTooltipCamera");
		if (null == prefab)
		{
			if (D.L)
				Debug.LogError("Resources.Load(PopupTooltipCamera) fail");
			return null;
		}

		GameObject go = (GameObject)Instantiate(prefab);
		m_popup = go.GetComponent<PopupTooltipCamera>();
		if (null == m_popup)
		{
			if (D.L)
				Debug.LogError("Resources.Load(PopupTooltipCamera) -> GetComponent<PopupTooltipCamera>() fail");

			Destroy(go);
			return null;
		}
		m_popup.m_show = true;
		m_popup.m_txt.LocalizedText = tip;
		
		return m_popup;
	}

	public void SetTextSize(float textSize, float maxWidth = 0f)
	{
		m_txt.SetCharacterSize(textSize);
		m_txt.SetMaxWidth(maxWidth);
		// Recomputes the padded background size the same way Start does, because the new character
		// size and width change the text size.
		var size = m_txt.Size;
		size.x += 10;
		size.y += 10;
		m_img.SetSize(size.x, size.y);
	}

	public void SetPosition(Transform t, Vector3 offsetVec)
	{
		// Lifts the image by half its height, so a height of 50 adds 25 to y, and moves it 0.1
		// lower on z than the anchor.
		Vector3 offset = offsetVec + new Vector3(0f, m_img.height / 2f, -0.1f);
		m_img.transform.parent = t.transform;
		TransformUtil.LocalPosition(m_img.transform, offset.x, offset.y, offset.z);
	}
}
