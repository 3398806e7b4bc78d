/*
 * Plays game audio through Unity AudioSources: three looping music sources added to the listener's
 * object, and one effect source on this object. Volumes live in static properties that are saved
 * to and loaded from PlayerPrefs. Update copies the music volume onto the looping sources, muted
 * when music is disabled. The static methods go through Instance, so Awake must have run first,
 * and Start before any play or stop call.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public AudioListener listener;

    private AudioSource musicSource;
    private AudioSource gallopSource;
    private AudioSource funnyMusicSource;

    public static AudioController Instance;

    private AudioSource source;

    /// <summary>
    /// The gallop source's volume is refreshed only once per this many seconds, not every frame.
    /// </summary>
    public float period = 6.1f;
    /// <summary>
    /// Starts at 0, so the first Update refreshes at once. With period 6.1, later refreshes fall at
    /// the first frames past 6.1, 12.2 and so on, adding one period per refresh.
    /// </summary>
    private float nextActionTime;

    public static bool IsMusicEnabled { get; set; }
    public static float MusicVolume { get; set; }
    public static float SoundVolume { get; set; }
    public AudioClip ButtonsSound { get; set; }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Music is switched on at every Start, whatever it was before.
        IsMusicEnabled = true;

        musicSource = listener.gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;

        gallopSource = listener.gameObject.AddComponent<AudioSource>();
        gallopSource.loop = true;

        funnyMusicSource = listener.gameObject.AddComponent<AudioSource>();
        funnyMusicSource.loop = true;


        // The single effect source. PlaySound stops it first, so a new effect cuts off the
        // previous one.
        source = Instance.gameObject.AddComponent<AudioSource>();

        LoadVolumes();
    }

    public static void SaveVolumes()
    {
        PlayerPrefs.SetFloat("MusicVolume", MusicVolume);
        PlayerPrefs.SetFloat("AudioVolume", SoundVolume);
    }

    public static void LoadVolumes()
    {
        // Without saved values, music defaults to 0.7 and effects to 1.
        MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.7f);
        SoundVolume = PlayerPrefs.GetFloat("AudioVolume", 1);
    }

    void Update()
    {
		musicSource.volume = IsMusicEnabled ? MusicVolume : 0;
		funnyMusicSource.volume = IsMusicEnabled ? MusicVolume : 0;
		if (Time.time > nextActionTime) {
			nextActionTime += period;
			// Any value set through UpdateMusicVolume holds only until this refresh overwrites it.
			gallopSource.volume = IsMusicEnabled ? MusicVolume : 0;
		}
    }

    public static void PlaySound(AudioClip clip)
    {
        Instance.source.Stop();
        Instance.source.clip = clip;
        Instance.source.volume = SoundVolume;
        // Equal minimum and maximum distances leave no range for distance rolloff.
        Instance.source.minDistance = Instance.source.maxDistance;
        Instance.source.Play();
    }

    public static void PlayMusic(AudioClip clip, AudioClip runClip, AudioClip funMusicClip)
    {
        Instance.musicSource.clip = clip;
        Instance.musicSource.Play();
		
        // The music source is started either way. The gallop and extra music loops start only when
        // the gallop source exists.
        if (Instance.gallopSource != null)
        {
            Instance.gallopSource.clip = runClip;
            Instance.gallopSource.Play();

            Instance.funnyMusicSource.clip = funMusicClip;
            Instance.funnyMusicSource.Play();
        }

    }

    public static void StopMusic()
    {
        Instance.musicSource.Stop();
        Instance.gallopSource.Stop();
        Instance.funnyMusicSource.Stop();
    }

    public static void UpdateMusicVolume(float inVolume)
    {
        if (Instance != null && Instance.gallopSource != null)
        {
            Instance.gallopSource.volume = inVolume;
        }
    }

    public static void PlayButtonSound()
    {
        PlaySound(Instance.ButtonsSound);
    }

    /// <summary>
    /// IMGUI buttons, usable only inside OnGUI. The click sound plays only on the call where the
    /// button reports a press.
    /// </summary>
    public static bool ButtonSound(Rect rect, Texture2D texture)
    {
        bool pressed = GUI.Button(rect, texture);
        if (pressed) PlayButtonSound();
        return pressed;
    }

    public static bool ButtonSound(Rect rect, string caption)
    {
        bool pressed = GUI.Button(rect, caption);
        if (pressed) PlaySound(Instance.ButtonsSound);
        return pressed;
    }

    public static bool ButtonSound(Rect rect, string caption, GUIStyle style)
    {
        bool pressed = GUI.Button(rect, caption, style);
        if (pressed) PlaySound(Instance.ButtonsSound);
        return pressed;
    }
}
