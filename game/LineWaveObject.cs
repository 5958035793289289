/*
 * Keeps a particle effect following a point taken from the active scene's fishing line object.
 * Init loads and instantiates the prefab, stopped and at the origin, and must run before the start
 * or stop methods, which use the cached particle system. While started, Update moves the effect to
 * that point every frame. Stopping returns it to the origin.
 */
using UnityEngine;

public class LineWaveObject : MonoBehaviour
{
    private Vector3 m_vLineIntersectPtr
    {
        get
        {
            // The fishing line object comes from whichever scene is active: the in-game or skill
            // singleton, or in credits the CreditProc on the object tagged MainCamera.
            if (UnityScene.IsInGame)
                return Singleton<InGameProc>.Instance.m_FishLineObject.GetIntersectPt();
            else if (UnityScene.IsInGameSkill)
                return Singleton<InGameSkillProc>.Instance.m_FishLineObject.GetIntersectPt();
            else if (UnityScene.IsInCredit)
                return GameObject.FindWithTag("MainCamera").GetComponent<CreditProc>().m_FishLineObject.GetIntersectPt();
            // Zero outside the game and credit scenes.
            return Vector3.zero;
        }
    }

    private bool m_bStartEffect;
    private Transform m_tmLineWave;
    private GameObject m_objLineWave;
    private ParticleSystem m_LineWaveParticleSys;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Until StartLineWaveParticle runs, the effect stays wherever Init or StopLineWaveParticle
        // left it.
        if (!m_bStartEffect)
            return;

        m_tmLineWave.position = m_vLineIntersectPtr;
    }

    public void Init()
    {
        m_bStartEffect = false;

        string strPath = "Effect/Prefabs/feb_circle";
        // Each call makes a new instance of the prefab, so repeated Init calls leave earlier
        // copies in the scene.
        m_objLineWave = Instantiate(Resources.Load(strPath)) as GameObject;
        m_tmLineWave = m_objLineWave.transform;

        m_tmLineWave.position = Vector3.zero;

        m_LineWaveParticleSys = m_objLineWave.GetComponent<ParticleSystem>();
        // The instance is stopped at once so nothing shows before StartLineWaveParticle.
        m_LineWaveParticleSys.Stop();
    }

    public void StartLineWaveParticle()
    {
        m_bStartEffect = true;
        m_LineWaveParticleSys.Play();
    }

    public void StopLineWaveParticle()
    {
        m_bStartEffect = false;
        m_tmLineWave.position = Vector3.zero;
        m_LineWaveParticleSys.Stop();
    }
}
