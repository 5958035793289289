using UnityEngine;

/// <summary>
/// Aquarium move list popup of the aquarium scene. While it is open it is reachable through
/// Instance, so a quest change can refresh the quest mark it shows for aquarium (fishtank) quests.
/// </summary>
public class PopupAquaMoveListCamera : MonoBehaviour
{
	public static PopupAquaMoveListCamera Instance = null;

	public Transform m_tmQuestMark;

	GameObject m_objQuestMark = null;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		UpdateQuestMark();
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void UpdateQuestMark()
	{
		m_objQuestMark = m_objQuestMark.SetQuestMark("fishtank", m_tmQuestMark, new Vector3(0, 0, -0.2f));
	}
}
