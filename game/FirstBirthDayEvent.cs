/*
 * Plays a firework effect with repeated firework sounds at a given position. A single instance is
 * created lazily from a Resources prefab. PlayParticle turns on the particles' parent, plays every
 * particle once and starts a coroutine for the later sounds.
 */
using UnityEngine;
using System.Collections;
using System;

public class FirstBirthDayEvent : MonoBehaviour {
	
	private static FirstBirthDayEvent instance = null;
	
	public static FirstBirthDayEvent Instance
	{
		get
		{
			// The prefab is loaded and instantiated only on first access, and the same component
			// is returned after that.
			if(instance == null)
			{
				if(D.L) Debug.Log("FirstBirthDayEvent Instantiate");
				UnityEngine.Object instantiated = Resources.Load("Effect/Prefabs/FirstBirthDayEvent");
				GameObject obj = GameObject.Instantiate(instantiated) as GameObject;
	            obj.name = "@FirstBirthDayEvent";
	            obj.transform.localPosition = Vector3.zero;
	            instance = obj.GetComponent<FirstBirthDayEvent>();
			}
			return instance;
		}
	}
	
	public GameObject m_objParticleParent;
	public ParticleSystem[] m_arrType;
	
	// Use this for initialization
	void Start()
	{
	}
	// Update is called once per frame
	void Update()
	{
	}
	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init()
	{
		// This hides m_objParticleParent, while PlayParticle turns on the parent of the first
		// particle system.
		m_objParticleParent.SetActive(false);
	}
	/// <summary>
	/// Plaies the particle.
	/// </summary>
	/// <param name='vPos'>
	/// V position.
	/// </param>
	public void PlayParticle(Vector3 vPos)
	{
		transform.localPosition = vPos;
		
		// Requires m_arrType to have at least one element, because its first particle system's
		// parent is the object that gets turned on.
		Transform parentTransform = m_arrType[0].transform.parent;
		GameObject parentGameObject = parentTransform.gameObject;
		parentGameObject.SetActive(true);
		
		ParticleSystem particle = null;
		SoundManager.Instance.PlayUISound(UI_SOUND.Firework);

		for(int i=0; i< m_arrType.Length; i++)
		{
			m_arrType[i].Play();
			particle = m_arrType[i];
			
			particle.gameObject.layer = UnityLayer.Show_NoInput;
			// With loop off, each system plays one cycle per PlayParticle call.
			particle.loop = false;
			particle.Play();
		}
		StartCoroutine(PlaySound());
	}
	
	/// <summary>
	/// Uses real time, so Time.timeScale does not affect the waits. The three sounds play at 0 s in
	/// PlayParticle, at 0.6 s and at 2.0 s (0.6 + 1.4).
	/// </summary>
	private IEnumerator PlaySound()
	{
		//첫번째 사운드 출력 요청
		float start = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup - start < 0.6f )
		{
			yield return null;
		}
		
		SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
		
		//두번째 사운드 출력 요청
		start = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup - start < 1.4f )
		{
			yield return null;
		}
		
		SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
	}
}
