/*
 * Plays a child particle effect at random intervals: the first time after 10 seconds, then every
 * 3.5–6.5 seconds. Pause and Resume stop and restart the timer; while paused, time does not
 * accumulate.
 */
using UnityEngine;

public class BoatObject : MonoBehaviour
{
    private bool m_bPause = false;

    private float m_fAccumTime;
    private float m_fNextPlayTime;

    private ParticleSystem m_BoatParticleSys = null;
    
    void Start()
    {
        m_bPause = false;
        m_fAccumTime = 0.0f;
        m_fNextPlayTime = 10f;

        bool bFind = false;
        foreach (Transform transChild in this.transform)
        {
            // IndexOf greater than 0 means a name that starts with "_ef" does not match; the first
            // matching child wins.
            if (transChild.name.IndexOf("_ef") > 0)
            {
                bFind = true;

                var objParticle = transChild;
                m_BoatParticleSys = objParticle.GetComponent<ParticleSystem>();
                break;
            }
        }

        if (bFind == false)
        {
            m_BoatParticleSys = null;
        }
    }

    void Update()
    {
        if (m_bPause)
            return;

        // With no matching child, Update does nothing.
        if (!m_BoatParticleSys)
            return;

        m_fAccumTime += Time.deltaTime;

        if (m_fNextPlayTime < m_fAccumTime)
        {
            // Resets the timer and draws the next interval before playing.
            m_fAccumTime = 0;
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
