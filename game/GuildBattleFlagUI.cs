/*
 * Shows at most one guild battle flag for a map. While the battle state is 2, a recorded win, loss
 * or other result for m_strMapId picks blue, red or gray; otherwise all flags are hidden. Init
 * must set the map id first.
 */
using UnityEngine;

public class GuildBattleFlagUI : MonoBehaviour 
{
	enum FlagType
	{
		None = -1,
		Gray = 0,
		Blue,
		Red,
	};

	public GameObject[] m_arrFlag;

	string m_strMapId;

	FlagType m_eFlagType;

	void Start () 
	{
	}

	void Update () 
	{
	}

	public void Init(string strMapId)
	{
		m_strMapId = strMapId;
	}

	public void UpdateUI()
	{
		// 진행 중 상태가 아니면 끈다.
		if(GuildInfo.Battle.m_iState != 2)
		{
			SetFlag(FlagType.None);
		}
		else if(GuildBattleData.DicWorldMapDetail.ContainsKey(m_strMapId) == true)
		{
			GuildBattleData.MapRecord record = GuildBattleData.DicWorldMapDetail[m_strMapId];
			
			if(record.m_eResult == GuildBattleData.GBResult.Win)
			{
				SetFlag(FlagType.Blue);
			}
			else if(record.m_eResult == GuildBattleData.GBResult.Lose)
			{
				SetFlag(FlagType.Red);
			}
			else
			{
				SetFlag(FlagType.Gray);
			}
		}
		else
		{
			SetFlag(FlagType.None);
		}
	}

	// 깃발 상태 초기화
	void SetFlag(FlagType eType)
	{
		m_eFlagType = eType;

		// 모두 비활성화 처리
		foreach(GameObject obj in m_arrFlag)
		{
			obj.SetActive(false);
		}

		// 해당 인덱스만 활성화
		int iIndex = (int)m_eFlagType;
		if(iIndex < 0)
			return ;
		m_arrFlag[iIndex].SetActive(true);
	}
}
