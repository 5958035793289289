/*
 * Builds the second division rule page once: registers three title and description groups, sets
 * the gold bonus title, and places an arrow just right of that title before filling and
 * positioning the containers.
 */
using UnityEngine;

public class DivisionRulePanel2 : VerticalUIRoot
{
	public SpriteText m_textGoldUp;
	public Transform m_tmUpArrow;

	// Local..
	bool m_bInit;

	void Start()
	{
	}

	void Update()
	{
	}

	public void Init()
	{
		if (m_bInit)
			return;

		ClearKeywordInfo();
		SetKeywordInfo("#HowToDivisionTitle1", new string[]{ "#HowToDivisionDesc1", "#Apply" });
		SetKeywordInfo("#HowToDivisionTitle2", new string[]{ "#HowToDivisionDesc2" });
		SetKeywordInfo("#HowToDivisionTitle3", new string[]{ "#HowToDivisionDesc3", "#HowToDivisionDesc4" });

		m_textGoldUp.LocalizedText = "#GoldBonusTitle";
		Vector3 vec = Vector3.zero;
		// The arrow sits 2.5 units past the text's half width: a title 20 wide puts it at x 12.5.
		vec.x = m_textGoldUp.TotalWidth * 0.5f + 2.5f;
		m_tmUpArrow.localPosition = vec;

		// Containers with no registered keyword info are skipped.
		for (int i = 0; i < m_listContainer.Count; i++)
		{
			ContainerKeywordInfo info = GetKeywordInfo(i);
			if (info == null)
				continue;
			
			SetContainer(i, info.GetTitle(), info.GetKeyword());
		}
		
		UpdateContainerPosition();
		m_bInit = true;
	}
}
