using UnityEngine;

/// <summary>
/// Sits on a popup's title object and puts a header text on it.
/// </summary>
public class EventCallBack : MonoBehaviour
{
	/// <summary>
	/// strKey is a localization key, shown through the title's SpriteText.
	/// </summary>
	public void setFontMesh(string strKey)
	{
		Localization.SetSpriteText(GetComponent<SpriteText>(), strKey);
	}
}
