/*
 * Feeds a text asset of sprite patch info to CSpritePatchInfo, and sets the PackedSprite on this
 * object to the frame named by a lowercased icon id, looking the sprite up on each call; a null
 * asset or missing sprite logs and returns.
 */
using UnityEngine;

public class IconLoaderHelper : MonoBehaviour {

	TextAsset m_taIconInfo = null;

	PackedSprite m_imgIcon = null;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	public void SetPatchInfo( TextAsset ta )
	{
	    m_taIconInfo = ta;
	    if( m_taIconInfo == null )
	    {
	        if( D.L ) Debug.LogError( "Error! m_taIconInfo == null" );
	        return;
	    }

	    CSpritePatchInfo.LoadPatchInfo( m_taIconInfo );
	}

	public void SetIcon( string strIconId ) {
		
		m_imgIcon = gameObject.GetComponent< PackedSprite >();
		if( m_imgIcon == null ) {
			if( D.L ) Debug.LogError( "Error! m_imgIcon == null" );
			return;
		}

		m_imgIcon.UpdateFrameInfoFromPatch( strIconId.ToLower() );
	}
}
