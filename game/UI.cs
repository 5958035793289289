/// <summary>
/// Layers a popup part is put on to show or hide it (see UnityLayer).
/// </summary>
public enum UI
{
	COLLIDER = UnityLayer.Show_Input,	// shown and touchable
	DEFAULT = UnityLayer.Show_NoInput,	// shown
	ALPHA = UnityLayer.Hide_NoInput,	// hidden
}
