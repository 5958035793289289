/*
 * Shows a sort option's label and an arrow for its order in a combo item, and can copy that state
 * from another item.
 */
using UnityEngine;

public class PopupPearlSortComboItemTemplate : MonoBehaviour
{
	public SpriteText m_text;
	public Transform m_tmArrow;

	eSORT_TYPE m_eSort;
	eORDER_TYPE m_eOrder;

	public void SetUI(eSORT_TYPE eSort, eORDER_TYPE eOrder)
	{
		switch (eSort)
		{
			case eSORT_TYPE.PEARL_KIND:
				m_text.LocalizedText = "#PEARL_SORT_KIND";
				break;
			case eSORT_TYPE.PEARL_GRADE:
				m_text.LocalizedText = "#PEARL_SORT_GRADE";
				break;
			case eSORT_TYPE.NONE:
				m_text.Text = string.Empty;
				break;
		}
		switch (eOrder)
		{
			// Any order other than DESCENDING leaves the arrow unrotated; DESCENDING turns it 180
			// degrees.
			default:
				m_tmArrow.localEulerAngles = Vector3.zero;
				break;
			case eORDER_TYPE.DESCENDING:
				m_tmArrow.localEulerAngles = new Vector3(0, 0, -180f);
				break;
		}

		// Kept so that the overload below can copy this item's settings into another item.
		m_eSort = eSort;
		m_eOrder = eOrder;
	}
	public void SetUI(PopupPearlSortComboItemTemplate tmpl)
	{
		if(null == tmpl)
		{
			if(D.L) Debug.LogError(string.Format("SetUI() - tmpl is null."));
			return;
		}

		SetUI(tmpl.m_eSort, tmpl.m_eOrder);
	}
}
