/*
 * Fills one ability row's three labels: the name goes through LocalizedText, the upgrade count
 * gets a leading plus, and the value shows two decimals, so 2.5 reads 2.50.
 */
using UnityEngine;

public class PopupAbilityItem : MonoBehaviour {

    public SpriteText   m_textAbilityName;
    public SpriteText   m_textAbilityUpCount;
    public SpriteText   m_textAbilityValue;

    private int m_iCurrValue;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Init(string strName, int iUpgradCnt, float fValue)
    {
        m_textAbilityName.LocalizedText = strName;
        m_textAbilityUpCount.Text       = StringUtil.Format("+{0}", iUpgradCnt);
        m_textAbilityValue.Text         = StringUtil.Format("{0:0.00}", fValue);

        // Keeps the upgrade count so that OnIncrease can raise it later.
        m_iCurrValue = iUpgradCnt;
    }

    void OnIncrease()
    {
        m_iCurrValue++;
    }
}
