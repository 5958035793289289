/*
 * Central table of shop grade constants, markup color strings and Unity Colors, plus lookups that
 * map an item grade to its color, outline, text color, markup tag or localized name. Grades 2 to 6
 * get their own entries, and any other value falls to a per-method default. GetItemCategory
 * classifies an id through GameData checks. ShopColorV2 turns a grade color back into a markup tag
 * for item names.
 */
using UnityEngine;

public class ShopInfo
{
	/// <summary>
	/// Grades 1 to 5 are named here. Grade 6 exists only as the literal 6 in the switches below.
	/// </summary>
	public const int GradeNormal = 1;
	public const int GradeRare = 2;
	public const int GradeNamed = 3;
	public const int GradeSpecial = 4;
	public const int GradeLegend = 5;
	
	public const int MAKER_ID_NONE = 1;
	public const int MAKER_ID_DAIWA = 2;
	public const string MAKER_ICON_DAIWA = "UI/Common/Maker_DAIWA";
	
	/// <summary>
	/// Bracketed hex tags are embedded in strings to color text. Several repeat a Color field
	/// below, for example strDiffPlus matches colorDiffPlus.
	/// </summary>
	public const string strBlue        = "[#025e8e]";
	public const string strGreen        = "[#38a542]";
	public const string strRed        = "[#c24a2c]";
	public const string strGray        = "[#777777]";
	public const string strNormal = "[#C8C8C8]";
	public const string strRare = "[#54dd5d]";
	public const string strEpic = "[#1b96ff]";
	public const string strLegend = "[#d43fff]";
	public const string strLuxury = "[#ff811b]";
	public const string strUnique = "[#ff18b1]";
	public const string strDiffPlus = "[#68fe3f]";
	public const string strDiffMinus = "[#fc1919]";
	
	public const string ItemID_SlotRod = "slot_rod";
	public const string ItemID_SlotLure = "slot_lure";
	public const string ItemID_SlotLine = "slot_line";
	public const string ItemID_SlotETC = "slot_etc";
	public const string ItemID_BuySlot = "Ie_plus";
	public const string IconPath_BuySlot = "Item/ShopV4Icon/Ie_plus";
	
	//ステータスの項目名の色
	public static Color colorAttr = new Color(C(64), C(168), C(254));
	
	//ステータスの現在値の色
	public static Color colorCurVal =new Color(C(253), C(253), C(253));
	
	//ステータスの増加値の色（アップグレード結果）Plus
	public static Color colorDiffPlus = new Color(C(104), C(254), C(63));
	
	//ステータスの増加値の色（アップグレード結果）Minus
	public static Color colorDiffMinus = new Color(C(252), C(25), C(25));
	
	//ショップ各パスの青タグカラー
	public static Color colorTagBlue = new Color(C(104), C(63), C(254));
	
	//ショップ各パスの赤タグカラー
	public static Color colorTagRed = new Color(C(252), C(25), C(25));
	
	//パッケージの背景
	public static Color colorPackageBG = new Color(C(60), C(160), C(255));
	
	//ショップの背景
	public static Color colorShopBG = new Color(C(80), C(127), C(244));
	
	//工房の背景
	public static Color colorGuildShopBG = new Color(C(38), C(167), C(218));
	
	//カバンの背景
	public static Color colorBagBG = new Color(C(4), C(154), C(146));
	
	//オプション項目の色
	public static Color colorOptionText = new Color(C(63), C(212), C(255));
	
	//工房の文字色
	public static Color colorGuildShopText = new Color(C(34), C(116), C(138));
	
	//ショップの文字色
	public static Color colorShopText = new Color(C(36), C(95), C(150));
	
	//カバンの文字色
	public static Color colorBagText = new Color(C(0), C(120), C(105));
	
	/// <summary>
	/// Alpha 0 makes this fully transparent. The colors built from three components get Unity's
	/// default alpha of 1.
	/// </summary>
	public static Color colorHide = new Color(1, 1, 1, 0);
	
	//タブの色（青）
	public static Color colorTabBlue = new Color(0.14f, 0.36f, 0.57f, 1f);
	
	//タブの色（白）
	public static Color colorTabWhite = new Color(1, 1, 1, 1);
	
	//アイテムのグレード毎の色（1=度数棒Shopのグレー）
	public static Color color1 = new Color(C(200), C(200), C(200));
	
	/// <summary>
	/// アイテムのアウトライン
	/// </summary>
	public static Color colorOutline = new Color(C(128),C(128),C(128));
	
	//アウトライン（木目調）
	public static Color colorWood = new Color(C(116),C(67),C(26));
	
	//木目調の板
	public static Color colorLight = new Color(C(240),C(183),C(46));
	public static Color colorDark = new Color(C(30), C(10), C(20));
	
	public static Color colorGray = new Color(C(20),C(20),C(20));
	
	//アイテムのグレード毎の色（1=白）の文字色
	public static Color colorWhite = new Color (C(255), C(255), C(255));
	
	//アイテムのグレード毎の色（2=緑）
	public static Color color2 = new Color(C(84),C(221),C(93));
	
	//アイテムのグレード毎の色（3=青）
	public static Color color3 = new Color(C(27),C(150),C(255));
	
	//アイテムのグレード毎の色（4=紫）
	public static Color color4 = new Color(C(212),C(63),C(255));
	
	//アイテムのグレード毎の色（5=オレンジ）
	public static Color color5 = new Color(C(255),C(129),C(27));
	
	/// <summary>
	/// The color for grade 6, used by the grade switches through the literal 6.
	/// </summary>
	public static Color color6 = new Color(C(255),C(0),C(27));
	
	//チャット色（ユーザー）
	public static Color color_userChat = new Color(C(93),C(94),C(95));
	
	//チャット色（ギルド）
	public static Color color_guildChat = new Color(C(37),C(155),C(36));
	
	//チャット色（お知らせ）
	public static Color color_noticeChat = new Color(C(255),C(193),C(7));
	
	//チャット色（GM）
	public static Color color_gmChat = new Color(C(213),C(0),C(249));
	
	//チャット色（ガチャ）
	public static Color color_gachaChat = new Color(C(246),C(153),C(136));
	
	//明るい背景上の所持金色（金運愛用モード）
	public static Color colorGold_OnBrightBG = new Color(C(188),C(150),C(44));
	/// <summary>
	/// Kept in step with the Color above, since 188,150,44 is BC,96,2C. Change both together.
	/// </summary>
	public static string strColorGold_OnBrightBG = "[#BC962C]";
	
	//明るい背景上の所持ポイント色（金運愛用モード）
	public static Color colorCash_OnBrightBG = new Color(C(47),C(148),C(12));//#2F940C
	public static string strColorCash_OnBrightBG = "[#2F940C]";
	
	//工房内の現在残高
	public static Color colorGuildPoint = new Color(C(217),C(252),C(255));
	
	//暗い背景上の所持金スニップ
	public static Color colorGold_OnDarkBG = new Color(C(243),C(215),C(57));
	/// <summary>
	/// Same pairing rule: 243,215,57 is F3,D7,39.
	/// </summary>
	public static string strColorGold_OnDarkBG = "[#F3D739]";
	
	//暗い背景上の所持ポイントスニップ
	public static Color colorCash_OnDarkBG = new Color(C(146),C(198),C(128));
	/// <summary>
	/// Matches colorCash_OnDarkBG: 146,198,128 is 92,C6,80.
	/// </summary>
	public static string strColorCash_OnDarkBG = "[#92C680]";
	
	//TopBarのポイントカラー
	public static Color colorCash_TopBar = new Color(C(188),C(255),C(185));
	
	//TopBarの現金カラー
	public static Color colorGold_TopBar = new Color(C(255),C(247),C(175));
	
	//TopBarの経験値カラー
	public static Color colorExp = new Color(C(175),C(247),C(255));
	
	/// <summary>
	/// Maps a 0–255 channel to Unity's 0–1 range, so C(128) is about 0.502. It is a static method,
	/// which lets the static field initializers above call it.
	/// </summary>
	private static float C(int i)
	{
		return i / 255.0f;
	}
	
	/// <summary>
	/// Returns the live PopupShopV7Camera if one exists. Otherwise it loads and instantiates the
	/// prefab from Resources and returns its component, so each call made while Instance is null
	/// creates another copy.
	/// </summary>
	public static PopupShopV7Camera Instance
	{
		get
		{
			if( PopupShopV7Camera.Instance != null )
			{
				return PopupShopV7Camera.Instance;
			}
			else
			{
				Object prefabObj = Resources.Load("UI/PopupPanel/PopupShopV7Camera");
				GameObject goShop = GameObject.Instantiate(prefabObj) as GameObject;
				PopupShopV7Camera popshop7 = goShop.GetComponent<PopupShopV7Camera>();
				return popshop7;
			}
		}
	}
	
	/// <summary>
	/// Grades 2 to 6 map to color2 to color6. Every other value, including 1, 0 and 7, gets the
	/// grey color1.
	/// </summary>
	public static Color GetGradeColor( int grade )
	{
		switch( grade )
		{
		case GradeRare:
			return color2;
		case GradeNamed:
			return color3;
		case GradeSpecial:
			return color4;
		case GradeLegend:
			return color5;
		case 6:
			return color6;
		}
		
		return color1;
	}
	
	/// <summary>
	/// Same colors as GetGradeColor, but the fallback is colorOutline, grey 128.
	/// </summary>
	public static Color GetGradeOutlineColor( int grade )
	{
		switch( grade ){
		case GradeRare:
			return color2;
		case GradeNamed:
			return color3;
		case GradeSpecial:
			return color4;
		case GradeLegend:
			return color5;
		case 6:
			return color6;
		}
		
		return colorOutline;
	}
	
	/// <summary>
	/// Higher grades get white text. Grade 1 and unknown grades get the near-black colorGray.
	/// </summary>
	public static Color GetGradeTextColor( int grade )
	{
		switch( grade ){
		case GradeRare:
			return colorWhite;
		case GradeNamed:
			return colorWhite;
		case GradeSpecial:
			return colorWhite;
		case GradeLegend:
			return colorWhite;
		case 6:
			return colorWhite;
		}
		
		return colorGray;
	}
	
	/// <summary>
	/// Like GetGradeColor, but non-matching grades fall back to colorGray instead of color1.
	/// </summary>
	public static Color GetGradeColorWithBright( int grade )
	{
		switch( grade )
		{
		case GradeRare:
			return color2;
		case GradeNamed:
			return color3;
		case GradeSpecial:
			return color4;
		case GradeLegend:
			return color5;
		case 6:
			return color6;
		}
		
		return colorGray;
	}
	
	/// <summary>
	/// Every branch and the fallback return colorWhite, so the result is always white.
	/// </summary>
	public static Color GetGradeTextColorWithBright( int grade )
	{
		switch( grade ){
		case GradeRare:
			return colorWhite;
		case GradeNamed:
			return colorWhite;
		case GradeSpecial:
			return colorWhite;
		case GradeLegend:
			return colorWhite;
		case 6:
			return colorWhite;
		}
		
		return colorWhite;
	}
	
	/// <summary>
	/// Tags for grades 1 to 5 use the same RGB values as color1 to color5, for example strRare
	/// 54dd5d is 84,221,93. Unknown grades get strNormal.
	/// </summary>
	public static string GetGradeColorStr( int grade )
	{
		switch( grade )
		{
		case GradeRare:
			return strRare;
		case GradeNamed:
			return strEpic;
		case GradeSpecial:
			return strLegend;
		case GradeLegend:
			return strLuxury;
		case 6:
			return strUnique;
		}
		
		return strNormal;
	}
	
	/// <summary>
	/// Same tags as GetGradeColorStr, except that the fallback is the darker grey [#808080].
	/// </summary>
	public static string GetGradeColorStrOnBright( int grade )
	{
		switch( grade )
		{
		case GradeRare:
			return strRare;
		case GradeNamed:
			return strEpic;
		case GradeSpecial:
			return strLegend;
		case GradeLegend:
			return strLuxury;
		case 6:
			return strUnique;
		}
		
		return "[#808080]";
	}
	
	/// <summary>
	/// Localization key numbers follow the grade. Unknown grades use the grade 1 name.
	/// </summary>
	public static string GetGradeName( int grade )
	{
		switch( grade )
		{
		case GradeRare:
			return Localization.Get("#S7_ItemGrade_2");
		case GradeNamed:
			return Localization.Get("#S7_ItemGrade_3");
		case GradeSpecial:
			return Localization.Get("#S7_ItemGrade_4");
		case GradeLegend:
			return Localization.Get("#S7_ItemGrade_5");
		case 6:
			return Localization.Get("#S7_ItemGrade_6");
		}
		
		return Localization.Get("#S7_ItemGrade_1");
	}
	
	/// <summary>
	/// アイテムのカテゴリを取得
	/// </summary>
	/// <returns>カテゴリ</returns>
	/// <param name="id">アイテムのID</param>
	public static Category GetItemCategory(string id)
	{
		// Stays None for a null id or an id that no check matches.
		Category ret = Category.None;
		
		if (id == null)
			return ret;
		
		// The checks run in order and the first match wins, so an id that passes several checks
		// gets the earliest category. An id passing IsBox maps to Category.Hit.
		if (GameData.IsRod(id))
			ret = Category.Rod;	//ロッド
		else if (GameData.IsReel(id))
			ret = Category.Reel;	//リール
		else if (GameData.IsLine(id))
			ret = Category.Line;	//ライン
		else if (GameData.IsLure(id))
			ret = Category.Lure;	//ルアー
		else if (GameData.IsBox(id))
			ret = Category.Hit;	//ヒットルアー
		else if (GameData.IsEtc(id))
			ret = Category.Etc;	//ETC品
		
		return ret;
	}
}

/// <summary>
/// Builds a color markup tag for an item name from the grade color of that item.
/// </summary>
internal class ShopColorV2 
{
	public static string ItemNameColorTag( string strItemID, int upgrade )
	{
		Color color;
		if( GameData.IsJewellery( strItemID ) == true )
		{		//ジュエリー
			// For jewellery the upgrade value acts as the grade. Values of 1 or less use the
			// normal grade, and values above 6 also fall to color1 inside GetGradeColor.
			if( upgrade <= 1 )
			{
				color = ShopInfo.GetGradeColor(ShopInfo.GradeNormal);
			}
			else
			{
				color = ShopInfo.GetGradeColor(upgrade);
			}
			
		}
		else
		{		//ジュエリー以外
			// Other items take their grade from the ShopItemData created for the id.
			ShopItemData data = ShopItemData.Create( strItemID );
			color = ShopInfo.GetGradeColor( data.m_iGrade );
		}
		
		// Scales each channel back to 0–255 and casts it to byte, which truncates. The hex text is
		// then wrapped in the same [#...] form as the tag constants.
		byte[] arrBytes= new byte[3]{(byte)(color.r * 255),(byte)(color.g * 255), (byte)(color.b * 255)};
		string strTagColor = "[#" + PhpManagerUtil.BytesToHex( arrBytes ) + "]";
		return strTagColor;
	}
}
