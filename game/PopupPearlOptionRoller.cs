/*
 * Plays a short "roulette" animation for a rod option. Awake clones a hidden text label for every
 * entry in GameData.ListRodOption. Show then fades each clone in and out with staggered
 * coroutines, and the last one started hides the roller and calls m_delEnd.
 * PickRandomOptionExceptKey builds random option values from the random jewellery data without
 * repeating an entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopupPearlOptionRoller : MonoBehaviour
{
    public delegate void DelegateRollEnd();
    /// <summary>
    /// Starts as an empty lambda, so invoking it when no one has assigned it does nothing.
    /// </summary>
    public DelegateRollEnd m_delEnd = () => { };

    public Transform m_tmCenter;
    public SpriteText[] m_textOptions;
    float m_fRotateAngle = 0.0f;

    public SpriteText m_textRollRodOption;
    List<SpriteText> m_listRollRodOption;

    /// <summary>
    /// Each clone is named after the template with its order padded to three digits, for example
    /// "&lt;name&gt;_007". It shows that option's text at upgrade 1 and starts hidden at x = -25.
    /// The template is deactivated afterwards.
    /// </summary>
    void Awake()
    {
        m_listRollRodOption = new List<SpriteText>();
        foreach (RodOptionData data in GameData.ListRodOption)
        {
            GameObject objIns = Instantiate(m_textRollRodOption.gameObject);
            objIns.transform.parent = m_textRollRodOption.transform.parent;
            objIns.transform.localPosition = new Vector3(-25.0f, 0.0f, 0.0f);
            UnityUtil.SetLayerRecursively(objIns.transform, UnityLayer.Hide);
            SpriteText txtIns = objIns.GetComponent<SpriteText>();
            txtIns.name = string.Format("{0}_{1:000}", m_textRollRodOption.name, data.m_iOrder);
            RodOptionValue value = new RodOptionValue();
            value.key = data.m_strKey;
            value.upgrade = 1;
            value.order = data.m_iOrder;
            txtIns.LocalizedText = GameData.LocalizationRodOptionNameValue(value);
            m_listRollRodOption.Add(txtIns);
        }
        m_textRollRodOption.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Each label lives 0.02 longer than the one before, starting at 0.1, and every start is
    /// delayed by half the previous lifetime. Traced: label 0 starts at 0 for 0.1, label 1 at 0.06
    /// for 0.12, label 2 at 0.13 for 0.14. Only labels 0 to 10 run; the eleventh carries the end
    /// flag, so the end callback depends on at least eleven entries existing.
    /// </summary>
    public void Show(RodOptionValue value, Color colorText)
    {
        gameObject.SetActive(true);
        SoundManager.Instance.PlayUISound(UI_SOUND.RouletteSpin);
        float deltaTime = 0.1f;
        float callA = 0.0f;
        for (int i = 0; i < m_listRollRodOption.Count; ++i)
        {
            m_listRollRodOption[i].Color = colorText;
            if (i > 9)
            {
                StartCoroutine(RollAfter(m_listRollRodOption[i], callA, deltaTime, true));
                break;
            }
            else
            {
                StartCoroutine(RollAfter(m_listRollRodOption[i], callA, deltaTime));
            }
            deltaTime += 0.02f;
            callA += deltaTime / 2.0f;
        }
    }

    /// <summary>
    /// Removes at most one entry whose index matches key, then draws seven distinct entries without
    /// replacement, each with an upgrade of 1 to 9 (Range excludes its int upper bound). At least
    /// seven entries must remain after the removal.
    /// </summary>
    List<RodOptionValue> PickRandomOptionExceptKey(string key)
    {
        List<RodOptionValue> pickRodOption = new List<RodOptionValue>();

        List<RandomJewelleryData> szPickJewelleryData = GameData.GetRandomJewelleryDataList();
        RandomJewelleryData remove = null;
        foreach (RandomJewelleryData data in szPickJewelleryData)
        {
            if (data.m_strIndex == key)
            {
                remove = data;
                break;
            }
        }
        if (remove != null)
        {
            szPickJewelleryData.Remove(remove);
        }

        for (int i = 0; i < 7; ++i)
        {
            int index = UnityEngine.Random.Range(0, szPickJewelleryData.Count);
            int upgrade = UnityEngine.Random.Range(1, 10);
            RandomJewelleryData jData = szPickJewelleryData[index];
            RodOptionValue newROV = new RodOptionValue();
            newROV.key = jData.m_strIndex;
            newROV.upgrade = upgrade;
            pickRodOption.Add(newROV);
            szPickJewelleryData.RemoveAt(index);
        }
        return pickRodOption;
    }

    IEnumerator RollAfter(SpriteText roll, float delay, float life, bool bCallDelegate = false)
    {
        // The label is moved to a visible layer only after its delay, so labels waiting their turn
        // stay hidden.
        yield return new WaitForSeconds(delay);

        roll.gameObject.layer = UnityLayer.Show_NoInput;

        Transform tmRoll = roll.transform;
        Vector3 pos = tmRoll.localPosition;
        Vector3 scale = tmRoll.localScale;
        Color c = roll.Color;
        c.a = 0.0f;
        roll.Color = c;

        TimeHolder timer = new TimeHolder(life);
        do
        {
            timer.Update();
            float r = timer.Ratio;

            // Alpha follows sin(r·π), rising from 0 to 1 at the midpoint and back to 0. The y
            // scale follows the same curve, so each label opens and then closes while it moves
            // along y.
            c.a = Mathf.Sin(r * Mathf.PI);
            roll.Color = c;

            scale.y = c.a;
            tmRoll.localScale = scale;

            pos.y = UnityUtil.Interpolation(EZAnimation.EASING_TYPE.Default, (float)r, 1.0f, 4.0f, -4.0f);
            tmRoll.localPosition = pos;

            yield return null;
        } while (timer.IsLive);

        // Only the flagged last label deactivates the whole roller. That also stops any coroutines
        // still running on it, and then the spin sound stops and the owner is notified.
        if (bCallDelegate)
        {
            gameObject.SetActive(false);
            SoundManager.Instance.StopUISound();
            m_delEnd();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
