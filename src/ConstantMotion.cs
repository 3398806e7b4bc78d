using UnityEngine;

// Moves the object by position (a velocity) every second while enabled.
public class ConstantMotion : MonoBehaviour {
	public Vector3 position;

	void Update () {
		transform.localPosition += position * Time.deltaTime;
	}
}
