/*
 * Keeps a sliding window of at most rate floats and returns their mean; the type argument is
 * ignored.
 */
using System.Collections.Generic;
using System.Linq;

// The mean of the last rate values added.
public class SmoothUnit {
	public enum SmoothUnitType {Float};

	int rate;
	Queue<float> values = new Queue<float>();

	public SmoothUnit (SmoothUnitType type, int rate) {
		this.rate = rate;
	}

	public void Add (float value) {
		values.Enqueue(value);
		if (values.Count > rate)
			values.Dequeue();
	}

	/// <summary>
	/// Average throws on an empty queue, so Add must run at least once first.
	/// </summary>
	public float GetSmoothFloat () {
		return values.Average();
	}
}
