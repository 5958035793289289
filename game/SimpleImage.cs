/*
 * Sets the alpha of every vertex colour of an assigned mesh.
 */
using UnityEngine;

public class SimpleImage : MonoBehaviour {

	Mesh m_mesh = null;

	public void SetMesh( Mesh mesh )
	{
		m_mesh = mesh;
	}

	public void SetAlpha( float f )
	{
		if( m_mesh == null )
			return;

		if( f > 1f )
		{
			f = 1f;
		}
		else if( f < 0f )
		{
			f = 0f;
		}


		// Mesh.colors returns a copy, so the array is written back; a mesh without colours stays
		// unchanged.
		Color[] colors = m_mesh.colors;

		for (int i = 0; i < colors.Length; i++)
		{
			colors[i].a = f;
		}
		
		m_mesh.colors = colors;
	}
}
