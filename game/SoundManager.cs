/*
 * Keeps one persistent audio object that downloads a looping background track and a table of UI
 * sound effects from asset bundles, then plays them on request. The Instance getter, or a scene
 * copy's Awake, sets up the single instance, which loads both sets asynchronously through
 * coroutines. Until a download finishes, the BGM source stays null and the UI clip slots stay
 * empty. Clips, sources and the loaded-clip list are static, so they are shared, and the surviving
 * instance destroys every loaded clip when it is itself destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// 오디오 파일의 다운로드가 완료되면 요청 결과를 알림, bool AudioClip is NULL
    /// </summary>
    public delegate void DelegateAudioClip(AudioClip audioclip);
    /// <summary>
    /// Given true once every name in the list has been looked up and stored, and false when the
    /// bundle download fails.
    /// </summary>
    public delegate void DelegateAudioClipReault(bool bResult);

    static AudioSource m_AudioBGM;
    static AudioClip[] m_AudioClipUI;
    static AudioSource m_AudioSourceUI;


    /// <summary>
    /// Order must match UI_SOUND, because entry i fills m_AudioClipUI[i]. The list may not be
    /// longer than UI_SOUND.UI_SOUND_MAX. Every name is an asset in the single UISound bundle. result_coin
    /// appears twice, so two slots get the same clip.
    /// </summary>
    static readonly string[] m_strUISound =
    {
        "common_button01", "common_button02", "common_button03", "common_cancel", "common_go_fishing", "common_popup"    //  6
        , "common_slide", "common_success", "shop_buy", "shop_sell", "play_reel_01", "02_ui_in_001"                       //  12

        ,"02_ui_in_002", "02_ui_in_003", "02_ui_scroll", "02_play_popup02", "07_coin_effect", "07_play_coin_up"           //  18
        ,"07_play_menu_01", "07_play_menu_02", "result_break_record", "07_play_result_firework", "result_reward_good", "07_play_result_mark"    // 24

        ,"roulette_spin", "Intro_impact", "02_result_fish_002", "result_coin", "03_play_gauge_01", "03_gift_box_01"       //  30
        ,"result_score_check", "result_exp", "02_play_lose", "result_coin", "Miss02", "02_play_energy_use", "play_fishing_rod01" //  37
    };

    private static SoundManager instance = null;
    /// <summary>
    /// Every clip that either coroutine loads is recorded here so ClearAudio can destroy it.
    /// </summary>
    static List<AudioClip> m_listAudio_WWW = new List<AudioClip>();

    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                if (D.L)
                {
                    Debug.Log("Sound Manager Instantiate");
                }
                else
                {}

                GameObject go;

                go = new GameObject();
                // AddComponent runs Awake right away, which sets instance, marks the object
                // persistent and starts loading; the assignment after it stores the same
                // component.
                instance = go.AddComponent<SoundManager>();
                
                go.name = "SoundManager";
            }

            return instance;
        }
    }

    private void _LoadingAudio(string strPathFilename, DelegateAudioClip func)
    {
        StartCoroutine(LoadingAudio(strPathFilename, func));
    }

    private void _LoadingAudio_Effect(string[] strPathFilename, AudioClip[] auClipEffects, DelegateAudioClipReault func)
    {
        StartCoroutine(LoadingAudio_Effect(strPathFilename, auClipEffects, func));
    }







    private IEnumerator LoadingAudio(string strPathFilename, DelegateAudioClip func)
    {
        string url = PatchInfo.WWWFileDefaultPath + "/Sound/" + strPathFilename + ".unity3d";

        if (D.L)
        {
            Debug.Log(url);
        }

        WWW web = new WWW(url);
        yield return web;

        if (web.error != null)
        {
            // Localize String : 파일을 읽을 수 없습니다.
            if (D.L)
            {
                Debug.LogError("FILE NOT FOUND, " + url);
            }

            func(null);
            yield break;
        }

        // AsettBundle 로 읽어옴
        AssetBundle ab_bundle = web.assetBundle;

        // The asset is looked up under the same name as the file, for example BGM_Main for the
        // background track.
        Object asset = UnityUtil.LoadAsset(ab_bundle, strPathFilename, typeof(AudioClip)) ;

        m_listAudio_WWW.Add(asset as AudioClip);
        func(asset as AudioClip);
        // The callback runs before Unload, and passing false keeps the loaded clip alive while
        // releasing the bundle.
        ab_bundle.Unload(false);
    }


    private IEnumerator LoadingAudio_Effect(string[] strPathFilename, AudioClip[] auClipEffects, DelegateAudioClipReault func)
    {
        string url = PatchInfo.WWWFileDefaultPath + "/Sound/UISound.unity3d";

        if (D.L)
        {
            Debug.Log(url);
        }

        WWW web = new WWW(url);
        yield return web;

        if (web.error != null)
        {
            // Localize String : 파일을 읽을 수 없습니다.
            if (D.L)
            {
                Debug.LogError("FILE NOT FOUND, " + url);
            }

            func(false);
            yield break;
        }

        // AsettBundle 로 읽어옴
        AssetBundle ab_bundle = web.assetBundle;

        // Name i goes to slot i, so auClipEffects must be at least as long as the name list.
        for(int i=0; i<strPathFilename.Length; ++i)
        {
            Object asset = UnityUtil.LoadAsset(ab_bundle, strPathFilename[i], typeof(AudioClip));

            m_listAudio_WWW.Add(asset as AudioClip);

            auClipEffects[i] = asset as AudioClip;

        }
    
        func(true);
    }

    private void ClearAudio()
    {
        foreach (AudioClip old_audio in m_listAudio_WWW)
        {
            // Passing true is needed because these clips are assets loaded from bundles.
            AudioClip.DestroyImmediate(old_audio, true);
        }
        m_listAudio_WWW.Clear();
    }

    void Awake()
    {
        // A second copy, for example one placed in a later scene, destroys itself so the first
        // instance and its loaded audio stay in charge.
        if (instance)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        Init();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        // Only the active instance clears the list, so a duplicate removed in Awake does not
        // destroy the shared clips.
        if (instance == this)
        {
            ClearAudio();
        }
    }

    void Init()
    {
        InitBGM();
        InitUISound();
    }

    void InitBGM()
    {
           _LoadingAudio("BGM_Main", (audioclip) =>
        {
            if (audioclip != null)
            {
                m_AudioBGM = gameObject.AddComponent<AudioSource>();
                m_AudioBGM.clip = audioclip;
                m_AudioBGM.loop = true;
                m_AudioBGM.playOnAwake = false;
                m_AudioBGM.priority = 0;    // priority 0 is highest, and 256 is lowest
            } 
        });
    }

    void InitUISound()
    {
        m_AudioSourceUI = gameObject.AddComponent<AudioSource>();
  
        int nSize = (int)UI_SOUND.UI_SOUND_MAX;
        m_AudioClipUI = new AudioClip[nSize];

        // The result is ignored; on failure the freshly allocated slots simply stay null.
        _LoadingAudio_Effect(m_strUISound, m_AudioClipUI, (bResult) => {
            m_AudioSourceUI.playOnAwake = false;
        });
      
    }

    public void ChangeVolumeBGM(int nVol)
    {
        // Takes a percentage: 50 becomes 0.5, and 100 becomes 1.
        float fVol = nVol * 0.01f;
        if (m_AudioBGM != null)
        {
            m_AudioBGM.volume = fVol;
        }
    }

    public void ChangeVolumeSFX(int nVol)
    {
        float fVol = nVol * 0.01f;
        if (m_AudioSourceUI != null)
        {
            m_AudioSourceUI.volume = fVol;
        }
    }

    public void PlayBGM()
    {
        if (m_AudioBGM == null)
        {
            return;
        }

        // Skipping Play while the track is playing keeps repeated calls from restarting it from
        // the beginning.
        if (m_AudioBGM.isPlaying == false)
        {
            OptionInfo.ChangeVolumeBGMState();
            m_AudioBGM.Play();
        }
    }

    public void StopBGM()
    {
        if (m_AudioBGM)
        {
            m_AudioBGM.Stop();
        }
    }

    public void PlayUISound(UI_SOUND eSound)
    {
        // Values at or past UI_SOUND_MAX have no slot, so they are ignored instead of indexing
        // past the array.
        if (eSound >= UI_SOUND.UI_SOUND_MAX)
        {
            return;
        }

        int nSoundIndex = (int)eSound; ;
        m_AudioSourceUI.PlayOneShot(m_AudioClipUI[nSoundIndex]);
    }

    public void StopUISound()
    {
        m_AudioSourceUI.Stop();
    }

    public void PlayXButtonSound()
    {
        PlayUISound(UI_SOUND.ButtonCancel);
    }
}
