/*
 * Tells whether a game object carries a Floor component.
 */
using UnityEngine;

public class Floor : MonoBehaviour {
	public static bool IsFloor (GameObject gObj) {
		return gObj.GetComponent<Floor>() != null;
	}
}
