using UnityEngine;
using System.Collections;

/// <summary>
/// The advertising balloon over the fishing spot (tag AdBalloonObject). Init puts the balloon
/// picture of the current language, served under the image URL, on its renderer; with no image
/// URL the balloon keeps its own texture.
/// </summary>
public class AdBalloonObject : MonoBehaviour
{
	public void Init()
	{
		if (string.IsNullOrEmpty(PhpManager.ImageUrl))
			return;

		StartCoroutine(LoadTexture(PhpManager.ADBLOON_URL));
	}

	private IEnumerator LoadTexture(string strUrl)
	{
		WWW www = new WWW(strUrl);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			DebugUtil.LogError("AdBalloon load fail: ", strUrl, " ", www.error);
			yield break;
		}

		Renderer renderer = GetComponentInChildren<Renderer>();
		if (renderer != null)
			renderer.material.mainTexture = www.texture;
	}
}
