/*
 * Plays the game's audio from one component: one-shot menu sounds, a looping weather track, a
 * looping campfire sound and music jingles that crossfade between two dedicated sources. Awake
 * creates the five AudioSources on the same GameObject, so the play methods must not run before
 * it. The constructor stores the instance in a static field that Get returns. The clip arrays are
 * indexed by the sound enums, whose Count members size them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum eSourceType
{
    MenuSource,
    WeatherSource,
    FireSource,
    Music
}

public enum eWeatherSounds
{
    Normal,
    Blizzard1,
    Blizzard2,
    Blizzard3,
    Count
}

public enum eMusic
{
    AttackJingle1,
    AttackJingle2,
    AttackJingle3,
    GameOverJingle,
    MainThemeG,
    SuccessJingle,
    SunriseJingle1,
    SunriseJingle2,
    SunriseJingle3,
    SunriseJingle4,
    SunriseJingle5,
    SunsetJingle1,
    SunsetJingle2,
    SunsetJingle3,
    Count
}
public enum eMenuSounds
{
    MenuSelect,
    MenuHighlight,
    ItemSelect,
    ItemHighlight,
    Count
}
public class SoundManager : MonoBehaviour
{
    protected AudioSource m_SourceMenu;
    protected AudioSource m_SourceWeather;
    protected AudioSource m_SourceFire;


    /// <summary>
    /// Each array must be filled in enum order, since the play methods index it by casting the
    /// enum.
    /// </summary>
    public AudioClip[] m_AudioClipsMenu = new AudioClip[(int)eMenuSounds.Count];
    public AudioClip[] m_AudioClipsWeather = new AudioClip[(int)eWeatherSounds.Count];
    public AudioClip[] m_AudioClipMusic = new AudioClip[(int)eMusic.Count];
    public AudioClip m_AudioClipFire = new AudioClip();

    /// <summary>
    /// Two sources let an outgoing jingle fade out while the incoming one fades in.
    /// </summary>
    protected AudioSource[] m_SourceJingle = new AudioSource[2];

    public eWeather m_Weather = eWeather.Clear;

    public bool m_CampFire = false;

    public eWeatherSounds m_currentWeatherSound = eWeatherSounds.Normal;

    public void Awake()
    {
        m_SourceJingle[0] = gameObject.AddComponent<AudioSource>();
        m_SourceJingle[1] = gameObject.AddComponent<AudioSource>();
        m_SourceMenu = gameObject.AddComponent<AudioSource>();
        m_SourceWeather = gameObject.AddComponent<AudioSource>();
        m_SourceFire = gameObject.AddComponent<AudioSource>();
    }

    private static SoundManager m_Instance;

    /// <summary>
    /// The last constructed instance wins; Get returns null until one exists.
    /// </summary>
    public SoundManager()
    {
        m_Instance = this;
    }

    public static SoundManager Get()
    {
        return m_Instance;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    protected AudioSource GetSource(eSourceType sourceType)
    {
        AudioSource[] sources = GetComponents<AudioSource>();

        return sources[(int)sourceType];

    }

    public void PlayMenuSound(eMenuSounds sound)
    {
        AudioClip menuSound = m_AudioClipsMenu[(int)sound];
        // PlayOneShot lets a new menu sound overlap one still playing instead of cutting it off.
        m_SourceMenu.PlayOneShot(menuSound);
    }

    public void PlayWeatherSound(eWeatherSounds sound)
    {
        // Replaces whatever weather clip is playing; m_currentWeatherSound is not updated here.
        m_SourceWeather.clip = m_AudioClipsWeather[(int)sound];
        m_SourceWeather.loop = true;
        m_SourceWeather.Play();

    }

    public void PlayFireSound(bool value)
    {
        if (value)
        {
            // m_CampFire tracks the last request, so repeated true calls leave the running loop
            // untouched instead of restarting it.
            if (!m_CampFire)
            {
                m_SourceFire.clip = m_AudioClipFire;
                m_SourceFire.loop = true;
                m_SourceFire.Play();
            }
        }
        else
        {
            m_SourceFire.Stop();
        }
        m_CampFire = value;

    }

    public void PlayJingle(eMusic jingle)
    {
        StartCoroutine(CoroutineJingle(jingle));
    }

    /// <summary>
    /// Each fade loop steps once per frame, moving each volume 1.6 * deltaTime of the way to its
    /// target. At 60 fps that is about 2.7% per frame, so the incoming source passes 0.9 after
    /// roughly 85 frames, about 1.4 s, before it is set to 1 and the outgoing source is stopped.
    /// </summary>
    public IEnumerator CoroutineJingle(eMusic jingle)
    {

        //check which jingle to play
        AudioSource s0 = m_SourceJingle[0];
        AudioSource s1 = m_SourceJingle[1];
        AudioClip clip = m_AudioClipMusic[(int)jingle];

        float fadeTime = 1.6f;

        // With nothing playing the clip starts at full volume, without a fade.
        if (!s0.isPlaying && !s1.isPlaying)
        {
            s0.volume = 1;
            s0.loop = false;
            s0.clip = clip;
            s0.Play();
        }
        else if (s0.isPlaying && !s1.isPlaying)
        {
            s1.volume = 0;
            s1.loop = false;
            s1.clip = clip;
            s1.Play();

            // Waits for 0.9 rather than 1 because a lerp toward 1 only approaches it; the volume
            // is then set to exactly 1.
            while (s1.volume < 0.9f)
            {
                s0.volume = Mathf.Lerp(s0.volume, 0, fadeTime * Time.deltaTime);
                s1.volume = Mathf.Lerp(s1.volume, 1, fadeTime * Time.deltaTime);
                yield return null;
            }

            s1.volume = 1;
            s0.Stop();
        }
        else if (!s0.isPlaying && s1.isPlaying)
        {
            s0.volume = 0;
            s0.loop = false;
            s0.clip = clip;
            s0.Play();

            while (s0.volume < 0.9f)
            {
                s1.volume = Mathf.Lerp(s1.volume, 0, fadeTime * Time.deltaTime);
                s0.volume = Mathf.Lerp(s0.volume, 1, fadeTime * Time.deltaTime);
                yield return null;
            }

            s0.volume = 1;
            s1.Stop();
        }
        else    // s0 and s1 are both playing
        {
            // The quieter source takes the new clip and the other fades out; with equal volumes s1
            // takes it.
            AudioSource sourceToFadeIn = (s0.volume < s1.volume) ? s0 : s1;
            AudioSource sourceToFadeOut = (sourceToFadeIn == s0) ? s1 : s0;

            // Both sources play while an earlier crossfade is still fading, so a jingle requested
            // then arrives here and cuts off the quieter source's clip.
            sourceToFadeIn.Stop();
            sourceToFadeIn.clip = clip;
            sourceToFadeIn.volume = 0;
            sourceToFadeIn.Play();

            while (sourceToFadeIn.volume < 0.9f)
            {
                sourceToFadeOut.volume = Mathf.Lerp(sourceToFadeOut.volume, 0, fadeTime * Time.deltaTime);
                sourceToFadeIn.volume = Mathf.Lerp(sourceToFadeIn.volume, 1, fadeTime * Time.deltaTime);
                yield return null;
            }

            sourceToFadeIn.volume = 1;
            sourceToFadeOut.Stop();
        }
    }
}
