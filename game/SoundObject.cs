/*
 * Loads a scene's ambient, music and effect clips from asset bundles fetched with WWW, gives each
 * sound channel a child GameObject with its own AudioSource, and plays or stops those channels on
 * request. Init or Init2 is the entry point: it destroys the clips from the last load, then chains
 * coroutine loads through callbacks, so volume is applied only after the sources exist. Every
 * loaded clip is recorded in m_listAudio_WWW so the next Init can destroy it. The play and stop
 * wrappers read the option flags in OptionInfo and index m_auClipEffect by a scene's effect enum,
 * so they should match the scene that was last loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundObject : MonoBehaviour
{
	/// <summary>
	/// Clips for the current scene's effects, sized to that scene's EFFECT_SOUND_MAX and indexed by
	/// casting its effect enum; InitEffectSound replaces the array on each load.
	/// </summary>
	private AudioClip[] m_auClipEffect;
	private AudioClip m_auClipAmbient;
	/// <summary>
	/// Holds the non-looping intro music on the intro scene, or the looping fight music in game.
	/// </summary>
	private AudioClip m_auClipFighting;
	private AudioClip m_auClipBossFighting;
	/// <summary>
	/// Shared source for one-shot effects: PlayOneShot lets several clips overlap on it, unlike the
	/// dedicated sources below, which are played, checked and stopped one at a time.
	/// </summary>
	private AudioSource m_auSourceEffect;
	private AudioSource m_auSourceAmbient;
	private AudioSource m_auSourceFighting;
	private AudioSource m_auSourceBossFighting;

/*/////////////////////////////INGAME//////////////////////////////*/
	private AudioClip m_auClipReelReleasing;
	private AudioSource m_auSourceReelReleasing;
	private AudioClip m_auClipReeling;
	private AudioSource m_auSourceReeling;
	private AudioClip m_auClipSplash;
	private AudioSource m_auSourceSplash;
	private AudioClip m_auClipStruggling;
	private AudioSource m_auSourceStruggling;
	/// <summary>
	/// The count source has no clip field of its own; it takes its clip from m_auClipEffect at the
	/// Shop or InGame CountLength index.
	/// </summary>
	private AudioSource m_auSourceCount;
	private AudioClip m_auClipBigNum;
	private AudioSource m_auSourceBigNum;
	private AudioClip m_auClipTensionWarning;
	private AudioSource m_auSourceTensionWarning;
	private AudioClip m_auClipRouletteSpin;
	private AudioSource m_auSourceRouletteSpin;


	/// <summary>
	/// Owns every clip the loaders below produce; ClearAudio destroys all of them before the next
	/// scene's load.
	/// </summary>
	private List<AudioClip> m_listAudio_WWW = new List<AudioClip>();

	/// <summary>
	/// Only element 0 is read, by the Intro case of InitAmbientSound.
	/// </summary>
	private static readonly string[] m_strIntroAmbientSound =
	{
		"amb_sea_01",
	};
	/// <summary>
	/// Element i becomes m_auClipEffect[i] and is also the asset name looked up inside the
	/// IntroEffectSound bundle.
	/// </summary>
	private static readonly string[] m_strIntroEffectSound =
	{
		"07_play_reel_01",
		"Intro_impact",
		"play_casting_01",
		"play_casting_01_01",
		"play_casting_02",
		"play_Fish_fight",
		"play_fish_jump01_01",
		"play_fishing_rod01",
	};

	/// <summary>
	/// Indexed by WorldMapData.nSelMapPage, with negative pages clamped to 0, so map page 2 selects
	/// the third entry, and pages 0 and 4 select the same name.
	/// </summary>
	private static readonly string[] m_strInGameAmbientSound =
	{
		"amb_sea_vacation_spot",
		"amb_lake",
		"amb_sea_01",
		"amb_river",
		"amb_sea_vacation_spot",
		"amb_lake",
		"amb_sea_01",
	};

	/// <summary>
	/// Only the first INGAME_EFFECT_SOUND.EFFECT_SOUND_MAX entries are copied into the load list;
	/// each is looked up by name in the InGameEffectSound bundle.
	/// </summary>
	private static readonly string[] m_strInGameEffectSound =
	{
		"02_play_energy_use",
		"02_play_gauge_select_001",
		"02_play_gauge_select_002",
		"02_play_hit_001",
		"02_play_hit_002",
		"02_play_lose",
		"02_play_nice",
		"02_play_perfect",
		"02_play_slash",
		"02_play_warning",
		"02_result_fish_001",
		"02_result_fish_002",
		"03_play_count",
		"03_play_gauge_01",
		"03_result_fish_touch",
		"07_play_big_num",
		"07_play_escape",
		"07_play_excellent_01",
		"07_play_excellent_02",
		"07_play_excellent_03",
		"07_play_excellent_04",
		"07_play_excellent_04",
		"07_play_reel_01",
		"07_play_result_mark",
		"07_play_result_new_fish",
		"play_casting_01",
		"play_casting_01_01",
		"play_casting_02",
		"play_Fish_fight",
		"play_fish_jump01_01",
		"play_fish_jump01_03",
		"play_fish_jump04",
		"play_fish_zoom_in",
		"play_fishing_gut_snaps",
		"play_fishing_rod01",
		"play_fishing_rod02",
		"play_reel_02",
		"play_snatch",
		"play_thunder_01",
		"result_break_record",
		"result_fish",
		"result_fish_aquarium",
		"result_fish_big",
		"result_fish_landing",
		"result_score_check",
		"result_fish_landing_named",
		"text_effect_01",
		"text_effect_03",
		"roulette_spin",
		"light_effect",
		"Fishing_FEVER",
		"result_landing_ready",
		"result_landing_end",
		"Miss01",
	};

	/// <summary>
	/// Only element 0 is read, by the iQuarium case of InitAmbientSound.
	/// </summary>
	private static readonly string[] m_strAquaAmbientSound =
	{
		"aquarium_water",
		"none",
	};

	/// <summary>
	/// These names are all read from the one AquaEffectSound bundle, which LoadingAudio_Effect2
	/// fetches by a fixed file name.
	/// </summary>
	private static readonly string[] m_strAquaEffectSound =
	{
		"02_aquarium_touch",
		"03_aquarium_move",
        "07_play_result_mark",
		"aquarium_fish",
	};

	private static readonly string[] m_strGachaEffectSound =
	{
		"03_gift_box_turn",
		"03_gift_box_01",
		"03_gift_box_02",
		"03_gift_box_03",
	};
	/// <summary>
	/// Several names also appear in other tables, but here each is looked up in the ShopEffectSound
	/// bundle, so that bundle must hold it as well.
	/// </summary>
	private static readonly string[] m_strShopEffectSound =
	{
		"result_score_check",
		"03_play_gauge_01",
		"03_gift_box_01",
		"07_play_result_mark",
	};
/*//////////////////////////////////////////////////////////////////*/
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void SetParent(GameObject obj)
	{
		// Parents every created source object under this object, so they follow its transform and
		// are destroyed along with it.
		obj.transform.parent = this.transform;
	}

	/// <summary>
	/// Receives the loaded clip, or null when the download failed.
	/// </summary>
	public delegate void DelegateAudioClip( AudioClip audioclip );
	/// <summary>
	/// Receives the success flag at the end of a load chain.
	/// </summary>
	public delegate void DelegateAudioClipReault( bool bResult );

	// 메인 함수
	public void Init( SCENE_PROC eSceneProc, DelegateAudioClipReault func )
	{
		// The nested callbacks run the ambient load first and the effect load second, because each
		// finishes on a later frame; volume is set inside each callback so it reaches sources that
		// did not exist when Init was called. Only the effect result reaches func: the ambient
		// bResult is not read, so scenes with no ambient case, such as Shop, still load their
		// effects.
		ClearAudio();
		InitAmbientSound( eSceneProc,
				delegate(bool bResult)
			{
				ChangeVolumeBGM();
				InitEffectSound( eSceneProc,
						delegate( bool bResult2 )
					{
						ChangeVolumeSFX();
						func( bResult2 );
				});
		});
	}

	// 메인 함수
	public void Init2( SCENE_PROC eSceneProc, DelegateAudioClipReault func )
	{
		// Same as Init but skips ambient and music, so only effect sources are created and only
		// the SFX volume is applied.
		ClearAudio();
		InitEffectSound( eSceneProc,
		delegate( bool bResult2 )
		{
			ChangeVolumeSFX();
			func( bResult2 );
		});
	}

	void ClearAudio()
	{
		// Destroys each recorded clip, then empties the list so a later call does not touch clips
		// already destroyed.
		foreach( AudioClip clip in m_listAudio_WWW )
		{
			DestroyImmediate( clip, false );
		}
		m_listAudio_WWW.Clear();
	}

	// 내부 호출
	void _LoadingAudio( string strPathFilename, DelegateAudioClip func )
	{
		// The coroutines run on this MonoBehaviour, so a load in progress stops if this object is
		// destroyed or its GameObject is deactivated.
		StartCoroutine( LoadingAudio( strPathFilename, func ) );
	}

	// 내부 호출
	void _LoadingAudio_Effect( List<string> strPathFilename, AudioClip[] auClipEffects, DelegateAudioClipReault func )
	{
		StartCoroutine( LoadingAudio_Effect( strPathFilename, auClipEffects, func ) );
	}

	void _LoadingAudio_Effect2( List<string> strPathFilename, AudioClip[] auClipEffects, string strbundleName, DelegateAudioClipReault func )
	{
		StartCoroutine( LoadingAudio_Effect2( strPathFilename, auClipEffects, strbundleName, func ) );
	}

	IEnumerator LoadingAudio( string strPathFilename, DelegateAudioClip func )
	{
		// Names containing BGM_Main come from the default path's Sound folder; any other, such as
		// BGM_Fish or IntroBGM01, comes from the patch path root. The same string is both the
		// bundle file name and the asset name inside it.
		string url = " ";
		if( strPathFilename.Contains("BGM_Main") )
		{
			url = PatchInfo.WWWFileDefaultPath + "/Sound/" + strPathFilename + ".unity3d";
		}
		else
		{
			url = PatchInfo.WWWFilePatchPath + "/" + strPathFilename + ".unity3d";
		}

		WWW web = new WWW( url );
		yield return web;

		// On error func receives null, which each caller in InitAmbientSound treats as failure.
		if( web.error != null )
		{
			if( D.L ){ Debug.LogError( "FILE NOT FOUND, " + url ); }
			func( null );
			yield break;
		}
		AssetBundle ab_bundle = web.assetBundle;
		UnityEngine.Object asset = UnityUtil.LoadAsset( ab_bundle, strPathFilename, typeof( AudioClip ) );
		// The clip is recorded before func runs, so ClearAudio can destroy it later wherever func
		// stores it.
		m_listAudio_WWW.Add( asset as AudioClip );

		func( asset as AudioClip );
		// Unload(false) frees the bundle's data but keeps the clip that was already loaded from
		// it.
		ab_bundle.Unload( false );
	}

	IEnumerator LoadingAudio_Effect( List<string> strPathFilename, AudioClip[] auClipEffects, DelegateAudioClipReault func )
	{
		// Downloads one bundle per name, in order, stopping at the first error; clips fetched
		// before that error remain in auClipEffects and m_listAudio_WWW.
		for( int i = 0; i < strPathFilename.Count; ++i )
		{
			string url = PatchInfo.WWWFileDefaultPath + "/Sound/" + strPathFilename[i] + ".unity3d";
			WWW web = new WWW( url );
			yield return web;

            if( web.error != null )
            {
				if( D.L ){ Debug.LogError( "FILE NOT FOUND, " + url ); }
				func( false );
				yield break;
            }
			AssetBundle ab_bundle = web.assetBundle;
			UnityEngine.Object asset = UnityUtil.LoadAsset( ab_bundle, strPathFilename[i], typeof( AudioClip ) );
			m_listAudio_WWW.Add( asset as AudioClip );
			// Slot i holds name i, so enum-cast indexing works only if the list is in enum order.
			auClipEffects[i] = asset as AudioClip;
			ab_bundle.Unload( false );
		}
		func( true );
	}

	IEnumerator LoadingAudio_Effect2( List<string> strPathFilename, AudioClip[] auClipEffects, string strBundleName, DelegateAudioClipReault func )
	{
		// Aqua effects come from one bundle at the patch path with a fixed file name; a null
		// bundle counts as failure here as well as a WWW error.
		if( strBundleName.Contains("AquaEffectSound") )
		{
			if( D.L ){ Debug.LogError( "LoadingAudio_Effect2: " + strBundleName + ", count=" + strPathFilename.Count ) ; }
			string url = PatchInfo.WWWFilePatchPath + "/AquaEffectSound.unity3d";
			WWW web = new WWW( url );
			yield return web;
			if( web.error != null || web.assetBundle == null )
			{
				if( D.L ){ Debug.LogError( "ab_bundle == null" ); }
				func( false );
				yield break;
			}
			AssetBundle ab_bundle = web.assetBundle;
			// Every name is looked up in the same bundle, so a single download serves the whole
			// table, unlike LoadingAudio_Effect's one bundle per clip.
			for( int i = 0; i < strPathFilename.Count; ++i )
			{
				UnityEngine.Object asset = UnityUtil.LoadAsset( ab_bundle, strPathFilename[i], typeof( AudioClip ) );
				m_listAudio_WWW.Add( asset as AudioClip );
				auClipEffects[i] = asset as AudioClip;
			}
			web.assetBundle.Unload( false );
		}
		else
		{
			string url = " ";

			// Gacha, InGame and Shop bundles come from the patch path root; any other name, which
			// from InitEffectSound can only be IntroEffectSound, comes from the default path's
			// Sound folder.
			if( strBundleName.Contains("GachaEffectSound") 
				|| strBundleName.Contains("InGameEffectSound")
				|| strBundleName.Contains("ShopEffectSound") )
			{
				url = PatchInfo.WWWFilePatchPath + "/" + strBundleName + ".unity3d";
			}
			else
			{
				url = PatchInfo.WWWFileDefaultPath + "/Sound/" + strBundleName + ".unity3d";
			}
			WWW web = new WWW( url );
			yield return web;
			if( web.error != null )
			{
				if( D.L ){ Debug.LogError( "FILE NOT FOUND, " + url ); }
				func( false );
				yield break;
			}
			AssetBundle ab_bundle = web.assetBundle;
			for( int i = 0; i < strPathFilename.Count; ++i )
			{
				UnityEngine.Object asset = UnityUtil.LoadAsset( ab_bundle, strPathFilename[i], typeof( AudioClip ) );
				m_listAudio_WWW.Add( asset as AudioClip );
				auClipEffects[i] = asset as AudioClip;
			}
			ab_bundle.Unload( false );
		}
		// True here means the bundle downloaded; the loops above do not check the looked-up clips
		// for null.
		func( true );
	}

	// 기본 Ambient 사운드
	void InitAmbientSound( SCENE_PROC eSceneProc, DelegateAudioClipReault func )
	{
		// Each case chains its loads through callbacks and calls func exactly once, whichever step
		// fails.
		switch( eSceneProc )
		{
			case SCENE_PROC.Intro:
			// Intro loads the ambient clip, then IntroBGM01 into the fighting source with loop
			// off; the ambient source is created last and does not loop either.
			_LoadingAudio( m_strIntroAmbientSound[0], delegate( AudioClip audioclip )
			{
				if( audioclip != null )
				{
					m_auClipAmbient = audioclip;
					// The fighting source is created before its clip arrives, so it exists without
					// a clip if the music load fails.
					GameObject obj_FightingSound = new GameObject();
					obj_FightingSound.name = "FightingSound";
					m_auSourceFighting = obj_FightingSound.AddComponent<AudioSource>();
					SetParent( obj_FightingSound );
					_LoadingAudio( "IntroBGM01", delegate( AudioClip audioclip2 )
						{
							if( audioclip2 != null )
							{
								m_auClipFighting = audioclip2;
								m_auSourceFighting.clip = m_auClipFighting;
								m_auSourceFighting.loop = false;
								m_auSourceFighting.playOnAwake = false;

								CreateAmbientSound( false );

								func( true );
							}
							else
							{
								func( false );
							}
					});
				}
				else
				{
					func( false );
				}
			});
			break;
			case SCENE_PROC.InGame:
			case SCENE_PROC.InGameSkill:
			// The selected map page picks the ambient name; a negative page falls back to entry 0.
			int nMapNo = WorldMapData.nSelMapPage;
			if( nMapNo < 0 )
			{
				if( D.L ){ Debug.LogWarning( "nMapNo < 0" ); }
				nMapNo = 0;
			}
			_LoadingAudio( m_strInGameAmbientSound[nMapNo], delegate( AudioClip audioclip )
			{
				if( audioclip != null )
				{
					m_auClipAmbient = audioclip;
					GameObject obj_FightingSound = new GameObject();
					obj_FightingSound.name = "FightingSound";
					m_auSourceFighting = obj_FightingSound.AddComponent<AudioSource>();
					SetParent( obj_FightingSound );
					// In game the fight and boss music both loop, and the ambient source, created
					// only after both loads succeed, loops too.
					_LoadingAudio( "BGM_Fish", delegate( AudioClip audioclip2 )
						{
							if( audioclip2 != null )
							{
								m_auClipFighting = audioclip2;
								m_auSourceFighting.clip = m_auClipFighting;
								m_auSourceFighting.loop = true;
								m_auSourceFighting.playOnAwake = false;

								GameObject obj_BossFightingSound = new GameObject();
								obj_BossFightingSound.name = "BossFightingSound";
								m_auSourceBossFighting = obj_BossFightingSound.AddComponent<AudioSource>();
								SetParent( obj_BossFightingSound );
								_LoadingAudio( "BGM_Boss", delegate( AudioClip audioclip3 )
									{
										if( audioclip3 != null )
										{
											m_auClipBossFighting = audioclip3;
											m_auSourceBossFighting.clip = m_auClipBossFighting;
											m_auSourceBossFighting.loop = true;
											m_auSourceBossFighting.playOnAwake = false;

											CreateAmbientSound( true );
											func( true );
										}
										else
										{
											func( false );
										}
								});
							}
							else
							{
								func( true );
							}
					});
				}
				else
				{
					func( false );
				}
			});
			break;
			case SCENE_PROC.iQuarium:
			// The aquarium loads only a looping ambient clip; no fighting or boss source is
			// created in this case.
			_LoadingAudio( m_strAquaAmbientSound[0], delegate( AudioClip audioclip )
			{
				if( audioclip != null )
				{
					m_auClipAmbient = audioclip;
					CreateAmbientSound( true );
					func( true );
				}
				else
				{
					func( false );
				}
			});
			break;
			default:
			// Scenes with no ambient case report failure at once; Init ignores that result and
			// goes on to the effects.
			func( false );
			return;
		}
	}

	/// <summary>
	/// Every caller runs this only after m_auClipAmbient is loaded; each call creates a new child
	/// object and replaces the field.
	/// </summary>
	void CreateAmbientSound(bool bLoop)
	{
		GameObject obj_AmbientSound = new GameObject();
		obj_AmbientSound.name = "AmbientSound";
		m_auSourceAmbient = obj_AmbientSound.AddComponent<AudioSource>();
		SetParent( obj_AmbientSound );
		m_auSourceAmbient.clip = m_auClipAmbient;
		m_auSourceAmbient.loop = bLoop;
		m_auSourceAmbient.playOnAwake = false;
	}

	// 기본 Effect 사운드
	void InitEffectSound( SCENE_PROC eSceneProc, DelegateAudioClipReault func )
	{
		// Builds the scene's name list and bundle name, then creates the shared effect source and
		// an array sized to the enum's EFFECT_SOUND_MAX for the loader to fill.
		int nCount = 0;
		List<string> listSoundName = new List<string>();
		string strBundleName = "IntroEffectSound";

		switch( eSceneProc )
		{
			case SCENE_PROC.Intro:
			strBundleName = "IntroEffectSound";
			// The name tables must hold at least EFFECT_SOUND_MAX entries, listed in enum order, because the
			// enum values later index m_auClipEffect.
			nCount = (int)INTRO_EFFECT_SOUND.EFFECT_SOUND_MAX;
			for( int i = 0; i < nCount; ++i )
			{
				listSoundName.Add( m_strIntroEffectSound[i] );
			}
			break;
			case SCENE_PROC.Shop:
			strBundleName = "ShopEffectSound";
			nCount = (int)SHOP_EFFECT_SOUND.EFFECT_SOUND_MAX;
			for( int i = 0; i < nCount; ++i )
			{
				listSoundName.Add( m_strShopEffectSound[i] );
			}
			break;
			case SCENE_PROC.InGame:
			case SCENE_PROC.InGameSkill:
			strBundleName = "InGameEffectSound";
			nCount = (int)INGAME_EFFECT_SOUND.EFFECT_SOUND_MAX;
			for( int i = 0; i < nCount; ++i )
			{
				listSoundName.Add( m_strInGameEffectSound[i] );
			}
			break;
			case SCENE_PROC.iQuarium:
			strBundleName = "AquaEffectSound";
			nCount = (int)AQUA_EFFECT_SOUND.EFFECT_SOUND_MAX;
			for( int i = 0; i < nCount; ++i )
			{
				listSoundName.Add( m_strAquaEffectSound[i] );
			}
			break;
			case SCENE_PROC.Gacha:
			strBundleName = "GachaEffectSound";
			nCount = (int)GACHA_EFFECT_SOUND.EFFECT_SOUND_MAX;
			for( int i = 0; i < nCount; ++i )
			{
				listSoundName.Add( m_strGachaEffectSound[i] );
			}
			break;
			default:
			// An unsupported scene returns before any source or clip array is created.
			return;
		}

		GameObject obj_EffectSound = new GameObject();
		obj_EffectSound.name = "EffectSound";
		m_auSourceEffect = obj_EffectSound.AddComponent<AudioSource>();
		SetParent( obj_EffectSound );

		// The new array replaces the previous scene's, so an effect enum is only a valid index
		// while its own scene's clips are loaded.
		m_auClipEffect = new AudioClip[nCount];
		_LoadingAudio_Effect2( listSoundName, m_auClipEffect, strBundleName, delegate( bool bResult )
		{
			// Dedicated sources are built after loading because they copy clips out of
			// m_auClipEffect; Aqua and Gacha have none and use only the shared source. They are
			// built even when bResult is false, with whatever slots were filled.
			switch( eSceneProc )
			{
				case SCENE_PROC.Intro:
				InitIndividualIntroEffectSound();
				break;
				case SCENE_PROC.Shop:
				InitIndividualShopEffectSound();
				break;
				case SCENE_PROC.InGame:
				case SCENE_PROC.InGameSkill:
				InitIndividualInGameEffectSound();
				break;
			}

			func( bResult );
		});
	}

	// Intro 효과 사운드 별도
	void InitIndividualIntroEffectSound()
	{
		// Reeling gets its own looping source so PlayEffectSound can start it once and
		// StopEffectSound can end it, which a PlayOneShot on the shared source does not allow.
		GameObject obj_ReelingSound = new GameObject();
		obj_ReelingSound.name = "ReelingSound";
		m_auSourceReeling = obj_ReelingSound.AddComponent<AudioSource>();
		SetParent( obj_ReelingSound );
		m_auSourceReeling.clip = m_auClipEffect[(int)INTRO_EFFECT_SOUND.Reeling];
		m_auSourceReeling.loop = true;
		m_auSourceReeling.playOnAwake = false;
	}

	// Shop 효과 사운드 별도
	void InitIndividualShopEffectSound()
	{
		// The shop count sound loops on its own source until
		// StopEffectSound(SHOP_EFFECT_SOUND.CountLength) ends it.
		GameObject obj_CountSound = new GameObject();
		obj_CountSound.name = "CountSound";
		m_auSourceCount = obj_CountSound.AddComponent<AudioSource>();
		SetParent( obj_CountSound );
		m_auSourceCount.clip = m_auClipEffect[(int)SHOP_EFFECT_SOUND.CountLength];
		m_auSourceCount.loop = true;
		m_auSourceCount.playOnAwake = false;
	}

	// InGame 효과 사운드 별도
	void InitIndividualInGameEffectSound()
	{
		// One source per sound that is later checked with isPlaying or stopped: looping ones
		// (reeling, splash, count, big number, roulette spin) repeat until stopped, while
		// non-looping ones (reel releasing, struggling, tension warning) end by themselves but
		// cannot restart while still playing.
		GameObject obj_ReelReleasingSound = new GameObject();
		obj_ReelReleasingSound.name = "ReelReleasingSound";
		m_auSourceReelReleasing = obj_ReelReleasingSound.AddComponent<AudioSource>();
		SetParent( obj_ReelReleasingSound );
		m_auSourceReelReleasing.clip = m_auClipEffect[(int)INGAME_EFFECT_SOUND.ReelReleasing];
		m_auSourceReelReleasing.loop = false;
		m_auSourceReelReleasing.playOnAwake = false;

		GameObject obj_ReelingSound = new GameObject();
		obj_ReelingSound.name = "ReelingSound";
		m_auSourceReeling = obj_ReelingSound.AddComponent<AudioSource>();
		SetParent( obj_ReelingSound );
		m_auSourceReeling.clip = m_auClipEffect[(int)INGAME_EFFECT_SOUND.Reeling];
		m_auSourceReeling.loop = true;
		m_auSourceReeling.playOnAwake = false;

		GameObject obj_SplashSound = new GameObject();
		obj_SplashSound.name = "SplashSound";
		m_auSourceSplash = obj_SplashSound.AddComponent<AudioSource>();
		SetParent( obj_SplashSound );
		m_auSourceSplash.clip = m_auClipEffect[(int)INGAME_EFFECT_SOUND.FishSplash];
		m_auSourceSplash.loop = true;
		m_auSourceSplash.playOnAwake = false;

		GameObject obj_StrugglingSound = new GameObject();
		obj_StrugglingSound.name = "StrugglingSound";
		m_auSourceStruggling = obj_StrugglingSound.AddComponent<AudioSource>();
		SetParent( obj_StrugglingSound );
		m_auSourceStruggling.clip = m_auClipEffect[(int)INGAME_EFFECT_SOUND.FishStruggling];
		m_auSourceStruggling.loop = false;
		m_auSourceStruggling.playOnAwake = false;

		GameObject obj_CountSound = new GameObject();
		obj_CountSound.name = "CountSound";
		m_auSourceCount = obj_CountSound.AddComponent<AudioSource>();
		SetParent( obj_CountSound );
		m_auSourceCount.clip = m_auClipEffect[(int)INGAME_EFFECT_SOUND.CountLength];
		m_auSourceCount.loop = true;
		m_auSourceCount.playOnAwake = false;

		GameObject obj_BigNumberSound = new GameObject();
		obj_BigNumberSound.name = "BigNumber";
		m_auSourceBigNum = obj_BigNumberSound.AddComponent<AudioSource>();
		SetParent( obj_BigNumberSound );
		m_auSourceBigNum.clip = m_auClipEffect[(int)INGAME_EFFECT_SOUND.BigNumber];
		m_auSourceBigNum.loop = true;
		m_auSourceBigNum.playOnAwake = false;

		GameObject obj_TensionWarningSound = new GameObject();
		obj_TensionWarningSound.name = "TensionWarning";
		m_auSourceTensionWarning = obj_TensionWarningSound.AddComponent<AudioSource>();
		SetParent( obj_TensionWarningSound );
		m_auSourceTensionWarning.clip = m_auClipEffect[(int)INGAME_EFFECT_SOUND.TensionWarning];
		m_auSourceTensionWarning.loop = false;
		m_auSourceTensionWarning.playOnAwake = false;

		GameObject obj_RouletteSpinSound = new GameObject();
		obj_RouletteSpinSound.name = "RouletteSpin";
		m_auSourceRouletteSpin = obj_RouletteSpinSound.AddComponent<AudioSource>();
		SetParent( obj_RouletteSpinSound );
		m_auSourceRouletteSpin.clip = m_auClipEffect[(int)INGAME_EFFECT_SOUND.RouletteSpin];
		m_auSourceRouletteSpin.loop = true;
		m_auSourceRouletteSpin.playOnAwake = false;
	}

	
	// SoundObject 갱신 함수
	public void ChangeBGMState()
	{
        // Turning BGM off sets volume to 0 instead of stopping, so sources already playing keep
        // their position and become audible again when ChangeVolumeBGM runs.
        if (OptionInfo.m_bBGM == true)
        {
            ChangeVolumeBGM();
        }
        else
        {
            float fVol = 0.0f;
            if (m_auSourceAmbient) { m_auSourceAmbient.volume = fVol; }
            if (m_auSourceFighting) { m_auSourceFighting.volume = fVol; }
            if (m_auSourceBossFighting) { m_auSourceBossFighting.volume = fVol; }
        }
	}

	public void ChangeVolumeBGM()
	{
        // The option volume is scaled by 0.01, so a setting of 75 gives 0.75; sources not yet
        // created fail Unity's object check and are skipped.
        float fVol = OptionInfo.nVolumeBGM * 0.01f;

        if (m_auSourceAmbient) { m_auSourceAmbient.volume = fVol; }
        if (m_auSourceFighting) { m_auSourceFighting.volume = fVol; }
        if (m_auSourceBossFighting) { m_auSourceBossFighting.volume = fVol; }
	}

	public void SetSFXState(bool bOn)
	{
		// Turning SFX off only stores the flag: volumes stay as they were, the play wrappers
		// return early, and sounds already looping keep playing.
		OptionInfo.m_bSFX = bOn;
	    if (OptionInfo.m_bSFX == true)
	    {
	        ChangeVolumeSFX();
	    }
	}
	
	public void ChangeSFXState()
	{
		if (OptionInfo.m_bSFX == true)
		{
			ChangeVolumeSFX();
		}
		else
		{
			// Mutes every effect source, the shared one included, without stopping any looping
			// sound.
			float fVol = 0.0f;
			if( m_auSourceReelReleasing ) { m_auSourceReelReleasing.volume = fVol; }
			if( m_auSourceReeling ) { m_auSourceReeling.volume = fVol; }
			if( m_auSourceSplash ) { m_auSourceSplash.volume = fVol; }
			if( m_auSourceStruggling ) { m_auSourceStruggling.volume = fVol; }
			if( m_auSourceCount ) { m_auSourceCount.volume = fVol; }
			if( m_auSourceBigNum ) { m_auSourceBigNum.volume = fVol; }
			if( m_auSourceEffect ) { m_auSourceEffect.volume = fVol; }
			if( m_auSourceTensionWarning ) { m_auSourceTensionWarning.volume = fVol; }
			if( m_auSourceRouletteSpin ) { m_auSourceRouletteSpin.volume = fVol; }
		}
	}
	
	public void ChangeVolumeSFX()
	{
		// Same 0.01 scaling as the BGM volume, applied to each effect source that exists.
		float fVol = OptionInfo.nVolumeSFX * 0.01f;
	
		if( m_auSourceReelReleasing ) { m_auSourceReelReleasing.volume = fVol; }
		if( m_auSourceReeling ) { m_auSourceReeling.volume = fVol; }
		if( m_auSourceSplash ) { m_auSourceSplash.volume = fVol; }
		if( m_auSourceStruggling ) { m_auSourceStruggling.volume = fVol; }
		if( m_auSourceCount ) { m_auSourceCount.volume = fVol; }
		if( m_auSourceBigNum ) { m_auSourceBigNum.volume = fVol; }
		if( m_auSourceEffect ) { m_auSourceEffect.volume = fVol; }
		if( m_auSourceTensionWarning ) { m_auSourceTensionWarning.volume = fVol; }
		if( m_auSourceRouletteSpin ) { m_auSourceRouletteSpin.volume = fVol; }
	}

#region PLAY_SOUND_WRAPPER
	public void PlayAmbientSound()
	{
		// Playing is refused while BGM is off, but StopAmbientSound is not gated, so it can
		// silence the source at any time.
		if( OptionInfo.m_bBGM == false ){ return; }
		if( m_auSourceAmbient ){ m_auSourceAmbient.Play(); }
	}

	public void StopAmbientSound()
	{
		if( m_auSourceAmbient ){ m_auSourceAmbient.Stop(); }
	}

	public void PlayFightingSound()
	{
		if( OptionInfo.m_bBGM == false ){ return; }
		// The boss flag chooses the source, and StopFightingSound reads the same flag, so if it
		// changes between play and stop the other source is stopped instead.
		if( TargetFishInfo.m_bBossHit == true )
		{
			if( m_auSourceBossFighting ){ m_auSourceBossFighting.Play(); }
		}
		else
		{
			if( m_auSourceFighting ){ m_auSourceFighting.Play(); }
		}
	}

	public void StopFightingSound()
	{
		if( TargetFishInfo.m_bBossHit == true )
		{
			if( m_auSourceBossFighting ){ m_auSourceBossFighting.Stop(); }
		}
		else
		{
			if( m_auSourceFighting ){ m_auSourceFighting.Stop(); }
		}
	}

	public void PlayEffectSound( SHOP_EFFECT_SOUND eSoundIdx )
	{
		if( OptionInfo.m_bSFX == false ){ return; }
		switch( eSoundIdx )
		{
			case SHOP_EFFECT_SOUND.CountLength:
			{
				// A source that is already playing is left alone, so calling this every frame does
				// not restart the loop.
				if( m_auSourceCount.isPlaying == true )
				{
					return;
				}
				m_auSourceCount.Play();
			}
			break;
			default:
			// Other shop effects go through PlayOneShot on the shared source, indexed by the enum
			// value into the clips loaded for the Shop scene.
			m_auSourceEffect.PlayOneShot( m_auClipEffect[(int)eSoundIdx] );
			break;
		}
	}

	public void PlayEffectSound(AQUA_EFFECT_SOUND eSoundIdx)
	{
		if (OptionInfo.m_bSFX == true)
		{
			// Aqua and Gacha have no dedicated sources, so every value goes through PlayOneShot.
			m_auSourceEffect.PlayOneShot(m_auClipEffect[(int)eSoundIdx]);
		}
	}

	public void PlayEffectSound(GACHA_EFFECT_SOUND eSoundIdx)
	{
		if (OptionInfo.m_bSFX == true)
		{
			m_auSourceEffect.PlayOneShot(m_auClipEffect[(int)eSoundIdx]);
		}
	}

	public void PlayEffectSound( INTRO_EFFECT_SOUND eSoundIdx )
	{
		if( OptionInfo.m_bSFX == false ){ return; }
		switch( eSoundIdx )
		{
			case INTRO_EFFECT_SOUND.Reeling:
			{
				if( m_auSourceReeling.isPlaying == true )
				{
					return;
				}
				m_auSourceReeling.Play();
			}
			break;
			default:
			m_auSourceEffect.PlayOneShot( m_auClipEffect[(int)eSoundIdx] );
			break;
		}
	}

	public void PlayEffectSound( INGAME_EFFECT_SOUND eSoundIdx )
	{
		// In game, effects are also suppressed while the scene manager reports a pause; without a
		// manager instance only the SFX flag is checked.
		if( OptionInfo.m_bSFX == false ||
		   (InGameSceneManager.Instance != null &&
		    InGameSceneManager.Instance.IsInGamePause == true) )
		{
			return;
		}

		// Each case with its own source plays only when that source is idle, so even a non-looping
		// sound such as TensionWarning cannot overlap itself.
		switch( eSoundIdx )
		{
			case INGAME_EFFECT_SOUND.ReelReleasing:
			{
				if( m_auSourceReelReleasing.isPlaying == true )
				{
					return;
				}
				m_auSourceReelReleasing.Play();
			}
			break;
			case INGAME_EFFECT_SOUND.Reeling:
			{
				if( m_auSourceReeling.isPlaying == true )
				{
					return;
				}
				m_auSourceReeling.Play();
			}
			break;
			case INGAME_EFFECT_SOUND.FishSplash:
			{
				if( m_auSourceSplash.isPlaying == true )
				{
					return;
				}
				m_auSourceSplash.Play();
			}
			break;
			case INGAME_EFFECT_SOUND.FishStruggling:
			{
				if( m_auSourceStruggling.isPlaying == true )
				{
					return;
				}
				m_auSourceStruggling.Play();
			}
			break;
			case INGAME_EFFECT_SOUND.CountLength:
			{
				if( m_auSourceCount.isPlaying == true )
				{
					return;
				}
				m_auSourceCount.Play();
			}
			break;
			case INGAME_EFFECT_SOUND.BigNumber:
			{
				if( m_auSourceBigNum.isPlaying == true )
				{
					return;
				}
				m_auSourceBigNum.Play();
			}
			break;
			case INGAME_EFFECT_SOUND.TensionWarning:
			{
				if( m_auSourceTensionWarning.isPlaying == true )
				{
					return;
				}
				m_auSourceTensionWarning.Play();
			}
			break;
			case INGAME_EFFECT_SOUND.RouletteSpin:
			{
				if( m_auSourceRouletteSpin.isPlaying == true )
				{
					return;
				}
				m_auSourceRouletteSpin.Play();
			}
			break;
			default:
			// The remaining in-game effects can overlap freely through PlayOneShot.
			m_auSourceEffect.PlayOneShot( m_auClipEffect[(int)eSoundIdx] );
			break;
		}
	}
#endregion
#region STOP_SOUND_WRAPPER
	public void StopEffectSound( INTRO_EFFECT_SOUND eSoundIdx )
	{
		// Only Reeling has a dedicated source to stop; any other value takes no action.
		switch( eSoundIdx )
		{
			case INTRO_EFFECT_SOUND.Reeling:
			{
				m_auSourceReeling.Stop();
			}
			break;
			default:
			break;
		}
	}

	public void StopEffectSound( SHOP_EFFECT_SOUND eSoundIdx )
	{
		switch( eSoundIdx )
		{
			case SHOP_EFFECT_SOUND.CountLength:
			{
				m_auSourceCount.Stop();
			}
			break;
			default:
			break;
		}
	}

	public void StopEffectSound( INGAME_EFFECT_SOUND eSoundIdx )
	{ 
		// Null checks let this run before the in-game sources exist; FishStruggling has no case,
		// so it does not loop and is left to end on its own.
		switch( eSoundIdx )
		{
			case INGAME_EFFECT_SOUND.ReelReleasing:
			{
				if( m_auSourceReelReleasing != null )
				{
					m_auSourceReelReleasing.Stop();
				}
			}
			break;
			case INGAME_EFFECT_SOUND.Reeling:
			{
				if( m_auSourceReeling != null )
				{
					m_auSourceReeling.Stop();
				}
			}
			break;
			case INGAME_EFFECT_SOUND.FishSplash:
			{
				if( m_auSourceSplash != null )
				{
					m_auSourceSplash.Stop();
				}
			}
			break;
			case INGAME_EFFECT_SOUND.CountLength:
			{
				if( m_auSourceCount != null )
				{
					m_auSourceCount.Stop();
				}
			}
			break;
			case INGAME_EFFECT_SOUND.BigNumber:
			{
				if( m_auSourceBigNum != null )
				{
					m_auSourceBigNum.Stop();
				}
			}
			break;
			case INGAME_EFFECT_SOUND.TensionWarning:
			{
				if( m_auSourceTensionWarning != null )
				{
					m_auSourceTensionWarning.Stop();
				}
			}
			break;
			case INGAME_EFFECT_SOUND.RouletteSpin:
			{
				if( m_auSourceRouletteSpin != null )
				{
					m_auSourceRouletteSpin.Stop();
				}
			}
			break;
			default:
			break;
		}
	}

#endregion
}
