/*
 * Shows a localized invite label, passes clicks to a replaceable delegate, and can attach or hide
 * a quest mark clone.
 */
using UnityEngine;

public class PopupFriendV3FacebookInviteItem : MonoBehaviour
{
	public SpriteText m_text;
	public SpriteRoot m_icon;
	/// <summary>
	/// The empty default lets OnClick invoke it before any handler is assigned.
	/// </summary>
	public PopupDelegateAction m_click = delegate {
	};
	private GameObject m_quest_mark;	
		
	// Use this for initialization
	void Start () {
		UnityUtil.SetButtonScript (this);
		UnityUtil.SetLayerRecursively (this, UnityLayer.Show_Input);
		m_text.LocalizedText = "#FB2_FriendInvite";
	}
	
	void OnClick ()
	{
		if (D.L) {
			Debug.Log ("OnClick");
		}
		m_click ();
	}	
	
	public void SetInviteQuest(bool show_quest_mark)
	{
		if (show_quest_mark) {
			m_quest_mark = UnityUtil.LoadQuestMarkClone(this.transform,new Vector3(0f,8.5f,-1.1f));
		}else {
			// This stays null until a mark has been shown, so hiding first does nothing.
			if (m_quest_mark != null) {
				m_quest_mark.SetActive(false);
			}
		}			
	}
}
