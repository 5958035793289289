/*
 * Keeps an Animation playing while Time.timeScale is zero by adding real elapsed time to each
 * state's time each frame; while time runs it only records the real time.
 */
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
    public Animation m_animation;

    float m_fLastRealTime = 0f;  

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale > 0f)
        {
            // Recording the time here means the first paused frame adds only one frame's real
            // delta.
            m_fLastRealTime = Time.realtimeSinceStartup;
            return;
        }

        foreach (AnimationState state in m_animation)
        {
            state.weight = 1.0F;
            state.enabled = true;
            state.time += Time.realtimeSinceStartup - m_fLastRealTime;
        }
        m_fLastRealTime = Time.realtimeSinceStartup;   
    }

}
