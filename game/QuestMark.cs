/*
 * Bobs the quest mark up and down: a looping 0.5 s animation sets its local y to -0.5 plus v on
 * each frame.
 */
using UnityEngine;

public class QuestMark : MonoBehaviour
{
    public SpriteRoot m_imgCover;

    public Transform m_tmQuestMark;

    private LoopAnimation m_aniMark = new LoopAnimation(0.5f);

    private void Start()
    {
        UnityUtil.SetRenderCamera(this);
        m_aniMark.Play();
        m_aniMark.SetAni(delegate(float v)
        {
            m_tmQuestMark.localPosition = new Vector3(0f, -0.5f + v, -0.1f);
        });
    }

    private void Update()
    {
        m_aniMark.Update();
    }
}
