using UnityEngine;

/// <summary>
/// One block of the scrolling credits: its title, its names, and the parent that moves them.
/// </summary>
[System.Serializable]
public class CreditData
{
	public Transform m_tmParent;
	public SpriteText textTitle;
	public SpriteText[] textName;
}
