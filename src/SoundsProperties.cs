/*
 * Holds the game's sound and music clips, assigned in the Inspector, behind one shared instance.
 */
using UnityEngine;

public class SoundsProperties : MonoBehaviour {

	public AudioClip magnetSound;
	public AudioClip tigerPowerSound;
	public AudioClip bottleHugeSound;
	public AudioClip roosterSound;
	public AudioClip ohhFailedSound;
	public AudioClip yahooJumppingSound;
	public AudioClip hopaaJumppingSound;
	public AudioClip rebirthAudio;
	public AudioClip bottlesSound;

	public AudioClip music;
	public AudioClip runMusic;
	public AudioClip funMusic;

	static public SoundsProperties Instance
	{
		get
		{
			// A cached instance that was destroyed compares equal to null, so the lookup runs
			// again.
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<SoundsProperties>();
			}
			
			return _instance;
		}
	}

	static private SoundsProperties _instance;
}
