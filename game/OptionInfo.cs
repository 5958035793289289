/*
 * Holds the game's user options in static fields, exposes them through read-only properties, and
 * changes them through the Change methods, some of which also pass the new value to SoundManager
 * or PluginManager. LoadOptionData reads a fixed-order text file from
 * Application.persistentDataPath and then pushes most values back through the Change methods.
 * SaveOptionData writes the same fields in the same order, so the two methods must be edited
 * together. With no file, the language comes from the device locale through GetDeviceLanguage.
 * GetLanguage maps the enum back to a short code for the plugin.
 */
using UnityEngine;
using System.IO;

public class OptionInfo
{
	public static bool m_bBGM = true;
	/// <summary>
	/// Keeps its value while BGM is off, so turning BGM back on restores this level.
	/// </summary>
	private static int m_iVolumeBGM = 100;
	
	public static bool m_bSFX = true;
	private static int m_iVolumeSFX = 100;
	
	private static bool m_bDeviceVib = true;
	private static bool m_bUseDeviceAccelation = false;
	private static bool m_bDevicePush = true;
	private static bool m_bNoticePush = true;
	private static bool m_bNightPush = false;
	
	/// <summary>
	/// Stored, saved and loaded as a plain int; -1 is the value before anything is loaded or
	/// changed.
	/// </summary>
	private static int m_bFeedFacebook = -1;
	
	private static int m_iIngameGuide = 0;
	private static int m_iIngameStaminaGuide = 0;
	private static int m_iIngameStaminaWarning = 0;
	
	public static int nVolumeBGM {
		get {
			return m_iVolumeBGM;
		}
	}
	
	public static int nVolumeSFX {
		get {
			return m_iVolumeSFX;
		}
	}
	
	public static bool bDeviceVib {
		get {
			return m_bDeviceVib;
		}
	}
	
	public static bool bUseDeviceAccelation {
		get {
			return m_bUseDeviceAccelation;
		}
	}
	
	public static bool bUseDevicePush {
		get {
			return m_bDevicePush;
		}
	}
	
	public static bool bUseNoticePush {
		get {
			return m_bNoticePush;
		}
	}
	
	public static bool bUseNightPush {
		get {
			return m_bNightPush;
		}
	}
	
	
	public static int bFeedFacebook
	{
		get
		{
			return m_bFeedFacebook;
		}
	}
	
	public static int i_IngameGuide
	{
		get
		{
			return m_iIngameGuide;
		}
	}
	
	public static int i_IngameStaminaGuide
	{
		get
		{
			return m_iIngameStaminaGuide;
		}
	}	
	
	public static int i_IngameStaminaWarning
	{
		get
		{
			return m_iIngameStaminaWarning;
		}
	}
	
	
	/// <summary>
	/// Read as four bytes; LoadOptionData compares each nonzero byte with the device language, and
	/// SaveOptionData writes this value so a later load can tell whether it has changed.
	/// </summary>
	private static int m_iAddFont = 0x90508;
	public static int i_AddFont
	{
		get
		{
			return m_iAddFont;
		}
	}
	
	/// <summary>
	/// Used like m_iAddFont, but written as the last line of the option file and compared with that
	/// line.
	/// </summary>
	private static int m_iAddFont2 = 0x0d0c0b0a
		;
	public static int i_AddFont2
	{
		get
		{
			return m_iAddFont2;
		}
	}
	
	private static bool m_bScreenEffect = true;
	public static bool bScreenEffect
	{
		get
		{
			return m_bScreenEffect;
		}
	}
	
	private static LANGUAGE_OPTION m_eLanguage = LANGUAGE_OPTION.EN_KO;
	public static LANGUAGE_OPTION eLanguage
	{
		get
		{
			return m_eLanguage;
		}
	}

	///////////////////////////
	/// user functions
	
	// BGM 변경
	public static void ChangeVolumeBGMState( bool isOn )
	{
		// The flag is stored before the sound call, so later calls to ChangeVolumeBGM or to the
		// parameterless overload follow the new state.
		m_bBGM = isOn;
		
		if( m_bBGM == true ) {
			SoundManager.Instance.ChangeVolumeBGM( m_iVolumeBGM );
		}
		else {
			SoundManager.Instance.ChangeVolumeBGM( 0 );
		}
	}
	
	/// <summary>
	/// Reapplies the current on/off state without changing it: the stored volume if BGM is on,
	/// otherwise 0.
	/// </summary>
	public static void ChangeVolumeBGMState()
	{
		if( m_bBGM == true ) {
			SoundManager.Instance.ChangeVolumeBGM( m_iVolumeBGM );
		}
		else {
			SoundManager.Instance.ChangeVolumeBGM( 0 );
		}
	}
	
	// 효과음(SFX) 변경
	public static void ChangeVolumeSFXState( bool isOn )
	{
		m_bSFX = isOn;
		
		if( m_bSFX == true ) {
			SoundManager.Instance.ChangeVolumeSFX( m_iVolumeSFX );
		}
		else {
			SoundManager.Instance.ChangeVolumeSFX( 0 );
		}
	}
	
	public static void ChangeVolumeBGM( int nVol )
	{
		// Stored even when BGM is off. Example: with BGM off, ChangeVolumeBGM(60) saves 60 and
		// makes no sound call, and a later ChangeVolumeBGMState(true) sends 60.
		m_iVolumeBGM = nVol;
		if( m_bBGM == true ) {			
			SoundManager.Instance.ChangeVolumeBGM( nVol );
		}
	}
	
	public static void ChangeVolumeSFX( int nVol )
	{
		// Same rule as ChangeVolumeBGM: stored always, sent to SoundManager only while SFX is on.
		m_iVolumeSFX = nVol;
		if( m_bSFX == true ) {
			SoundManager.Instance.ChangeVolumeSFX( nVol );
		}
	}

	public static void ChangeDeviceVib( bool bVib )
	{
		m_bDeviceVib = bVib;
	}
	
	public static void ChangeDeviceAccel( bool bAccel )
	{
		m_bUseDeviceAccelation = bAccel;
	}
	
	public static void ChangeDevicePush( bool bPush )
	{
		m_bDevicePush = bPush;
		PluginManager.Instance.Push_setPush( m_bDevicePush );
	}
	
	public static void ChangeNoticePush( bool bPush )
	{
		m_bNoticePush = bPush;
		// Turning notices off also forces night push off; turning them on leaves night push as it
		// was.
		if( m_bNoticePush == false )
		{
			ChangeNightPush( false );
		}
	}
	
	public static void ChangeNightPush( bool bPush )
	{
		m_bNightPush = bPush;
	}
	
	public static void ChangeUseFacebookFeed( int bUpload )
	{
		m_bFeedFacebook = bUpload;
	}
		
	public static void ChangeScreenEffect( bool bEffect )
	{
		m_bScreenEffect = bEffect;
	}

	/// <summary>
	/// Only stores the language, and reports success to func.
	/// </summary>
	public static void ChangeLanguage( LANGUAGE_OPTION eLanguage, Localization.DelegateLoad func = null )
	{
		// Any callback is told true straight away, because nothing here can fail.
		m_eLanguage = eLanguage;
		if( func != null ) func( true );
	}
	
	public static void ChangeLanguageForNuPatch( LANGUAGE_OPTION eLanguage )
	{
		m_eLanguage = eLanguage;
	}
	
	public static void ChangeIngameGuideCnt( int ingameCnt )
	{
		m_iIngameGuide = ingameCnt;
	}

	public static void ChangeIngameStaminaGuideCnt( int Cnt )
	{
		m_iIngameStaminaGuide = Cnt;
	}
	
	public static void ChangeIngameStaminaWarningCnt( int Cnt )
	{
		m_iIngameStaminaWarning = Cnt;
	}
	
	// 옵션 데이터 로드
	public static void LoadOptionData(bool bLoadFont = true)
	{
		// The same path is used by SaveOptionData, so both methods read and write one file.
		string strFileName = Application.persistentDataPath + "/option.txt";
		
		try
		{
			if (File.Exists(strFileName))
			{
				FileStream fs = new FileStream(strFileName, FileMode.Open, FileAccess.Read);
				StreamReader sr = new StreamReader(fs, System.Text.Encoding.Default);
				
				sr.BaseStream.Seek(0, SeekOrigin.Begin);
				
				string strLine = string.Empty;
				
				// Each TryParse sets its field to false or 0 when the line is missing or
				// unreadable, because ReadLine returns null past the end. A shorter file from
				// before the later fields existed therefore loads those fields as 0.
				strLine = sr.ReadLine(); bool.TryParse(strLine, out m_bBGM);
				strLine = sr.ReadLine(); int.TryParse(strLine, out m_iVolumeBGM);
				strLine = sr.ReadLine(); bool.TryParse(strLine, out m_bSFX);
				strLine = sr.ReadLine(); int.TryParse(strLine, out m_iVolumeSFX);
				strLine = sr.ReadLine(); bool.TryParse(strLine, out m_bDeviceVib);
				strLine = sr.ReadLine(); bool.TryParse(strLine, out m_bUseDeviceAccelation);
				strLine = sr.ReadLine(); int.TryParse(strLine, out m_bFeedFacebook);
				strLine = sr.ReadLine(); bool.TryParse(strLine, out m_bScreenEffect);
				strLine = sr.ReadLine(); int.TryParse(strLine, out m_iIngameGuide);
				
				/////////////// # 언어
				int iLanguage = 0;
				strLine = sr.ReadLine(); int.TryParse(strLine, out iLanguage);
				
				// The int is cast without a range check, so any stored number becomes the
				// language.
				m_eLanguage = (LANGUAGE_OPTION)iLanguage;
				//////////////////////////////////////

				strLine = sr.ReadLine(); bool.TryParse(strLine, out m_bDevicePush);
				int iVersion = 0;
				// This slot holds the m_iAddFont value written by SaveOptionData. A file that
				// lacks it reads 0, which sends the load into the device-language check below.
				strLine = sr.ReadLine(); int.TryParse(strLine, out iVersion);
				
				strLine = sr.ReadLine(); int.TryParse(strLine, out m_iIngameStaminaGuide);
				strLine = sr.ReadLine(); int.TryParse(strLine, out m_iIngameStaminaWarning);
				
				int nFont = 0;
				// Read from the last line, which SaveOptionData fills with m_iAddFont2.
				strLine = sr.ReadLine(); int.TryParse(strLine, out nFont);
			
				sr.Close();
				
				///////////////////////
				if (m_iAddFont != iVersion)
				{
					// Runs only when the stored value differs from the current constant, and it
					// may replace the loaded language with the device language.
					LANGUAGE_OPTION eLang = GetDeviceLanguage();
					
					// The constant is split into four bytes, lowest first, and each byte is
					// compared as a LANGUAGE_OPTION value.
					int iKorea = m_iAddFont & 0xFF;
					int iJapan = (m_iAddFont >> 8) & 0xFF;
					int iChina = (m_iAddFont >> 16) & 0xFF;
					int iTaiwan = (m_iAddFont >> 24) & 0xFF;
					
					// A zero byte is skipped so it can never match. If no byte equals the device
					// language, the language read from the file is kept.
					if(eLang == (LANGUAGE_OPTION)iKorea && iKorea != 0)
						m_eLanguage = eLang;
					else if(eLang == (LANGUAGE_OPTION)iJapan && iJapan != 0)
						m_eLanguage = eLang;
					else if(eLang == (LANGUAGE_OPTION)iChina && iChina != 0)
						m_eLanguage = eLang;
					else if(eLang == (LANGUAGE_OPTION)iTaiwan && iTaiwan != 0)
						m_eLanguage = eLang;
				}
				
				//////////////////////////////////
				///////////////////////
				if (m_iAddFont2 != nFont)
				{
					// Same check as above, driven by m_iAddFont2 and the last line of the file.
					// Both blocks can only set the device language, so running both gives the same
					// result as running one.
					LANGUAGE_OPTION eLang = GetDeviceLanguage();
					
					int iKorea = m_iAddFont2 & 0xFF;
					int iJapan = (m_iAddFont2 >> 8) & 0xFF;
					int iChina = (m_iAddFont2 >> 16) & 0xFF;
					int iTaiwan = (m_iAddFont2 >> 24) & 0xFF;
					
					if (eLang == (LANGUAGE_OPTION)iKorea && iKorea != 0)
						m_eLanguage = eLang;
					else if (eLang == (LANGUAGE_OPTION)iJapan && iJapan != 0)
						m_eLanguage = eLang;
					else if (eLang == (LANGUAGE_OPTION)iChina && iChina != 0)
						m_eLanguage = eLang;
					else if (eLang == (LANGUAGE_OPTION)iTaiwan && iTaiwan != 0)
						m_eLanguage = eLang;
				}
				
				// 플러그인에 언어 알림
				PluginInfo.SetInGameLanguge( GetLanguage(m_eLanguage) );
				
				if ( D.L )
				{
					Debug.Log( "Load Option Data Success." );
				}

			}
			else
			{
				// 디바이스에 설정된 언어를 가지고 게임에서 쓰는 언어설정값을 반환한다
				m_eLanguage = GetDeviceLanguage();
				
				if ( D.L ) {
					Debug.LogError("m_eLanguage2 = " + m_eLanguage);
				} else {
					// Nothing
				}
			}
		}
		catch ( System.Exception ex )
		{
			if ( D.L ) {
				Debug.LogError( "LoadOptionData Exception : " + ex.Message );
			}
			else
			{
				// Nothing
			}
		}
		
		// Runs after a successful load, after a missing file and after an exception, so
		// SoundManager and the other settings are always reapplied. After a failure the values are
		// the defaults or whatever was parsed before the error.
		ChangeVolumeBGM(m_iVolumeBGM);
		ChangeVolumeSFX(m_iVolumeSFX);
		
		// Called after the volume calls: if the sound is off, this sends 0, and that 0 is what
		// SoundManager ends up with.
		ChangeVolumeBGMState(m_bBGM);
		ChangeVolumeSFXState(m_bSFX);
		
		ChangeDeviceVib(m_bDeviceVib);
		ChangeDeviceAccel(m_bUseDeviceAccelation);
		ChangeUseFacebookFeed(m_bFeedFacebook);
		
		// 로고에서 초기화 되면 안됨.
		if( bLoadFont == true )
		{
			// m_eLanguage was already set above, so a false bLoadFont only skips the
			// ChangeLanguage call and does not change the stored language.
			ChangeLanguage(m_eLanguage, null);
		}
		ChangeScreenEffect(true);
		ChangeIngameGuideCnt(m_iIngameGuide);
		ChangeIngameStaminaGuideCnt( m_iIngameStaminaGuide );
		ChangeIngameStaminaWarningCnt( m_iIngameStaminaWarning );
		
	}
	
	// 옵션 데이터 저장
	public static void SaveOptionData()
	{
		string strFileName = Application.persistentDataPath + "/option.txt";
		
		try
		{
			// FileMode.Create truncates an existing file, so each save replaces every line. The
			// order below must match the reads in LoadOptionData.
			FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write);
			StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.Default );
			
			sw.BaseStream.Seek(0, SeekOrigin.Begin);
			
			sw.WriteLine(m_bBGM.ToString());
			sw.WriteLine(m_iVolumeBGM.ToString());
			sw.WriteLine(m_bSFX.ToString());
			sw.WriteLine(m_iVolumeSFX.ToString());
			sw.WriteLine(m_bDeviceVib.ToString());
			sw.WriteLine(m_bUseDeviceAccelation.ToString());
			sw.WriteLine(m_bFeedFacebook.ToString());
			sw.WriteLine(m_bScreenEffect.ToString());
			sw.WriteLine(m_iIngameGuide.ToString());
			
			// Written as the enum's int so that the int.TryParse and cast in LoadOptionData can
			// read it back.
			sw.WriteLine( ((int)m_eLanguage).ToString() );
			
			sw.WriteLine(m_bDevicePush.ToString());
			// Writing the current constant into the version slot means the next load finds a match
			// and skips the device-language check.
			sw.WriteLine(m_iAddFont.ToString());
			
			sw.WriteLine(m_iIngameStaminaGuide.ToString());
			sw.WriteLine(m_iIngameStaminaWarning.ToString());

			sw.WriteLine(m_iAddFont2.ToString());
			
			sw.Close();
			
			if ( D.L )
			{
				Debug.Log( "Save Option Data Success." );
			}
		}
		catch ( System.Exception ex )
		{
			if ( D.L ) {
				Debug.LogError( "SaveOptionData Exception : " + ex.Message );
			}
			else
			{
				// Nothing
			}
		}
	}
	
	private static LANGUAGE_OPTION GetDeviceLanguage()
	{
		bool bNotFind = false;
		
		// Lower-casing lets the switch and prefix tables use lower-case keys only.
		string strDeviceLanguage = PluginInfo.GetLanguage().ToLower();
		
		// EN_US is the fallback when neither the exact codes nor the prefixes below match.
		LANGUAGE_OPTION eLang = LANGUAGE_OPTION.EN_US;
		switch(strDeviceLanguage)
		{
		case "ko":
			eLang = LANGUAGE_OPTION.EN_KO;
			break;
		case "fr":
			eLang = LANGUAGE_OPTION.EN_FR;
			break;
		case "de":
			eLang = LANGUAGE_OPTION.EN_DE;
			break;
		case "es":
			eLang = LANGUAGE_OPTION.EN_ES;
			break;
		case "es-mx":
			eLang = LANGUAGE_OPTION.EN_ES;
			break;
		case "ja":
			eLang = LANGUAGE_OPTION.EN_JP;
			break;
		case "zh-hans":
			eLang = LANGUAGE_OPTION.EN_ZH_Hans;
			break;
		case "zh-hant":
			eLang = LANGUAGE_OPTION.EN_ZH_Hant;
			break;
		case "zh":
			eLang = LANGUAGE_OPTION.EN_ZH_Hant;
			break;
		case "ru":
			eLang = LANGUAGE_OPTION.EN_RU;
			break;
		case "pt-pt":
			eLang = LANGUAGE_OPTION.EN_PR;
			break;
		case "pt":
			eLang = LANGUAGE_OPTION.EN_PR;
			break;
		case "vi":
			eLang = LANGUAGE_OPTION.EN_VN;
			break;
		case "th":
			eLang = LANGUAGE_OPTION.EN_TH;
			break;
		case "id":
			eLang = LANGUAGE_OPTION.EN_ID;
			break;
		case "in":
			eLang = LANGUAGE_OPTION.EN_ID;
			break;
		case "ms":
			eLang = LANGUAGE_OPTION.EN_MY;
			break;
		default:
			// Codes with a region, such as "pt-br", reach the prefix search below.
			bNotFind = true;
			break;
		}
		
		
		if(bNotFind)
		{
			// Order matters. "zh-hans-" and "zh-hant-" come before "zh-", so "zh-hans-cn" maps to
			// EN_ZH_Hans and not to the traditional value given to a bare "zh-" prefix.
			HeaderLanguage[] hdrs = new HeaderLanguage[] {
				new HeaderLanguage("ko-", LANGUAGE_OPTION.EN_KO),
				new HeaderLanguage("fr-", LANGUAGE_OPTION.EN_FR),
				new HeaderLanguage("de-", LANGUAGE_OPTION.EN_DE),
				new HeaderLanguage("es-", LANGUAGE_OPTION.EN_ES),
				new HeaderLanguage("ja-", LANGUAGE_OPTION.EN_JP),
				new HeaderLanguage("zh-hans-", LANGUAGE_OPTION.EN_ZH_Hans),
				new HeaderLanguage("zh-hant-", LANGUAGE_OPTION.EN_ZH_Hant),
				new HeaderLanguage("zh-", LANGUAGE_OPTION.EN_ZH_Hant),
				new HeaderLanguage("ru-", LANGUAGE_OPTION.EN_RU),
				new HeaderLanguage("pt-", LANGUAGE_OPTION.EN_PR),
				new HeaderLanguage("vi-", LANGUAGE_OPTION.EN_VN),
				new HeaderLanguage("th-", LANGUAGE_OPTION.EN_TH),
				new HeaderLanguage("id-", LANGUAGE_OPTION.EN_ID),
				new HeaderLanguage("ms-", LANGUAGE_OPTION.EN_MY)
			};
			
			foreach(HeaderLanguage hdr in hdrs)
			{
				// IndexOf equal to 0 means the code starts with the prefix. Example: "pt-br"
				// matches "pt-" and gives EN_PR, while "en-gb" matches nothing and stays EN_US.
				if(strDeviceLanguage.IndexOf(hdr.header) == 0)
				{
					eLang = hdr.lang;
					bNotFind = false;
					break;
				}
			}
			
			if(bNotFind)
			{
				if(D.L) Debug.LogError("GetDeviceLanguage: case2 fail, " + strDeviceLanguage + " -> " + eLang);
			}
			else
			{
				if(D.L) Debug.Log("GetDeviceLanguage: case2 ok, " + strDeviceLanguage + " -> " + eLang);
			}
		}
		else if(D.L) Debug.Log("GetDeviceLanguage: case1 ok, " + strDeviceLanguage + " -> " + eLang);
		return eLang;
	}

	public static string GetLanguage( LANGUAGE_OPTION language )
	{
		// Roughly the reverse of GetDeviceLanguage. Several device codes map to one value, so "zh"
		// comes back as "zh-hant" and "pt-pt" as "pt".
		switch( language )
		{
			case LANGUAGE_OPTION.EN_KO:
				return "ko";
			case LANGUAGE_OPTION.EN_FR:
				return "fr";
			case LANGUAGE_OPTION.EN_DE:
				return "de";
			case LANGUAGE_OPTION.EN_ES:
				return "es";
			case LANGUAGE_OPTION.EN_JP:
				return "ja";
			case LANGUAGE_OPTION.EN_ZH_Hans:
				return "zh-hans";
			case LANGUAGE_OPTION.EN_ZH_Hant:
				return "zh-hant";
			case LANGUAGE_OPTION.EN_RU:
				return "ru";
			case LANGUAGE_OPTION.EN_PR:
				return "pt";
			case LANGUAGE_OPTION.EN_VN:
				return "vi";
			case LANGUAGE_OPTION.EN_TH:
				return "th";
			case LANGUAGE_OPTION.EN_ID:
				return "id";
			case LANGUAGE_OPTION.EN_MY:
				return "ms";
		}
		// Returned for EN_US and for any value not listed above.
		return "none";
	}
	
	/// <summary>
	/// Pairs a locale-code prefix with the language that GetDeviceLanguage returns when the device
	/// code starts with that prefix.
	/// </summary>
	private class HeaderLanguage
	{
		public string header;
		public LANGUAGE_OPTION lang;
		public HeaderLanguage(string a, LANGUAGE_OPTION b)
		{
			header = a;
			lang = b;
		}
	}
}
