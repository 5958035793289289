/*
 * Each GUI pass copies the text field's contents into the GUIText on the object named GUI Text.
 */
using UnityEngine;

public class TextInput : MonoBehaviour 
{
	private string input = "";
	
	void Start ()
	{
	}
	
	void Update ()
	{
	
	}
	
	void OnGUI()
	{	
		/* Get it from Keyboard. */
		input = GUI.TextField(new Rect(20, 100, 100, 50),input);

		GUIText gui_text = GameObject.Find("GUI Text").GetComponent<GUIText>();
		gui_text.text = input;
	}
}
