// Stand-in for Unity's physics (UnityEngine): colliders with world bounds, rigidbodies as state only, raycasts, the
// layers that meet.
// Trigger messages are sent by Engine each frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds (transform.position, Vector3.zero); } }
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody body = t.GetComponent<Rigidbody> ();
					if (body != null)
						return body;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds {
			get {
				Vector3 min = new Vector3 (float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++) {
					Vector3 corner = center + Vector3.Scale (size / 2, new Vector3 ((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					Vector3 p = transform.TransformPoint (corner);
					min = Vector3.Min (min, p);
					max = Vector3.Max (max, p);
				}
				return new Bounds ((min + max) / 2, max - min);
			}
		}
	}

	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
	}

	public static class Physics
	{
		static readonly bool[,] ignored = new bool[32, 32];

		public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore)
		{
			ignored [layer1, layer2] = ignored [layer2, layer1] = ignore;
		}

		internal static bool GetIgnoreLayerCollision (int layer1, int layer2) { return ignored [layer1, layer2]; }

		public static RaycastHit[] RaycastAll (Ray ray, float maxDistance)
		{
			var hits = new List<RaycastHit> ();
			// Rays are tested against each collider's axis-aligned bounds rather than its shape,
			// and hits come back sorted by distance, where Unity tests the real shape and gives
			// RaycastAll hits in no set order.
			foreach (Collider c in Engine.ActiveColliders ())
				if (c.bounds.IntersectRay (ray, out float d) && d <= maxDistance)
					hits.Add (new RaycastHit { collider = c, distance = d, point = ray.GetPoint (d) });
			return hits.OrderBy (h => h.distance).ToArray ();
		}

		public static bool Raycast (Ray ray, out RaycastHit hit, float maxDistance)
		{
			RaycastHit[] hits = RaycastAll (ray, maxDistance);
			hit = hits.FirstOrDefault ();
			return hits.Length > 0;
		}
	}
}
