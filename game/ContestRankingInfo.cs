/*
 * Plain record of one contest ranking: rank, record value and name.
 */
using UnityEngine;

public class ContestRankingInfo
{
    public int m_iRanking;
    public float m_fRecord;
    public string m_strName;
}
