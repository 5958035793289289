/*
 * Shows one guild title's large icon and its localized description, both chosen by index. The
 * index is appended after "0": index 3 gives "Gt_03_Large" and index 12 gives "Gt_012_Large". A
 * negative index skips both the load and the text.
 */
using UnityEngine;

public class GuildTitleInfoItem : MonoBehaviour {

	public Transform m_tmIcon;
	public SpriteText m_textDescription;

	private int m_nIconIdx = 0;

	void OnDestroy()
	{
		ItemLoader.CancelLoadIcon(this);
	}

	public void Init(int iconIdx)
	{
		m_nIconIdx = iconIdx;

		if(m_nIconIdx < 0)
			return;

		string strIconID = string.Format("Gt_0{0}_Large",  iconIdx);
		ItemLoader.LoadIcon(this, strIconID, LoadIconAfter, true);

		string strDesc = string.Format("#Gt_0{0}_Info_Desc",  m_nIconIdx);
		m_textDescription.LocalizedText = strDesc;
	}

	/// <summary>
	/// The loaded icon is placed at the origin of m_tmIcon.
	/// </summary>
	private void LoadIconAfter(IconLoadResult result)
	{
		if(result.go != null)
		{
			result.go.transform.parent = m_tmIcon;
			TransformUtil.LocalPosition(result.go.transform, 0f, 0f, 0f);
			
			// 로딩후에 시점에 맞춰 레이어 변경
			UnityUtil.AddSubjectOnParentPanel(result.go);
			UnityUtil.ScanChildrenOfUIListItem(result.go);
		}
	}

}
