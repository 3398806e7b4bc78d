/*
 * Publishes, in Awake, whether the inspector's environment is Mountains, as a static flag readable
 * without a reference.
 */
using System;
using UnityEngine;

public class BuildingsController : MonoBehaviour {
	[Serializable]
	public class Environment {
		public enum EnvironmentType {City, Mountains};
	}

	public Environment.EnvironmentType environment;

	public static bool IsMountains {get; private set;}

	void Awake () {
		IsMountains = environment == Environment.EnvironmentType.Mountains;
	}
}
