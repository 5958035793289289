/*
 * Fills one skill practice list entry from practice data and raises its start event when the
 * entry's button fires. Init must run first. It sets the button's invoke target and stores the
 * data. It picks the NPC sprite to show and fills the localized texts. It also subscribes the
 * caller's handler, which StartSkillTuto later invokes with the practice index.
 */
using UnityEngine;


public class SkillStartListItem : MonoBehaviour {

    private const string m_skillLocal = "#SkillPractice";

    private SkillPracticeData m_skillInfodata = null;
    private string[] m_strNPCName = { "NPC01", "NPC02", "NPC03", "NPC04", "NPC05", "NPC06" }; 

    public SpriteText m_textTitle;
    public SpriteText m_textMsg;


    public SpriteRoot[] m_arrNPC;
    public GameObject m_objShowNPC;
    public UIButton m_btnStart;
    
    public event SkillStartEventHandler BtnActiveHandler;
    public DelegateSkillStart m_delSkillStart;
    public delegate void DelegateSkillStart();

    void Start()
    {
    }

    public void Init(SkillPracticeData data, SkillStartEventHandler addEvent)
    {
        // Points the button's method invocation at this component.
        m_btnStart.scriptWithMethodToInvoke = gameObject.GetComponent<SkillStartListItem>();
        m_skillInfodata = data;
        SetNPC(m_skillInfodata.m_strNPCId);

        string a_strCategory = m_skillInfodata.m_strCategory;
        // Builds per-entry keys from category and index, e.g. category "Cast" and index 3 give
        // "#SkillPractice_Cast_3", plus a per-category summary key.
        string key = "#SkillPractice_"+a_strCategory+"_"+data.m_iIndex.ToString();
        string keyTwo = "#SkillPractice_" + a_strCategory + "_Summary";

        m_textTitle.LocalizedText = key;
        m_textMsg.LocalizedText = keyTwo;
        m_btnStart.spriteText.text = "GO!";

        // Resizes both texts to fit their localized strings within two lines.
        Localization.ResizeToCustomLineLocalizedText(m_textTitle, key, 2);
        Localization.ResizeToCustomLineLocalizedText(m_textMsg, keyTwo, 2);

        // Adds to the handler list, so each extra Init call subscribes the handler again.
        BtnActiveHandler += addEvent;
    }

    private void SetNPC(string idx)
    {
        SpriteRoot a_tmpNPC = null;
        int index = 0;
        // The last matching name wins; an id matching none of them leaves index 0, so the first
        // sprite is shown.
        for (int i = 0; i < m_strNPCName.Length; ++i)
        {
            if (m_strNPCName[i].CompareTo(idx) == 0)
            {
                index = i;
            }
        }
        // Moves the chosen sprite under the display object at a fixed offset and scale; m_arrNPC
        // needs one sprite per name.
        a_tmpNPC = m_arrNPC[index];
        a_tmpNPC.transform.parent = m_objShowNPC.transform;
        a_tmpNPC.transform.localPosition = new Vector3(0, 1.7f, -0.1f);
        a_tmpNPC.transform.localScale = new Vector3(1.17f, 1.17f, 1.17f);
    }

    private void StartSkillTuto()
    {
        // Sends the stored practice index to the subscribed handlers; Init must have set both the
        // data and a handler.
        BtnActiveHandler(m_skillInfodata.m_iIndex);
    }
}
