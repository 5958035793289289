/*
 * Flashes four corner sprites for a set time. Start hides all of them. PlayLineEffect shows them,
 * plays animation 0 on each, and starts a coroutine that hides them again after the given number
 * of seconds.
 */
using UnityEngine;
using System.Collections;

public class InGameLineEffect : MonoBehaviour
{
    // ----------------------------------
    // Prefab Data
    // ----------------------------------
    public PackedSprite m_spriteTopLeft;
    public PackedSprite m_spriteTopRight;
    public PackedSprite m_spriteBottomLeft;
    public PackedSprite m_spriteBottomRight;
   
    // ----------------------------------
    // Lifecycle
    // ----------------------------------
    void Start()
    {
        Init();
    }

    void Update()
    {
    }

    // ----------------------------------
    private void Init()
    {
        m_spriteTopLeft.Hide(true);
        m_spriteTopRight.Hide(true);
        m_spriteBottomLeft.Hide(true);
        m_spriteBottomRight.Hide(true);
    }

    // ----------------------------------
    public void PlayLineEffect(float fDuration)
    {
        m_spriteTopLeft.Hide(false);
        m_spriteTopRight.Hide(false);
        m_spriteBottomLeft.Hide(false);
        m_spriteBottomRight.Hide(false);

        m_spriteTopLeft.PlayAnim(0);
        m_spriteTopRight.PlayAnim(0);
        m_spriteBottomLeft.PlayAnim(0);
        m_spriteBottomRight.PlayAnim(0);

        // Each call starts its own timer, so an earlier timer can hide the sprites early: playing
        // for 2 s at 0 s and again at 1 s hides all four at 2 s.
        StartCoroutine(StopLineEffect(fDuration));
    }

    IEnumerator StopLineEffect(float fDuration)
    {
        // WaitForSeconds follows Time.timeScale. If the object is deactivated before the wait
        // ends, the coroutine stops and the sprites stay shown.
        yield return new WaitForSeconds(fDuration);

        m_spriteTopLeft.Hide(true);
        m_spriteTopRight.Hide(true);
        m_spriteBottomLeft.Hide(true);
        m_spriteBottomRight.Hide(true);
    }
}
