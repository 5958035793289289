using UnityEngine;

public class TestInput : MonoBehaviour
{
	public UITextField m_TextField;
	/// <summary>
	/// Edited in place by the TextArea in OnGUI, which limits it to 200 characters.
	/// </summary>
	public string stringToEdit = "Hello World\nI've got 2 lines...";
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
	
	void OnGUI() 
	{
		stringToEdit = GUI.TextArea(new Rect(10, 10, 200, 100), stringToEdit, 200);
	}
}
