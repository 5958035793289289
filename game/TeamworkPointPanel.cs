/*
 * Fills a scroll list with one TeamworkPointItem per entry of GuildInfo.Teamwork.ListPoint, and
 * shows a localized description and a tooltip button. Init can be called repeatedly, but m_bLoad
 * lets the list build only once per instance.
 */
using UnityEngine;

public class TeamworkPointPanel : MonoBehaviour
{
    public UIScrollText m_sclTextDesc;

    public UIScrollList m_sclPoint;

    bool m_bLoad = false;

	void Awake()
	{
        m_sclTextDesc.Init();
        m_sclTextDesc.SetText("#GuildTeamwork_Point_Desc");

        m_bLoad = false;
	}

    public void Init()
    {
        SetPointList();
    }

    void SetPointList()
    {
        // After the first build, later Init calls leave the existing rows untouched, even if
        // ListPoint has changed since, so rows are never duplicated.
        if (m_bLoad == true)
        {
            return;
        }

        IUIListObject newItem = null;
        TeamworkPointItem component = null;
        Object pointListItem = Resources.Load("UI/PopupPanel/TeamworkPointItem");
        foreach (GuildTeamworkData.PointInfo pointInfo in GuildInfo.Teamwork.ListPoint)
        {
            newItem = m_sclPoint.CreateItem(pointListItem as GameObject);
            component = newItem.gameObject.GetComponent<TeamworkPointItem>();
            component.Init(pointInfo);
        }
        m_sclPoint.UpdateCamera();
        m_bLoad = true;
    }

    void OnToolTip()
    {
        SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

        string strTooltip = Localization.Get("#GuildTeamwork_Point_Tooltip");
        GParticleCamera.ShowToolTip(strTooltip, transform, TextAnchor.MiddleRight);
    }
}
