/*
 * Draws one 200 by 200 button that calls UnityScene.GoMain when clicked.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {
	

	private void OnGUI ()
	{
		if ( GUI.Button (new Rect (0, 0, 200, 200), "go main") ) 
		{
			UnityScene.GoMain ();
		}
	}	
	
}
