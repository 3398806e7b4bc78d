/*
 * Tweens a position or an abstract vector. AddMotion attaches a component, records the start and
 * end values and applies the start at once. Update advances the time, holds through the delay,
 * then interpolates linearly or with smoothstep easing. When time passes delay plus duration, it
 * raises OnEnd and removes only this component. The static helpers destroy, enable or disable
 * every Motion on an object.
 */
using System;
using UnityEngine;

// A tween: moves the object's position (or AbstractVector) to a value over a time, then raises OnEnd and goes.
public class Motion : MonoBehaviour {
	public enum MotionType {Position, Abstract};
	public enum BehaviourType {To, FromTo};
	public enum FunctionType {Linear, Smooth};

	public event Action OnEnd;
	public Vector3 AbstractVector {get; private set;}

	MotionType type;
	FunctionType function;
	float duration;
	float delay;
	float time;
	Vector3 from;
	Vector3 to;
	bool x, y, z, local;

	// To: from where it is to vector. FromTo: from vector to toVector. x, y, z say which axes move.
	public static Motion AddMotion (GameObject obj, MotionType type, BehaviourType behaviour, FunctionType function, float duration, float delay, Vector3 vector, Vector3 toVector, bool x = true, bool y = true, bool z = true, bool local = false) {
		Motion motion = obj.AddComponent<Motion>();
		motion.type = type;
		motion.function = function;
		motion.duration = duration;
		motion.delay = delay;
		motion.x = x;
		motion.y = y;
		motion.z = z;
		motion.local = local;
		// Value's getter reads type and local, which is why these are set before the current value
		// is taken for To.
		motion.from = behaviour == BehaviourType.FromTo ? vector : motion.Value;
		motion.to = behaviour == BehaviourType.FromTo ? toVector : vector;
		motion.Value = motion.from;
		return motion;
	}

	Vector3 Value {
		get {
			if (type == MotionType.Abstract)
				return AbstractVector;
			return local ? transform.localPosition : transform.position;
		}
		set {
			if (type == MotionType.Abstract) {
				AbstractVector = value;
				return;
			}
			Vector3 old = Value;
			// Axes whose flag is off keep their current value, so a tween on y alone leaves x and
			// z free to change.
			Vector3 v = new Vector3(x ? value.x : old.x, y ? value.y : old.y, z ? value.z : old.z);
			if (local)
				transform.localPosition = v;
			else
				transform.position = v;
		}
	}

	void Update () {
		time += Time.deltaTime;
		// Before the delay ends, t clamps to 0 and the value stays at from. Smooth example: at t
		// 0.25, 0.0625 × (3 - 0.5) = 0.15625.
		float t = Mathf.Clamp01((time - delay) / duration);
		if (function == FunctionType.Smooth)
			t = t * t * (3 - 2 * t);
		Value = Vector3.Lerp(from, to, t);
		// The end test uses the raw time; t is already clamped to 1 by then, so the final frame
		// lands exactly on to.
		if (time < delay + duration)
			return;
		if (OnEnd != null)
			OnEnd();
		// Only this component goes; the object and any other Motions on it stay.
		Destroy(this);
	}

	public static void RemoveMotions (GameObject obj) {
		foreach (Motion motion in obj.GetComponents<Motion>())
			Destroy(motion);
	}

	public static void EnableMotions (GameObject obj) {
		foreach (Motion motion in obj.GetComponents<Motion>())
			motion.enabled = true;
	}

	public static void DisableMotions (GameObject obj) {
		foreach (Motion motion in obj.GetComponents<Motion>())
			motion.enabled = false;
	}
}
