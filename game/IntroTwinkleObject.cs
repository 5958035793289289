/*
 * Drives one twinkle sprite in the intro scene. Init instantiates it from a prefab, hides it and
 * finds the main camera's IntroMovie, so Init must run before StartTwinkleEffect. Each frame while
 * the continue flag is set, the sprite pulses in scale, spins and is pushed along z, then snapped
 * to the fish line's intersection. When no intersection is found, it is marked arrived and the
 * water ripple starts. From then on it only follows the line.
 */
using UnityEngine;

public class IntroTwinkleObject : MonoBehaviour
{
	private struct TWINKLE_EFFECT
	{
		public bool m_bAlive;
		public bool m_bScaleUp;
		public bool m_bScaleDown;
		public bool m_bArrived;
		public float m_fScaleMax;
		public GameObject m_objTwinkle;
		public Transform m_tmTwinkle;
		public Material m_mtrlChildMesh;
	};

	private int m_iMaxCnt;

	private float m_fScaleUpSpeed = 3.5f;
	private float m_fScaleDnSpeed = 0.5f;
	private float m_fRotationSpeed = -360f;

	private bool m_bContinueAni;
	private IntroMovie m_IntroMovie;
	/// <summary>
	/// This is a struct held by value, so every update writes through this field; copying it to a
	/// local would lose the changes.
	/// </summary>
	private TWINKLE_EFFECT m_TwinkleEffect;

	private void Start()
	{

	}

	private void Update()
	{
		if (m_bContinueAni)
		{
			UpdateAfterLine();
		}
	}

	public void Init()
	{
		CreateTwinkleEffect();

		GameObject objMainCamera = GameObject.FindWithTag("MainCamera");
		m_IntroMovie = objMainCamera.GetComponent<IntroMovie>();
	}

	public void UpdateAfterLine()
	{
		if (!m_TwinkleEffect.m_bAlive)
			return;

		if (m_TwinkleEffect.m_bArrived)
		{
			UpdateArrived();
		}
		else
		{
			UpdateScale();
			UpdateRotation();
			UpdateTranslation();
		}
	}

	public void CreateTwinkleEffect()
	{
		m_TwinkleEffect = new TWINKLE_EFFECT();
		string strPath = "Effect/Prefabs/feb_Twinkle";
		m_TwinkleEffect.m_objTwinkle = Instantiate(Resources.Load(strPath)) as GameObject;
		m_TwinkleEffect.m_tmTwinkle = m_TwinkleEffect.m_objTwinkle.transform;
		m_TwinkleEffect.m_tmTwinkle.position = Vector3.zero;

		Transform tmChildTwinkle = m_TwinkleEffect.m_tmTwinkle.GetChild(0);
		// Renderer.material gives this renderer its own material instance, so the colour reset in
		// ResetTwinkleEffect affects only this effect.
		if(tmChildTwinkle)
			m_TwinkleEffect.m_mtrlChildMesh = tmChildTwinkle.GetComponent<Renderer>().material;

		DisableTwinkleEffect();
	}

	public void SetContinueAni(bool bActive)
	{
		m_bContinueAni = bActive;
	}

	public void StartTwinkleEffect()
	{
		// While the effect is alive, a repeated call neither restarts it nor replays the impact
		// sound.
		if(!m_TwinkleEffect.m_bAlive)
		{
			ResetTwinkleEffect();
			m_IntroMovie.PlayEffectSound(INTRO_EFFECT_SOUND.Impact);
		}
	}

	private void ResetTwinkleEffect()
	{
		m_TwinkleEffect.m_bAlive = true;
		m_TwinkleEffect.m_bScaleUp = true;
		// m_bScaleDown is the "still pulsing" flag. UpdateScaleDown clears it when the sprite
		// shrinks to 0.3, and the scale then stays fixed.
		m_TwinkleEffect.m_bScaleDown = true;
		m_TwinkleEffect.m_bArrived = false;
		m_TwinkleEffect.m_objTwinkle.SetActive(true);
		m_TwinkleEffect.m_tmTwinkle.localScale = new Vector3(0.5f, 0.5f, 1f);
		m_TwinkleEffect.m_tmTwinkle.position = m_IntroMovie.m_IntroRodObject.GetEndGuide().position;
		m_TwinkleEffect.m_mtrlChildMesh.color = Color.white;

		m_TwinkleEffect.m_fScaleMax = 1;
	}

	private void UpdateScale()
	{
		// Scale rises at 3.5 per second from 0.5 to 1, taking about 0.14 s. It then falls at 0.5
		// per second to 0.3, taking 1.4 s, once per start.
		if (!m_TwinkleEffect.m_bScaleDown)
			return;

		if (m_TwinkleEffect.m_bScaleUp)
		{
			UpdateScaleUp();
		}
		else
		{
			UpdateScaleDown();
		}
	}

	private void UpdateScaleUp()
	{
		m_TwinkleEffect.m_tmTwinkle.localScale += Vector3.one * (Time.deltaTime * m_fScaleUpSpeed);
		if (m_TwinkleEffect.m_tmTwinkle.localScale.x > m_TwinkleEffect.m_fScaleMax)
		{
			m_TwinkleEffect.m_bScaleUp = false;
			m_TwinkleEffect.m_tmTwinkle.localScale = new Vector3(m_TwinkleEffect.m_fScaleMax, m_TwinkleEffect.m_fScaleMax, 1f);
		}
	}

	private void UpdateScaleDown()
	{
		m_TwinkleEffect.m_tmTwinkle.localScale -= Vector3.one * (Time.deltaTime * m_fScaleDnSpeed);
		if (m_TwinkleEffect.m_tmTwinkle.localScale.x < 0.3f)
		{
			m_TwinkleEffect.m_bScaleUp = true;
			m_TwinkleEffect.m_bScaleDown = false;
			m_TwinkleEffect.m_tmTwinkle.localScale = new Vector3(0.3f, 0.3f, 1f);
		}
	}

	private void UpdateRotation()
	{
		m_TwinkleEffect.m_tmTwinkle.Rotate(0f, 0f, Time.deltaTime * m_fRotationSpeed);
	}

	private void UpdateTranslation()
	{
		Vector3 vecOut = Vector3.zero;
		Vector3 vecPos = m_TwinkleEffect.m_tmTwinkle.position;
		// fixedDeltaTime is not the frame time, so the step along z is the same every frame
		// whatever the frame rate.
		vecPos.z += Time.fixedDeltaTime * 10f;

		if (!m_IntroMovie.m_IntroFishLineObject.GetIntersection(vecPos, out vecOut))
		{
			// Once arrived, UpdateAfterLine routes to UpdateArrived from the next frame, so
			// scaling, rotation and translation stop.
			m_TwinkleEffect.m_bArrived = true;
			m_IntroMovie.m_IntroWaterRipple.SetEnableWaterRipple(true);
		}

		m_TwinkleEffect.m_tmTwinkle.position = vecOut;
	}

	private void UpdateArrived()
	{
		Vector3 vecPos = m_TwinkleEffect.m_tmTwinkle.position;
		m_TwinkleEffect.m_tmTwinkle.position = m_IntroMovie.m_IntroFishLineObject.GetIntersection(vecPos);
	}

	private void DisableTwinkleEffect()
	{
		m_TwinkleEffect.m_bAlive = false;
		m_TwinkleEffect.m_tmTwinkle.position = Vector3.zero;
	}
}
