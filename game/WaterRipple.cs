/*
 * Full-screen ripple image effect that fades over time. Each frame the speed value grows by 0.007
 * per second and intensity falls by 0.039 per second from 0.39. OnRenderImage passes both values
 * and the bump texture to the effect material while blitting. When intensity drops below zero,
 * after about ten seconds, the component disables itself and tells the in-game or skill-scene
 * controller to turn the ripple off.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/WaterRipple")]
public class WaterRipple : ImageEffectBase 
{
    public Texture2D BumpTexture;

    float m_fRippleSpeed;
    float m_fRippleIntensity;

    protected override void Start()
    {
        Reset();
        base.Start();
    }

    public void Reset()
    {
        m_fRippleSpeed = 0.0f;
        m_fRippleIntensity = 0.39f;

        if (BumpTexture)
        {
            BumpTexture.wrapMode = TextureWrapMode.Repeat;
        }
    }
    public void SetEnableWaterRipple(bool bEnable)
    {
        // Stays disabled whenever the effect is unsupported, whatever bEnable says.
        if (IsSupported() && bEnable)
        {
            enabled = true;
        }
        else
        {
            enabled = false;
        }
    }

    void Update()
    {
        m_fRippleSpeed += Time.deltaTime * 0.007f;
        m_fRippleIntensity -= Time.deltaTime * 0.039f;

        if (m_fRippleIntensity < 0.0f)
        {
            enabled = false;
            m_fRippleIntensity = 0.0f;

            if (UnityScene.IsInGame)
            {
                Singleton<InGameProc>.Instance.ActiveWaterRipple(false, string.Empty);
            }
            else if (UnityScene.IsInGameSkill)
            {
                Singleton<InGameSkillProc>.Instance.ActiveWaterRipple(false, string.Empty);
            }
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        material.SetTexture("_BumpMap", BumpTexture);
        material.SetFloat("_RippleSpeed", m_fRippleSpeed);
        material.SetFloat("_RippleIntensity", m_fRippleIntensity);

        Graphics.Blit(source, destination, material);
    }
}
