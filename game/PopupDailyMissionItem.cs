/*
 * Shows one day of a daily-reward list: a day label, the reward count, a completion stamp panel
 * and an icon for the reward item that loads asynchronously. Init fills the labels, sets whether
 * the stamp is visible, colours the count and starts the icon load. PlayCompleteStamp reveals the
 * stamp later, one frame after it is called, and reports the day index to the caller 0.3 seconds
 * after that. OnItemInfo opens an item-detail popup for the same item and count.
 */
using UnityEngine;
using System.Collections;

public class PopupDailyMissionItem : MonoBehaviour
{
	public	SpriteText[]			m_arrDay;
	public	SpriteText[]			m_arrRewardCnt;
	public	UIPanel					m_panelComplete;				

	public	Transform				m_tmItemPos;
	GameObject						m_objRewardIcon;
	public	delegate	void		DelegateCompleteAfter(int idx);

	int								m_iIdx;
	int								m_iItemCnt;
	string							m_strItemId;

	public	DelegateCompleteAfter	m_delCompleteAfter;

	PopupItemDetailCamera	m_popupDetail;

	void OnDestroy()
	{
		// Cancels any icon request this item still has pending when the object is destroyed.
		ItemLoader.CancelLoadIcon(this);
	}

	public void Init(int iIdx, string strItemId, int iCount, bool bComplete)
	{
		m_iIdx = iIdx;
		m_strItemId = strItemId;
		m_iItemCnt = iCount;

		// day count
		foreach (SpriteText text in m_arrDay)
		{
			// iIdx is zero-based, so index 0 shows "DAY 1".
			text.Text = string.Format("DAY {0}", iIdx+1);
		}

		// complete
		if (bComplete)
		{
			// A completed day shows its stamp at full scale, on a layer that displays it but takes
			// no input.
			m_panelComplete.transform.localScale = Vector3.one;
			UnityUtil.SetLayerRecursively(m_panelComplete.transform, UnityLayer.Show_NoInput);

			LoadIcon(m_strItemId);
		}
		else 
		{
			UnityUtil.SetLayerRecursively(m_panelComplete.transform, UnityLayer.Hide);
			LoadIcon(m_strItemId);
		}

		// item count
		string str = (bComplete) ? string.Empty : "x"+m_iItemCnt;
		// Completed days show an empty count, and open days show a count such as "x5" for 5.
		foreach (SpriteText text in m_arrRewardCnt)
		{
			text.Text = str;
		}

		// color
		Color textColor = Color.white;
		Color realColor = Color.black;
		if (GameData.IsCash(strItemId))
		{
			textColor = ShopInfo.colorCash_TopBar;
			// For cash the second label is darker, with 0.3 taken from red and blue. A red channel
			// of 1.0 becomes 0.7.
			realColor = textColor - new Color(0.3f, 0f, 0.3f, 0f);
		}
		else if (GameData.IsGold(strItemId))
		{
			textColor = ShopInfo.colorGold_TopBar;
			realColor = textColor - new Color(0f, 0.3f, 0.3f, 0f);
		}
		// Needs at least two count labels: label 0 gets the main colour and label 1 the shade. For
		// items that are neither cash nor gold these are white and black.
		m_arrRewardCnt[0].Color = textColor;
		m_arrRewardCnt[1].Color = realColor;
	}

	void LoadIcon(string strItemId)
	{
		// Destroys the earlier icon first, so a reused item does not keep a stale icon next to the
		// new one.
		if (m_objRewardIcon != null)
		{
			UnityUtil.DestroyIcon(m_objRewardIcon);
		}

		// Drops any earlier pending request, so only the latest load assigns m_objRewardIcon.
		ItemLoader.CancelLoadIcon(this);
		ItemLoader.LoadIcon
			(
				this,
				strItemId,
				delegate(IconLoadResult result)
				{
					m_objRewardIcon = result.go;
					if (m_objRewardIcon != null)
					{
						m_objRewardIcon.transform.parent = m_tmItemPos;
						UnityUtil.ResizeIcon(m_objRewardIcon, 24);
						m_objRewardIcon.transform.localPosition = new Vector3(0, 3, 0);

						// Jewellery icons are scaled to 0.37 through the parent container, and all
						// other items to 0.67.
						if (GameData.IsJewellery(strItemId))
						{
							m_tmItemPos.localScale = new Vector3(0.37f, 0.37f, 1f);
						}
						else
						{
							m_tmItemPos.localScale = new Vector3(0.67f, 0.67f, 1f);
						}

						UnityUtil.AddSubjectOnParentPanel(m_objRewardIcon);
					}
				},
				true
			);
	}

	public void PlayCompleteStamp(DelegateCompleteAfter delegateCompleteAfter)
	{
		m_delCompleteAfter = delegateCompleteAfter;

		StartCoroutine(PlayCompletStampAfter());
	}

	IEnumerator PlayCompletStampAfter()
	{
		// Waits one frame before showing the stamp and playing its sound.
		yield return null;

		UnityUtil.SetLayerRecursively(m_panelComplete.transform, UnityLayer.Show_NoInput);
		SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
		m_panelComplete.BringIn();

		// The callback gets the day index 0.3 seconds after the stamp appears.
		yield return new WaitForSeconds(0.3f);

		if (m_delCompleteAfter != null)
		{
			m_delCompleteAfter(m_iIdx);
		}
	}

	void OnItemInfo()
	{
		// Opens no second detail popup while this item still holds a reference to one.
		if (m_popupDetail != null)
		{
			return;
		}

		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		m_popupDetail = PopupItemDetailCamera.Instantiate();
		m_popupDetail.Show(m_strItemId, m_iItemCnt);
	}
}
