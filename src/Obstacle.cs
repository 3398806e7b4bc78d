/*
 * Describes one spawned track object. Its Type says what kind of obstacle or pickup it is, and
 * static helpers use that Type to classify any GameObject. InitObstacle places the object on the
 * road in its parent's local space, using the PersonController singleton's stripe width, altitudes
 * and speeds. It then does setup for some types. Stripe, Height and, for an Arc that is dodged
 * aside, FreeStripes must be set before InitObstacle is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Obstacle : MonoBehaviour {
	public enum ObstaclePosition {
		OnGround,
		CharacterLevel
	}
	
	public enum ObstacleType {
		Obstacle,
		Arc,
		Dragon,
		DragonRight,
		DragonLeft,
		Portal,
		Alcohol,
		Claw,
		Bonus,
		Bridge,
		WineBooster,
		GoldenStaff,
		ArcLanterns,
		DragonsFire,
		PortalEnd,
		ArcLeft,
		ArcMiddle,
		ArcRight
	}
	
	public enum ObstacleWidth {
		OneStripe,
		AllStripes
	}
	
	public enum ObstacleAvoidWay {
		Aside,
		Up,
		Down,
		UpDown,
		None
	}
	
	
	public ObstacleType Type;
	
	public ObstaclePosition Position;
	public ObstacleWidth Width;
	
	public float lenght = 15f;
	
	public ObstacleAvoidWay AvoidWay;
	
	public float Stripe {
		get;
		set;
	}
	
	public float Height {
		get;
		set;
	}
	
	public float Frequency = 2;
	
	public List<int> FreeStripes {
		get;
		set;
	}
	
	public List<BuildingsController.Environment.EnvironmentType> environmentTypes;


	// Use this for initialization
	void Start () {
	}
	
	
	// Update is called once per frame
	void Update () {
	}
	
	
	/// <summary>
	/// Reads the index from a TerrainPart on the parent and returns -1 when the parent has none;
	/// the object needs a parent transform.
	/// </summary>
	public int IndexNumber {
		get {
			TerrainPart terrainPart = transform.parent.GetComponent<TerrainPart>();
			
			if (terrainPart != null) {
				return terrainPart.IndexNumber;
			}
		
			return -1;
		}
	}
	
	
	public static bool IsObstacleRecursively(GameObject gObj) {
		return (ObstacleRecursively(gObj) != null);
	}
	
	
	/// <summary>
	/// Climbs the parent chain and returns the nearest object whose Obstacle has an obstacle Type.
	/// Pickups along the way are skipped. Because the parent check comes first, a root object is
	/// never tested itself, even if it carries an Obstacle.
	/// </summary>
	public static Obstacle ObstacleRecursively(GameObject gObj) {
		if (gObj.transform.parent == null) {
			return null;
		}
		
		if (IsObstacle(gObj)) {
			return gObj.GetComponent<Obstacle>();
		}
		
		return ObstacleRecursively(gObj.transform.parent.gameObject);
	}
	
	
	/// <summary>
	/// Eleven types count as obstacles. Portal, Alcohol, Claw, Bonus, WineBooster, GoldenStaff and
	/// PortalEnd do not.
	/// </summary>
	public static bool IsObstacleType(ObstacleType type) {
		return
			type == ObstacleType.Obstacle ||
			type == ObstacleType.Arc ||
			type == ObstacleType.ArcLeft ||
			type == ObstacleType.ArcRight ||
			type == ObstacleType.ArcMiddle ||
			type == ObstacleType.Dragon ||
			type == ObstacleType.DragonRight ||
			type == ObstacleType.DragonLeft ||
			type == ObstacleType.Bridge ||
			type == ObstacleType.ArcLanterns ||
			type == ObstacleType.DragonsFire;
	}
	
	
	public static bool IsObstacle(GameObject gObj) {
		Obstacle obstacle = gObj.GetComponent<Obstacle>();
		
		if (obstacle == null) {
			return false;
		}
		
		return IsObstacleType(obstacle.Type);
	}
	
	
	public static bool IsPowerUpType(ObstacleType type) {
		return type == ObstacleType.Claw ||
			type == ObstacleType.Portal ||
			type == ObstacleType.WineBooster ||
			type == ObstacleType.GoldenStaff;
	}
	
	
	/// <summary>
	/// Unlike IsObstacle, this expects gObj to carry an Obstacle component.
	/// </summary>
	public static bool IsPowerUp(GameObject gObj) {
		ObstacleType type = gObj.GetComponent<Obstacle>().Type;
		
		return IsPowerUpType(type);
	}
	
	
	private static bool IsObstacleType(GameObject gObj, ObstacleType type) {
		Obstacle obstacle = gObj.GetComponent<Obstacle>();
		
		if (obstacle == null) {
			return false;
		}
		
		return (obstacle.Type == type);
	}
	
	
	public static bool IsAlcohol(GameObject gObj) {
		return IsObstacleType(gObj, ObstacleType.Alcohol);
	}
	
	
	public static bool IsPortal(GameObject gObj) {
		return IsObstacleType(gObj, ObstacleType.Portal);
	}
	
	
	public static bool IsWineBooster(GameObject gObj) {
		return IsObstacleType(gObj, ObstacleType.WineBooster);
	}
	
	
	public static bool IsGoldenStaff(GameObject gObj) {
		return IsObstacleType(gObj, ObstacleType.GoldenStaff);
	}
	
	
	public static bool IsClaw(GameObject gObj) {
		return IsObstacleType(gObj, ObstacleType.Claw);
	}
	
	
	/// <summary>
	/// Scales a base of 20 by the minimum forward speed over 40, so a minimum speed of 60 gives 30.
	/// </summary>
	private float DragonAsideDefaultMovingSpeed {
		get {
			return 20f * (PersonController.Instance.forwardMinMovingSpeed / 40f);
		}
	}
	
	
	public void InitObstacle (object initObject) {
		// x is Stripe times stripeWidth and z is reset to 0. For y, Height is multiplied by the
		// absolute up altitude when Height > 0 and by the down altitude otherwise; Alcohol during
		// a wormhole uses 0 instead of Height. CharacterLevel objects also add the stationary
		// position's height in parent space. For example, Height 1 with an up altitude of 3 on the
		// ground gives y = 3.
		this.transform.localPosition = new Vector3(Stripe * PersonController.Instance.stripeWidth, (PersonController.Instance.IsWormHole && Type == ObstacleType.Alcohol ? 0 : Height) * Mathf.Abs((Height > 0) ? PersonController.Instance.movingUpAltitude : PersonController.Instance.movingDownAltitude) + (Position == ObstaclePosition.OnGround ? 0 : this.transform.parent.InverseTransformPoint(PersonController.Instance.StationaryPosition).y), 0);		
		
		this.transform.localRotation = Quaternion.identity;
		
		switch (Type) {
		case ObstacleType.Arc:
			if (AvoidWay == ObstacleAvoidWay.Aside) {
				// FreeStripes[0] in -1..1 picks the child suffix 1..3, so a free stripe of 0 hides
				// "box2" and "plane02" to open that lane.
				int disabledStripe = FreeStripes[0];
				
				this.transform.Find("ModelHolder").Find("box"+(disabledStripe+2)).gameObject.SetActive(false);
				this.transform.Find("ModelHolder").Find("plane0"+(disabledStripe+2)).gameObject.SetActive(false);
			}
			break;
			
		case ObstacleType.Dragon:
			GetComponent<DragonController>().stripe = Mathf.RoundToInt(Stripe);
			
			// A dragon blocks only its own stripe, so Stripe 1 leaves {-1, 0} free.
			FreeStripes = new List<int>{-1, 0, 1};
			FreeStripes.Remove(Mathf.RoundToInt(Stripe));

			break;
			
		case ObstacleType.DragonsFire:
			DragonsFireController dragonFire = this.GetComponent<DragonsFireController>();
			
			// Without a fire controller the road height setup is skipped.
			if (dragonFire == null) {
				break;
			}
			
			// Height
			dragonFire.SetRoadHeight(BuildingsController.IsMountains ? 2.35f : 0.5f);

			break;
			
		case ObstacleType.DragonRight:
			// aside motion
			this.transform.localPosition = new Vector3(GetComponent<DragonController>().acrossStartX, this.transform.localPosition.y, this.transform.localPosition.z);
			
			// start mode from acrossStart position
			GetComponent<ConstantMotion>().enabled = false;
			
			// The dragon moves toward negative x at a speed that grows with the current forward
			// speed: at 1.5 times the minimum speed, a base of 20 becomes -30. Motion starts
			// disabled.
			GetComponent<ConstantMotion>().position = new Vector3(-DragonAsideDefaultMovingSpeed, 0, 0) * PersonController.Instance.ForwardMovingSpeed / PersonController.Instance.forwardMinMovingSpeed;
			break;
			
		case ObstacleType.DragonLeft:
			// aside motion
			this.transform.localPosition = new Vector3(GetComponent<DragonController>().acrossStartX, this.transform.localPosition.y, this.transform.localPosition.z);
			
			// start mode from acrossStart position
			GetComponent<ConstantMotion>().enabled = false;
			
			// The mirror of DragonRight: the dragon moves toward positive x.
			GetComponent<ConstantMotion>().position = new Vector3(DragonAsideDefaultMovingSpeed, 0, 0) * PersonController.Instance.ForwardMovingSpeed / PersonController.Instance.forwardMinMovingSpeed;
			break;
			
		case ObstacleType.Portal:
			break;
			
		case ObstacleType.Alcohol:
			break;
			
		case ObstacleType.Claw:
			break;
		}
	}
	
	
	private int InitPositionByStripe(object indexObj) {
		int index;
		
		if (indexObj == null) {
			// The int Range excludes its upper bound, so a null argument yields -1, 0 or 1.
			index = UnityEngine.Random.Range(-1, 2);
		} else {
			index = (int)indexObj;
		}
			
		// Uses a fixed spacing of 9.5 per stripe, so index 1 gives x = 9.5; y and z are kept.
		this.transform.localPosition = new Vector3(index * 9.5f, this.transform.localPosition.y, this.transform.localPosition.z);
		
		return index;
	}
}
