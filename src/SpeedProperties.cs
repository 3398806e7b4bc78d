/*
 * Holds tuning values set in the inspector: forward speed ramp, jump and bend timing, altitude and
 * pitch, rooster camera offset, and the start transforms of the camera and player.
 * PersonController.Start copies them through Instance.
 */
using UnityEngine;

public class SpeedProperties : MonoBehaviour {

	public float forwardMinMovingSpeed;
	public float forwardMaxMovingSpeed;
	public float speedIncreasingTime;

	public float movingUpTime;
	public float movingDownTime;
	public float movingUpAltitude;
	public float movingDownAltitude;
	public float movingUpXRotation;
	public float movingDownXRotation;

	public float cameraDeltaY;

	public Transform cameraTransform;
	public Transform personTransform;
	public Transform CameraTransform {get{return cameraTransform;}}
	public Transform PersonTransform {get{return personTransform;}}
	
	/// <summary>
	/// Found with FindObjectOfType on first access and cached; while none exists it returns null
	/// and the search runs again on the next access.
	/// </summary>
	static public SpeedProperties Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<SpeedProperties>();
			}
			
			return _instance;
		}
	}

	static private SpeedProperties _instance;
}
