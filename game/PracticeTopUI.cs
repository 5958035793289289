using UnityEngine;

public class PracticeTopUI : MonoBehaviour {
    public UIButton m_btnPause;
    public UIButton m_btnHelp;
    public SpriteText m_textHelp;
    public SpriteText m_textHelpShadow;
    public GameObject[] m_arrHelpNpc;

    void Start() {
    }
    void Update() {
    }

    public void InitButton() {
        m_btnPause.scriptWithMethodToInvoke = this;
        m_btnHelp.scriptWithMethodToInvoke = this;
        
		Camera camera = UnityUtil.GetComponentInParent<Camera>(this.transform);
		//2D camera의 경우
		//카메라의 절반 크기를 셈
		float halfWidth = (camera.orthographicSize * camera.aspect);

		//원점에서부터 카메라의 좌표의 왼쪽으로 절반 크기를 빼고 변경되야할 y 크기만큼 계산
		float posX = -halfWidth;
		
		//좌하단 나가기 버튼
		Transform trPause = m_btnPause.transform;
		Vector3 vNewPosP = trPause.localPosition;
		float fLeftMargin = 3f;
		// Puts the pause button's left edge 3 units inside the camera's left edge; with
		// orthographicSize 10 and aspect 1.5, halfWidth is 15, so a 6-wide button sits at x = -15
		// + 3 + 3 = -9.
		vNewPosP.x = posX + (m_btnPause.width * 0.5f) + fLeftMargin;
		//다른 ui 버튼에 겹치지 않게 처리
		SpriteRoot tensionbar = SkillPanelManager.Instance.m_InGameTension.m_spriteGageFrame;
		float minPauseBtnPosX = tensionbar.transform.localPosition.x - tensionbar.width * 0.5f;
		// If the pause button's right edge would reach the tension bar's left edge, the button is
		// moved left to touch it and the left margin is rescaled by the ratio of the old and new
		// x.
		if (vNewPosP.x + (m_btnPause.width*0.5f) > minPauseBtnPosX) {
            float fNewRevisedPosX = minPauseBtnPosX - (m_btnPause.width * 0.5f);
			fLeftMargin = Mathf.Abs(fLeftMargin * (vNewPosP.x / fNewRevisedPosX));
			vNewPosP.x = fNewRevisedPosX;
		}

		//종료 버튼에 맞게 y 좌표 복원
		vNewPosP.y = camera.orthographicSize - 11.6f;
		trPause.localPosition = vNewPosP;
		
		//우하단 도움말 버튼
		Transform trHelp = m_btnHelp.transform;
		Vector3 vNewPosH = trHelp.localPosition;
		float fRightMargin = 1.5f;
		// Uses the possibly rescaled left margin, so the help button shifts together with any
		// pause-button correction.
		vNewPosH.x = halfWidth - (m_btnHelp.width * 0.5f) - fLeftMargin + fRightMargin;

		//나가기 버튼에 맞게 y 좌표 복원
		vNewPosH.y = camera.orthographicSize - 11.6f;
		trHelp.localPosition = vNewPosH;
        
        m_textHelp.LocalizedText = "#SkillPractice_Explain_Again";
        m_textHelpShadow.LocalizedText = "#SkillPractice_Explain_Again";
        // The help button starts hidden; other code shows it through SetHelpBtnActive.
        SetHelpBtnActive(false);
    }

    public void ChangeSkillTypeUI() {
        int currSkillType = SkillInfo.GetCurrSkillType();
        SkillPracticeData currSkillPracticeData = GameData.GetSkillPracticeData(currSkillType);
        for (int i = 0; i < m_arrHelpNpc.Length; ++i) {
            // Only guides whose GameObject name exactly equals the skill's NPC id are shown; all
            // others are hidden.
            if (string.Compare(m_arrHelpNpc[i].name, currSkillPracticeData.m_strNPCId) == 0) {
                m_arrHelpNpc[i].SetActive(true);
            } else {
                m_arrHelpNpc[i].SetActive(false);
            }
        }
    }

    public void SetHelpBtnActive(bool bActive) {
        m_btnHelp.gameObject.SetActive(bActive);
    }

    public void OnPause() {
        if (D.L) Debug.Log("OnPause");
        InGameSkillProc gsp = InGameSkillProc.Instance;
        // Pausing works only in states after Ready up to and including LooseTension, which relies
        // on the enum's declared order.
        if (gsp.m_eSkillState > SKILL_STATE.Ready && gsp.m_eSkillState <= SKILL_STATE.LooseTension) {
            gsp.ChangeSkillState(SKILL_STATE.Select);
        }
    }

    public void OnHelp() {
        if (D.L) Debug.Log("OnHelp");
        PopupNpcDialogCamera.Instantiate().ShowSkillTutorialDialog(NPC_DIALOG_MODE.InGameTutorial, SkillInfo.GetCurrSkillType());
    }
}
