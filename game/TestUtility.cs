/*
 * Draws two logging-only buttons, centred horizontally and stacked above the screen's vertical
 * middle.
 */
using UnityEngine;

public class TestUtility : MonoBehaviour {


	void Start () 
	{
	
	}

	void Update () 
	{
	
	}

	private void OnGUI ()
	{
		int				iIdx = 1;
		int				iBtnWidth = 100;
		int				iBtnHeight = 50;
		int				iBtnXPos = Screen.width / 2 - iBtnWidth / 2;

		// iIdx++ reads before incrementing, so on a 600-pixel screen this button's top is 250 and
		// the next one's is 200.
		if ( GUI.Button (new Rect (iBtnXPos, Screen.height / 2 - iBtnHeight * iIdx++, iBtnWidth, iBtnHeight), "HideIndicator") ) 
		{
			if(D.L)
				Debug.Log("HideIndicator");
		}

		if ( GUI.Button (new Rect (iBtnXPos, Screen.height / 2 - iBtnHeight * iIdx++, iBtnWidth, iBtnHeight), "ShowIndicator") ) 
		{
			if(D.L)
				Debug.Log("ShowIndicator");
		}

	}	

	
}
