/*
 * Integer Unity layer indices for showing or hiding objects, with or without input, plus three
 * properties that pick a layer from the current localization language.
 */
using UnityEngine;

public class UnityLayer {

	// 기본 레이어
	public const int Default			= 0;
	public const int Show_Input			= 8;
	public const int Hide_Input			= 12;
	public const int Show_NoInput		= 13;
	public const int Hide_NoInput		= 14; // 현재 생성자는 이곳에. 
	public const int Fish				= 9;
	public const int ShopModel			= 10;
	public const int GameParticle		= 17;
	public const int Second_Object		= 18;
	public const int UnderWater			= 19;
	/// <summary>
	/// Hide equals Hide_NoInput (14), so these properties return 13 or 14. With EN_US,
	/// CommonGlobalUI and EnglishUI give 13 and KoreanUI gives 14.
	/// </summary>
	public static int CommonGlobalUI	{ get { return Localization.currentLanguage != LANGUAGE_OPTION.EN_KO ? UnityLayer.Show_NoInput : UnityLayer.Hide; } }
	public static int EnglishUI			{ get { return Localization.currentLanguage == LANGUAGE_OPTION.EN_US ? UnityLayer.Show_NoInput : UnityLayer.Hide; } }
	public static int KoreanUI			{ get { return Localization.currentLanguage == LANGUAGE_OPTION.EN_KO ? UnityLayer.Show_NoInput : UnityLayer.Hide; } }
	public const int Hide				= 14;
}
