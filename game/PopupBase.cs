using UnityEngine;

/// <summary>
/// Base of a popup run as a state of Global._GrandOpenClass: its title object, the Yes / No and
/// back-key handlers, and an optional handler that takes the place of its own Yes action.
/// </summary>
public abstract class PopupBase : MonoBehaviour
{
	public delegate void DelegateYesButton();

	public GameObject m_objTitle;

	public DelegateYesButton m_callbackYesButton;

	public abstract void CallBackYes();

	public abstract void BackKeyEvent();

	public abstract void UpdateBackKeyCanvas();

	/// <summary>
	/// No closes the popup's state with no result.
	/// </summary>
	public void CallBackNo()
	{
		Global._GrandOpenClass.PopState(gameObject, RESULT.NONE);
	}
}
