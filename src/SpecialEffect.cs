/*
 * Shows or hides an effect by toggling its whole GameObject.
 */
using UnityEngine;

public class SpecialEffect : MonoBehaviour {
	public void SetEnabled (bool visible) {
		gameObject.SetActive(visible);
	}
}
