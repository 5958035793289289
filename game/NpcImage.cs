/*
 * Shows one NPC picture chosen by type and id. Init keeps the parent group for that type, destroys
 * the other two and hides the kept group. It then shows only the image at the NPC id's index, and
 * GetCurrentImage returns that image.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcImage : MonoBehaviour {
	public GameObject m_objMainNpcParent;
	public GameObject m_objSmallNpcParent;
	public GameObject m_objNpcFaceParent;
	public PackedSprite m_imgMainNpc;
	public PackedSprite[] m_arrNpcSmall;
	public PackedSprite[] m_arrNpcFace;
	NPC_Type m_eNpcType;
	NPC_ID m_eNpcID;
	List<PackedSprite> m_listNpcImage = new List<PackedSprite>();

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void Init(NPC_Type eType, NPC_ID eNpcID)
	{
		m_eNpcType = eType;
		m_eNpcID = eNpcID;
		m_listNpcImage.Clear();

		switch ( m_eNpcType )
		{
			// The main group holds one image, so only an id of 0 is in range here, and that image
			// is not hidden first.
			case NPC_Type.Main:
			{				
				// Destroy takes effect at the end of the frame, so the removed groups still exist
				// for the rest of Init.
				Destroy(m_objSmallNpcParent);
				Destroy(m_objNpcFaceParent);
				
				m_listNpcImage.Add( m_imgMainNpc );				
			}
			break;
			
			case NPC_Type.Small:
			{
				Destroy(m_objMainNpcParent);
				Destroy(m_objNpcFaceParent);

				for ( int i = 0; i < m_arrNpcSmall.Length; ++i )
				{
					m_listNpcImage.Add( m_arrNpcSmall[i] );
				}
				
				UnityUtil.SetLayerRecursively(m_objSmallNpcParent, UnityLayer.Hide);
			}
			break;

			case NPC_Type.Face:
			{
				Destroy(m_objMainNpcParent);
				Destroy(m_objSmallNpcParent);
				
				for ( int i = 0; i < m_arrNpcFace.Length; ++i )
				{
					m_listNpcImage.Add( m_arrNpcFace[i] );
				}

				UnityUtil.SetLayerRecursively(m_objNpcFaceParent, UnityLayer.Hide);
			}
			break;
		}
		
		// The NPC id is used as an index into the kept group, so it must be below that group's
		// count; the chosen image is shown, the others stay hidden.
		UnityUtil.SetLayerRecursively(m_listNpcImage[(int)m_eNpcID], UnityLayer.Show_NoInput);
	}

	public PackedSprite GetCurrentImage()
	{
		try
		{
			// An id outside the kept group makes the indexer throw, and the catch turns that into
			// null.
			return m_listNpcImage[(int)m_eNpcID];	
		}
		catch ( System.Exception e )
		{
			return null;
		}
	}
}
