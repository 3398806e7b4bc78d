/*
 * Runs the player's run: each frame it plays animations, and unless the run is stopped it ramps
 * forward speed with elapsed time, handles the wormhole power-up switch, raycasts down to find the
 * terrain part below, parents itself to that part, then applies camera, swipe input, movement,
 * alcohol drain and power-up effects in that order. Swipes start jumps or bends on a timed arc, or
 * lane changes through Motion components. Trigger contacts either cost a life, unless a power-up,
 * a well-timed jump or the rebirth window protects the player, or collect bottles and power-ups
 * and park them in ObjectsPool. Start copies tuning values from the SpeedProperties and
 * SoundsProperties singletons, and Restart must run before each run to reset state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class PersonController : MonoBehaviour {
	/// <summary>
	/// While this is false, UpdateMoving feeds only zeros into bridgeCoefficient, so the bridge
	/// camera lift and tilt stay at zero.
	/// </summary>
	const bool IsBridgeCameraEnabled = false;

	public bool IsFlyMode = true;

	ViewType view;
	
	public enum ViewType {FirstPerson, ThirdPerson};
	
	const float turningDelay = 1.0f;
	/// <summary>
	/// Indexed by the PlayerVehicle value: TheFatDragon gives 1 life, HoverBoard 2, StolenCape 3
	/// and UFOFromPluto 5.
	/// </summary>
	public static readonly int[] PlayerVehicleLives = { 1, 2, 3, 5 };
	GameObject currentCharacter;

	public GameController gameController;
	public Transform person;
	public Camera followingCamera;
	public Camera personCamera;
	public InputController inputController;
	bool movingUp;
	bool movingDown;
	public TerrainController terrainController;
	public float forwardMinMovingSpeed;
	public float forwardMaxMovingSpeed;
	float FlyModeYFolowingCameraPosition = -5.8f;
	float RoadRunModeYFolowingCameraPosition = -12.8f;
	public float speedIncreasingTime;
	public float asideMovingSpeed;
	public float stripeWidth;
	public int minStripe;
	public int maxStripe;
	public float followingCameraCoeficient;
	
	/// <summary>
	/// Fraction of the raw jump or bend time at which the peak is reached;
	/// VerticalMovingTimeCoefficient maps this point to 0.5, so it must lie strictly between 0 and
	/// 1.
	/// </summary>
	public float verticalMovingExtremalShift = 0.5f;
	public float movingUpTime;
	public float movingDownTime;
	public float movingUpAltitude;
	public float movingDownAltitude;
	public float movingUpXRotation;
	public float movingDownXRotation;
	public float collideRadius;
	
	public AudioClip magnetSound;
	public AudioClip tigerPowerSound;
	public AudioClip bottleHugeSound;
	public AudioClip roosterSound;
	public AudioClip yahooJumppingSound;
	public AudioClip hopaaJumppingSound;
	public AudioClip ohhFailedSound;
	public AudioClip rebirthAudio;

	float stationaryYPos;

	public Transform flashTexture;

	public SpecialEffectsInfo specialEffects;

	[Serializable]
	public class SpecialEffectsInfo {
		public SpecialEffect MagnetEffect;
		public SpecialEffect ShieldEffect;
		public SpecialEffect WineBoosterEffect;
		public Transform RebirthEffect;
	}

	public GUIText alcoholText;

	/// <summary>
	/// Static, so it is shared by all instances; Stop and StopMotions set it, while Restart and
	/// RebirthPersonByReward clear it.
	/// </summary>
	public static bool stopped;
	BoxCollider boxCollider;
	Rigidbody rigid;
	BlinkingRenderer blink;

	[HideInInspector]
	public TerrainPart currTerrainPart;
	float gameStartTime;
	float movingSpeed;
	/// <summary>
	/// Triggers already being handled; OnTriggerEnter ignores these until OnTriggerExit removes
	/// them or a pickup branch removes them at once.
	/// </summary>
	List<Collider> collidersEntered;
	/// <summary>
	/// Terrain part index of the last bottle taken, used to decide whether the next bottle
	/// continues the sound sequence.
	/// </summary>
	int lastBottleIndex;
	/// <summary>
	/// A queued swipe: 1 for up, -1 for down, 0 for none. It is started once the current vertical
	/// motion ends.
	/// </summary>
	int nextVerticalMotion;
	bool updateAnimation;
	public bool smashed;

	/// <summary>
	/// A bottle can push Alcohol past 100, but UpdateAlcohol clamps it before the value is shown.
	/// </summary>
	public const float BottleAlcohol = 20f;
	
	public bool IsRooster {get;private set;}
	private bool IsVerticalMotion{get{return movingUp || movingDown;}}
	public int CurrentStripe {get;private set;}
	/// <summary>
	/// The player's current x and z at the resting height that jumps start from and return to.
	/// </summary>
	public Vector3 StationaryPosition{get{return new Vector3(Person.position.x, stationaryYPos, Person.position.z);}}
	Vector3 ForwardMovingDirection {
		get {
			return transform.forward;
		}
	}
	
	Vector3 RightMovingDirection {
		get {
			return transform.right;
		}
	}
	
	bool IsRightWall {
		get {
			return IsWall(transform.right);
		}
	}
	
	bool IsLeftWall {
		get {
			return IsWall(-transform.right);
		}		
	}
	
	bool IsForwardWall {
		get {
			return IsWall(CurrentMovingDirection);
		}
	}




	/// <summary>
	/// Distance run after time seconds: uniform acceleration from min to max speed during
	/// speedIncreasingTime, then constant max speed. With min 10, max 20 and ramp time 10
	/// (acceleration 1): t=4 gives 40+8=48, and t=12 gives 100+50+20*2=190.
	/// </summary>
	float ZPosition(float time) {
		if (time < speedIncreasingTime) {
			return forwardMinMovingSpeed * time + Mathf.Pow(time, 2) * Acceleration / 2;
		} 
		return forwardMinMovingSpeed * speedIncreasingTime + Mathf.Pow(speedIncreasingTime, 2) * Acceleration / 2 + forwardMaxMovingSpeed * (time - speedIncreasingTime);
	}

	float TerrainPartPosition(float time) {
		float z = ZPosition(time);
		return z / TerrainController.PartLength;
	}

	/// <summary>
	/// Shifts a known terrain part position pos0 by the number of parts run between time0 and time.
	/// </summary>
	public float TerrainPartPositionRelative(float pos0, float time0, float time) {
		return  pos0 + TerrainPartPosition(time) - TerrainPartPosition(time0);
	}

	/// <summary>
	/// Linear ramp; with min 10, max 20 and ramp time 10, time 5 gives 15.
	/// </summary>
	public float SpeedAtTime(float time) {
		if (time < speedIncreasingTime) {
			return forwardMinMovingSpeed + (forwardMaxMovingSpeed - forwardMinMovingSpeed) * (time/ speedIncreasingTime);
		} 
		return forwardMaxMovingSpeed;
	}

	/// <summary>
	/// Inverse of ZPosition. In the ramp phase it solves z = v0*t + a*t²/2 for t, and after that it
	/// is linear in z. With the numbers above, z=48 gives (sqrt(100+96)-10)/1 = 4, and z=190 gives
	/// (190-50+100)/20 = 12.
	/// </summary>
	public float TimeAtZ(float z) {
		float zAtSpeedIncreasingTime = ZPosition(speedIncreasingTime);
		if (z < zAtSpeedIncreasingTime) {
			return (Mathf.Sqrt(Mathf.Pow(forwardMinMovingSpeed, 2) + 2 * Acceleration * z) - forwardMinMovingSpeed) / Acceleration;
		} 
		return (z - Acceleration * Mathf.Pow(speedIncreasingTime, 2) / 2 + speedIncreasingTime * (forwardMaxMovingSpeed - forwardMinMovingSpeed)) / forwardMaxMovingSpeed;
	}

	public float Alcohol {get; private set;}
	void RefreshAlcohol() {
		Alcohol = 100;
	}
	public float alcoholDecSpeed;


	/// <summary>
	/// Every read casts a 20-unit ray straight down from 3 units below the person and keeps
	/// whichever floor hit comes last in the returned array. A read also updates lastTerrainPart
	/// and terrainPartChanged. When nothing is hit, it falls back to the last part found, so it
	/// returns null only if no floor has been hit yet, and Update would then fail.
	/// </summary>
	public TerrainPart CurrentTerrainPart {
		get {
			Vector3 checkingDirection = Vector3.down;
			Ray checkingRay = new Ray(Person.position - Person.up * 3, checkingDirection);
			Debug.DrawLine(Person.position - Person.up * 3, Person.position + checkingDirection * 20, Color.white);
			
			TerrainPart res = null;
			RaycastHit[] hits = Physics.RaycastAll(checkingRay, 20);
			foreach(RaycastHit h in hits)
			{
				if (Floor.IsFloor(h.collider.gameObject))
				{
					
					res = h.collider.GetComponent<TerrainPart>();
					
				}
			}
			terrainPartChanged = false;
			if (res != null)
			{
				if (res != lastTerrainPart) {
					terrainPartChanged = true;
					lastTerrainPart = res;
				}
			}
			else
				res = lastTerrainPart;
			return res;
		}
	}

	TerrainPart lastTerrainPart = null;

	public float CurrentTerrainPartPercent {
		get {
			// Local z along the current part divided by 4; UpdateMoving scales the part's
			// curvature yaw by this.
			return transform.localPosition.z / 4; 
		}
	}

	bool terrainPartChanged;
	
	/// <summary>
	/// True when the last raycast found a new part, or when currTerrainPart no longer matches the
	/// last part found.
	/// </summary>
	bool IsCurrentTerrainPartChanged {
		get {
			if (terrainPartChanged)
				return true;
			TerrainPart newPart = lastTerrainPart;
			if (currTerrainPart != newPart)
				return true;
			return false;
		}
	}

	Vector3 CurrentMovingDirection {get; set;}
	Vector3 CurrentLookingDirection {get; set;}

	/// <summary>
	/// A single ray of collideRadius length; only the first thing hit is checked, so a wall behind
	/// any other collider is not reported.
	/// </summary>
	bool IsWall(Vector3 direction) {
		Ray checkingRay = new Ray(Person.position, direction);
		Debug.DrawLine(Person.position, Person.position + direction * collideRadius, Color.red);
		RaycastHit hit;
		bool isHit = Physics.Raycast(checkingRay, out hit, collideRadius);
		if (isHit && (Wall.IsWall(hit.collider.gameObject)))
			return true;

		return false;
	}
	
	bool IsFirstPerson{
		get{
			return view == ViewType.FirstPerson;
		}
	}
	public Transform Person {
		get {
			return person;
		}
	}
	
	/// <summary>
	/// These getters search a fixed child hierarchy on every access (Character/Holder/first
	/// child/ModelHolder/first child, with the renderer on its second child). Renaming or
	/// reordering those children breaks them.
	/// </summary>
	public Transform Character {
		get {
			return person.Find("Character");
		}
	}

	void SetCharacterVisibility(bool visibility) {
		CharacterRenderer.enabled = visibility;
	}

	Transform CharacterModel {
		get {
			return Character.Find("Holder").GetChild(0);
		}
	}
	
	public Transform CharacterModelInnerHolder {
		get {
			return CharacterModel.Find("ModelHolder").GetChild(0);
		}
	}
	
	public Renderer CharacterRenderer {
		get {
			return CharacterModelInnerHolder.GetChild(1).GetComponent<Renderer>();
		}
	}

	Animation CharacterAnimation {
		get {
			return CharacterModelInnerHolder.GetComponent<Animation>();
		}
	}
	
	/// <summary>
	/// Read from PlayerPrefs in Restart and defaults to 0, TheFatDragon.
	/// </summary>
	public static PlayerVehicle Vehicle{get; private set;}
	public static int Lives {
		get; 
		private set;
	}
	public enum PlayerVehicle {TheFatDragon, HoverBoard, StolenCape, UFOFromPluto, None};

	public static Camera CurrentCamera {
		get {
			if (Instance.IsFirstPerson)
				return Instance.personCamera;
			return Instance.followingCamera;
		}
	}

	public static Vector3 PlayerPosition {
		get {
			return Instance.Person.transform.position;
		}
	}
	public static ViewType PersonView {set {Instance.view = value;} get {return Instance.view;}}
	
	/// <summary>
	/// Constant slope of the speed ramp; speedIncreasingTime must be non-zero.
	/// </summary>
	float Acceleration {
		get {
			return (forwardMaxMovingSpeed - forwardMinMovingSpeed) / speedIncreasingTime;
		}
	}

	/// <summary>
	/// Whichever instance wakes last becomes Instance.
	/// </summary>
	void Awake () {
		Instance = this;
	}

	public static PersonController Instance;

	/// <summary>
	/// Values set in the inspector are overwritten here by the shared SpeedProperties and
	/// SoundsProperties objects, so both must be present in the scene. The camera's start local
	/// pose is recorded last, after it has been placed, because UpdateMoving offsets from it every
	/// frame.
	/// </summary>
	void Start () {
		magnetSound = SoundsProperties.Instance.magnetSound;
		tigerPowerSound = SoundsProperties.Instance.tigerPowerSound;
		bottleHugeSound = SoundsProperties.Instance.bottleHugeSound;
		roosterSound = SoundsProperties.Instance.roosterSound;
		ohhFailedSound = SoundsProperties.Instance.ohhFailedSound;
		yahooJumppingSound = SoundsProperties.Instance.yahooJumppingSound;
		hopaaJumppingSound = SoundsProperties.Instance.hopaaJumppingSound;
		rebirthAudio = SoundsProperties.Instance.rebirthAudio;

		forwardMinMovingSpeed = SpeedProperties.Instance.forwardMinMovingSpeed;
		forwardMaxMovingSpeed = SpeedProperties.Instance.forwardMaxMovingSpeed;
		speedIncreasingTime = SpeedProperties.Instance.speedIncreasingTime;
		movingUpTime = SpeedProperties.Instance.movingUpTime;
		movingDownTime = SpeedProperties.Instance.movingDownTime;
		movingUpAltitude = SpeedProperties.Instance.movingUpAltitude;
		movingDownAltitude = SpeedProperties.Instance.movingDownAltitude;
		movingUpXRotation = SpeedProperties.Instance.movingUpXRotation;
		movingDownXRotation = SpeedProperties.Instance.movingDownXRotation;
		CameraDeltaY = SpeedProperties.Instance.cameraDeltaY;
		
		followingCamera.transform.position = new Vector3(followingCamera.transform.position.x, SpeedProperties.Instance.CameraTransform.position.y, SpeedProperties.Instance.CameraTransform.position.z);
		followingCamera.transform.rotation = SpeedProperties.Instance.CameraTransform.rotation;
		
		Person.transform.position = SpeedProperties.Instance.PersonTransform.position;

		minFallShifted = CharactersProperties.Instance.MinFallShifted;
		maxFallShifted = CharactersProperties.Instance.MaxFallShifted;
		
		// The added trigger box and kinematic Rigidbody are what make this object receive
		// OnTriggerEnter; UpdateMoving moves the box center along with Person.
		boxCollider = gameObject.AddComponent<BoxCollider>();
		boxCollider.size = new Vector3(2.0f, 1.5f, 7.0f);

		AddRigidbody();

		// The inset spans three screens centered on the screen, so the flash covers it fully; it
		// starts fully transparent.
		flashTexture.GetComponent<GUITexture>().pixelInset = new Rect(-Screen.width, -Screen.height, Screen.width * 3, Screen.height * 3);
		flashTexture.GetComponent<GUITexture>().color = new Color(1, 1, 1, 0);

		blink = Character.Find("Holder").gameObject.AddComponent<BlinkingRenderer>();
		blink.period = 0.5f;

		followingCameraStartPos = followingCamera.transform.localPosition;
		followingCameraStartRot = followingCamera.transform.localRotation.eulerAngles;
	}

	Vector3 followingCameraStartPos;
	Vector3 followingCameraStartRot;
	
	/// <summary>
	/// Kinematic and without gravity, so only transform changes move it.
	/// </summary>
	public void AddRigidbody() {
		rigid = gameObject.AddComponent<Rigidbody>();
		rigid.isKinematic = true;
		rigid.useGravity = false;
		rigid.velocity = new Vector3(0, 0, -100);
	}
	
	public void SleepRigidbody() {
		rigid.velocity = new Vector3(0, 0, -100);
	}
	
	public void WakeUpRigidbody() {
		rigid.constraints = RigidbodyConstraints.None;
	}

	/// <summary>
	/// Scans vehicles from index 3 down to 0 and takes the lives of the first one bought, so the
	/// best bought vehicle wins; with HoverBoard and StolenCape bought, Lives is 3. If none is
	/// bought, Lives keeps its previous value.
	/// </summary>
	void SetLives() {
		for(int i = 3; i >= 0; i --) {
			if (StoreMenuController.IsVehicleBought((PlayerVehicle)i))
			{
				Lives = PlayerVehicleLives[i];
				break;
			}
		}
	}
	
	/// <summary>
	/// Resets all per-run state before a run. The ResettableObject restores come before
	/// stationaryYPos is read, so the resting height is taken from the reset pose.
	/// </summary>
	public void Restart () {

		movingUp = false;
		movingDown = false;
		stopped = false;
		terrainPartChanged = false;
		CurrentStripe = 0;


		collidersEntered = new List<Collider>();

		Vehicle = (PlayerVehicle)PlayerPrefs.GetInt(StoreMenuController.PlayerVehicleKey, 0);


		SetLives();

		// Start of the speed ramp used by ForwardMovingSpeed.
		gameStartTime = Time.time;
		RefreshAlcohol();
		alcoholIsOver = false;
		smashed = false;
		updateAnimation = true;

		IsRooster = false;
		bridgeCoefficient = new SmoothUnit(SmoothUnit.SmoothUnitType.Float, followingCameraSmoothRate);

		turning = 0;

		failed = false;
		flash = false;

		rebirth = false;
		
		nextVerticalMotion = 0;
		
		transform.parent = null;
		GetComponent<ResettableObject>().Restart();
		followingCamera.GetComponent<ResettableObject>().Restart();
		Person.GetComponent<ResettableObject>().Restart();
		
		stationaryYPos = Person.position.y;
		SetFirstCameraPosition();
	}

	void SetFirstCameraPosition()
	{
	}


	const float RebirthTime = 4.0f;
	bool rebirth;

	/// <summary>
	/// Same ramp as SpeedAtTime, but measured from gameStartTime with the current Time.time.
	/// </summary>
	public float ForwardMovingSpeed{get
		{ float speedIncTime = (Time.time  - gameStartTime) / speedIncreasingTime;
			if (speedIncTime >= 1)
				return forwardMaxMovingSpeed;
			return forwardMinMovingSpeed + speedIncTime * (forwardMaxMovingSpeed - forwardMinMovingSpeed);
		}
	}

	/// <summary>
	/// Square root of the speed ratio, so at four times minimum speed it is 2, and jump, bend and
	/// lane-change durations are halved.
	/// </summary>
	float SpeedCoefficient{get{return Mathf.Sqrt(ForwardMovingSpeed / forwardMinMovingSpeed);}}

	/// <summary>
	/// UpdateAnimation runs before the stopped check so that the fall animations still play. The
	/// terrain part is found before reparenting, so the local coordinates set next are relative to
	/// the part under the player.
	/// </summary>
	void Update () {
		UpdateAnimation();

		if (stopped)
		{
			CharacterFallDown();
			return;
		}

		movingSpeed = ForwardMovingSpeed;

		UpdateWormHole();

		currTerrainPart = CurrentTerrainPart;
		CurrentMovingDirection = currTerrainPart.transform.forward;
		CurrentLookingDirection = CurrentMovingDirection;
		transform.parent = currTerrainPart.transform; 
		// The local x on the part is kept at 0; lanes are offsets of Person, applied in
		// UpdateMoving.
		transform.localPosition = new	Vector3(0, transform.localPosition.y, transform.localPosition.z);

		UpdateCamera();
		UpdateInput();
		UpdateMoving();

		UpdateAlcohol();
		UpdateSpecialEffects();

		if (flash) {
			flashTexture.GetComponent<GUITexture>().color = new Color(1, 1, 1, flashMotion.AbstractVector.x);
		}
	}

	void UpdateSpecialEffects()
	{
		specialEffects.MagnetEffect.SetEnabled(IsPowerUp (PowerUp.PowerUpType.GoldenStaff));
		specialEffects.ShieldEffect.SetEnabled(IsPowerUp (PowerUp.PowerUpType.TigerClaw));
		specialEffects.WineBoosterEffect.SetEnabled(IsPowerUp(PowerUp.PowerUpType.WineBooster));
	}

	public bool IsWormHole {get; private set;}
	/// <summary>
	/// Acts only when the wormhole state differs from IsRooster, on the frame the power-up starts
	/// or ends. Any jump is ended first so that stationaryYPos is settled. In fly mode the resting
	/// height is then shifted by CameraDeltaY (one way on start, back on end), the person is
	/// snapped to it and bottles are reinitialised.
	/// </summary>
	void UpdateWormHole()
	{
		IsWormHole = IsPowerUp(PowerUp.PowerUpType.WormHole);
		bool recalculateYPos  = !IsRooster && IsWormHole || IsRooster && !IsWormHole;
		if (recalculateYPos)
		{
			StopVerticalMoving();
			if (!IsRooster && IsWormHole)
			{
				GameController.Instance.ChangeCharacterOnScene(GameController.Instance.RoosterAnimation, false, null);

				stationaryYPos = stationaryYPos + (IsFlyMode ? CameraDeltaY : 0);
			}
			else
			{
				GameController.Instance.ChangeCharacterOnScene(GameController.Instance.saveCharacterString, true, null);
				stationaryYPos = stationaryYPos - (IsFlyMode ? CameraDeltaY : 0);
			}
			person.position = StationaryPosition;
			ObstaclesController.ReinitBottles();
		}
		IsRooster = IsWormHole;
	}

	/// <summary>
	/// While AlcoConsumptionZero is set, alcohol is held at 100. Otherwise it is clamped, drained
	/// by alcoholDecSpeed per second except during a wormhole, and reaching 0 calls Stop, which
	/// costs a life.
	/// </summary>
	void UpdateAlcohol()
	{
		if (AlcoConsumptionZero)
		{
			RefreshAlcohol();
		}
		else
		{
			if (Alcohol > 100)
				Alcohol = 100;
			if (!PowerUp.IsPowerUpAttached(gameObject, PowerUp.PowerUpType.WormHole))
			{
				Alcohol -= alcoholDecSpeed * Time.deltaTime;
			}
			if (Alcohol <= 0)
			{
				alcoholIsOver = true;             
				Stop();
			}
		}
		// Color goes from red at 0 to green at 100, and the text shows a rounded whole percent.
		alcoholText.material.color = Color.Lerp(Color.red, Color.green, Alcohol / 100);
		alcoholText.text = string.Format("Alcohol: {0:0}%", Alcohol);
	}

	
	public bool GodMode {get;set;}
	
	public bool IsPowerUp(PowerUp.PowerUpType type) {
		return PowerUp.IsPowerUpAttached(gameObject, type);
	}
	
	/// <summary>
	/// True if any PowerUp component is attached, of any type.
	/// </summary>
	public bool IsPowerUp() {
		return (gameObject.GetComponent<PowerUp>() != null);
	}

	bool IsTriggerEntered(Collider col)
	{
		return collidersEntered.Any(col_ => col_ == col);
	}

	/// <summary>
	/// The flash flag keeps repeated calls from stacking. The Motion's abstract x fades from 1 to 0
	/// over one second, Update copies it into the texture alpha, and OnEnd hides the texture.
	/// </summary>
	void ShowFlash()
	{
		if (flash)
			return;
		flash = true;
		flashTexture.gameObject.SetActive(true);
		flashTexture.GetComponent<GUITexture>().color = new Color(1, 1, 1, 1);
		flashMotion = Motion.AddMotion(gameObject, Motion.MotionType.Abstract, Motion.BehaviourType.FromTo, Motion.FunctionType.Linear, 1.0f, 0.0f, new Vector3(1, 0, 0), new Vector3(0, 0, 0));
		flashMotion.OnEnd += delegate() {
			flash = false;
			flashTexture.gameObject.SetActive(false);
		};
	}

	Motion flashMotion;

	bool flash;

	const float RoosterDeltaY = -7;
	const float RoosterDeltaX = 2;
	/// <summary>
	/// A collider is handled once until it exits. An obstacle costs a life unless TigerClaw,
	/// WormHole or GodMode is active, the rebirth window is open, or a jump or bend in a direction
	/// the obstacle allows is still in its first half. For example, moving up at coefficient 0.3
	/// past an Up obstacle is safe, but at 0.6 it is a hit.
	/// </summary>
	void OnTriggerEnter (Collider col) {
		if (IsTriggerEntered(col))
			return;
		collidersEntered.Add(col);
		
		Obstacle obst = Obstacle.ObstacleRecursively(col.gameObject);
		
		if (obst != null)
		{
			bool magicStaff = IsPowerUp(PowerUp.PowerUpType.TigerClaw) || IsPowerUp(PowerUp.PowerUpType.WormHole) || GodMode;
			bool jump = IsVerticalMovingFirstHalf && ((movingUp && (obst.AvoidWay == Obstacle.ObstacleAvoidWay.Up || obst.AvoidWay == Obstacle.ObstacleAvoidWay.UpDown)) || (movingDown && (obst.AvoidWay == Obstacle.ObstacleAvoidWay.Down || obst.AvoidWay == Obstacle.ObstacleAvoidWay.UpDown)));
			if ((!magicStaff) && (!jump) && (!rebirth))
			{
				smashed = true;
				Stop();

				var dict = new Dictionary<string, string> ();
				string[] names = { "Obstacle", "Arc", "Dragon", "DragonRight", "DragonLeft", "Portal", "Alcohol", "Claw", "Bonus", "Bridge", "WineBooster", "GoldenStaff", "ArcLanterns", "DragonsFire", "PortalEnd", "ArcLeft", "ArcMiddle", "ArcRight"};
				dict.Add ("Obstacle", names[(int)obst.Type]);
			}
		}
		else if (Obstacle.IsAlcohol(col.transform.parent.gameObject))
		{
			// With AlcoholPeriod 3, a bottle at part 15 right after one at part 12 continues the
			// sequence; any other gap starts it anew.
			if (CurrentTerrainPart.IndexNumber - lastBottleIndex == ObstaclesController.Instance.AlcoholPeriod)
				BottlesSoundsController.PlayNext();
			else BottlesSoundsController.PlayNew();

			
			lastBottleIndex = CurrentTerrainPart.IndexNumber;
			StatsController.Instance.ReportBottle(IsPowerUp(PowerUp.PowerUpType.WineBooster));
				
			Alcohol += BottleAlcohol;
			// The collider is forgotten at once, so the same pooled bottle is not ignored when it
			// is reused.
			ObjectsPool.Pull(col.transform.parent);
			collidersEntered.Remove(col);
		}

		else if (Obstacle.IsWineBooster(col.transform.parent.gameObject))
		{
			AudioController.PlaySound(bottleHugeSound);
			
			PowerUp.AttachPowerUp(gameObject, PowerUp.PowerUpType.WineBooster);
			
			ObjectsPool.Pull(col.transform.parent);
			collidersEntered.Remove(col);
			
			StatsController.Instance.ReportPowerUpTaken(PowerUp.PowerUpType.WineBooster);
		}
		
		else if (Obstacle.IsGoldenStaff(col.transform.parent.gameObject))
		{
			AudioController.PlaySound(magnetSound);
			
			PowerUp.AttachPowerUp(gameObject, PowerUp.PowerUpType.GoldenStaff);


			ObjectsPool.Pull(col.transform.parent);
			collidersEntered.Remove(col);
			
			StatsController.Instance.ReportPowerUpTaken(PowerUp.PowerUpType.GoldenStaff);
		}
		else if (Obstacle.IsPortal(col.transform.parent.gameObject))
		{
			AudioController.PlaySound(roosterSound);
			
			// AttachPowerUp returns the wormhole duration and also gets ShowFlash as a callback.
			// to is the part the player will reach when the effect ends. Obstacle requests are
			// cleared from the current part through 50 parts past that, and a PortalEnd is
			// requested at to. For example, from 20 and to 35 clears 65 parts starting at 20.
			float duration = PowerUp.AttachPowerUp(gameObject, PowerUp.PowerUpType.WormHole, ShowFlash);
			ShowFlash();
			int from = currTerrainPart.IndexNumber;
			int to = Mathf.FloorToInt(TerrainPartPosition(Time.time + duration - GameController.StartTime));
			ObstaclesController.RemoveObstacleRequests(from, to - from + 50);
			ObstaclesController.HideCurrentObstacles();
			ObstaclesController.AddObstacleRequest (Obstacle.ObstacleType.PortalEnd, null, to);
			
			StatsController.Instance.ReportPowerUpTaken(PowerUp.PowerUpType.WormHole);
			
		}
		else if (Obstacle.IsClaw(col.transform.parent.gameObject))
		{
			AudioController.PlaySound(tigerPowerSound);
			
			PowerUp.AttachPowerUp(gameObject, PowerUp.PowerUpType.TigerClaw);
			
			ObjectsPool.Pull(col.transform.parent);
			collidersEntered.Remove(col);
			
			StatsController.Instance.ReportPowerUpTaken(PowerUp.PowerUpType.TigerClaw);
		}
	}
	
	/// <summary>
	/// Forgetting the collider lets a later entry count again.
	/// </summary>
	void OnTriggerExit (Collider col) {
		if (IsTriggerEntered (col))
			collidersEntered.Remove(col);
	}
	
	void UpdateCamera () {
		if (IsFirstPerson) {
			followingCamera.enabled = false;
			personCamera.enabled = true;
		}
		else {
			followingCamera.enabled = true;
			personCamera.enabled = false;
		}
	}
	
	/// <summary>
	/// While no jump or bend is running, the resting height follows the player. Vertical swipes are
	/// ignored in rooster mode. Repeating the current direction during the second half queues
	/// another motion. An opposite swipe cancels the current one and starts the new arc from the
	/// current height.
	/// </summary>
	void UpdateInput () {
		if (!IsVerticalMotion)
			stationaryYPos = Person.position.y;
		if (!IsRooster) {
			bool up = inputController.IsInput(InputController.InputType.SwipeUp);
			bool down = inputController.IsInput(InputController.InputType.SwipeDown);
			if ((up && movingUp) || (down && movingDown)) {
				if (IsVerticalMotion && (!IsVerticalMovingFirstHalf)) {
					nextVerticalMotion = up ? 1 : -1;
				}
			}
			if ((!IsVerticalMotion) && (nextVerticalMotion != 0)) {
				if (nextVerticalMotion == 1) {
					up = true;
				}
				else {
					down = true;
				}
				nextVerticalMotion = 0;
			}
			// A new motion records its start time, height and camera pitch; its first-half deltas
			// are then built up below.
			if ((down && (!movingDown)) || (up && (!movingUp))) {
				deltaYPosFirstHalf = 0;
				deltaXRotationFirstHalf = 0;
				verticalMotionStartTime = Time.time;
				startingYPos = Person.position.y;
				startingXRotation = personCamera.transform.localRotation.eulerAngles.x;
			}
			// Here the first-half delta becomes the gap back to the resting height, so after
			// adding the new altitude the peak is still rest height plus altitude, and the arc
			// stays continuous when the second half begins.
			if ((movingUp && (down)) || (movingDown && (up))) {
				movingUp = false;
				movingDown = false;
				deltaYPosFirstHalf = stationaryYPos - Person.position.y;
				deltaXRotationFirstHalf = startingXRotation - personCamera.transform.localRotation.eulerAngles.x;
			}
			if (down || up) {
				if ((up) && (!movingUp)) {
					movingUp = true;
					deltaYPosFirstHalf += movingUpAltitude;
					deltaXRotationFirstHalf += movingUpXRotation;
					deltaYPosSecondHalf = movingUpAltitude;
					deltaXRotationSecondHalf = movingUpXRotation;
					verticalMotionTime = movingUpTime / SpeedCoefficient;

					// Integer arguments give 0 to 4, so 0 plays one shout, 1 the other, and 2 to 4
					// play none: a 2-in-5 chance of a shout.
					float r = UnityEngine.Random.Range(0, 5);
					if (r < 2)
					{
						if (r == 0)
						{
							if (yahooJumppingSound != null)
							AudioController.PlaySound (yahooJumppingSound);
						}
						else
						{
							if (hopaaJumppingSound != null)
							AudioController.PlaySound (hopaaJumppingSound);
						}
					}
				}
				else if ((down) && (!movingDown)) {
					movingDown = true;
					deltaYPosFirstHalf += movingDownAltitude;
					deltaXRotationFirstHalf += movingDownXRotation;
					deltaYPosSecondHalf = movingDownAltitude;
					deltaXRotationSecondHalf = movingDownXRotation;
					verticalMotionTime = movingDownTime / SpeedCoefficient;
				}
			}
		}
		// If both swipes are reported, right is tried first; lane moves stop at minStripe and
		// maxStripe.
		bool right = inputController.IsInput(InputController.InputType.SwipeRight);
		bool left = inputController.IsInput(InputController.InputType.SwipeLeft);
		if (right && CurrentStripe < maxStripe) {
			Turn(true);
		} else if (left  && CurrentStripe > minStripe)
			Turn(false);

		if (IsVerticalMotion)
			UpAnimationDuration();


	}
	
	public bool AlcoConsumptionZero{ get; set;} 
	bool alcoholIsOver = false;

	/// <summary>
	/// Moves one lane with a Motion toward x = stripe * stripeWidth. With asideMovingSpeed 4 and
	/// SpeedCoefficient 1 it takes 0.25 s. While turning is non-zero, UpdateMoving does not snap
	/// Person to the lane.
	/// </summary>
	void Turn(bool right)
	{
		CurrentStripe+=right ? 1 : -1;
		turning = right ? 1 : -1;
		turningTime = 1 / (asideMovingSpeed * SpeedCoefficient);
		Tools.SetAnimationDuration(CharacterAnimation, "right", turningTime);
		Tools.SetAnimationDuration(CharacterAnimation, "left", turningTime);
		
		Motion motion = Motion.AddMotion(Person.gameObject, Motion.MotionType.Position, Motion.BehaviourType.To, Motion.FunctionType.Smooth, turningTime, 0.0f, new Vector3(CurrentStripe * stripeWidth, 0, 0), Vector3.zero, true, false, false, true);
		motion.OnEnd += delegate() {
			turning = 0;
		};
	}

	/// <summary>
	/// Runs every frame of a jump or bend and overwrites turningTime as well; with asideMovingSpeed
	/// 4 and coefficient 2 the clips last 1.125 s.
	/// </summary>
	void UpAnimationDuration()
	{
		turningTime = 1 + 1 / (asideMovingSpeed * SpeedCoefficient);
		Tools.SetAnimationDuration(CharacterAnimation, "bend", turningTime);
		Tools.SetAnimationDuration(CharacterAnimation, "jump", turningTime);

	}

	int turning = 0;
	float turningTime = 0;
	
	float verticalMotionStartTime;
	float verticalMotionTime;
	float startingYPos;
	float startingXRotation;
	float deltaYPosFirstHalf;
	float deltaYPosSecondHalf;
	float deltaXRotationFirstHalf;
	float deltaXRotationSecondHalf;

	public float bridgeCameraAltitude;
	public float bridgeCameraDistance = 5;
	public float bridgeCameraRotation;
	
	public int followingCameraSmoothRate;
	SmoothUnit bridgeCoefficient;
	
	/// <summary>
	/// Advances along the current part, then places the camera from its start pose plus the bridge
	/// terms and, in rooster fly mode, CameraDeltaY. It faces the part's forward direction and yaws
	/// by the curvature scaled by the distance along the part. Finally it applies vertical motion
	/// and lane position, and the camera x follows the player x scaled by
	/// followingCameraCoeficient.
	/// </summary>
	void UpdateMoving () {

		transform.localPosition += Vector3.forward * movingSpeed * Time.deltaTime;
		bridgeCoefficient.Add(IsBridgeCameraEnabled && IsRooster ? 1.0f : 0.0f);
		float coeff = bridgeCoefficient.GetSmoothFloat();
		followingCamera.transform.localPosition = followingCameraStartPos + Vector3.up * (bridgeCameraAltitude * coeff + ((IsRooster && IsFlyMode) ? CameraDeltaY : 0));
		followingCamera.transform.localRotation = Quaternion.Euler(followingCameraStartRot + Vector3.right * bridgeCameraRotation * coeff);
		
		transform.LookAt (transform.position + CurrentLookingDirection);

		Vector3 line = new Vector3(0, -CurrentTerrainPartPercent * currTerrainPart.curvature, 0);
		transform.Rotate(line);

		boxCollider.center = Person.transform.localPosition - new Vector3(0, -0.5f, 1.5f);

		UpdateVerticalMoving();
		
		// The left side is read before the getter raycasts again, so this compares the previous
		// part with a fresh one; each change counts one unit of distance.
		if (lastTerrainPart.IndexNumber != CurrentTerrainPart.IndexNumber) {
			StatsController.Instance.ReportDistance(1);
			if (Vehicle == PlayerVehicle.TheFatDragon)
				StatsController.Instance.ReportDistanceOnDragon(1);
		}
		if (turning == 0)
			Person.localPosition = new Vector3(CurrentStripe * stripeWidth, Person.localPosition.y, Person.localPosition.z);
		followingCamera.transform.localPosition = new Vector3(Person.localPosition.x * followingCameraCoeficient, followingCamera.transform.localPosition.y, followingCamera.transform.localPosition.z);
	}

	float minFallShifted;
	float maxFallShifted;
	
	/// <summary>
	/// On the first stopped frame it sets up the fall: local z is zeroed, a random side and offset
	/// are chosen (mirroring the x velocity for the left side), and the target height is 3.75.
	/// Every stopped frame after that, SmoothDamp eases each axis toward the target with the music
	/// muted, while the camera looks at the player.
	/// </summary>
	void CharacterFallDown() {
		if (!failed) {
			
			print ("!failed  before person.transform.localPosition ="+person.transform.localPosition + "  fallPosition.z="+fallPosition.z + " fallVelocity.z =" + fallVelocity.z );
			person.transform.localPosition = new Vector3(person.transform.localPosition.x, person.transform.localPosition.y, 0);
			failed = true;
			fallVelocity = StartFallVelocity;

			if (Tools.RandomBool)
				fallPosition.x = person.transform.localPosition.x + UnityEngine.Random.Range(minFallShifted, maxFallShifted);
			else
			{
				fallPosition.x = person.transform.localPosition.x - UnityEngine.Random.Range(minFallShifted, maxFallShifted);
				fallVelocity.x *= -1;
			}
			fallPosition.y = 3.75f;
			fallPosition.z = person.transform.localPosition.z;
			print ("!failed  before person.transform.localPosition ="+person.transform.localPosition + "  fallPosition.z="+fallPosition.z + " fallVelocity.z =" + fallVelocity.z );

		}
		if (failed) {
			AudioController.UpdateMusicVolume(0);
			smoothFall.x = Mathf.SmoothDamp (person.transform.localPosition.x, fallPosition.x, ref fallVelocity.x, fallTime);
			smoothFall.y = Mathf.SmoothDamp (person.transform.localPosition.y, fallPosition.y, ref fallVelocity.y, fallTime);
			smoothFall.z = Mathf.SmoothDamp (person.transform.localPosition.z, fallPosition.z, ref fallVelocity.z, fallTime);



			person.transform.localPosition = new Vector3(smoothFall.x, smoothFall.y, smoothFall.z);
			
			followingCamera.transform.LookAt(person.transform);
		}
	}

	/// <summary>
	/// Vector3 is a struct, so fallVelocity gets its own copy and flipping its x leaves this value
	/// unchanged.
	/// </summary>
	static readonly Vector3 StartFallVelocity = new Vector3(0.5f, 0, -20.6f);
	Vector3 fallVelocity = StartFallVelocity;
	float fallTime = 3.5f;
	bool failed = false;
	
	Vector3 fallPosition;
	Vector3 smoothFall;
	
	/// <summary>
	/// Piecewise linear remap of raw progress p so that p = verticalMovingExtremalShift maps to
	/// 0.5. With shift 0.4, p=0.2 gives 0.25, p=0.7 gives 0.5+0.3*(0.5/0.6)=0.75, and p=1 gives 1.
	/// </summary>
	float VerticalMovingTimeCoefficient{get{
			float time = (Time.time - verticalMotionStartTime) / verticalMotionTime;
			if (time < verticalMovingExtremalShift)
				time *= 0.5f / verticalMovingExtremalShift;
			else
				time = 0.5f + (time - (verticalMovingExtremalShift)) * (0.5f / (1.0f - verticalMovingExtremalShift)); 
			return time;
		}
	}

	bool IsVerticalMovingFirstHalf{get{return VerticalMovingTimeCoefficient < 0.5f;}}

	/// <summary>
	/// The offset factor is 1-|2c-1|^2 for jumps and 1-|2c-1|^3 for bends: 0 at c=0 and c=1, and 1
	/// at the peak c=0.5. At c=0.25 a jump uses 0.75 and a bend 0.875. The first half rises from
	/// startingYPos and the second half falls back to stationaryYPos. Once c reaches 1, the motion
	/// ends and the height and pitch snap back.
	/// </summary>
	void UpdateVerticalMoving() {
		if (!IsVerticalMotion)
			return;
		float xAngle = startingXRotation;
		float yPosition = IsVerticalMovingFirstHalf ? startingYPos : stationaryYPos;
		
		
		if (VerticalMovingTimeCoefficient < 1) {
			if (movingUp) {
				AudioController.UpdateMusicVolume(0);
				yPosition += (IsVerticalMovingFirstHalf ? deltaYPosFirstHalf : deltaYPosSecondHalf) * (-Mathf.Pow(Mathf.Abs(2*VerticalMovingTimeCoefficient - 1), 2) + 1);
				xAngle += (IsVerticalMovingFirstHalf ? deltaXRotationFirstHalf : deltaXRotationSecondHalf) * (-Mathf.Pow(Mathf.Abs(2*VerticalMovingTimeCoefficient - 1), 2) + 1);
			} else if (movingDown) {
				yPosition += (IsVerticalMovingFirstHalf ? deltaYPosFirstHalf : deltaYPosSecondHalf) * (-Mathf.Pow(Mathf.Abs(2*VerticalMovingTimeCoefficient - 1), 3) + 1);
				xAngle += (IsVerticalMovingFirstHalf ? deltaXRotationFirstHalf : deltaXRotationSecondHalf) * (-Mathf.Pow(Mathf.Abs(2*VerticalMovingTimeCoefficient - 1), 3) + 1);
			}
			person.position = new Vector3(person.position.x, yPosition, person.position.z);
			personCamera.transform.localRotation = Quaternion.Euler(xAngle, personCamera.transform.localRotation.eulerAngles.y, personCamera.transform.localRotation.eulerAngles.z);
		}
		else {
			movingUp = false;
			movingDown = false;
			
			person.position = new Vector3(person.position.x, stationaryYPos, person.position.z);
			personCamera.transform.localRotation = Quaternion.Euler(startingXRotation, personCamera.transform.localRotation.eulerAngles.y, personCamera.transform.localRotation.eulerAngles.z);
		}
	}

	/// <summary>
	/// Moving the start two durations back makes raw progress at least 2, which maps to a
	/// coefficient of at least 1 for any shift below 1, so the update ends the motion at once.
	/// </summary>
	void StopVerticalMoving() {
		verticalMotionStartTime = Time.time - 2 * verticalMotionTime;
		UpdateVerticalMoving();
	}
	
	public void StopMotions() {
		stopped = true;
		Motion.RemoveMotions(gameObject);
		Motion.RemoveMotions(Person.gameObject);
	}
	public void EnableMotions() {
		Motion.EnableMotions(gameObject);
		Motion.EnableMotions(Person.gameObject);
	}
	public void DisableMotions() {
		Motion.DisableMotions(gameObject);
		Motion.DisableMotions(Person.gameObject);
	}

	/// <summary>
	/// Priority: smashed, then alcohol over, then jump or bend, then lane change, then flying. The
	/// first two cross-fade once and clear updateAnimation, which only Restart or
	/// RebirthPersonByReward set again.
	/// </summary>
	void UpdateAnimation() {
		if (!updateAnimation)
			return;
		if (smashed) {
			CharacterAnimation.CrossFade("fallBoth", 0.5f, PlayMode.StopSameLayer);
			updateAnimation = false;
		} else if (alcoholIsOver) {
			CharacterAnimation.CrossFade("fall");
			updateAnimation = false;
		} else if (IsVerticalMotion) {
			if (movingUp)
				CharacterAnimation.CrossFade("jump");
			if (movingDown)
				CharacterAnimation.CrossFade("bend");
		} else if (turning != 0) {
			CharacterAnimation.CrossFade(turning == 1 ? "right" : "left");
		}
		else {
			CharacterAnimation.CrossFade("flying");
		}
	}
	

	
	/// <summary>
	/// Grants a life, revives the player at the resting height at the current x and z, and opens
	/// the rebirth window.
	/// </summary>
	public void RebirthPersonByReward () {
		stopped = false;
		Lives++;
		smashed = false;
		failed = false;
		person.position = StationaryPosition;
		Rebirth();
		updateAnimation = true;
	}

	/// <summary>
	/// Does nothing while a window is open. Otherwise it refills alcohol, clears the failure flags,
	/// and a Waiter ends the window after RebirthTime seconds; until then OnTriggerEnter ignores
	/// obstacles.
	/// </summary>
	void Rebirth () {
		if (rebirth)
			return;
		rebirth = true;
		RefreshAlcohol();
		smashed = false;
		alcoholIsOver = false;
		ShowRebirthEffect();
		Waiter waiter = gameObject.AddComponent<Waiter>();
		waiter.WaitingTime = RebirthTime;
		waiter.OnEnd += delegate() {
			rebirth = false;
		};
	}
	
	/// <summary>
	/// The effect goes under Character at the x and z of its SpecialEffects child, at the terrain
	/// controller's height in this object's local space, with world rotation reset.
	/// </summary>
	void ShowRebirthEffect() {
		Vector3 pos = Character.Find("SpecialEffects").localPosition;
		float shift = transform.InverseTransformPoint(TerrainController.Instance.transform.position).y;
		Transform rebirthTransform = Instantiate(specialEffects.RebirthEffect);
		rebirthTransform.parent = Character;
		rebirthTransform.rotation = Quaternion.identity;
		rebirthTransform.localPosition = new Vector3(pos.x, shift, pos.z);
	}
		
	/// <summary>
	/// Each call costs a life. With Lives 2 it drops to 1 and a rebirth starts; the next call drops
	/// it to 0, stops the run and offers more lives.
	/// </summary>
	void Stop() {

		Lives--;
		if (Lives > 0) {
			AudioController.PlaySound(rebirthAudio);
			Rebirth();
			return;
		}

		AudioController.PlaySound(ohhFailedSound);

		stopped = true;
		SuggestOneLive();
	}
	
	void SuggestOneLive() {
		CharacterAnimation.CrossFade("fallBoth", 0.5f, PlayMode.StopSameLayer);
		updateAnimation = false;
		gameController.SuggestMoreLivePanel();
	}

	void OnGUI() {
	}
	
	/// <summary>
	/// Replaced in Start by SpeedProperties.cameraDeltaY; it is the height shift for rooster mode
	/// in fly mode.
	/// </summary>
	float CameraDeltaY = -7f;
}
