/*
 * Holds eye and mouth sprites for an NPC face and two coroutines that play short blink and mouth
 * frame sequences; each coroutine restarts itself by name after a random pause, so once started it
 * repeats until stopped. Instance is set to this component in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class NpcAnimation : MonoBehaviour {
	
	public NpcAnimation Instance;
	
	void Awake () {
		Instance = this;
	}
	
	void OnDestroy () {
		Instance = null;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	public PackedSprite m_spriteEyes;
	public PackedSprite m_spriteMouth;

	public void PlayFaceAnimation( bool bStart )
	{
	}
	
	IEnumerator EyesAnimation( float fWaitingTime )
	{
		yield return new WaitForSeconds( fWaitingTime );
		// Each frame is shown with PlayAnim on an animation index followed at once by PauseAnim;
		// the eyes go 2, 1, 0, 1, 2 over 0.3 s.
		m_spriteEyes.PlayAnim(2);
		m_spriteEyes.PauseAnim();
		
		yield return new WaitForSeconds( 0.1f );
		m_spriteEyes.PlayAnim(1);
		m_spriteEyes.PauseAnim();
		
		yield return new WaitForSeconds( 0.05f );
		m_spriteEyes.PlayAnim(0);
		m_spriteEyes.PauseAnim();
		
		yield return new WaitForSeconds( 0.1f );
		m_spriteEyes.PlayAnim(1);
		m_spriteEyes.PauseAnim();
		
		yield return new WaitForSeconds( 0.05f );
		m_spriteEyes.PlayAnim(2);
		m_spriteEyes.PauseAnim();
		

		float fNextTime = Random.Range(0f, 2f);
		// Restarted by name, so StopCoroutine with the name EyesAnimation can end the chain; the
		// next blink follows after 0 to 2 s.
		StartCoroutine( "EyesAnimation" , fNextTime );
	}
	
	IEnumerator MouthAnimation( float fWaitingTime )
	{
		yield return new WaitForSeconds( fWaitingTime );
		// Mouth frames go 0, 1, 2, 1, 0 over 0.22 s and repeat after 0 to 1 s.
		m_spriteMouth.PlayAnim(0);
		m_spriteMouth.PauseAnim();
		
		yield return new WaitForSeconds( 0.08f );
		m_spriteMouth.PlayAnim(1);
		m_spriteMouth.PauseAnim();
		
		yield return new WaitForSeconds( 0.03f );
		m_spriteMouth.PlayAnim(2);
		m_spriteMouth.PauseAnim();
		
		yield return new WaitForSeconds( 0.08f );
		m_spriteMouth.PlayAnim(1);
		m_spriteMouth.PauseAnim();
		
		yield return new WaitForSeconds( 0.03f );
		m_spriteMouth.PlayAnim(0);
		m_spriteMouth.PauseAnim();
		

		float fNextTime = Random.Range(0f, 1f);
		StartCoroutine( "MouthAnimation" , fNextTime );
	}	
}
