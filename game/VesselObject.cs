/*
 * Moves a boat prop back and forth across the map on maps 3 and 6. Init finds the boat under the
 * map object, switches its material to an alpha vertex-lit shader and hides it. Start then fills a
 * delegate table that Update indexes by VESSEL_STATE. A run goes Idle, then Start (random heading,
 * boat shown), then two moves separated by a Stop that reverses direction, then a second Stop that
 * hides the boat and enters Wait. While the boat moves, its colour follows the main light.
 */
using UnityEngine;
using System;

public class VesselObject : MonoBehaviour
{
	private int m_iCurrMin;
	private int m_iMoveCnt;
	private int	m_iStartTime;
	private bool m_bGoLeft;
	private Transform m_tmVessel;
	private Material m_mtrlVessel;
	private InGameProc m_InGameProc;
	private Vector3 m_vVesselLeftPos;

	private VESSEL_STATE m_eVesselState;
	private UpdateVesselFunc[] m_delUpdateVesselFunc;

	//--------------------------------------------------------------------------------
	void Start()
	{
		Init();
		
		m_delUpdateVesselFunc = new UpdateVesselFunc[6];
		m_delUpdateVesselFunc[ (int)VESSEL_STATE.Idle		] = UpdateIdle;
		m_delUpdateVesselFunc[ (int)VESSEL_STATE.Start		] = UpdateStart;
		m_delUpdateVesselFunc[ (int)VESSEL_STATE.MoveLeft	] = UpdateMoveLeft;
		m_delUpdateVesselFunc[ (int)VESSEL_STATE.MoveRight	] = UpdateMoveRight;
		m_delUpdateVesselFunc[ (int)VESSEL_STATE.Stop		] = UpdateStop;
		m_delUpdateVesselFunc[ (int)VESSEL_STATE.Wait		] = UpdateWait;
	}
	
	//--------------------------------------------------------------------------------
	void Update()
	{
		if ((int)m_eVesselState < 0)
			return;
			
		m_delUpdateVesselFunc[ (int)m_eVesselState ]();
	}
	
	//--------------------------------------------------------------------------------
	private void Init()
	{
		// Set first so that, if the boat lookup fails and Init returns early, the state stays
		// Invalid and m_tmVessel stays null.
		m_eVesselState	= VESSEL_STATE.Invalid;
		
		m_InGameProc = Singleton<InGameProc>.Instance;
		
		GameObject objMap = m_InGameProc.m_objMap;
		
		if (MapInfo.IsMap3)
		{
			if (! UnityUtil.GetChild(objMap.transform, "feb_boat0301", out m_tmVessel))
			{
				m_tmVessel = null;
				
				if(D.L)
					Debug.Log("Get Vessel Object FAILED!");
				
				return;
			}
		
			GameObject objVesselChild = m_tmVessel.GetChild(0).gameObject;
			if(objVesselChild)
			{
				m_mtrlVessel = objVesselChild.GetComponent<Renderer>().material;
				m_mtrlVessel.shader = Shader.Find("Custom/WC_AlphaVertexLit");
				// Left end of the boat's route for this map; the right end mirrors x to +14.
				m_vVesselLeftPos = new Vector3(-14, -0.2f, 13.05064f);
			}
		}
		else if (MapInfo.IsMap6)
		{
			if (! UnityUtil.GetChild(objMap.transform, "feb_boat602", out m_tmVessel))
			{
				m_tmVessel = null;
				
				if(D.L)
					Debug.Log("Get Vessel Object FAILED!");
				
				return;
			}
		
			GameObject objVesselChild = m_tmVessel.GetChild(0).gameObject;
			if(objVesselChild)
			{
				m_mtrlVessel = objVesselChild.GetComponent<Renderer>().material;
				m_mtrlVessel.shader = Shader.Find("Custom/WC_AlphaVertexLit");
				m_vVesselLeftPos = new Vector3(-14, -0.05f, 12);
			}
		}
		
		m_iMoveCnt	= 0;
		// The int Range excludes its maximum, so this is 10 to 19; UpdateWait uses it as a minute
		// divisor.
		m_iStartTime	= UnityEngine.Random.Range(10, 20);
		m_bGoLeft	= true;
		
		m_tmVessel.position	= m_vVesselLeftPos;
		m_tmVessel.gameObject.SetActive(false);
		
		m_eVesselState	= VESSEL_STATE.Idle;
	}
	
	//--------------------------------------------------------------------------------
	private void SetVesselState(VESSEL_STATE eState)
	{
		m_eVesselState = eState;
	}

	//--------------------------------------------------------------------------------
	private void UpdateIdle()
	{
		m_eVesselState = VESSEL_STATE.Start;
	}
	
	//--------------------------------------------------------------------------------
	private void UpdateStart()
	{
		int iRand = UnityEngine.Random.Range(0, 2);
		// Range(0, 2) yields 0 or 1, so each heading is equally likely.
		m_bGoLeft = iRand != 0 ? true : false;
	
		m_tmVessel.gameObject.SetActive(true);
		
		if (m_bGoLeft)
		{
			m_eVesselState = VESSEL_STATE.MoveLeft;
			m_tmVessel.localEulerAngles = new Vector3(0, 180, 0);
			m_tmVessel.position = m_vVesselLeftPos;
		}
		else
		{
			m_eVesselState = VESSEL_STATE.MoveRight;
			m_tmVessel.localEulerAngles = new Vector3(0, 0, 0);
			Vector3 v = m_vVesselLeftPos;
			// Only x is mirrored; the right start keeps the left end's height and depth.
			v.x = Mathf.Abs(v.x);
			m_tmVessel.position = v;
		}
	}
	
	//--------------------------------------------------------------------------------
	private void UpdateMoveLeft()
	{
		UpdateVesselObjMtrl();
		
		Vector3 v = m_tmVessel.position;
		// At 0.15 units per second, a full crossing between x -14 and 14 takes about 187 seconds;
		// reaching the end clamps x and stops.
		v.x -= Time.deltaTime* 0.15f;
		if (v.x < -14)
		{
			v.x = -14;
			m_eVesselState = VESSEL_STATE.Stop;
		}
		
		m_tmVessel.position = v;
	}
	
	//--------------------------------------------------------------------------------
	private void UpdateMoveRight()
	{
		UpdateVesselObjMtrl();
		
		Vector3 v = m_tmVessel.position;
		v.x += Time.deltaTime* 0.15f;
		if (v.x > 14)
		{
			v.x = 14;
			m_eVesselState = VESSEL_STATE.Stop;
		}
		
		m_tmVessel.position = v;
	}
	
	//--------------------------------------------------------------------------------
	private void UpdateStop()
	{
		// The first Stop reverses heading and rotation; the second resets the count, hides the
		// boat and waits.
		m_iMoveCnt++;
		if (m_iMoveCnt > 1)
		{
			m_iMoveCnt 				= 0;
			m_eVesselState 			= VESSEL_STATE.Wait;
			m_tmVessel.gameObject.SetActive(false);
		}
		else
		{
			m_bGoLeft = !m_bGoLeft;
			
			if (m_bGoLeft)
			{
				m_eVesselState = VESSEL_STATE.MoveLeft;
				m_tmVessel.localEulerAngles = new Vector3(0, 180, 0);
			}
			else
			{
				m_eVesselState = VESSEL_STATE.MoveRight;
				m_tmVessel.localEulerAngles = new Vector3(0, 0, 0);
			}
		}
	}
	
	//--------------------------------------------------------------------------------
	private void UpdateWait()
	{
		DateTime dt = DateTime.Now;
		
		// Stays in Wait only while the current clock minute is a multiple of m_iStartTime. With
		// 15, for example, minutes 0, 15, 30 and 45 hold it, and any other minute goes to Idle so
		// a new run starts on the following frames.
		if (dt.Minute % m_iStartTime != 0)
			m_eVesselState = VESSEL_STATE.Idle;
	}
	
	//--------------------------------------------------------------------------------
	private void UpdateVesselObjMtrl()
	{
		if (m_mtrlVessel)
		{
			m_mtrlVessel.SetColor( "_Color", m_InGameProc.m_tmMainLight.GetComponent< Light >().color );
		}
	}
}
