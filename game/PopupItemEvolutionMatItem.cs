/*
 * Shows one material slot of the evolution popup. A disabled slot is grey with its button off. An
 * enabled empty slot shows placeholder black stars for the required grade. A filled slot shows the
 * item's grade colour, its upgrade level and an icon that loads asynchronously. Init must run
 * before SetData, because SetData ignores calls while m_bEnable is false and falls back to
 * m_iMatGrade when the slot is cleared.
 */
using UnityEngine;

public class PopupItemEvolutionMatItem : MonoBehaviour
{
	public SpriteRoot m_imgBG = null;
	public UIButton m_btn = null;
	
	public CommonGradeManager m_equipGradeManager = null;
	public SpriteRoot m_imgGradeColor = null;
	
	public Transform m_tmBlackStar = null;
	public Transform[] m_arrBlackStars = null;
	
	public SpriteText m_textUpgrade = null;
	
	private ShopItemData m_data = null;
	/// <summary>
	/// Returns m_data, which is null while the slot is empty.
	/// </summary>
	public ShopItemData MaterialSocketItemInfo { get { return (m_data != null) ? m_data : null; } }
	private GameObject m_objIcon = null;
	/// <summary>
	/// Incremented on every SetData. An icon callback whose captured value no longer matches this
	/// one is discarded.
	/// </summary>
	private int m_iIconRequest = 0;
	
	private int m_index = -1;
	
	private int m_iMatGrade = 1;
	
	private bool m_bEnable = false;
	
	/// <summary>
	/// SetGradeUI(0) runs after the stars are placed and only hides the grade colour, so the
	/// placeholder stars stay visible for enabled slots.
	/// </summary>
	public void Init( int index, int iMatGrade, bool bEnable ) {
		m_index = index;

		m_bEnable = bEnable;
		
		m_iMatGrade = iMatGrade;
		
		if( bEnable == true ) {
			SetBlackStarByGrade( iMatGrade );
		} else {
			UnityUtil.SetLayerRecursively( m_tmBlackStar, UnityLayer.Hide );
		}
		
		SetGradeUI( 0 );
		SetUpgradeText( -1 );
		m_btn.controlIsEnabled = bEnable;
		
		if( bEnable == true ) {
			m_imgBG.Color = Color.white;
		} else {
			m_imgBG.Color = Color.grey;
		}
	}
	
	/// <summary>
	/// Disabled slots ignore data. Any icon on screen is destroyed first. m_data is assigned before
	/// SetGradeUI because a nonzero grade reads m_data.m_strItemID.
	/// </summary>
	public void SetData( ShopItemData data ) {
		if( m_bEnable == false ) {
			return;
		}
		
		++m_iIconRequest;
		if( m_objIcon != null ) {
			UnityUtil.DestroyIcon( m_objIcon );
			m_objIcon = null;
		}
		m_data = data;
				
		if( data != null ) { //	search fitted data
			SetGradeUI( data.m_iGrade );
			
			SetUpgradeText( data.m_iUpgrade );
			
			CreateIcon( data.m_strItemID );
						
		} else {
			// The empty path restores the placeholder stars for the slot's required grade.
			SetGradeUI( 0 );
			
			SetUpgradeText( -1 );
			
			SetBlackStarByGrade( m_iMatGrade );
		}
	}
	
	/// <summary>
	/// Grade 0 means empty: the colour sprite is hidden and the grade manager gets a fixed item ID.
	/// A nonzero grade also hides the placeholder stars.
	/// </summary>
	private void SetGradeUI( int grade ) {
		if( grade == 0 ) {
			m_imgGradeColor.gameObject.SetActive( false );
			m_equipGradeManager.SetGrade( "Ro_0001_01", grade );
		} else {
			m_equipGradeManager.SetGrade( m_data.m_strItemID, grade );
			
			m_imgGradeColor.gameObject.SetActive( true );
			m_imgGradeColor.Color = ShopInfo.GetGradeColor( grade );
			
			UnityUtil.SetLayerRecursively( m_tmBlackStar, UnityLayer.Hide );
		}		
	}
	
	/// <summary>
	/// -1 clears the label. Any other value prints with a plus sign, so 3 becomes +3.
	/// </summary>
	private void SetUpgradeText( int up ) {
		if( up == -1 ) {//	not using
			m_textUpgrade.Text = string.Empty;
		} else if( up == 0 ) {
			m_textUpgrade.Text = "+0";
		} else {
			m_textUpgrade.Text = "+" + up;
		}
	}
	
	private void CreateIcon( string strItemID ) {
		// The icon arrives later. If SetData runs again before the load finishes, the icon from
		// the earlier load is destroyed instead of attached.
		int iRequest = m_iIconRequest;
		ItemLoader.LoadIcon( this, strItemID, delegate(IconLoadResult result) {
			if( iRequest != m_iIconRequest ) {
				if( result.go ) {
					UnityUtil.DestroyIcon( result.go );
				}
				return;
			}
			m_objIcon = result.go;
			if( result.go ) {
				m_objIcon.transform.parent = this.transform;
				m_objIcon.transform.localPosition = new Vector3( 0f, 0f, -1.1f );
				m_objIcon.transform.localScale = Vector3.one;
				
				SpriteRoot spIcon = m_objIcon.GetComponent(typeof(SpriteRoot)) as SpriteRoot;
				if( spIcon != null ) {
					spIcon.SetSize( 10f, 10f );
				}

				UnityUtil.AddSubjectOnParentPanel( m_objIcon );
			}
		}, true );
	}
	
	/// <summary>
	/// Hides the whole star group, then re-shows and positions only as many stars as the grade,
	/// spaced by the size of the first star's sprite. Grades outside 1 to 5 leave every star
	/// hidden. m_arrBlackStars needs at least as many entries as the grade.
	/// </summary>
	private void SetBlackStarByGrade( int grade ) {
		UnityUtil.SetLayerRecursively( m_tmBlackStar, UnityLayer.Hide );
		
		Vector3 v3Pos;
		Vector2 v2StarSize;
		v2StarSize.x = m_arrBlackStars[0].gameObject.GetComponent<SpriteRoot>().width;
		v2StarSize.y = m_arrBlackStars[0].gameObject.GetComponent<SpriteRoot>().height;
		
		Vector2 v2HalfStarSize;
		v2HalfStarSize.x = v2StarSize.x * 0.5f;
		v2HalfStarSize.y = v2StarSize.y * 0.5f;
		
		int cnt = 0;
		switch( grade ) {
		case 1:
			UnityUtil.SetLayerRecursively( m_arrBlackStars[0], UnityLayer.Show_NoInput );
			v3Pos = m_arrBlackStars[0].localPosition;
			v3Pos.x = 0f;
			m_arrBlackStars[0].localPosition = v3Pos;
			break;
		// With a star width of 10, the two stars land at x = -5 and 5.
		case 2:
			for( int i = 0; i < grade; ++i ) {
				UnityUtil.SetLayerRecursively( m_arrBlackStars[i], UnityLayer.Show_NoInput );
				v3Pos = m_arrBlackStars[i].localPosition;
				v3Pos.x = -v2HalfStarSize.x + (i * v2StarSize.x);
				m_arrBlackStars[i].localPosition = v3Pos;
			}
			break;
		// Builds a pyramid: one star on top at y = h/2 + 1, then two stars one height lower at x =
		// -(w + 1)/2 and (w + 1)/2.
		case 3:
			cnt = 0;
			v3Pos = Vector3.zero;
			v3Pos.y = v2HalfStarSize.y + 1f;
			float overlapXdelta = v2StarSize.x + 1f;
			for( int y = 0; y < 2; ++y ) {
				for( int x = 0; x < (y + 1); ++x ) {
					UnityUtil.SetLayerRecursively( m_arrBlackStars[cnt], UnityLayer.Show_NoInput );
					v3Pos.x = -y * (overlapXdelta * 0.5f) + x * overlapXdelta;
					m_arrBlackStars[cnt].localPosition = v3Pos;
					cnt ++;
				}
				v3Pos.y -= v2StarSize.y;
			}
			break;
		// Builds a 2x2 grid whose centres are w + w/2 - 1 apart. With w = 10 the columns sit at -7
		// and 7, and with h = 10 the rows sit at -7.25 and 7.25.
		case 4:
			cnt = 0;
			v3Pos = Vector3.zero;
			float overlapXdelta2 = v2HalfStarSize.x - 1f;
			float overlapYdelta = v2HalfStarSize.y - 0.5f;
			v3Pos.y = 0f;
			for( int y = 0; y < 2; ++y ) {
				v3Pos.y = y * (v2StarSize.y + overlapYdelta);
				v3Pos.y -= (v2HalfStarSize.y + (overlapYdelta * 0.5f));
				for( int x = 0; x < 2; ++x ) {
					UnityUtil.SetLayerRecursively( m_arrBlackStars[cnt], UnityLayer.Show_NoInput );
					v3Pos.x = x * (v2StarSize.x + overlapXdelta2);
					v3Pos.x -= (v2HalfStarSize.x + (overlapXdelta2 * 0.5f));
					m_arrBlackStars[cnt].localPosition = v3Pos;
					cnt ++;
				}
			}
			break;
		// Uses the same grid with centres w + w/2 apart, so w = 10 gives x = -7.5 and 7.5. A fifth
		// star is added at the origin.
		case 5:
			cnt = 0;
			v3Pos = Vector3.zero;
			overlapXdelta2 = v2HalfStarSize.x;
			overlapYdelta = v2HalfStarSize.y;
			v3Pos.y = 0f;
			for( int y = 0; y < 2; ++y ) {
				v3Pos.y = y * (v2StarSize.y + overlapYdelta);
				v3Pos.y -= (v2HalfStarSize.y + (overlapYdelta * 0.5f));
				for( int x = 0; x < 2; ++x ) {
					UnityUtil.SetLayerRecursively( m_arrBlackStars[cnt], UnityLayer.Show_NoInput );
					v3Pos.x = x * (v2StarSize.x + overlapXdelta2);
					v3Pos.x -= (v2HalfStarSize.x + (overlapXdelta2 * 0.5f));
					m_arrBlackStars[cnt].localPosition = v3Pos;
					cnt ++;
				}
			}
			
			UnityUtil.SetLayerRecursively( m_arrBlackStars[cnt], UnityLayer.Show_NoInput );
			v3Pos = Vector3.zero;
			m_arrBlackStars[cnt].localPosition = v3Pos;
			break;
		default:
			break;
		}
	}
	
    private void OnDestroy()
    {
        ItemLoader.CancelLoadIcon( this );
    }
}
