/*
 * A Unity component whose Start hands off to Init; the particle start and stop methods and Update
 * hold no logic.
 */
using UnityEngine;

public class FishTwinkleObject : MonoBehaviour {

    private Transform m_tmFishTwinkle;

    public FishTwinkleObject()
    {

    }

	// Use this for initialization
	void Start () {
        // Unity calls Start once, before this component's first Update.
        Init();
	}
	
    private void Update () {
	
	}

    public void Init()
    {
    }

    public void StartParticle()
    {

    }

    public void StopParticle()
    {

    }

}
