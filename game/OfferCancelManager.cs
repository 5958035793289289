using UnityEngine;

public class OfferCancelManager
{
	private static Color Color_BtnText = Color.white;
	
	private static Color Color_Img = Color.white;
	
	private static Color Color_Desc = Color.white;
	
	private static float FontSize = 3.5f;
	
	
    /// <summary>
    /// Applies one fixed style to the offer-cancel popup: localized description and button text,
    /// the description font size, and white colours for both texts. It also turns white every
    /// SpriteRoot that GetComponentsInChildren returns under objParent, including objParent itself.
    /// </summary>
    public static void InitStyle(GameObject objParent,
                                    SpriteText textDesc,
                                    SpriteText textBtnName)
    {
    	// 설명문
    	textDesc.LocalizedText = "#Rule_OfferCancelDesc";
    	textDesc.SetCharacterSize(FontSize);
    	
    	// 버튼 이름
    	textBtnName.LocalizedText = "#Rule_OfferCancel";
    	
    	textDesc.SetColor(Color_Desc);
    	textBtnName.SetColor(Color_BtnText);
    	
    	// 이미지들
		SpriteRoot[] objs = objParent.GetComponentsInChildren<SpriteRoot>();
		if(objs != null) for(int i=0; i<objs.Length; ++i) objs[i].SetColor(Color_Img);
    }
}
