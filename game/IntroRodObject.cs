using UnityEngine;

/// <summary>
/// The rod of the intro movie. It is posed by ROD_STATE: Ready puts it at the start pose, WindUp
/// swings it back and then forward through the cast and lets the lure fly, Hooking raises it
/// against the fish. The guides carry the line; the tip (guide 6) holds the lure's spring.
/// </summary>
public class IntroRodObject : MonoBehaviour
{
	// Rotation per second toward the target pose, as a fraction of the remaining angle.
	private const float SWING_SPEED = 8.0f;
	// Raising the rod at hooking, in degrees of pitch.
	private const float HOOKING_PITCH = -25.0f;

	private Transform m_tmThis;
	private Transform[] m_tmGuide;
	private ROD_STATE m_eRodState = ROD_STATE.InvalidState;

	private Quaternion m_qInitRot;
	private Quaternion m_qCastStartRot;
	private Quaternion m_qCastEndRot;
	private Quaternion m_qHookingRot;

	public void Init()
	{
		m_tmThis = transform;

		m_tmGuide = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			UnityUtil.SetTag(m_tmThis, StringUtil.Format("Dummy_guide00{0}", i + 1), StringUtil.Format("Guide0{0}", i + 1), out m_tmGuide[i]);
		}

		// The tip holds the lure's spring joint; physics must not move it.
		Rigidbody rbTip = m_tmGuide[5].gameObject.AddComponent<Rigidbody>();
		rbTip.isKinematic = true;
		rbTip.detectCollisions = false;

		m_qInitRot = Quaternion.Euler(TackleData.vRodInitRot);
		m_qCastStartRot = Quaternion.Euler(TackleData.vRodCastStartRot);
		m_qCastEndRot = Quaternion.Euler(TackleData.vRodCastEndRot);
		m_qHookingRot = Quaternion.Euler(TackleData.vRodInitRot + new Vector3(HOOKING_PITCH, 0f, 0f));

		UnityUtil.SetLayerRecursively(m_tmThis, UnityLayer.Second_Object);
		SetRodState(ROD_STATE.Ready);
	}

	public Transform[] GetGuide() { return m_tmGuide; }
	public Transform GetReelGuide() { return m_tmGuide[0]; }
	public Transform GetEndGuide() { return m_tmGuide[5]; }

	public void SetRodState(ROD_STATE eState)
	{
		m_eRodState = eState;
	}

	private void Update()
	{
		switch (m_eRodState)
		{
			case ROD_STATE.Ready:
				m_tmThis.rotation = m_qInitRot;
				m_eRodState = ROD_STATE.Idle;
				break;
			case ROD_STATE.WindUp:
				if (SwingTo(m_qCastStartRot))
					m_eRodState = ROD_STATE.Casting;
				break;
			case ROD_STATE.Casting:
				// At the end of the swing the lure flies off the tip.
				if (SwingTo(m_qCastEndRot))
				{
					m_eRodState = ROD_STATE.Idle;
					CastLure();
				}
				break;
			case ROD_STATE.Hooking:
				SwingTo(m_qHookingRot);
				break;
		}
	}

	/// <summary>
	/// Lets the scene's lure fly off the tip.
	/// </summary>
	protected virtual void CastLure()
	{
		GameObject.FindWithTag("MainCamera").GetComponent<IntroMovie>().m_IntroLureObject.SetLureState(LURE_STATE.Casting);
	}

	/// <summary>
	/// Turns toward the pose; true once it is reached (within one degree).
	/// </summary>
	private bool SwingTo(Quaternion qTarget)
	{
		m_tmThis.rotation = Quaternion.Slerp(m_tmThis.rotation, qTarget, Mathf.Clamp01(Time.deltaTime * SWING_SPEED));
		// |dot| above cos(0.5 degrees) means less than one degree apart.
		if (Mathf.Abs(Quaternion.Dot(m_tmThis.rotation, qTarget)) > 0.99996f)
		{
			m_tmThis.rotation = qTarget;
			return true;
		}
		return false;
	}
}
