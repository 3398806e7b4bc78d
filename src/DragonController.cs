using UnityEngine;

public class DragonController : MonoBehaviour {
	public int stripe;
	public float acrossStartX;
	// A crossing dragon starts to move when the runner is this far behind it.
	public float startDistance = 28;

	void Update () {
		ConstantMotion motion = GetComponent<ConstantMotion>();
		float ahead = transform.position.z - PersonController.PlayerPosition.z;
		if (motion != null && !motion.enabled && ahead > 0 && ahead < startDistance)
			motion.enabled = true;
	}
}
