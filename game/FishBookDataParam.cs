using System.Collections.Generic;

/// <summary>
/// Progress of one fish book (FishBookInfo keeps one per FishBookData row). A main book (index 0)
/// also collects the fish of its sub-books through AddFish, sums their caught counts and counts
/// the sub-books whose reward is waiting (m_iCompleteCnt).
/// </summary>
public class FishBookDataParam
{
	public FishBookData	m_data;
	public string		m_strMainBookID;
	/// <summary>
	/// Positions in GameData.ListFishBook.
	/// </summary>
	public int			m_iCurrIdx;
	public int			m_iNextIdx;
	public int			m_iGotFishCount;
	/// <summary>
	/// Lowest grade among the caught fish of the book.
	/// </summary>
	public int			m_iGotFishGrade;
	public int			m_iRewardGrade;
	public bool			m_bBookComplete;
	public bool			m_bRewardComplete;
	public int			m_iCompleteCnt;

	List<string>		m_listFish = new List<string>();

	public void Init()
	{
		m_data				= null;
		m_strMainBookID		= null;
		m_iCurrIdx			= 0;
		m_iNextIdx			= 0;
		m_iGotFishCount		= 0;
		m_iGotFishGrade		= 1;
		m_iRewardGrade		= 0;
		m_bBookComplete		= false;
		m_bRewardComplete	= false;
		m_iCompleteCnt		= 0;
		m_listFish.Clear();
	}

	/// <summary>
	/// Adds the fish of a (sub-)book; a slot holding "0" is empty.
	/// </summary>
	public void AddFish(FishBookData data)
	{
		AddFishID(data.m_strFishID1);
		AddFishID(data.m_strFishID2);
		AddFishID(data.m_strFishID3);
	}

	void AddFishID(string strFishID)
	{
		if (string.IsNullOrEmpty(strFishID) || string.Compare(strFishID, "0", true) == 0)
			return;
		if (m_listFish.Contains(strFishID) == false)
			m_listFish.Add(strFishID);
	}

	public List<string> GetFishList()
	{
		return m_listFish;
	}
}
