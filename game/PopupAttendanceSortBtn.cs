/*
 * A sort header button that cycles its direction on each press and reports every non-None
 * direction through the callback passed to Init. The owner decides which button is active; making
 * one inactive resets it to None, which hides both arrows without firing the callback.
 */
using UnityEngine;

public class PopupAttendanceSortBtn : MonoBehaviour
{
	public enum ActiveState
	{
		Inactive,
		Active
	}
	
	public enum SortUIState
	{
		None,
		Assending,
		Desending
	};
		
	public delegate void DelegateChangedSortState(SortUIState eSort);
	private DelegateChangedSortState m_delChangedSortState;	
	
	public UIButton m_btn;
	public SpriteText m_textName;
	public GameObject m_imgOn;
	public GameObject m_objAssending;
	public GameObject m_objDesending;
	
	private ActiveState m_eActiveState = ActiveState.Inactive;
	/// <summary>
	/// If no state has been set yet, the first press moves from this value to Desending.
	/// </summary>
	private SortUIState m_eSortUIState = SortUIState.Assending;
	
	// Use this for initialization
	void Start () {
		m_btn.scriptWithMethodToInvoke = this;
		m_btn.methodToInvoke = "OnSort";
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Init(string strBtnName, DelegateChangedSortState delChanged)
	{
		m_textName.LocalizedText = strBtnName;
		m_delChangedSortState = delChanged;
	}
	
	public void UpdateActiveState(ActiveState eUIState)
	{
		m_eActiveState = eUIState;
		
		bool bActiveState = m_eActiveState ==ActiveState.Active ? true : false;
		
		m_imgOn.SetActive(bActiveState);
		
		// Going inactive clears the direction; becoming active leaves it unchanged.
		if (bActiveState == false)
			UpdateSortUIState(SortUIState.None);
	}
	
	public void UpdateSortUIState(SortUIState eSortUIState)
	{
		m_eSortUIState = eSortUIState;
		
		if (m_eSortUIState == SortUIState.None)
		{
			m_objAssending.SetActive(false);
			m_objDesending.SetActive(false);
		}
		else
		{
			bool bSortUIState = m_eSortUIState == SortUIState.Assending ? true : false;
		
			m_objAssending.SetActive(bSortUIState);
			m_objDesending.SetActive(!bSortUIState);
			
			if (m_delChangedSortState != null)
				m_delChangedSortState(m_eSortUIState);
		}
		
	}	
	
	/// <summary>
	/// Cycles None to Assending, Assending to Desending and Desending back to Assending, so None is
	/// reached only through UpdateActiveState.
	/// </summary>
	void ToggleSortUI()
	{
		if (m_eSortUIState == SortUIState.None)
			UpdateSortUIState(SortUIState.Assending);
		else if (m_eSortUIState == SortUIState.Assending)
			UpdateSortUIState(SortUIState.Desending);
		else
			UpdateSortUIState(SortUIState.Assending);

	}
	
	void OnSort()
	{
		SoundManager.Instance.PlayUISound(UI_SOUND.ButtonPress);

		ToggleSortUI();
	}
	

}
