/*
 * Combo box item that passes itself to UnityUtil.SetButtonScript on Start and forwards each
 * OnClickItem call to m_delClick.
 */
using UnityEngine;

public class TestComboBoxItem : MonoBehaviour
{
	public string itemName;
	public int idx;						// The item's Idx
	public bool isSelected;
	public UIComboBox m_comboBox;
	
	public SpriteText curText;

	public DelegateClickItem m_delClick;

	public delegate void DelegateClickItem();
	
	public void OnClickItem()
	{
		m_delClick();
	}

    void Start()
    {
        UnityUtil.SetButtonScript(this);
    }
}
