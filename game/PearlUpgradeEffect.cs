/*
 * Plays three particle systems as a light burst; the object turns itself off two seconds after
 * Show, and Hide cancels that timer and turns it off at once.
 */
using UnityEngine;
using System.Collections;

public class PearlUpgradeEffect : MonoBehaviour {

	public ParticleSystem m_ptcLight2;
	public ParticleSystem m_ptcLight3;
	public ParticleSystem m_ptcLight1;
	private bool m_bShown = false;

	public void Show()
	{
		m_bShown = true;
		gameObject.SetActive (true);
		m_ptcLight1.Play ();
		m_ptcLight2.Play ();
		m_ptcLight3.Play ();
		// Started by name so Hide can stop it by the same name; 2 is the wait in seconds.
		this.StartCoroutine ("ShowAfterHide" ,2);

	}
	private IEnumerator ShowAfterHide(float time)
	{
		yield return new WaitForSeconds (time);
		this.gameObject.SetActive (false);
	}

	public void Hide()
	{
		this.StopCoroutine("ShowAfterHide");
		this.gameObject.SetActive (false);
	}
	// Use this for initialization
	void Start () {
		// Start runs after the first activation, so if Show came first, its particles are not
		// stopped here.
		if (m_bShown)
			return;
		m_ptcLight1.Stop ();
		m_ptcLight2.Stop ();
		m_ptcLight3.Stop ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
