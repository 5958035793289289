using UnityEngine;

/// <summary>
/// Base of a part that lives inside a popup's UIPanel and follows its bring-in / dismiss events
/// (PCEventArgs raised through UIPanel.PopupComponentEvent).
/// </summary>
public abstract class PopupComponent : MonoBehaviour
{
	protected abstract void PopupHandler(object sender, PCEventArgs e);
}
