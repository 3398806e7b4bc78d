/*
 * Keeps pre-made copies of a set of prefabs, grouped by prefab index, so that objects can be
 * reused instead of created during play. Initialize(os, maxQuant) stores the prefabs and per-group
 * counts, then builds every copy, parents it under the pool and maps each child transform of each
 * copy to its group index. An object counts as free only while it sits at a fixed parking
 * position: Pull moves an object there and Push(n) hands back the first parked copy of group n.
 * Push does not move the copy it returns, so the caller must move it away before calling Push
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectsPool : MonoBehaviour {
	/// <summary>
	/// Set by the first ObjectsPool to wake; the static Pull and Push reach the pool through
	/// Instance, which keeps its own cache.
	/// </summary>
	static public ObjectsPool pool;
	void Awake() {
		if (pool == null) {
			pool = this;
		}
	}
	/// <summary>
	/// On first access this finds an ObjectsPool in the scene, caches it and keeps its GameObject
	/// alive across scene loads.
	/// </summary>
	public static ObjectsPool Instance {
		get {
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<ObjectsPool>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}
	
	static private ObjectsPool _instance;
	void Initialize() {
		// A length mismatch is only printed; maxQuantity is still indexed with the same i as
		// objsPositions below, so it must have at least as many entries.
		if ((objsPositions.Length != objs.Length) ||(objsPositions.Length != maxQuantity.Length))
			print ("objsPositions.Length = " + objsPositions.Length + "   objs.Length = " + objs.Length + "   maxQuantity.Length = " + maxQuantity.Length);
		quantity = new int[objsPositions.Length];
		copies =  new Transform[objsPositions.Length][];
		
		for (int i = 0; i < objsPositions.Length; ++i) {
			quantity[i] = 0;
			print (i+" objsPositions[i] = "+objsPositions[i]);
			copies[i] = new Transform[maxQuantity[i]];
		}
		// The map is rebuilt here, so objects from an earlier call are no longer known to Pull or
		// Push.
		positionsIndexesByObjects = new Dictionary<Transform, int>();

		for (int i = 0; i < objsPositions.Length; ++i) {
			for (int j = 0; j < copies[i].Length; ++j) {
				print (i+" "+j);
				copies[i][j] = Instantiate(objsPositions[i]);
				// Iterating a Transform walks its direct children, so the map keys are the
				// children of each copy and not the copy itself.
				foreach (Transform o in copies[i][j])
				{
					positionsIndexesByObjects.Add(o, i);
					o.GetComponent<ResettableObject>().Restart();
					copies[i][j].parent = transform;
				}
			}
		}
	}
	public void Initialize(Transform[] os, int[] maxQuant) {
		objsPositions = os;
		maxQuantity = maxQuant;
		print ("pool Initialize");
		Initialize ();
	}
	/// <summary>
	/// Uses Unity's Vector3 equality, so an object counts as parked only at (or within rounding of)
	/// the parking position.
	/// </summary>
	bool isPulled(Transform o) {
		return o.position == positionForPulledObjects;
	}
	/// <summary>
	/// A transform that is not in the map is returned unchanged and is not parked.
	/// </summary>
	public static Transform Pull(Transform o) {
		bool found = Instance.positionsIndexesByObjects.ContainsKey(o);
		if (found)
		{
			o.position = positionForPulledObjects;
			o.parent = Instance.transform;
		}
		
		return o;
	}
	/// <summary>
	/// An out-of-range n gives null. Copies are scanned in order, so with copies 0 and 2 parked,
	/// copy 0 is returned every time until it is moved away.
	/// </summary>
	public static Transform Push(int n) {
		if ((n < 0)||(n >= Instance.copies.Length)) {
			return null;
		}
		
		for (int i = 0; i < Instance.copies[n].Length; ++i) {
			if (Instance.isPulled (Instance.copies[n][i])) {
				return Instance.copies[n][i];
			}
		}
		
		print ("n = "+n);
		return null;
	}
	/// <summary>
	/// Finds the group of a child transform in the map and returns a parked copy of that same
	/// group, or null if the transform is unknown.
	/// </summary>
	public static Transform Push(Transform o) {
		bool found = Instance.positionsIndexesByObjects.ContainsKey(o);
		if (found)
		{
			return Push (Instance.positionsIndexesByObjects[o]);
		}
		print ("Push null  o="+o);
		return null;
	}
	[SerializeField]
	Transform[] objs;
	
	public GameObject bottle1;
	public GameObject bottle2;
	public GameObject bottle2_flipped;
	public GameObject bottle3;
	public GameObject bottle3_flipped;
	public GameObject bottle4;
	public GameObject bottle5;

	public Transform alc1;
	public Transform alc2;
	public Transform alc2_flipped;
	public Transform alc3;
	public Transform alc3_flipped;
	public Transform alc4;
	public Transform alc5;

	public Transform dragonAttack;
	public Transform explosion;
	public Transform explosionSign;
	public Transform hatchedEgg;
	public Transform eggShell;

	public Transform starsBonus;
	public Transform starsBonusBlue;
	public Transform starsBonusGreen;

	Transform[] objsPositions;
	int[] maxQuantity;
	int[] quantity; 
	Transform[][] copies;
	Dictionary<Transform, int> positionsIndexesByObjects = new Dictionary<Transform, int>();
	/// <summary>
	/// Parking spot for free objects; isPulled recognises free copies by this position alone.
	/// </summary>
	static readonly Vector3 positionForPulledObjects = new Vector3(0, 0, -1000);
}
