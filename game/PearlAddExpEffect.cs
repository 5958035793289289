using UnityEngine;
using System;

public class PearlAddExpEffect : MonoBehaviour
{
	public delegate void DelegateEndEffect(int point);
	public DelegateEndEffect m_delEndEffect = delegate(int a) { return; };

	public Vector3 m_firstPosition;
	public Vector3 m_posTarget;
	public Vector3 m_vel;
	Vector3[] m_listFirstVel;

	public float G_Vel = 350f;

	public GameObject m_objSprite;
	PackedSprite m_imgSprite;
	
	Transform m_tmSelf;

	bool m_bIsPlay;
	public bool IsPlaying { get { return m_bIsPlay; } }

	// 경험치
	int m_iPoint;

	#region FSM

	void Awake()
	{
		m_tmSelf = transform;

		// 초기 벨로시티(가속도)를 눈으로 보기 편하게 조정
		var temp = 30;
		// Five start velocities; Init picks one at random, so the orb curves differently each
		// time.
		m_listFirstVel = new Vector3[5];
		m_listFirstVel[0] = new Vector3(1.0f * temp, 0.0f, 0.0f);
		m_listFirstVel[1] = new Vector3(0.0f, 1.0f * temp, 0.0f);
		m_listFirstVel[2] = new Vector3(25.0f, 15.0f, 0.0f);
		m_listFirstVel[3] = new Vector3(15.0f, 25.0f, 0.0f);
		m_listFirstVel[4] = new Vector3(-10.0f, 15.0f, 0.0f);

		m_bIsPlay = false;
		m_objSprite.SetActive (false);
		if (D.L) Debug.Log("Awake");
	}

	void Start()
	{
		Init();
	}

	void Update()
	{


		// 이펙트가 실행중이라면 위치 보정
		if (IsPlaying)
		{
			UpdatePosition();

		}

	}

	void UpdatePosition()
	{
		// 현재 위치
		Vector3 posSelf = m_tmSelf.localPosition;
		
		// 타겟위치
		Vector3 posTarget = m_posTarget;
		
		// 타겟과의 거리                         = vToTarget
		Vector3 vToTarget = posTarget - posSelf;
		
		// 거리에 따른 중력                      = G = velAdd * Magnitude
		float gravity = G_Vel / vToTarget.magnitude;

		// 타겟방향벡터에 중력을 곱함            = VelAdd
		Vector3 velAdd = vToTarget.normalized*gravity;
		
		// 가속도를 증가시킴                     = vel
		m_vel = velAdd + m_vel;

		// 타겟과의 거리가 30이하면 가속 보정     = Project
		if (vToTarget.magnitude <= 30)
			m_vel = Vector3.Project (m_vel, velAdd);

		// 가속도에 따른 다음 위치로 갱신         = posNext
		Vector3 posNext = posSelf + m_vel * Time.deltaTime;

		// 지나쳤다면 보정해줌
		// 방향벡터의 내적이 다르다면 지나쳐버린 경우
		if (Vector3.Dot(posTarget - posNext, posTarget - m_firstPosition) < 0)
			posNext = posTarget;
		
		// The end callback fires once, after which StopEffect clears IsPlaying and Update stops
		// moving the orb.
		if (posNext == posTarget)
		{
			m_delEndEffect(m_iPoint);
			StopEffect();
		}
		else
		{
			//반영
			m_tmSelf.localPosition = posNext;
		}
	}

	void Init()
	{
		m_tmSelf.localPosition = m_firstPosition;
		int selectDir = UnityEngine.Random.Range(0, 5);
		m_vel = m_listFirstVel[selectDir];
	}

	public void Play(int point)
	{
		m_iPoint = point;
		m_bIsPlay = true;
		Init();
		m_objSprite.SetActive(true);
		if (D.L) Debug.Log("Play");
	}

	void StopEffect()
	{
		m_bIsPlay = false;
		m_objSprite.SetActive(false);
		if (D.L) Debug.Log("Finalize");
	}

	/// <summary>
	/// Deactivates the whole object without calling the end callback.
	/// </summary>
	public void Stop()
	{
		this.gameObject.SetActive(false);
	}

	#endregion

	public void SetSprite(PackedSprite sprite)
	{
		
		if( m_imgSprite == null)
		{
			m_imgSprite = m_objSprite.GetComponent<PackedSprite>();
		}
		
		
		string strOut = string.Empty;
		
		// NOTICE : 카메라 영역에 찍히(추가되)면 안되므로 임시이동 처리함
		Vector3 vecTemp = m_objSprite.transform.localPosition;
		// Moved off screen while active so the sprite update can run without showing a frame.
		m_objSprite.transform.localPosition = new Vector3(-1000f, 1000f, 0f);
		m_objSprite.SetActive(true);
		
		m_imgSprite.RenderCamera = UIManager.instance.uiCameras[0].camera;
		m_imgSprite.SetUVs( sprite.GetUVs());
		
		m_imgSprite.SetMaterial(sprite.GetPackedMaterial(ref strOut));
		m_imgSprite.UpdateCamera();
		
		// SetActvie(false) 만으로는 무슨 짓을 해도 적용이 되지않아 생긴 임시방편
		m_objSprite.SetActive(false);
		m_objSprite.transform.localPosition = vecTemp;
	}

}
