/*
 * Fades out the m_bg background and then removes itself. After one frame and a 0.2-second hold,
 * the alpha steps down over 20 frames, and the object is destroyed 0.1 seconds later; Show only
 * instantiates the prefab.
 */
using System;
using System.Collections;
using UnityEngine;

public class PopupAppPauseCamera : MonoBehaviour
{
	public SpriteRoot m_bg;

	private IEnumerator Start()
	{
		yield return null;
		TimeHolder timer = new TimeHolder(0.2f);
		do
		{
			timer.Update();
			yield return null;
		}
		while (timer.IsLive);
		Color c = this.m_bg.Color;
		int i = 0;
		while (i < 20)
		{
			// Step i sets alpha to 1 - (i + 1) / 20, so the first frame gives 0.95 and the last
			// gives 0.
			float d = (i + 1) / 20f;
			c.a = 1f - d;
			this.m_bg.Color = c;
			yield return null;
			i++;
		}
		UnityEngine.Object.Destroy(base.gameObject, 0.1f);
		yield break;
	}

	public static void Show()
	{
		UnityEngine.Object @object = Resources.Load("UI/PopupPanel/PopupAppPauseCamera");
		UnityEngine.Object.Instantiate(@object);
	}
}
