/*
 * Chooses between a ready panel and a ranking panel for the division display, based on shared
 * state in UserInfo.Division. A UI state of 2 selects the ranking panel, and any other value
 * selects the ready panel. Init initializes only the panel that matches that state. UpdateUI makes
 * one panel visible and hides the other, initializing it on first show, and then refreshes it.
 */
using UnityEngine;

public class InGameDivisionInfo : MonoBehaviour {
  public InGameDivisionReadyPanel m_panelReady;
  public InGameDivisionRankingPanel m_panelRanking;

	void Start () {
    // These checks only log the pending animation flags when D.L is set, and they change nothing
    // here.
    if (D.L) Debug.Log("Check start ani = " + UserInfo.Division.CheckAni(DivisionAniType.Start));
    if (D.L) Debug.Log("Check first ranking ani = " + UserInfo.Division.CheckAni(DivisionAniType.FirstRanking));
    if (D.L) Debug.Log("Check point ani = " + UserInfo.Division.CheckAni(DivisionAniType.NewPoint));
    if (D.L) Debug.Log("Check fish list ani = " + UserInfo.Division.CheckAni(DivisionAniType.FirstFishList));
  }

	void Update () {}

  public void Init()
  {
    if (UserInfo.Division.m_iStateForUI == 2)
    {
      m_panelRanking.Init();
    }
    else
    {
      m_panelReady.Init();
    }
  }

  public void UpdateUI()
  {
    // When the division cannot be leveled, the ready panel wins even if the UI state is 2.
    if (!UserInfo.Division.CanLevel)
    {
      ShowReadyPanel();
    }
    else if (UserInfo.Division.m_iStateForUI == 2)
    {
      ShowRankingPanel();
    }
    else
    {
      ShowReadyPanel();
    }
  }

  void ShowReadyPanel()
  {
    m_panelRanking.gameObject.SetActive(false);
    m_panelReady.gameObject.SetActive(true);

    // Init may have run for only one panel, so each show initializes its panel lazily.
    if (m_panelReady.IsInitialized == false)
    {
      m_panelReady.Init();
    }

    m_panelReady.UpdateUIType();
    m_panelReady.UpdateUI();

    // The finish effect plays only while the Finish "new" event is pending in the division data.
    if (UserInfo.Division.CheckNew(DivisionNewType.Finish))
    {
      m_panelReady.PlayDivisionFinish();
    }
  }

  void ShowRankingPanel()
  {
    m_panelRanking.gameObject.SetActive(true);
    m_panelReady.gameObject.SetActive(false);

    if (m_panelRanking.IsInitialized == false)
    {
      m_panelRanking.Init();
    }

    m_panelRanking.UpdateUI();
  }
}
