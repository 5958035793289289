/*
 * Drives one selectable gacha button. Init stores the data, clears the highlight, sets the tag and
 * loads an icon under m_imgMapParent. A press plays a sound and passes the stored data to the
 * delegate given to Init. SelectData(true) shows the highlight and, on an active object, runs a
 * short scale pulse. OnEnable loads the icon again for data set earlier, and LoadWorldMapImage
 * skips the load once an icon object has arrived.
 */
using UnityEngine;

public class GachaSelectBtn : MonoBehaviour {
	public delegate void DelegateSelect( GachaData data );
	
	public UIButton m_btnSelect;
	public SpriteRoot m_imgMapParent;
	public GameObject m_objSelect;
	public GameObject m_objTag;
	public SpriteText m_textTag;
	
	GameObject m_objMap;
	SpriteRoot m_imgMap;
	GachaData m_data;
	/// <summary>
	/// Starts as a no-op so OnSelect can fire before Init supplies a delegate, or after Init got
	/// null data, which leaves the delegate unchanged.
	/// </summary>
	DelegateSelect m_delSelect = delegate( GachaData a ){ return; };
		
	public string ID {
		get { return m_data != null ? m_data.m_strID : string.Empty; }
	}
	
	void OnEnable() {
		if( m_data != null ) {
			LoadWorldMapImage( m_data.m_strIconID );
		}
	}
	
	// Use this for initialization
	void Start () {
		m_btnSelect.scriptWithMethodToInvoke = this;
		m_btnSelect.methodToInvoke = "OnSelect";
	}
	
	// Update is called once per frame
	void Update () {	
	}
	
	public void Init( GachaData data, DelegateSelect delSelect ) {
		m_data = data;
		SelectData( false );
		SetTag();
		// With null data the highlight and tag are already cleared, but the label, icon and
		// delegate keep their earlier values.
		if( m_data == null ) { return; }
		
		m_delSelect = delSelect;
		m_btnSelect.LocalizedText = data.m_strID;
		LoadWorldMapImage( data.m_strIconID );
	}
	
	void SetTag() {
		// The tag is hidden when there is no data, the tag name is empty, or the name is exactly
		// "x".
		if( m_data == null ||
		    m_data.m_strTagName.Length == 0 ||
		    m_data.m_strTagName.CompareTo( "x" ) == 0 ) {
			m_objTag.SetActive( false );
			return;
		} else {
			m_objTag.SetActive( true );
		}
		
		// A tag name that exists as a localization key is localized; any other name is shown as
		// raw text.
		if( Localization.IsExists( m_data.m_strTagName ) ) {
			m_textTag.LocalizedText = m_data.m_strTagName;
		} else {
			m_textTag.TextSP = m_data.m_strTagName;
		}
	}
	
	public void SelectData( bool bSelect ) {
		m_objSelect.SetActive( bSelect );
		
		if( bSelect &&
		    gameObject.activeInHierarchy ) {
			StartCoroutine( PlaySelectAni() );
		}
	}
	
	System.Collections.IEnumerator PlaySelectAni() {
		// 원래 크기로 변경될때 까지 1 tick 대기
		yield return null;
		
		Vector3 vScale = Vector3.one;
		Vector3 vPosition = transform.localPosition;
		float fOriginalZ = vPosition.z;
		// The button is moved to z -0.5 for the pulse and put back to its original z at the end.
		vPosition.z = -0.5f;
		transform.localPosition = vPosition;
		
		float fSecond = 0.1f;
		TimeHolder timer = new TimeHolder( fSecond );
		do {
			timer.Update();
			// The first loop takes x and y scale from 1.0 toward 1.1, and the second loop, with
			// the endpoints swapped, takes it back to 1.0.
			vScale.x = vScale.y = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, timer.Ratio, 1.0f, 1.0f, 1.1f );
			transform.localScale = vScale;
			
			yield return null;
		} while( timer.IsLive );
		
		// Restarts the timer with its full duration of 0.1 s, so the shrink lasts as long as the
		// grow.
		timer.Reset( timer.Max );
		do {
			timer.Update();
			vScale.x = vScale.y = UnityUtil.Interpolation( EZAnimation.EASING_TYPE.Linear, timer.Ratio, 1.0f, 1.1f, 1.0f );
			transform.localScale = vScale;
			
			yield return null;
		} while( timer.IsLive );
		
		vPosition.z = fOriginalZ;
		transform.localPosition = vPosition;
	}
	
	void LoadWorldMapImage( string strIconID ) {
		// m_objMap is only set inside the load callback. If a load returned no object, a later
		// call tries again.
		if( m_objMap != null ) { return; }
		ItemLoader.LoadIcon ( this, strIconID,
			delegate( IconLoadResult result ) {
				m_objMap = result.go;
				if( m_objMap != null ) {
					m_imgMap = m_objMap.GetComponent<SpriteRoot>();
					// An object without a SpriteRoot still stays in m_objMap, so it is never
					// loaded again or parented.
					if( m_imgMap == null ) {
						if( D.L ) { Debug.LogError( "GetComponent<SpriteRoot>() Error!" ); }
						return;
					}

					Transform tmMap = m_objMap.transform;
					tmMap.parent = m_imgMapParent.transform;
					tmMap.localScale = Vector3.one;
					// Placed at the parent's origin, 0.1 in front of it, then resized to 28.8.
					tmMap.localPosition = new Vector3( 0.0f, 0.0f, -0.1f );
					UnityUtil.ResizeIcon ( m_objMap, 28.8f );
					UnityUtil.ScanChildrenOfUIListItem( m_objMap );
				}
			}, false );
	}


	void OnSelect() {
		SoundManager.Instance.PlayUISound( UI_SOUND.ButtonPress );
		m_delSelect( m_data );
	}
	
}
