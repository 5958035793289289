/*
 * Runs a page selector with a 0-based current page, left/right arrow buttons, dim overlays on
 * arrows that cannot move, and a "current/max" label shown 1-based. InitPageControl must run
 * first: it sets the page, derives both move flags and stores the delegate that each successful
 * page turn calls with the new index. SetInitPosition and Show move the bar between its resting
 * spot and a raised spot 14 units higher.
 */
using UnityEngine;

public class PopupShopV7Page : MonoBehaviour
{
	private const float SHOW_OFFSET_Y = 14f;

	// member
	int m_iPageCurrent;
	int m_iPageMax;
	bool m_canPageLeft = false;
	bool m_canPageRight = false;

	Vector3 m_vecInitPos;
	Vector2 m_vecSize;

	bool m_bIsShow = false;

	PageChangedDelegate m_delPageChanged = null;

	// component
	public UIButton		m_BtnBG;
	public SpriteRoot	m_imgSeparator;
	public SpriteText	m_text;
	public UIButton		m_btnLeft;
	public UIButton		m_btnRight;

	// dim object
	public GameObject	m_objLeftDim;
	public GameObject	m_objRightDim;

	public int CurrentPage { get { return m_iPageCurrent; } }

	//
	public void InitPageControl(int maxPage, PageChangedDelegate delegatePage, int currentPage = 0)
	{
		m_iPageCurrent = currentPage;
		m_iPageMax = maxPage;

		// Flags are derived from the bounds, e.g. maxPage 3 with page 0 gives left false and right
		// true; maxPage 1 or 0 disables both.
		if( m_iPageCurrent > 0)
		{
			m_canPageLeft = true;
		}
		else
		{
			m_canPageLeft = false;
		}

		if( m_iPageCurrent < m_iPageMax - 1)
		{
			m_canPageRight = true;
		}
		else
		{
			m_canPageRight = false;
		}

		m_delPageChanged = delegatePage;

		// The label shows page + 1, so page 0 of 3 reads "1/3"; maxPage 0 reads "1/0".
		UpdatePageText();
		UpdateDim();
	}

	void UpdateDim()
	{
		m_objLeftDim.SetActive(!m_canPageLeft);
		m_objRightDim.SetActive(!m_canPageRight);
	}

	/// <summary>
	/// Resets the shown flag, so the next Show(true) raises the bar from this new base.
	/// </summary>
	public void SetInitPosition(Vector3 vecPos)
	{
		m_vecInitPos = vecPos;
		transform.localPosition = vecPos;
		m_bIsShow = false;
	}

	public void SetSize(float width, float height)
	{
		m_vecSize = new Vector2(width, height);
		m_BtnBG.SetWidth(width);		
		m_imgSeparator.SetWidth(width - 2);

		Vector3 vecLocalPos = m_text.transform.localPosition;
		vecLocalPos.x = width / 2;
		m_text.transform.localPosition = vecLocalPos;

		vecLocalPos = m_btnLeft.transform.localPosition;
		// The arrows sit 18 units either side of the centre, with the label in between.
		vecLocalPos.x = width / 2 - 18;
		m_btnLeft.transform.localPosition = vecLocalPos;

		vecLocalPos.x = width / 2 + 18;
		m_btnRight.transform.localPosition = vecLocalPos;
	}

	//-----------------
	//menber function
	public void Show(bool isShow)
	{
		// Repeated calls with the same state are ignored, so the offset is never applied twice.
		if( m_bIsShow == isShow)
			return;

		DebugUtil.Log("PopupShopV7Page.Show: " + isShow);

		Vector3 vec = m_vecInitPos;
		if(isShow) vec.y += SHOW_OFFSET_Y;
		transform.localPosition = vec;

		m_bIsShow = isShow;
	}

	public void PageLeft()
	{
		// Page turns are ignored while the detail view is open.
		if( PopupShopV7Camera.Instance.m_detail.gameObject.activeSelf )
		{
			DebugUtil.LogError("PopupShopV7Page OnClick: not active, ");
			return;
		}

		if(m_canPageLeft)
		{
			DebugUtil.Log("PageLeft");
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

			-- m_iPageCurrent;
			
			// Clamps at page 0 and disables further left moves; any left move makes right possible
			// again.
			if( m_iPageCurrent <= 0 )
			{
				m_canPageLeft = false;
				m_iPageCurrent = 0;
			}
			m_canPageRight = true;

			UpdatePageText();
			UpdateDim();

			// The delegate stored by InitPageControl is called with the new 0-based page.
			m_delPageChanged(m_iPageCurrent);
		}
	}

	public void PageRight()
	{
		if( PopupShopV7Camera.Instance.m_detail.gameObject.activeSelf )
		{
			DebugUtil.LogError("PopupShopV7Page OnClick: not active, ");
			return;
		}

		if(m_canPageRight)
		{
			DebugUtil.Log("PageRight");
			SoundManager.Instance.PlayUISound(UI_SOUND.ButtonConfirm);

			++ m_iPageCurrent;

			// Clamps at the last page (maxPage - 1) and disables further right moves.
			if( m_iPageCurrent >= m_iPageMax - 1 )
			{
				m_canPageRight = false;
				m_iPageCurrent = m_iPageMax - 1;
			}
			m_canPageLeft = true;

			UpdatePageText();
			UpdateDim();

			m_delPageChanged(m_iPageCurrent);

		}
	}

	void UpdatePageText()
	{
		m_text.Text = StringUtil.Format("{0}/{1}", m_iPageCurrent + 1, m_iPageMax);
	}
}
