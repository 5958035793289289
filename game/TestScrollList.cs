/*
 * Fills a scroll list with fish-book entries built from a cloned prefab, reusing cached list items
 * under one key whenever any exist. A ResetList button clears the list and its cache, toggles
 * whether the first book index is skipped, and fills the list again.
 */
using UnityEngine;

public class TestScrollList : MonoBehaviour 
{
	public UIScrollList		m_list;

	//----------------------------------------------------------------------------------------------------
	// 호수 리스트 이니셜라이즈
	
	private Object mMainListItemPrefab;
	private GameObject mobjMainListItemPrefab;
	private string strListKey = "Test1";
	private int          start_sea_no = 0;
	// Use this for initialization
	void Awake () 
	{

	}


	void Start () 
	{
		FishBookInfo.Instance.Init();
		mMainListItemPrefab = Resources.Load("UI/FishBookPanel/FishBookMainListItem");
		
		// our instantiated game objects are the prefab cloned through Instantiate
		mobjMainListItemPrefab = Instantiate(mMainListItemPrefab) as GameObject;

		Init();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	void Init()
	{
		IUIListObject item = null;
		FishBookMainListItem itemComponent = null;
		FishBookData fdd = null;

		System.Collections.Generic.List<int> arrSeaNoList = FishBookInfo.Instance.GetMainBookIdxList( );
		int nFishIdx = 0;

		// The loop starts at start_sea_no, so when it is 1 the first book index is left out.
		for ( int nCount = start_sea_no; nCount < arrSeaNoList.Count; nCount++)
		{
			nFishIdx = arrSeaNoList[nCount];

			// When the cache holds items, the cached item at the same position is reused;
			// otherwise a new one is created from the cloned prefab.
			if( m_list.GetCachingCount( strListKey ) > 0 )
			{
				item = m_list.GetCachingItem( strListKey , nCount );
			}
                    else
                    {
                        // create a new item
                        item = m_list.CreateItem(mobjMainListItemPrefab);
				}

				itemComponent = item.gameObject.GetComponent<FishBookMainListItem>();

				fdd = GameData.ListFishBook[ nFishIdx ];

				// An index with no book data is logged and skipped, after its list item has
				// already been obtained.
				if( fdd == null )
				{
					if( D.L) Debug.LogError("data null");
					continue;
				}

				itemComponent = itemComponent.gameObject.GetComponent<FishBookMainListItem>();

				itemComponent.Init( nFishIdx , fdd , null );
				
				itemComponent.SetNewComplete( false );

                }



	}

	void OnGUI()
	{
		int button_width = 100;
		int button_height = 100;
		
		int buttonXStart = 0;
		int buttonY = 0;
		
		if (GUI.Button( new Rect( buttonXStart , buttonY, button_width, button_height), "ResetList"))
		{
			m_list.ClearListAndCaching( strListKey );
			
			// Flips between 0 and 1 on each press, so the list alternates between including and
			// skipping the first entry.
			if( start_sea_no == 0)
			{
				start_sea_no = 1;
			}
			else
			{

				start_sea_no = 0;
			}
			Init();
		}
	}
}
