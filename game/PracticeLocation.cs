/*
 * Marks the skill practice spot on the world map. On Start it labels itself, attaches a level-flag
 * prefab, records its bob range and shows the new or old icon based on SkillInfo.IsNew. Every
 * frame it bobs up and down, and OnPractice, the button handler, opens the skill entryway.
 */
using UnityEngine;

public class PracticeLocation : MonoBehaviour 
{
	public	SpriteText	m_textName;
	public	PackedSprite m_imgNew;
	public	PackedSprite m_imgOld;

	//--------------------------------------------------------------//
	Vector3 m_vOrgPos;
	Vector3 m_vEndPos;
	bool	m_bAniUp;
	bool	m_bScaleUp;
	int		m_iScaleCnt;

	void Start () 
	{
		Init();
	}

	void Update()
	{
		TranslateFlag(2f, 2f);
	}

	void Init()
	{
		UnityUtil.SetButtonScript(this);

		// Starting with m_bAniUp true makes the first movement go upward from the recorded rest
		// position.
		m_bAniUp = true;
		m_bScaleUp = true;
		m_iScaleCnt = 0;

		m_textName.LocalizedText = "#SkillPractice";
		m_textName.Color = new Color(0.105f, 0.458f, 0.482f);

		// LevelUI를 로드(LvFlagNormal)
		string strPath = "UI/WorldMapPanel/LvFlagNormal";
		Object resObj = Resources.Load(strPath);
		GameObject objClone = Instantiate(resObj) as GameObject;

		objClone.transform.parent = transform;
		objClone.transform.localPosition = Vector3.zero;

		// The range is taken from this object's own position, so it must be recorded before Update
		// first moves it; Start runs before the first Update.
		m_vOrgPos = transform.localPosition;
		m_vEndPos = m_vOrgPos;
		m_vEndPos.y += 1.5f;

		SetStateIcon();
	}

	void SetStateIcon()
	{
		bool bState = SkillInfo.IsNew();

		m_imgNew.gameObject.SetActive(bState);
		m_imgOld.gameObject.SetActive(!bState);
	}

	void TranslateFlag(float fSpeedUp, float fSpeedDown)
	{
		Vector3 vAni = transform.localPosition;

		if(m_bAniUp)
		{
			vAni.y += Time.deltaTime * fSpeedUp;
		}
		else
		{
			vAni.y -= Time.deltaTime * fSpeedDown;
		}

		// 역방향 전환
		if(vAni.y > m_vEndPos.y)
		{
			m_bAniUp = false;
			vAni = m_vEndPos;
		}
		else if(vAni.y < m_vOrgPos.y)
		{
			m_bAniUp = true;
			vAni = m_vOrgPos;
		}

		transform.localPosition = vAni;
	}

	/// <summary>
	/// Pulses the whole object between scale 1 and 1.05 in x and y, counting each return to 1 in
	/// m_iScaleCnt.
	/// </summary>
	void ScaleFlag(float fSpeed)
	{
		Vector3 vScale = transform.localScale;

		if(m_bScaleUp)
		{
			vScale += Vector3.one * (Time.deltaTime * fSpeed);
		}
		else
		{
			vScale -= Vector3.one * (Time.deltaTime * fSpeed);
		}

		// 역방향 전환
		if(vScale.x > 1.05f)
		{
			m_bScaleUp = false;
			vScale = new Vector3(1.05f, 1.05f, 1f);
		}
		else if(vScale.x < 1f)
		{
			m_iScaleCnt++;

			m_bScaleUp = true;
			vScale = Vector3.one;
		}

		transform.localScale = vScale;
	}

	//--------------------------------------------------------------//
	// UI Button
	void OnPractice()
	{
		if (D.L)
			Debug.Log("OnPractice()");
		else
		{ }

		SkillInfo.ShowEntrywayCamera();
	}
}
