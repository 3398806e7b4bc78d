/*
 * Detects swipes. Update records where each finger's touch began, and IsInput compares each ended
 * touch with that start. The larger axis of the movement gives the direction, and movements
 * shorter than minSwipeLength are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputController : MonoBehaviour {
	public enum InputType {SwipeUp, SwipeDown, SwipeLeft, SwipeRight};

	// In screen pixels.
	public float minSwipeLength = 50;

	Dictionary<int, Vector2> starts = new Dictionary<int, Vector2>();

	void Update () {
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began)
				starts[touch.fingerId] = touch.position;
		}
	}

	// True in the frame a swipe in that direction ends.
	public bool IsInput (InputType type) {
		foreach (Touch touch in Input.touches) {
			if (touch.phase != TouchPhase.Ended || !starts.ContainsKey(touch.fingerId))
				continue;
			Vector2 d = touch.position - starts[touch.fingerId];
			if (d.magnitude < minSwipeLength)
				continue;
			// Example: d = (30, -80); |y| is larger and y is negative, so SwipeDown. Equal
			// magnitudes count as vertical.
			InputType swipe = Mathf.Abs(d.x) > Mathf.Abs(d.y) ? (d.x > 0 ? InputType.SwipeRight : InputType.SwipeLeft) : (d.y > 0 ? InputType.SwipeUp : InputType.SwipeDown);
			if (swipe == type)
				return true;
		}
		return false;
	}
}
