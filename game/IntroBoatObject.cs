/*
 * Replays a boat's particle effect at random intervals: first after 10 seconds, then every 3.5 to
 * 6.5 seconds. Pause and Resume freeze the timer without resetting it.
 */
using UnityEngine;

public class IntroBoatObject : MonoBehaviour {

    bool m_bPause;
    float m_fAccumTime;
    float m_fNextPlayTime;
    ParticleSystem m_BoatParticleSys;

    void Start()
    {
        m_bPause = false;

        m_fAccumTime = 0f;
        m_fNextPlayTime = 10f;

        bool bExistParticle = false;
        foreach (Transform t in transform)
        {
            // Takes the first child whose name contains "_ef" after its first character. A name
            // that starts with "_ef" does not match.
            if (t.name.IndexOf("_ef") > 0)
            {
                bExistParticle = true;
                m_BoatParticleSys = t.GetComponent<ParticleSystem>();
                break;
            }
        }

        if (bExistParticle == false)
        {
            m_BoatParticleSys = null;
        }
    }

    void Update()
    {
        if (m_bPause)
        {
            return;
        }

        if (!m_BoatParticleSys)
        {
            return;
        }

        // Time kept while paused is not lost, so the effect may fire soon after Resume.
        m_fAccumTime += Time.deltaTime;
        if (m_fAccumTime > m_fNextPlayTime)
        {
            m_fAccumTime = 0f;
            m_fNextPlayTime = UnityEngine.Random.Range(3.5f, 6.5f);
            m_BoatParticleSys.Play();
        }
    }

    public void Pause()
    {
        m_bPause = true;
    }

    public void Resume()
    {
        m_bPause = false;
    }
}
