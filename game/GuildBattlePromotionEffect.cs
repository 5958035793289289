/*
 * Plays the animation shown when a guild's league changes. Init loads the old and new league
 * icons, and then Play picks one of two coroutine sequences. When the league type changes,
 * PlayAfter brings in the new league panel behind a white-out, hides the old icon and plays the
 * particle effects. Otherwise PlayAfter2 shakes the old icon's diamond and hides the icon by
 * layer. Both sequences then wait for the new icon's diamond stamp callback and finish by firing
 * every firework in random order.
 */
using UnityEngine;
using System.Collections;

public class GuildBattlePromotionEffect : MonoBehaviour
{
    public WhiteOut m_whiteOut;
    public UIPanel m_nowLeaguePanel;
    public ParticleSystem[] m_arrParticle; // 0 star, 1 black up, 2 star
    public ParticleSystem[] m_firework;
    public LeagueIconComponent m_oldLeague;
    public LeagueIconComponent m_nowLeague;
    public GameObject m_objGlow;
    public GameObject m_objFan;

    void Start()
    {
        // All listed particles start stopped, so nothing plays before Play.
        StopAll();
    }

    void Update()
    {

    }

    public void Init(int iOldLeague, int iNowLeague)
    {
        // The glow and fan stay hidden until a sequence turns them on.
        m_objGlow.SetActive(false);
        m_objFan.SetActive(false);
        m_oldLeague.SetLeague(iOldLeague);
        m_nowLeague.SetLeague(iNowLeague);
    }

    public void Play()
    {
        LeagueData oldData = m_oldLeague.GetLeagueData();
        LeagueData nowData = m_nowLeague.GetLeagueData();
        // Both icons must already hold league data, so Init comes first. A change of league type
        // takes the fuller sequence, and a change within the same type takes PlayAfter2.
        if (oldData.m_iType != nowData.m_iType)
            StartCoroutine(PlayAfter());
        else
            StartCoroutine(PlayAfter2());
    }

    IEnumerator PlayAfter()
    {
        yield return new WaitForSeconds(0.2f);

        m_objGlow.SetActive(true);
        m_objFan.SetActive(true);
        m_whiteOut.SetMinAlpha(0f);
        m_whiteOut.SetMaxAlpha(1f);
        m_whiteOut.Play(0.1f, 0.1f, EZAnimation.EASING_TYPE.Linear, EZAnimation.EASING_TYPE.Linear);

        m_nowLeaguePanel.BringIn();
        // The new icon's diamond stays hidden until PlayDiaStamp runs below.
        m_nowLeague.HideDia();

        yield return new WaitForSeconds(0.1f);
        m_oldLeague.gameObject.SetActive(false);

        PlayParticle(0);
        PlayParticle(1);

        yield return new WaitForSeconds(0.1f);
        SoundManager.Instance.PlayUISound(UI_SOUND.RecordStamp);
        yield return new WaitForSeconds(0.3f);
        // The coroutine polls once per frame until the stamp callback clears bWait, so nothing
        // after this runs before the stamp completes.
        bool bWait = true;
        m_nowLeague.PlayDiaStamp(() =>
        {
            bWait = false;
        });

        while(bWait)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.3f);

        PlayParticle(2);

        yield return new WaitForSeconds(0.3f);

        // Each firework is set not to loop and is played once with its sound, followed by a random
        // pause of 0.4 to 0.7 s, so four fireworks take about 1.6 to 2.8 s.
        UnityUtil.Shuffle(m_firework);
        foreach(var p in m_firework)
        {
            p.loop = false;
            p.Play();
            SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f, 0.7f));
        }
    }

    IEnumerator PlayAfter2()
    {
        // The old diamond shakes with no completion action while the new diamond is hidden.
        m_oldLeague.PlayDiaShake(() => { });
        m_nowLeague.HideDia();

        yield return new WaitForSeconds(0.2f);

        m_objGlow.SetActive(true); 
        m_objFan.SetActive(true); 
        m_whiteOut.SetMinAlpha(0f);
        m_whiteOut.SetMaxAlpha(1f);
        m_whiteOut.Play(0.2f, 0.2f, EZAnimation.EASING_TYPE.Linear, EZAnimation.EASING_TYPE.Linear);

        yield return new WaitForSeconds(0.2f);
        
        // The old icon is hidden by moving it to the Hide layer, rather than by deactivating it as
        // PlayAfter does.
        UnityUtil.SetLayerRecursively(m_oldLeague,UnityLayer.Hide);
        // The new league panel is shown by setting its scale to one instead of calling BringIn.
        m_nowLeaguePanel.transform.localScale = Vector3.one;

        yield return new WaitForSeconds(0.1f);
        bool bWait = true;
        m_nowLeague.PlayDiaStamp(() =>
        {
            bWait = false;
        });

        while (bWait)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.3f);

        // This sequence plays the level-up sound after the stamp, while PlayAfter plays the
        // record-stamp sound before it.
        SoundManager.Instance.PlayUISound(UI_SOUND.LevelUp);

        yield return new WaitForSeconds(0.3f);

        UnityUtil.Shuffle(m_firework);
        foreach (var p in m_firework)
        {
            p.loop = false;
            p.Play();
            SoundManager.Instance.PlayUISound(UI_SOUND.Firework);
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.4f, 0.7f));
        }
    }

    void PlayParticle(int idx)
    {
        // idx indexes m_arrParticle directly, so PlayAfter needs at least three entries.
        m_arrParticle[idx].Play();
    }

    void StopParticle(int idx)
    {
        m_arrParticle[idx].Stop();
    }

    void StopAll()
    {
        foreach (var elem in m_arrParticle)
            elem.Stop();
    }
}
