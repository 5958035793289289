using UnityEngine;

/// <summary>
/// Starts install tracking once, when this component's scene starts.
/// </summary>
public class launch : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
        Partytrack.start(1, "sample");
    }
	
	// Update is called once per frame
	void Update () 
	{
    }
}
