using UnityEngine;

public class iQuariumBGObject : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Fog is zeroed before this camera draws, so its view renders without fog.
	/// </summary>
	void OnPreRender ()
	{
		/// hidden fog - will be update after camera render.
		RenderSettings.fogDensity = 0.0f;
	}

	void OnPostRender ()
	{
		// Fog is restored after the draw, so other cameras still get it.
		Singleton<iQuariumProc>.Instance.UpdateFogValue ();
	}

}
