/*
 * Moves a particle effect each frame to the intersection point reported by the intro fish line.
 * Init must run first to create the stopped effect at the origin.
 */
using UnityEngine;

public class IntroLineWaveObject : MonoBehaviour {
	private bool m_bStartEffect;

	private Transform m_tmLineWave;

	private GameObject m_objLineWave;

	private IntroFishLineObject m_FishLineObject;

	private ParticleSystem m_LineWaveParticleSys;

	private void Start()
	{
	}

	private void Update()
	{
		// This flag is only set once m_FishLineObject has been taken from the camera, so the
		// lookup below has a source.
		if (m_bStartEffect)
		{
			m_tmLineWave.position = m_FishLineObject.GetIntersectPt();
		}
	}

	public void Init()
	{
		m_bStartEffect = false;
		string name = "Effect/Prefabs/feb_circle";
		m_objLineWave = (Object.Instantiate(Resources.Load(name)) as GameObject);
		m_tmLineWave = m_objLineWave.transform;
		m_tmLineWave.position = Vector3.zero;
		m_LineWaveParticleSys = m_objLineWave.GetComponent<ParticleSystem>();
		m_LineWaveParticleSys.Stop();
	}

	public void StartLineWaveParticle()
	{
		// With no MainCamera-tagged object, nothing changes and the effect stays stopped.
		GameObject gameObject = GameObject.FindWithTag("MainCamera");
		if (!(gameObject == null))
		{
			m_bStartEffect = true;
			IntroMovie component = gameObject.GetComponent<IntroMovie>();
			m_FishLineObject = component.m_IntroFishLineObject;
			m_LineWaveParticleSys.Play();
		}
	}

	public void StopLineWaveParticle()
	{
		m_bStartEffect = false;
		// Returns the effect to the origin, matching its state after Init.
		m_tmLineWave.position = Vector3.zero;
		m_LineWaveParticleSys.Stop();
	}
}
