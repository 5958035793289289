/*
 * Shows a popup whose content DynamicFontLoader.LoadCHCommand loads from m_fname. Show
 * instantiates the prefab and stores the name and the hide callback. Start then moves the content
 * back to z 150 and polls every PopupJsonObject child once per frame until all report done. After
 * that it moves the content to z 50 and registers with PopupCameraManager. Closing locks input,
 * waits 0.3 seconds, unlocks input, calls the hide callback, pops the popup and destroys it.
 */
using UnityEngine;
using System.Collections;

public class PopupChCamera : MonoBehaviour, IPopupCamera
{
	public Transform m_tm_center;
	public Camera m_camera;

	private string m_fname = null;
	private PopupDelegateAction m_funcHide;

	public Camera GetCamera()
	{
		return m_camera;
	}

	public void OnEscape()
	{
		OnClose();
	}

	private IEnumerator Start()
	{
		if (D.L)
			Debug.Log("PopupChCamera Start");

		Vector3 pos = m_tm_center.localPosition;
		pos.z = 150.0f;
		m_tm_center.localPosition = pos;

		DynamicFontLoader.LoadCHCommand(transform, m_fname);

		bool loading = true;

		// The children are collected once. The loop always yields at least one frame, even if
		// every child is already done.
		PopupJsonObject[] pj_list = transform.GetComponentsInChildren<PopupJsonObject>();
		do
		{
			loading = false;
			foreach (PopupJsonObject pj in pj_list)
			{
				if (pj.IsDone()) continue;
				loading = true;
				break;
			}
			yield return null;
		} while (loading);

		pos.z = 50.0f;
		m_tm_center.localPosition = pos;
		
		PopupCameraManager.Push(this, GetType().ToString());
		
		// Only fills button handlers that are still empty.
		UnityUtil.SetButtonScriptIfEmpty(this);
	}

	private void OnClose()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);
		
		UIManager.SafeLockInput();
		// Input is unlocked just before m_funcHide runs.
		StartCoroutine(HideAfter(() => {
			UIManager.SafeUnlockInput();
		}));
	}
	
	private IEnumerator HideAfter(PopupDelegateAction func)
	{
		yield return new WaitForSeconds(0.3f);

		func();
		m_funcHide();
		
		PopupCameraManager.Pop(this);
		
		Destroy(this.gameObject);
	}

    #region PopupAPI
	
	/// <summary>
	/// Returns nothing. A failure is logged only when D.L is set, and a prefab missing the
	/// component is destroyed.
	/// </summary>
	public static void Show(string fname, PopupDelegateAction funcHide)
	{
		Object go = Resources.Load("UI/PopupPanel/PopupChCamera");
		
		if (null == go)
		{
			if (D.L)
				Debug.LogError("PopupChCamera fail, Resources.Load");
			return;
		}

        GameObject popup = Instantiate(go) as GameObject;
		
		PopupChCamera chp = popup.GetComponent<PopupChCamera>();
		if (null == chp)
		{
			if (D.L)
				Debug.LogError("PopupChCamera fail, GetComponent");
			Destroy(popup);
			return;
		}

		if (D.L)
			Debug.Log("PopupChCamera, fname=" + fname);

		chp.m_fname = fname;

		chp.m_funcHide = funcHide;
	}
	
    #endregion
}
