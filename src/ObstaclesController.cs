using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

// Plans what stands on each part of the road ahead (requests by part index) and places it from
// ObjectsPool when the part is laid. A pool copy is a root whose one child holds the Obstacle;
// the copy's root stays at the pulled position while it is free.
public class ObstaclesController : MonoBehaviour {
	public static ObstaclesController Instance;

	public int AlcoholPeriod = 1;
	public Transform[] prefabs;
	public int[] quantities;
	public int planAhead = 20;
	public int bottlesInRow = 6;

	static readonly Vector3 PulledPosition = new Vector3(0, 0, -1000);
	static readonly Vector3 UsedPosition = new Vector3(0, 0, -2000);

	class Request {
		public Obstacle.ObstacleType type;
		public object initObject;
		public int index;
		public int stripe;
	}

	class Placed {
		public Obstacle obstacle;
		public Transform copy;
	}

	List<Request> requests = new List<Request>();
	List<Placed> placed = new List<Placed>();
	// The road starts clear up to this part.
	int planned = 4;

	void Awake () {
		Instance = this;
	}

	void Start () {
		ObjectsPool.Instance.Initialize(prefabs, quantities);
	}

	// The pool outlives the scene: its copies go with it, the next scene makes its own.
	void OnDestroy () {
		foreach (Transform copy in ObjectsPool.Instance.transform)
			Destroy(copy.gameObject);
	}

	void Update () {
		HandBack(IsPulled);
	}

	public static void AddObstacleRequest (Obstacle.ObstacleType type, object initObject, int index) {
		Instance.AddRequest(type, initObject, index, 0);
	}

	// The parts from..from+count-1 stay clear.
	public static void RemoveObstacleRequests (int from, int count) {
		Instance.requests.RemoveAll(r => r.index >= from && r.index < from + count);
		Instance.planned = Mathf.Max(Instance.planned, from + count);
	}

	public static void HideCurrentObstacles () {
		Instance.HandBack(p => true);
	}

	public static void ReinitBottles () {
		foreach (Placed p in Instance.placed) {
			if (p.obstacle.Type == Obstacle.ObstacleType.Alcohol && !IsPulled(p))
				p.obstacle.InitObstacle(null);
		}
	}

	public void PartLaid (TerrainPart part) {
		Plan(part.IndexNumber + planAhead);
		foreach (Request r in requests.FindAll(r => r.index == part.IndexNumber)) {
			requests.Remove(r);
			Place(r, part);
		}
	}

	public void PartRemoved (TerrainPart part) {
		HandBack(p => p.obstacle.transform.parent == part.transform);
	}

	void AddRequest (Obstacle.ObstacleType type, object initObject, int index, int stripe) {
		requests.Add(new Request {type = type, initObject = initObject, index = index, stripe = stripe});
	}

	// Rows of bottles in one lane, obstacles and power-ups, with a gap after each.
	void Plan (int upTo) {
		while (planned < upTo) {
			int stripe = Random.Range(-1, 2);
			float r = Random.value;
			if (r < 0.45f) {
				for (int i = 0; i < bottlesInRow; i++)
					AddRequest(Obstacle.ObstacleType.Alcohol, null, planned + i * AlcoholPeriod, stripe);
				planned += bottlesInRow * AlcoholPeriod;
			}
			else if (r < 0.55f)
				AddRequest(RandomType(Obstacle.IsPowerUpType), null, planned++, stripe);
			else
				AddRequest(RandomType(Obstacle.IsObstacleType), null, planned++, stripe);
			planned += 3;
		}
	}

	static Obstacle.ObstacleType TypeOf (Transform prefab) {
		return prefab.GetChild(0).GetComponent<Obstacle>().Type;
	}

	Obstacle.ObstacleType RandomType (Func<Obstacle.ObstacleType, bool> which) {
		List<Obstacle.ObstacleType> types = prefabs.Select(TypeOf).Where(which).ToList();
		return types[Random.Range(0, types.Count)];
	}

	void Place (Request request, TerrainPart part) {
		List<int> kinds = Enumerable.Range(0, prefabs.Length).Where(i => TypeOf(prefabs[i]) == request.type).ToList();
		Transform copy = ObjectsPool.Push(kinds[Random.Range(0, kinds.Count)]);
		if (copy == null)
			return;
		copy.position = UsedPosition;
		Obstacle obstacle = copy.GetChild(0).GetComponent<Obstacle>();
		obstacle.transform.parent = part.transform;
		// An obstacle across all lanes avoided aside leaves the request's lane free.
		bool allStripes = obstacle.Width == Obstacle.ObstacleWidth.AllStripes;
		obstacle.Stripe = allStripes ? 0 : request.stripe;
		obstacle.Height = 0;
		obstacle.FreeStripes = new List<int> {-1, 0, 1}.Where(s => allStripes ? s == request.stripe && obstacle.AvoidWay == Obstacle.ObstacleAvoidWay.Aside : s != request.stripe).ToList();
		obstacle.InitObstacle(request.initObject);
		placed.Add(new Placed {obstacle = obstacle, copy = copy});
	}

	static bool IsPulled (Placed p) {
		return Vector3.Distance(p.obstacle.transform.position, PulledPosition) < 1;
	}

	// Puts the child back under its copy and the copy back at the pulled position.
	void HandBack (Predicate<Placed> which) {
		foreach (Placed p in placed.FindAll(which)) {
			p.copy.position = PulledPosition;
			p.obstacle.transform.parent = p.copy;
			p.obstacle.GetComponent<ResettableObject>().Restart();
			p.obstacle.gameObject.SetActiveRecursively(true);
			placed.Remove(p);
		}
	}
}
