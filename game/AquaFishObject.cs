using UnityEngine;

/// <summary>
/// A fish swimming in the aquarium. It swims back and forth around CenterPos inside its action
/// radius (left and right edges picked at random between their min and max), changing speed
/// every few seconds and turning now and then. A touch that hits it makes it dash away.
/// </summary>
public class AquaFishObject : MonoBehaviour
{
	// An ignored fish (for example the one shown in the info view) does not swim.
	public bool m_bIgnore;

	public FISH_SWIM SwimType;
	public float Length;
	public float Range;
	public float AnimationSpeed = 1f;
	public float DefaultVelocity = 1f;
	public float EscapeVelocityRatio = 1f;

	private Vector3 m_vCenterPos;
	// Extent of the swimming area: half width (x) and half depth (z) around the centre.
	private float m_fHalfWidth = 3f;
	private float m_fHalfDepth = 1f;

	private float m_fVelocityRatioMin = 1f, m_fVelocityRatioMax = 1f;
	private float m_fSpeedTimeMin = 2f, m_fSpeedTimeMax = 5f;
	private float m_fRotateTimeMin = 5f, m_fRotateTimeMax = 10f;
	private float m_fRightMin, m_fRightMax, m_fLeftMin, m_fLeftMax;

	private Transform m_tmThis;
	private Animation m_Animation;
	private float m_fVelocityRatio = 1f;
	private float m_fSpeedTime;
	private float m_fRotateTime;
	private float m_fEscapeTime;
	private float m_fRightEdge, m_fLeftEdge;
	private bool m_bMoveRight = true;

	private const float ESCAPE_TIME = 1.5f;
	private const float TURN_SPEED = 3f;

	public Vector3 CenterPos
	{
		get { return m_vCenterPos; }
		set { m_vCenterPos = value; }
	}

	public void Init()
	{
		m_tmThis = transform;
		m_Animation = GetComponentInChildren<Animation>();
		m_bIgnore = false;
	}

	/// <summary>
	/// Centre of the swimming area with its full width and depth.
	/// </summary>
	public void SetCenterPos(Vector3 vCenter, float fWidth, float fDepth)
	{
		m_vCenterPos = vCenter;
		m_fHalfWidth = fWidth * 0.5f;
		m_fHalfDepth = fDepth * 0.5f;
	}

	public void SetVelocityRatio(float fMin, float fMax) { m_fVelocityRatioMin = fMin; m_fVelocityRatioMax = fMax; }
	public void SetSpeedDurationTime(float fMin, float fMax) { m_fSpeedTimeMin = fMin; m_fSpeedTimeMax = fMax; }
	public void SetNextRotateTime(float fMin, float fMax) { m_fRotateTimeMin = fMin; m_fRotateTimeMax = fMax; }

	/// <summary>
	/// Distances from the centre where the fish turns, on the right and on the left.
	/// </summary>
	public void SetActionRadius(float fRightMin, float fRightMax, float fLeftMin, float fLeftMax)
	{
		m_fRightMin = fRightMin; m_fRightMax = fRightMax;
		m_fLeftMin = fLeftMin; m_fLeftMax = fLeftMax;
		PickEdges();
	}

	/// <summary>
	/// Starts the fish somewhere in its area, heading either way.
	/// </summary>
	public void SetRandomPlacement()
	{
		PickEdges();
		Vector3 vPos = m_vCenterPos;
		vPos.x += Random.Range(-m_fLeftEdge, m_fRightEdge);
		vPos.y += Random.Range(-Range, Range) * 0.5f;
		vPos.z += Random.Range(-m_fHalfDepth, m_fHalfDepth);
		m_tmThis.position = vPos;
		m_bMoveRight = Random.Range(0, 2) == 0;
	}

	/// <summary>
	/// A mission fish is shown as a dark silhouette.
	/// </summary>
	public void SetMissionFishShader()
	{
		foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
			renderer.material.color = Color.black;
	}

	/// <summary>
	/// True when the touch ray hits this fish; it then dashes off.
	/// </summary>
	public bool ActionEscape(Ray ray)
	{
		if (m_bIgnore)
			return false;

		// The fish is hit when the ray passes within half its length of its centre.
		if (MathUtil.IsCollideLineSphere(ray.origin, ray.direction, m_tmThis.position, Length * m_tmThis.localScale.x * 0.5f))
		{
			m_fEscapeTime = ESCAPE_TIME;
			return true;
		}
		return false;
	}

	private void Update()
	{
		if (m_tmThis == null || m_bIgnore)
			return;

		float fDelta = Time.deltaTime;

		m_fSpeedTime -= fDelta;
		if (m_fSpeedTime <= 0f)
		{
			m_fSpeedTime = Random.Range(m_fSpeedTimeMin, m_fSpeedTimeMax);
			m_fVelocityRatio = Random.Range(m_fVelocityRatioMin, m_fVelocityRatioMax);
		}

		m_fRotateTime -= fDelta;
		if (m_fRotateTime <= 0f)
		{
			m_fRotateTime = Random.Range(m_fRotateTimeMin, m_fRotateTimeMax);
			m_bMoveRight = !m_bMoveRight;
		}

		float fVelocity = DefaultVelocity * m_fVelocityRatio;
		if (m_fEscapeTime > 0f)
		{
			m_fEscapeTime -= fDelta;
			fVelocity *= EscapeVelocityRatio;
		}

		Vector3 vPos = m_tmThis.position;
		vPos.x += (m_bMoveRight ? 1f : -1f) * fVelocity * fDelta;
		if (vPos.x > m_vCenterPos.x + m_fRightEdge && m_bMoveRight || vPos.x < m_vCenterPos.x - m_fLeftEdge && !m_bMoveRight)
		{
			m_bMoveRight = !m_bMoveRight;
			PickEdges();
		}
		m_tmThis.position = vPos;

		// Heading +x is yaw 90 degrees, -x is yaw 270.
		Quaternion qHeading = Quaternion.Euler(0f, m_bMoveRight ? 90f : 270f, 0f);
		m_tmThis.rotation = Quaternion.Slerp(m_tmThis.rotation, qHeading, Mathf.Clamp01(fDelta * TURN_SPEED));

		if (m_Animation != null)
		{
			AnimationState aniState = m_Animation[FishAni.strAni[(int)FISH_ANI_TYPE.Swim]];
			if (aniState != null)
				aniState.speed = AnimationSpeed * (m_fEscapeTime > 0f ? EscapeVelocityRatio : 1f);
		}
	}

	/// <summary>
	/// Turning points for the next lap; without an action radius the area's width is used.
	/// </summary>
	private void PickEdges()
	{
		m_fRightEdge = Random.Range(m_fRightMin, m_fRightMax);
		m_fLeftEdge = Random.Range(m_fLeftMin, m_fLeftMax);
		if (m_fRightEdge <= 0f && m_fLeftEdge <= 0f)
			m_fRightEdge = m_fLeftEdge = m_fHalfWidth;
	}
}
