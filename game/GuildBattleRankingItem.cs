/*
 * Fills one row of a guild battle ranking with a ranker's ID, fish length and star points, or with
 * "---" placeholders when the row has no data. Init creates the star-point widget once, mirrors
 * the layout to the requested side and draws the row. UpdateUI swaps in a new ranker and redraws.
 * SyncDataUI is the single place that turns the current m_data into visible state, and both entry
 * points go through it.
 */
using System;
using UnityEngine;

public class GuildBattleRankingItem : MonoBehaviour
{
	/// <summary>
	/// Hands this component to the background button as the target it invokes its configured method
	/// on.
	/// </summary>
	private void Start()
	{
		this.m_btnBG.scriptWithMethodToInvoke = this;
	}

	private void Update()
	{
	}

	/// <summary>
	/// The star-point widget is loaded only on the first call and starts hidden, so calling Init
	/// again just re-aligns and redraws the row.
	/// </summary>
	public void Init(GuildBattleRankingItem.UIAlignment eAlign)
	{
		if (this.m_gptUI == null)
		{
			this.m_gptUI = this.LoadGptUI();
			this.SetActiveGPT(false);
		}
		this.m_eAlignment = eAlign;
		this.SetAlignUI();
		this.SyncDataUI();
	}

	/// <summary>
	/// Mirrors the row horizontally. The widget parent keeps its distance from the centre but flips
	/// sign: a local X of -30 becomes 30 for Right and stays -30 for Left. The line is turned 180
	/// degrees around Y on the right side so it faces the other way.
	/// </summary>
	private void SetAlignUI()
	{
		float fGptX = Mathf.Abs(this.m_tmGptParent.localPosition.x);
		if (this.m_eAlignment == GuildBattleRankingItem.UIAlignment.Right)
		{
			TransformUtil.LocalPositionX(this.m_tmGptParent, fGptX);
			TransformUtil.LocalPositionX(this.m_tmInfoParent, -23f);
			TransformUtil.LocalPositionX(this.m_tmLine, -8f);
			this.m_tmLine.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 90f));
		}
		else
		{
			TransformUtil.LocalPositionX(this.m_tmGptParent, -fGptX);
			TransformUtil.LocalPositionX(this.m_tmInfoParent, -14f);
			TransformUtil.LocalPositionX(this.m_tmLine, 8f);
			this.m_tmLine.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
		}
	}

	public void UpdateUI(GuildBattleData.MapRecord.Ranker data)
	{
		this.m_data = data;
		this.SyncDataUI();
	}

	private void SetBG(bool bExistData)
	{
		this.m_objBgOn.SetActive(bExistData);
		this.m_objBgOff.SetActive(!bExistData);
	}

	/// <summary>
	/// With null data the row is greyed out, the widget is hidden and title icons are removed.
	/// Otherwise the widget shows the points and the name cell gets the hub ID.
	/// </summary>
	private void SyncDataUI()
	{
		if (this.m_data != null)
		{
			this.SetBG(true);
			this.SetActiveGPT(true);
			this.SetGPT();
			this.m_strHubID = this.GetHubID(this.m_data.m_nHubUID);
			this.m_textPoint.TextSP = string.Empty;
			// The hub ID may be a localization key; it is shown as localized text only when such a
			// key exists, and as raw text otherwise.
			if (Localization.IsExists(this.m_strHubID))
			{
				this.m_userinfoName.LocalizedText = this.m_strHubID;
			}
			else
			{
				this.m_userinfoName.TextSP = this.m_strHubID;
			}
			this.m_textFishLength.TextSP = Localization.GetLengthOfFish(this.m_data.m_fGotLength);
			this.m_textPoint.SetColor(this.ColorExistData);
			this.m_userinfoName.SetColor(this.ColorExistData);
			this.m_textFishLength.SetColor(Color.white);
			if (this.m_userinfoName)
			{
				this.m_userinfoName.SetData(this.m_data.m_nHubUID);
			}
			this.m_userinfoName.ShowTitleIcons();
		}
		else
		{
			this.SetBG(false);
			this.SetActiveGPT(false);
			this.m_textPoint.TextSP = "---";
			this.m_textFishLength.TextSP = "---";
			this.m_userinfoName.TextSP = "---";
			this.m_textPoint.SetColor(this.ColorNoData);
			this.m_userinfoName.SetColor(this.ColorNoData);
			this.m_textFishLength.SetColor(this.ColorNoData);
			this.m_userinfoName.HideTitleIcons();
		}
	}

	/// <summary>
	/// Colours depend on whether the ranker is from our guild. Returns quietly if the widget failed
	/// to load, and expects m_data to be non-null.
	/// </summary>
	private void SetGPT()
	{
		if (this.m_gptUI == null)
		{
			return;
		}
		if (this.m_data.m_bOurGuild)
		{
			this.m_gptUI.SetStarColor(Color.white, GuildBattleInfo.ColorStarMyGuild);
			this.m_gptUI.SetTextColor(GuildBattleInfo.ColorMyPoint[0]);
		}
		else
		{
			this.m_gptUI.SetStarColor(Color.white, GuildBattleInfo.ColorStarRivalGuild);
			this.m_gptUI.SetTextColor(GuildBattleInfo.ColorRivalPoint[0]);
		}
		this.m_gptUI.SetPoint(this.m_data.m_iPoint);
	}

	private void SetActiveGPT(bool bActive)
	{
		if (this.m_gptUI == null)
		{
			return;
		}
		this.m_gptUI.SetActive(bActive);
	}

	/// <summary>
	/// Returns null if the prefab cannot be instantiated. Otherwise the widget is placed at the
	/// parent's origin, slightly toward the camera (z -0.2), with unit scale.
	/// </summary>
	private StarPointUI LoadGptUI()
	{
		UnityEngine.Object original = Resources.Load("UI/Common/StarPointUI");
		GameObject gameObject = UnityEngine.Object.Instantiate(original) as GameObject;
		if (gameObject == null)
		{
			return null;
		}
		Transform transform = gameObject.transform;
		transform.parent = this.m_tmGptParent;
		TransformUtil.LocalPosition(transform, 0f, 0f, -0.2f);
		transform.localScale = Vector3.one;
		return gameObject.GetComponent<StarPointUI>();
	}

	/// <summary>
	/// Falls back to "---" when the hub manager has no info for this UID, matching the empty-row
	/// text.
	/// </summary>
	private string GetHubID(long nHubUID)
	{
		Hub2UserInfo hub2UserInfo = Hub2Manager.Instance.GetHub2UserInfo(nHubUID);
		if (hub2UserInfo == null)
		{
			return "---";
		}
		return hub2UserInfo.hub_id;
	}

	/// <summary>
	/// Does nothing on an empty row. Otherwise it opens the user info popup for this ranker's hub
	/// UID.
	/// </summary>
	private void OnUserInfo()
	{
		if (this.m_data == null)
		{
			return;
		}
		PopupUserInfoCamera popupUserInfoCamera = PopupUserInfoCamera.Instantiate();
		popupUserInfoCamera.Init(PopupUserInfoCamera.UIType.Info, null);
		popupUserInfoCamera.Show(this.GetHubID(this.m_data.m_nHubUID), this.m_data.m_nHubUID);
	}

	public UIButton m_btnBG;

	public GameObject m_objBgOn;

	public GameObject m_objBgOff;

	public Transform m_tmGptParent;

	public Transform m_tmInfoParent;

	public Transform m_tmLine;

	public SpriteText m_textPoint;

	public SpriteText m_textFishLength;

	public UserInfoNameComponent m_userinfoName;

	private StarPointUI m_gptUI;

	private GuildBattleRankingItem.UIAlignment m_eAlignment;

	private GuildBattleData.MapRecord.Ranker m_data;

	private string m_strHubID;

	/// <summary>
	/// Dim blue-grey used for all texts of an empty row.
	/// </summary>
	private Color ColorNoData = new Color(0.32f, 0.41f, 0.53f, 1f);

	private Color ColorExistData = new Color(0.8f, 0.91f, 1f, 1f);

	public enum UIAlignment
	{
		Left,
		Right
	}
}
