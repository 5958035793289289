/*
 * Shows a count text that fades out while it grows, then destroys its own game object;
 * PlayCounterAni sets the text and color, then starts the animation coroutine.
 */
using System.Collections;
using UnityEngine;

public class StaminaCounter : MonoBehaviour
{
	public SpriteText m_textCount;

	private float AlphaPlaySpeed = 2.5f;

	private float ScalePlaySpeed = 10f;

	private float PlayTime = 0.3f;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void PlayCounterAni(Color textColor, string Text)
	{
		m_textCount.Text = Text;
		m_textCount.SetColor(textColor);
		StartCoroutine(PlayCounterAniAfter());
	}

	private IEnumerator PlayCounterAniAfter()
	{
		float curTime = 0f;
		float curAlpha = 1f;
		float curScale = 1f;
		yield return null;
		// Each frame alpha drops by 2.5 per second and scale grows by 10 per second, so after the
		// 0.3 second loop alpha is near 0.25 and scale near 4.
		while (curTime < PlayTime)
		{
			curTime += Time.deltaTime;
			curAlpha -= Time.deltaTime * AlphaPlaySpeed;
			curScale += Time.deltaTime * ScalePlaySpeed;
			curAlpha = Mathf.Clamp01(curAlpha);
			Color textColor = m_textCount.color;
			textColor.a = curAlpha;
			m_textCount.SetColor(textColor);
			base.transform.localScale = new Vector3(curScale, curScale, curScale);
			yield return null;
		}
		yield return null;
		if (base.gameObject != null)
		{
			Object.Destroy(base.gameObject);
		}
	}

	public void OnDisable()
	{
	}
}
