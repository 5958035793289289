/*
 * Test that opens the debug console at Start and logs a Resources.Load result. Each frame it
 * writes the Cube's viewport position and camera-space direction to a GUIText.
 */
using UnityEngine;

public class TestProjection : MonoBehaviour 
{
    private GameObject Cube;
    private GUIText Display;
	
	// Use this for initialization
	void Start() 
	{
        Display = GameObject.Find("GUI Text").GetComponent<GUIText>();
        Cube = GameObject.Find("Cube");
		
		DebugConsole.IsOpen = true;
		DebugConsole.Log("abc");
		
		Object ex = Resources.Load("a/b.prefab");
		if (D.L) Debug.Log(ex);
	}
	
	// Update is called once per frame
	void Update() 
	{
		
        Vector3 worldPos = Cube.transform.position;
		Vector3 screenPos = GetComponent<Camera>().WorldToViewportPoint(worldPos);
        // MultiplyVector ignores translation, so this is the world position rotated into camera
        // axes rather than the camera-space point.
        Vector3 cameraPos = GetComponent<Camera>().worldToCameraMatrix.MultiplyVector(worldPos);
        
		string strTemp = string.Empty;
		strTemp += string.Format("v2 = {0}\n", screenPos.ToString());
		strTemp += string.Format("v3 = {0}\n", cameraPos.ToString());
        Display.text = strTemp;
	}
}
