/*
 * Marks walls; IsWall only checks a GameObject for this component.
 */
using UnityEngine;

public class Wall : MonoBehaviour {
	public static bool IsWall (GameObject gObj) {
		return gObj.GetComponent<Wall>() != null;
	}
}
