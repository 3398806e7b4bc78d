using System;
using UnityEngine;

// Raises OnEnd once when WaitingTime has passed, then goes.
public class Waiter : MonoBehaviour {
	public float WaitingTime;
	public event Action OnEnd;

	float time;

	void Update () {
		time += Time.deltaTime;
		if (time < WaitingTime)
			return;
		if (OnEnd != null)
			OnEnd();
		Destroy(this);
	}
}
