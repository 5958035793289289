/*
 * Flashes a full-screen white sprite and fades it away. StartWhiteOut readies the sprite and hands
 * off to WhiteOut, which ramps alpha up quickly. Once it is full, a coroutine waits briefly, sets
 * the fish to Hanging, starts the slow fade and moves the credit process to Ending. Dismiss then
 * hides the sprite. Each phase is advanced by a state switch in Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreditWhiteOutObject : MonoBehaviour {

    public PackedSprite m_spriteWhite;

    float           m_fAlpha;
    Vector2         m_vWorldSize;
    WHITE_OUT_STATE m_eWhiteOutState;
    /// <summary>
    /// Stays null when no object is tagged MainCamera.
    /// </summary>
    CreditProc      m_CreditProc;

    private void Start()
    {
        m_fAlpha = 0f;
        m_eWhiteOutState = WHITE_OUT_STATE.Idle;

        Camera CameraResolution = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
        UnityUtil.GetResolutionWorldSpace(CameraResolution, out m_vWorldSize);

        GameObject MainCamera = GameObject.FindWithTag("MainCamera");
        if (MainCamera)
        {
            m_CreditProc = MainCamera.GetComponent<CreditProc>();
        }
        else
        {
            m_CreditProc = null;
        }

        m_spriteWhite.gameObject.SetActive(false);
    }

    private void Update()
    {
        switch (m_eWhiteOutState)
        {
            case WHITE_OUT_STATE.Idle:
                UpdateIdle();
                break;
            case WHITE_OUT_STATE.StartWhiteOut:
                UpdateStartWhiteOut();
                break;
            case WHITE_OUT_STATE.WhiteOut:
                UpdateWhiteOut();
                break;
            case WHITE_OUT_STATE.DecreaseWhiteOut:
                UpdateDecreaseWhiteOut();
                break;
            case WHITE_OUT_STATE.Dismiss:
                UpdateDismiss();
                break;
        }
    }

    public void SetWhiteOutState(WHITE_OUT_STATE eState)
    {
        // Setting the current state again does nothing.
        if (m_eWhiteOutState == eState)
        {
            return;
        }

        m_eWhiteOutState = eState;
    }

    void UpdateIdle()
    {
        
    }

    void UpdateStartWhiteOut()
    {
        m_spriteWhite.gameObject.SetActive(true);
        Color colorWhite = Color.white;
        colorWhite.a = 0f;
        m_fAlpha = 0f;
        m_spriteWhite.SetColor(colorWhite);
        // Sized 5 units past the world-space screen so the edges stay covered.
        m_spriteWhite.SetSize(m_vWorldSize.x + 5f, m_vWorldSize.y + 5f);

        SetWhiteOutState(WHITE_OUT_STATE.WhiteOut);
    }

    void UpdateWhiteOut()
    {
        // At 20 per second, alpha goes from 0 to full in about 0.05 seconds.
        m_fAlpha += (Time.deltaTime * 20f);
        if (m_fAlpha > 1f)
        {
            m_fAlpha = 1f;
            StartCoroutine(BackToBeNormal());
            // Idle holds the sprite fully white while the coroutine waits.
            SetWhiteOutState(WHITE_OUT_STATE.Idle);
        }

        // The colour is applied after the clamp, so the last frame shows alpha exactly 1.
        Color colorWhite = Color.white;
        colorWhite.a = m_fAlpha;
        m_spriteWhite.SetColor(colorWhite);
    }

    void UpdateDecreaseWhiteOut()
    {
        // At 0.333 per second, fading from full to clear takes about 3 seconds.
        m_fAlpha -= (Time.deltaTime * 0.333f);
        if (m_fAlpha < 0f)
        {
            m_fAlpha = 0f;
            SetWhiteOutState(WHITE_OUT_STATE.Dismiss);
        }

        Color colorWhite = Color.white;
        colorWhite.a = m_fAlpha;
        m_spriteWhite.SetColor(colorWhite);
    }

    void UpdateDismiss()
    {
        m_spriteWhite.gameObject.SetActive(false);
        SetWhiteOutState(WHITE_OUT_STATE.Idle);
    }

    IEnumerator BackToBeNormal()
    {
        yield return new WaitForSeconds(0.07f);
        m_CreditProc.m_FishObject.SetFishState(FISH_STATE.Hanging);
        SetWhiteOutState(WHITE_OUT_STATE.DecreaseWhiteOut);
        m_CreditProc.SetCreditProcState(CREDIT_STATE.Ending);
    }
}
