using UnityEngine;

public class TerrainPart : MonoBehaviour {
	// Parts counted from the run's start.
	public int IndexNumber;
	public float curvature;
}
