/*
 * Plays the bottle pickup clip through a pool of AudioSources in turn, so quick pickups overlap
 * instead of cutting each other off. Pitch rises with each pickup in a run. PlayNew starts a run
 * at base pitch, and PlayNext continues it.
 */
using UnityEngine;

public class BottlesSoundsController : MonoBehaviour
{
    public static BottlesSoundsController Instance;

    public AudioClip bottlesSound;
    public int sourcesCount;
    public float deltaPitch;

    AudioSource[] audioSource;

    int nextSourceToPlay;

    float pitch;
    int bottlesPlayed;

    void Awake()
    {
        Instance = this;
    }

	// Use this for initialization
	void Start () 
    {
        // The clip comes from SoundsProperties, replacing any clip set on this component.
        bottlesSound = SoundsProperties.Instance.bottlesSound;
        audioSource = new AudioSource[sourcesCount];

        for (int i = 0; i != sourcesCount; i++)
        {
            audioSource[i] = gameObject.AddComponent<AudioSource>();
            audioSource[i].clip = bottlesSound;
            // Effect volume is read once here. Later changes to SoundVolume do not reach the pool.
            audioSource[i].volume = AudioController.SoundVolume;
            audioSource[i].playOnAwake = false;
            audioSource[i].minDistance = audioSource[i].maxDistance;
        }

        nextSourceToPlay = 0;

        bottlesPlayed = 0;
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void Play()
    {
        // Pitch grows linearly within a run. With deltaPitch 0.05, the first three calls play at
        // 1.0, 1.05 and 1.10.
        audioSource[nextSourceToPlay].pitch = 1 + bottlesPlayed * deltaPitch;
        audioSource[nextSourceToPlay].Play();

        nextSourceToPlay++;
        // Wraps the index so the sources are reused in order. With sourcesCount 3 the order is 0,
        // 1, 2, 0.
        nextSourceToPlay = nextSourceToPlay % sourcesCount;

        bottlesPlayed++;
    }

    public static void PlayNew()
    {
        Instance.bottlesPlayed = 0;
        Instance.Play();
    }

    public static void PlayNext()
    {
        Instance.Play();
    }
}
