/*
 * Wraps a cover object's sprite and recolors it only while that object is on the Show_NoInput
 * layer.
 */
using UnityEngine;

public class InGameEquipCover
{
	public GameObject m_go = null;
	public SpriteRoot m_img = null;
		
	public InGameEquipCover(GameObject go)
	{
		m_go = go;
		m_img = go.GetComponent<SpriteRoot>();
	}
	
	public void SetColor(Color c)
	{
		if(UnityLayer.Show_NoInput == m_go.layer)
			m_img.Color = c;
	}
};
