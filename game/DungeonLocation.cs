/*
 * Drives one dungeon marker on the world map. Init records the button's rest position, loads an
 * effect prefab numbered by the index under m_tmEdiParent, and makes sure the shared dungeon popup
 * exists. Each frame Update copies DungeonInfo.CurrUIState; when it changes, ChangeUIState
 * recolours the label, swaps the fish icons, toggles the effect and swaps the per-frame animation
 * delegate. The animations move and pulse m_tmBtn through TranslateFlag and ScaleFlag, which share
 * m_bAniUp, m_bScaleUp and m_iScaleCnt. OnDungeon, the click handler, shows a level-requirement
 * dialog when locked and otherwise opens the shared popup.
 */
using UnityEngine;

public class DungeonLocation : MonoBehaviour 
{
	public Transform	m_tmEdiParent;
	public Transform	m_tmBtn;
	public SpriteText	m_textName;
	public GameObject	m_objFishIcon;
	public GameObject	m_objFishIconGray;
	public SpriteRoot	m_imgEffectParent;		// feb_wwind01
	public ParticleSystem	m_particle;

	//--------------------------------------------------------------------------------------------------------//
	int		m_iIndex;
	/// <summary>
	/// Counts completed scale pulses; UpdateOnTimeAnimation waits for two of them before it moves
	/// the button again.
	/// </summary>
	int		m_iScaleCnt;
	bool	m_bInit;
	bool	m_bAniUp;
	bool	m_bScaleUp;
	bool	m_bLevelLimit;
	Vector3 m_vOrgPos;
	Vector3 m_vEndPos;
	Animator 						m_animatorEdi;
	LoopAnimation					m_aniImgEffect;
	/// <summary>
	/// Per-frame animation step chosen by ChangeUIState; it starts as a no-op so Update can call it
	/// before any state has been applied.
	/// </summary>
	DelegateUpdateAnimation			m_delUpdateAni = ()=>{};

	delegate void DelegateUpdateAnimation();
	//--------------------------------------------------------------------------------------------------------//
	DungeonUIState m_ePrevState;
	DungeonUIState m_eCurrState;
	//--------------------------------------------------------------------------------------------------------//

	void Start()
	{
	}

	public void Init(int idx)
	{
		m_iIndex = idx;

		m_textName.LocalizedText = "#DungeonLocation";

		// 위치 보간.
		m_vOrgPos = m_tmBtn.localPosition;
		m_vEndPos = m_vOrgPos;
		// The button bobs between its rest height and 1.5 units above it.
		m_vEndPos.y += 1.5f;

		// The effect is created only once; if an earlier load failed the field is still null and
		// the load is tried again.
		if(m_animatorEdi == null)
			SetEffect();

		InitDungeonCamera();		// 던전 팝업창
		
		// 이펙트 아이콘1 : 반투명으로.
		Color color = Color.white;
		color.a = 0.5f;
		m_imgEffectParent.Color = color;

		// init완료.
		m_bInit = true;

		return ;
	}

	void SetEffect()
	{
		// 꽃잎 이펙트
		string strPath = string.Format("Effect/Prefabs/feb_wwind{0:000}", m_iIndex);
		Object objResource = Resources.Load(strPath);
		if (objResource == null)
		{
			if (D.L)
				Debug.LogError("Resources.Load fail. strPath = " + strPath);
			else
			{ }
			return ;
		}
		GameObject Obj_Effect = Instantiate(objResource) as GameObject;
		if (Obj_Effect == null)
		{
			if (D.L)
				Debug.LogError("GameObject.Instantiate fail. strPath = " + strPath);
			else
			{ }
			return ;
		}
		Transform tmEffect = Obj_Effect.transform;
		tmEffect.parent = m_tmEdiParent;
		tmEffect.localScale = new Vector3(18f, 18f, 18f);
		// The Vector2 widens to (-45, 0, 0), tilting the effect 45 degrees about X.
		tmEffect.localRotation = Quaternion.Euler(new Vector2(-45, 0));
		tmEffect.localPosition = Vector3.zero;
		m_animatorEdi = Obj_Effect.GetComponentInChildren<Animator>();

		// The effect starts paused; ChangeUIState turns it on only in the OnTime state.
		PlayEffect(false);
	}

	// UIButton에 연결.
	public void OnDungeon()
	{
		// 레벨 제한을 체크하여 팝업창 처리.
		if(m_eCurrState == DungeonUIState.Lock)
		{
			// #NPC_ALEXA
			NpcDialogUISytle eStyle = new NpcDialogUISytle(DialogType.Long, DialogInputType.BlackScreen,
															DescAlignment.Left,
															NpcType.Alexa,
															0.8f);

			PopupNpcDialogCamera popup = PopupNpcDialogCamera.Instantiate();
			popup.ShowCustomDialog("#DungeonRequireLevel", eStyle);
			popup.m_delegateClose = () =>
			{
			};

			return ;
		}
		else
		{
			
			// In the open-time state a tutorial check runs first, and its callback tells the popup
			// whether to show tutorial UI.
			if(m_eCurrState == DungeonUIState.OnTime)
			{
				// 알렉사 튜토리얼
				DungeonInfo.ShowWorldMapTut((bool bTutorial) =>
				{
					DungeonInfo.m_popupDungeon.gameObject.SetActive(true);
					DungeonInfo.m_popupDungeon.SetTutorialUI(bTutorial);
					DungeonInfo.m_popupDungeon.Show();
				});
			}
			else
			{
				DungeonInfo.m_popupDungeon.gameObject.SetActive(true);
				DungeonInfo.m_popupDungeon.SetTutorialUI(false);
				DungeonInfo.m_popupDungeon.Show();
			}
		}
	}

	void InitDungeonCamera()
	{
		// The popup is kept in a static field shared by every marker, so only the first Init
		// creates it; it stays hidden until OnDungeon shows it.
		if(DungeonInfo.m_popupDungeon != null)
			return ;

		// PopupDungeon
		if(DungeonInfo.m_popupDungeon == null)
		{
			DungeonInfo.m_popupDungeon = PopupDungeonCamera.Instantiate();
			DungeonInfo.m_popupDungeon.Init();

			DungeonInfo.m_popupDungeon.gameObject.SetActive(false);
		}

	}
	



	void Update()
	{
		//1.	#DungeonInfo.CurrUIState를 체크.
		m_eCurrState = DungeonInfo.CurrUIState;

		//2.	updateAni 상태변경.
		if(m_ePrevState != m_eCurrState)
			ChangeUIState(m_eCurrState);

		//3. Update Anim
		m_delUpdateAni();
	}

	void ChangeUIState(DungeonUIState eState)
	{
		// This is called with m_eCurrState, so it records the state being applied, and Update
		// won't call it again until DungeonInfo.CurrUIState takes a different value.
		m_ePrevState = m_eCurrState;
		m_eCurrState = eState;

		switch(m_eCurrState)
		{
		case DungeonUIState.Lock:
			{
				SetLockUI();
				// Both speeds are zero, so the button stops where it is; the call only clamps it
				// into its travel range.
				TranslateFlag(0f, 0);
				m_delUpdateAni = UpdateNoneAnimation;
			} break;

		case DungeonUIState.OnTime:
			{
				PlayEffect(true);
				SetOnTimeUI();
				m_delUpdateAni = UpdateOnTimeAnimation;
			} break;
       
		case DungeonUIState.OffTime:
			{
				PlayEffect(false);
				SetOffTimeUI();
				m_delUpdateAni = UpdateOffTimeAnimation;
			} break;

		default:
			{
				SetLockUI();
				m_delUpdateAni = UpdateNoneAnimation;
			} break;
		}
	}

	void UpdateNoneAnimation()
	{
	}

	void UpdateOnTimeAnimation()
	{
		// The effect image turns about the negative Z axis at 10 degrees per second.
		m_imgEffectParent.transform.Rotate(-Vector3.forward, Time.deltaTime * 10f);

		// Whenever the button is not rising, it first pulses twice, once at rest and after that at
		// the top of each rise, and then sinks. Reaching the bottom flips m_bAniUp and resets the
		// count, so the next rise starts at once.
		if(m_bAniUp == false)
		{
			if(m_iScaleCnt < 2)
			{
				ScaleFlag(0.5f);
			}
			else
			{
				TranslateFlag(2f, 2f);
				
				if(m_bAniUp == true)
					m_iScaleCnt = 0;
			}
		}
		else
		{
			TranslateFlag(2f, 2f);
		}
	}

    void UpdateOffTimeAnimation()
    {
        TranslateFlag(1.5f, 1.5f);
    }
	

	//--------------------------------------------------------------------//
	void SetLockUI()
	{
		// 물고기 아이콘.
		m_objFishIcon.SetActive(false);
		m_objFishIconGray.SetActive(true);
		
		// 이펙트 아이콘.
		m_imgEffectParent.gameObject.SetActive(false);

		// 텍스트.
		m_textName.Color = new Color(0.388f, 0.388f, 0.388f);
	}

	void SetOffTimeUI()
	{
		m_textName.Color = new Color(0.22f, 0.43f, 0.43f);

		m_objFishIcon.SetActive(false);
		m_objFishIconGray.SetActive(true);
	
		m_imgEffectParent.gameObject.SetActive(false);
	}

	void SetOnTimeUI()
	{
		m_textName.Color = new Color(0.22f, 0.43f, 0.43f);

		m_objFishIcon.SetActive(true);
		m_objFishIconGray.SetActive(false);
	
		m_imgEffectParent.gameObject.SetActive(true);
	}

	void PlayEffect(bool bPlay)
	{
		if(m_animatorEdi == null)
			return;

		m_animatorEdi.enabled = bPlay;

		if(bPlay)
		{
			m_particle.Play();
		}
		else
		{
			m_particle.Stop();
		}

	}

	void TranslateFlag(float fSpeedUp, float fSpeedDown)
	{
		Vector3 vAni = m_tmBtn.localPosition;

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

		m_tmBtn.localPosition = vAni;
	}

	void ScaleFlag(float fSpeed)
	{
		Vector3 vScale = m_tmBtn.localScale;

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

		m_tmBtn.localScale = vScale;
	}

}
