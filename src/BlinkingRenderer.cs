using UnityEngine;

// Blinks the runner's model while it is reborn (while the rebirth Waiter runs).
public class BlinkingRenderer : MonoBehaviour {
	public float period;

	void Update () {
		PersonController person = PersonController.Instance;
		person.CharacterRenderer.enabled = person.GetComponent<Waiter>() == null || Time.time % period < period / 2;
	}
}
