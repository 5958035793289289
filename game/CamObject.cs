using UnityEngine;

/// <summary>
/// Base of the scene cameras that are driven through MAIN_CAM_STATE.
/// </summary>
public abstract class CamObject : MonoBehaviour
{
	public abstract void SetCamState(MAIN_CAM_STATE eState);
}
