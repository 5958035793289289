/*
 * Shows two buttons that each add a patch-test component to this GameObject, then disables this
 * component, which hides the menu.
 */
using UnityEngine;

public class TestPatchSelect : MonoBehaviour
{
	#region OnGUI
	void OnGUI ()
	{
		if (GUI.Button (new Rect (0f, 0f, 400f, 200f), "OLD PATCH"))
		{
			gameObject.AddComponent<TestPatchDownload> ();
			enabled = false;
		}
		
		if (GUI.Button (new Rect (0f, 200f, 400f, 200f), "NU PATCH"))
		{
			gameObject.AddComponent<TestPatchDownloadNotUnity> ();
			enabled = false;
		}
	}
	#endregion
}
