using UnityEngine;

/// <summary>
/// Holds an edit box reference for a test scene; it has no logic.
/// </summary>
public class TestEditBox : MonoBehaviour 
{
	public UIEditBox editBox;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}
}
