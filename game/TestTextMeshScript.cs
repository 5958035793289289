/*
 * Forwards clipping and text calls to a CustomTextMesh; when text is set, it resizes the img
 * sprite to follow the text.
 */
using UnityEngine;

public class TestTextMeshScript : MonoBehaviour {
	public CustomTextMesh m_textMesh;
	public PackedSprite img;
	private int old = 0;
	private int maxLine = 60;
	private int ii = 5;
    private string strInputText = "เงื่อนไขในการให้บริการ";

    void Start () {
	
	}
	
	void Update () {
	
	}

    public void UpdateClipping()
    {
        m_textMesh.UpdateClipping();
    }
	public void SetClippingArea(UIScrollList scl){
        m_textMesh.SetClippingArea (scl);
	}
	public void SetDynamicText(string str)
	{
        m_textMesh.SetDynamicText(str, 60, true, 1.0f);
		
			// Width stays at 100 and height is the text height plus 2, so a height of 40 gives 42.
			img.SetSize( 100, m_textMesh.GetHeight() + 2);
	}
}
