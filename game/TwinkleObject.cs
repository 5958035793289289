/*
 * Pools five sparkle objects that pulse in size, spin and travel along the fishing line from the
 * rod tip, one launched per FIGHTING_MSG. CreateTwinkleEffect builds the pool from a prefab that
 * depends on whether fever time is active. StartTwinkleEffect claims a free slot and
 * ResetTwinkleEffect places it at the rod's end guide with a size limit for that message.
 * UpdateAfterLine advances every live slot, and because Update is empty nothing moves unless
 * UpdateAfterLine is called. Rod and line positions come from whichever of the two in-game scene
 * singletons is current.
 */
using UnityEngine;

public class TwinkleObject : MonoBehaviour
{

	/// <summary>
	/// Pool size. It stays 0 until CreateTwinkleEffect runs, so the loops in UpdateAfterLine and
	/// DisableTwinkleEffectAll do nothing before that.
	/// </summary>
	private int		m_iMaxCnt;
	private TWINKLE_EFFECT[] m_TwinkleEffect;
	/// <summary>
	/// Scale rates are in units per second: growing from 0.5 to 1.7 takes about 0.34 s, and
	/// shrinking back takes 2.4 s.
	/// </summary>
	private float	m_fScaleUpSpeed = 3.5f;
	private float	m_fScaleDnSpeed = 0.5f;
	/// <summary>
	/// Degrees per second about the local z axis, one full turn each second.
	/// </summary>
	private float	m_fRotationSpeed = -360.0f;
	private string	m_strLoadingName = string.Empty;

	//--------------------------------------------------------------------------------
	private struct TWINKLE_EFFECT
	{
		public bool		m_bAlive;
		public bool		m_bScaleUp;
		public bool		m_bScaleDown;
		public bool		m_bAlphaDown;
		public float	m_fScaleMax;
		public GameObject m_objTwinkle;
		public Transform	m_tmTwinkle;
		public Material	m_mtrlChildMesh;
	}
	
	//--------------------------------------------------------------------------------
	void Start()
	{
	}
	
	//--------------------------------------------------------------------------------
	void Update()
	{
	}

	//--------------------------------------------------------------------------------
	private Vector3 GetRodEndGuidePosition()
	{
		// Outside both in-game scenes, the three position helpers return the origin.
		if(UnityScene.IsInGame)
			return Singleton<InGameProc>.Instance.m_RodObject.GetEndGuide().position;
		else if(UnityScene.IsInGameSkill)
			return Singleton<InGameSkillProc>.Instance.m_RodObject.GetEndGuide().position;
		
		return Vector3.zero;
	}
	
	//--------------------------------------------------------------------------------
	private Vector3 GetFishLineIntersection( Vector3 vPos )
	{
		if(UnityScene.IsInGame)
			return Singleton<InGameProc>.Instance.m_FishLineObject.GetIntersection(vPos);
		else if(UnityScene.IsInGameSkill)
			return Singleton<InGameSkillProc>.Instance.m_FishLineObject.GetIntersection(vPos);
		
		return Vector3.zero;
	}
	
	//--------------------------------------------------------------------------------
	private Vector3 GetEndLinePosition()
	{
		if(UnityScene.IsInGame)
			return Singleton<InGameProc>.Instance.m_FishLineObject.GetEndLinePos();
		else if(UnityScene.IsInGameSkill)
			return Singleton<InGameSkillProc>.Instance.m_FishLineObject.GetEndLinePos();
		
		return Vector3.zero;
	}
	
	//--------------------------------------------------------------------------------
	public void Init()
	{ 
		CreateTwinkleEffect();
	}

	//--------------------------------------------------------------------------------
	public void UpdateAfterLine()
	{
		for(int ii = 0; ii < m_iMaxCnt; ii++)
		{
			if (! m_TwinkleEffect[ii].m_bAlive)
				continue;
		
			if (m_TwinkleEffect[ii].m_bAlphaDown)
			{
				UpdateRotation(ii);
				UpdateAlphaDown(ii);
				continue;
			}
			
			UpdateScale(ii);
			UpdateRotation(ii);
			UpdateTranslation(ii);
		}
	}

	//--------------------------------------------------------------------------------
	public void CreateTwinkleEffect()
	{
		string strPath = "Effect/Prefabs/feb_Twinkle";
		// Fever time swaps in a second prefab. A call made when the same prefab is already loaded
		// returns early, so the pool is rebuilt only when the prefab changes.
		if( FeverTimeInfo.instance.isActive() )
		{
			strPath = "Effect/Prefabs/feb_Twinkle2";
		}

		if( m_strLoadingName.CompareTo( strPath ) == 0 )
		{
			return;
		}

		m_strLoadingName	= strPath;

		m_iMaxCnt = 5;

		// The array is made once. On a rebuild, each slot's old object is destroyed and replaced,
		// and every new twinkle starts hidden at the origin.
		if(m_TwinkleEffect == null)
			m_TwinkleEffect = new TWINKLE_EFFECT[m_iMaxCnt];
		
		for(int ii = 0; ii < m_iMaxCnt; ii++)
		{
			if(m_TwinkleEffect[ii].m_objTwinkle != null)
				Object.DestroyImmediate(m_TwinkleEffect[ii].m_objTwinkle);
				
			m_TwinkleEffect[ii].m_objTwinkle = Instantiate( Resources.Load( strPath ) ) as GameObject;
			
			m_TwinkleEffect[ii].m_objTwinkle.transform.SetParent(transform);

			m_TwinkleEffect[ii].m_tmTwinkle = m_TwinkleEffect[ii].m_objTwinkle.transform;
			m_TwinkleEffect[ii].m_tmTwinkle.position = Vector3.zero;
			
			Transform tmChild = m_TwinkleEffect[ii].m_tmTwinkle.GetChild(0);
			if(tmChild)
				m_TwinkleEffect[ii].m_mtrlChildMesh = tmChild.GetComponent<Renderer>().material;
			
			DisableTwinkleEffect(ii);
		}
	}
	
	//--------------------------------------------------------------------------------
	public void StartTwinkleEffect(FIGHTING_MSG eMsg)
	{
		for(int ii = 0; ii < m_iMaxCnt; ii++)
		{
			// Takes the first idle slot; when all five are alive, the request is dropped.
			if (! m_TwinkleEffect[ii].m_bAlive)
			{
				ResetTwinkleEffect(ii, eMsg);
				break;
			}
		}
	}

	//--------------------------------------------------------------------------------
	private void ResetTwinkleEffect(int nIdx, FIGHTING_MSG eMsg)
	{
		m_TwinkleEffect[nIdx].m_bAlive = true;
		m_TwinkleEffect[nIdx].m_bScaleUp = true;
		m_TwinkleEffect[nIdx].m_bScaleDown = true;
		m_TwinkleEffect[nIdx].m_bAlphaDown = false;
		
		m_TwinkleEffect[nIdx].m_objTwinkle.SetActive(true);
		
		m_TwinkleEffect[nIdx].m_tmTwinkle.localScale = new Vector3(0.5f, 0.5f, 1.0f);
		m_TwinkleEffect[nIdx].m_tmTwinkle.position = GetRodEndGuidePosition();
		m_TwinkleEffect[nIdx].m_mtrlChildMesh.color = Color.white;
		
		// Higher combos grow larger, e.g. ReelingCombo04 peaks at 2.1; any other message uses 1.7.
		switch (eMsg)
		{
		case FIGHTING_MSG.ReelingCombo01:
			m_TwinkleEffect[nIdx].m_fScaleMax = 1.3f;
			break;
		case FIGHTING_MSG.ReelingCombo02:
			m_TwinkleEffect[nIdx].m_fScaleMax = 1.5f;
			break;
		case FIGHTING_MSG.ReelingCombo03:
			m_TwinkleEffect[nIdx].m_fScaleMax = 1.7f;
			break;
		case FIGHTING_MSG.ReelingCombo04:
			m_TwinkleEffect[nIdx].m_fScaleMax = 2.1f;
			break;
		case FIGHTING_MSG.ReelingCombo05:
			m_TwinkleEffect[nIdx].m_fScaleMax = 2.5f;
			break;
		default:
			m_TwinkleEffect[nIdx].m_fScaleMax = 1.7f;
			break;
		}
	}

	//--------------------------------------------------------------------------------
	private void UpdateScale( int nIdx )
	{
		// Once a pulse has shrunk back, m_bScaleDown is false and the scale stays at 0.5 for the
		// rest of the flight.
		if (! m_TwinkleEffect[nIdx].m_bScaleDown)
			return;

		if (m_TwinkleEffect[nIdx].m_bScaleUp)
			UpdateScaleUp(nIdx);
		else
			UpdateScaleDown(nIdx);
	}
	
	//--------------------------------------------------------------------------------
	private void UpdateScaleUp( int nIdx )
	{
		m_TwinkleEffect[nIdx].m_tmTwinkle.localScale += 
			Vector3.one * (Time.deltaTime * m_fScaleUpSpeed);
	
		// Overshoot is clamped to exactly the maximum before shrinking begins, and z is put back
		// to 1.
		if (m_TwinkleEffect[nIdx].m_tmTwinkle.localScale.x > m_TwinkleEffect[nIdx].m_fScaleMax)
		{
			m_TwinkleEffect[nIdx].m_bScaleUp = false;
			
			m_TwinkleEffect[nIdx].m_tmTwinkle.localScale =
				new Vector3(m_TwinkleEffect[nIdx].m_fScaleMax, 
							m_TwinkleEffect[nIdx].m_fScaleMax, 
							1.0f);
		}
	}
	
	//--------------------------------------------------------------------------------
	private void UpdateScaleDown( int nIdx )
	{
		m_TwinkleEffect[nIdx].m_tmTwinkle.localScale -= 
			Vector3.one * (Time.deltaTime * m_fScaleDnSpeed);
	
		if (m_TwinkleEffect[nIdx].m_tmTwinkle.localScale.x < 0.5f)
		{
			m_TwinkleEffect[nIdx].m_bScaleUp = true;
			m_TwinkleEffect[nIdx].m_bScaleDown = false;
			
			m_TwinkleEffect[nIdx].m_tmTwinkle.localScale =
				new Vector3(0.5f, 0.5f, 1.0f);
		}
	}

	//--------------------------------------------------------------------------------
	private void UpdateRotation( int nIdx)
	{
		m_TwinkleEffect[nIdx].m_tmTwinkle.Rotate(0, 0, Time.deltaTime * m_fRotationSpeed);
	}

	//--------------------------------------------------------------------------------
	private void UpdateTranslation( int nIdx)
	{
		// Pushes the twinkle 10 units per second along z, then snaps it onto the fishing line with
		// GetFishLineIntersection.
		Vector3 vPos = m_TwinkleEffect[nIdx].m_tmTwinkle.position;
		vPos.z += Time.deltaTime * 10.0f;
		m_TwinkleEffect[nIdx].m_tmTwinkle.position = GetFishLineIntersection(vPos);
		
		// When the point on the line lies below z 0.001, the twinkle is parked at the line end and
		// flagged, and the next UpdateAfterLine only spins it and disables it.
		if (m_TwinkleEffect[nIdx].m_tmTwinkle.position.z < 0.001f)
		{
			m_TwinkleEffect[nIdx].m_bAlphaDown = true;
			m_TwinkleEffect[nIdx].m_tmTwinkle.position = GetEndLinePosition();
		}
	}

	//--------------------------------------------------------------------------------
	private void UpdateAlphaDown( int nIdx)
	{
		// No fade is done here; the flagged twinkle is switched off at once.
		DisableTwinkleEffect(nIdx);
	}
	
	//--------------------------------------------------------------------------------
	private void DisableTwinkleEffect( int nIdx )
	{
		m_TwinkleEffect[nIdx].m_bAlive = false;
		// The object is hidden and parked at the origin; ResetTwinkleEffect shows it and moves it
		// back to the rod tip.
		m_TwinkleEffect[nIdx].m_tmTwinkle.position = Vector3.zero;
		m_TwinkleEffect[nIdx].m_objTwinkle.SetActive(false);
	}
	
	//--------------------------------------------------------------------------------
	public void DisableTwinkleEffectAll()
	{
		for(int ii = 0; ii < m_iMaxCnt; ii++)
			DisableTwinkleEffect(ii);
	}


}
