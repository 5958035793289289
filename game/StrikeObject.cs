/*
 * Places a strike panel and, on request, shows it for 1.5 seconds with at most one hit-type object
 * active, chosen from the target fish's flags or the current map's quest. Start hides the panel;
 * ShowStrikeObject resets every type object, brings the panel in, then dismisses it.
 */
using System.Collections;
using UnityEngine;

public class StrikeObject : MonoBehaviour
{
	public UIPanel m_strikePanel;

	public PackedSprite m_spriteStrike;

	public GameObject[] m_arrStrikeType;

	private void Awake()
	{
		GameObject gameObject = GameObject.Find("UI Camera");
		if (gameObject != null && gameObject.GetComponent<Camera>() != null)
		{
			Vector3 localPosition = base.transform.localPosition;
			// Orthographic size times aspect is half the camera's view width, so this puts the
			// object at the right edge, vertically centered.
			localPosition.x = gameObject.GetComponent<Camera>().orthographicSize * gameObject.GetComponent<Camera>().aspect;
			localPosition.y = 0f;
			base.transform.localPosition = localPosition;
		}
	}

	private void Start()
	{
		Init();
	}

	private void Init()
	{
		if ((bool)m_spriteStrike)
		{
			HideStrikeObject();
		}
	}

	public void ShowStrikeObject()
	{
		StartCoroutine(ShowStrikeObjectAfter());
	}

	private IEnumerator ShowStrikeObjectAfter()
	{
		yield return null;
		for (int i = 0; i < m_arrStrikeType.Length; i++)
		{
			m_arrStrikeType[i].SetActive(false);
		}
		if (!InGameInfo.IsBattleMode)
		{
			StrikeAniType strikeType = GetStrikeType();
			// The enum value is used as an index into m_arrStrikeType, so a type beyond the array
			// shows no object.
			if (strikeType != StrikeAniType.Unknown && (int)strikeType < m_arrStrikeType.Length)
			{
				m_arrStrikeType[(int)strikeType].SetActive(true);
			}
		}
		m_strikePanel.BringIn();
		yield return new WaitForSeconds(1.5f);
		HideStrikeObject();
	}

	public void HideStrikeObject()
	{
		m_strikePanel.Dismiss();
	}

	public StrikeAniType GetStrikeType()
	{
		if (TargetFishInfo.m_bStampWild)
		{
			return StrikeAniType.NamedHit;
		}
		if (TargetFishInfo.m_bGuildBattleHit)
		{
			return StrikeAniType.GuildBattleHit;
		}
		if (TargetFishInfo.m_bBossHit)
		{
			return StrikeAniType.BossHit;
		}
		if (TargetFishInfo.m_bHiddenHit)
		{
			return StrikeAniType.HiddenHit;
		}
		QuestDataAndParam doingQuest = QuestInfo.Instance.GetDoingQuest(MapInfo.currentMap.m_strID);
		if (doingQuest != null)
		{
			string strPerformTarget = doingQuest.m_data.m_strPerformTarget;
			// A quest hit needs a fish target whose ID matches the current fish, ignoring case.
			if (GameData.IsFish(strPerformTarget) && string.Compare(TargetFishInfo.currentFish.m_strID, strPerformTarget, true) == 0)
			{
				return StrikeAniType.QuestHit;
			}
		}
		return StrikeAniType.Unknown;
	}
}
