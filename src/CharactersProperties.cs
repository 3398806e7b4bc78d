/*
 * Holds the runner's fall shift range; Instance finds the scene's object lazily and caches it,
 * searching again while none exists.
 */
using UnityEngine;

public class CharactersProperties : MonoBehaviour {

	public float MinFallShifted;
	public float MaxFallShifted;

	static public CharactersProperties Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<CharactersProperties>();
			}
			
			return _instance;
		}
	}

	static private CharactersProperties _instance;
}
