/*
 * Builds the road from fixed-length parts created in code and keeps a window of them around the
 * runner's current part. Parts up to partsAhead ahead are laid and announced to
 * ObstaclesController, and parts more than partsBehind behind are handed to it and destroyed.
 * Update follows PersonController's current part and uses 0 until one exists.
 */
using System.Collections.Generic;
using UnityEngine;

// The road: straight parts laid ahead of the runner and taken away behind it.
public class TerrainController : MonoBehaviour {
	public static TerrainController Instance;

	public const float PartLength = 8;
	public int partsAhead = 12;
	public int partsBehind = 2;

	List<TerrainPart> parts = new List<TerrainPart>();
	int nextIndex;

	void Awake () {
		Instance = this;
	}

	void Start () {
		UpdateParts(0);
	}

	void Update () {
		TerrainPart current = PersonController.Instance.currTerrainPart;
		UpdateParts(current == null ? 0 : current.IndexNumber);
	}

	void UpdateParts (int current) {
		while (nextIndex <= current + partsAhead)
			LayPart();
		// With current 10 and partsBehind 2, parts below 8 go. Obstacles are handed back before
		// the part is destroyed, because they are still its children.
		while (parts[0].IndexNumber < current - partsBehind) {
			ObstaclesController.Instance.PartRemoved(parts[0]);
			Destroy(parts[0].gameObject);
			parts.RemoveAt(0);
		}
	}

	void LayPart () {
		GameObject obj = new GameObject("TerrainPart" + nextIndex);
		obj.transform.parent = transform;
		obj.transform.localPosition = new Vector3(0, 0, nextIndex * PartLength);
		obj.transform.localRotation = Quaternion.identity;
		// The floor's top is the road; PersonController's downward ray finds it.
		BoxCollider floor = obj.AddComponent<BoxCollider>();
		floor.center = new Vector3(0, -5, PartLength / 2);
		floor.size = new Vector3(40, 10, PartLength);
		obj.AddComponent<Floor>();
		TerrainPart part = obj.AddComponent<TerrainPart>();
		part.IndexNumber = nextIndex++;
		parts.Add(part);
		ObstaclesController.Instance.PartLaid(part);
	}
}
