using System.Linq;
using Unigine;

/// <summary>
/// Third-person player camera and movement settings, plus smoothing helpers.
/// </summary>
[Component(PropertyGuid = "2704fd4ca117a13cf27f62f413ee965ffcd0ba90")]
public class Controller_Character : Component
{
	public dvec3 SuperSmoothVecLerp(dvec3 pastPosition, dvec3 pastTargetPosition, dvec3 targetPosition, float time, float speed)
	{
		// Carries the previous offset from the old target onto the new target, then pulls toward
		// the target faster as distance grows. At distance 10 and speed 1 the push is 0.11.
		dvec3 f = pastPosition - pastTargetPosition;
		dvec3 output = targetPosition + f;

		float precisionPush = (float)MathLib.Distance(targetPosition, pastPosition) * 0.01f * speed + 0.01f;
		return MathLib.Lerp(output, targetPosition, time * precisionPush);
	}

	// camera target object
	public Node ObjectFollow = null;
	public Node ObjectRotate = null;

	// public variables
	public bool invert_X = false;
	public bool invert_Y = false;
	public float Radius = 0.75f;
	public float Rotation_Speed_Horizontal = 0.5f;
	public float Rotation_Speed_Vertical = 0.5f;
	public float HeightOffset = 0f;
	public float Maximum_Height = 85.0f;
	public float Minimum_Height = -85.0f;
	public bool requireScrollKey = true;
	public float distanceSmoothStep = 0.1f;
	public float distanceSmoothTime = 0.25f;
	public float targetDistance = 5.0f;
	public vec2 distanceMinMax = new vec2(1.5f, 50f);
	public vec2 mapDistanceMinMax = new vec2(30f, 80f);
	public float rotationSmoothTime = 0.025f;
	public float rotationSpeedPitch = 5.0f;
	public float rotationSpeedYaw = 5.0f;

	// rotation matrix
	[HideInEditor] public vec3 currentRotation;

	[HideInEditor] public float currentDistance;

	[HideInEditor] public float fovFac = 75.0f;

	[HideInEditor] public float currentFOV = 1.0f;

	[HideInEditor] public float yaw = 0;
	[HideInEditor] public float pitch = 0;

	// map view and compas view booleans
	[HideInEditor] public bool mapView = false;
	[HideInEditor] public bool compassView = false;
	[HideInEditor] public bool compassHold = false;

	// mouse sensitivity
	public vec2 mouseSensitivity = new vec2(5, 3);

	// speed of horizontal movement
	public float focusModeMovementAdjust = 0.5f;

	public float dstFromTarget = 2;
	public float camFromTarget = 5;

	// input matrix
	[HideInEditor] public vec2 inputMatrix;

	/// <summary>
	/// Pitch limits in degrees for the normal view and the map view.
	/// </summary>
	public vec2 pitchMinMax = new vec2(-35, 60);
	public vec2 mapPitchMinMax = new vec2(-35, 55);
	public vec2 mapYawMinMax = new vec2(-180, 180);
	public float compassZoomFactor = 0.5f;

	// interior handling (fade out obstacles from above)
	public bool isInside = false;
	public float interiorMult = 0.5f;
	public bool enableCollisionCamera = false;
	public float collisionoffset = 0.1f;

	// max speed
	public float walkingBobbingSpeed = 0.14f;
	public float bobbingAmount = 0.05f;

	// character move factor
	public float charMoveFactor = 5.0f;

	// free look
	[HideInEditor] public bool freeLook = false;

	// auto move
	[HideInEditor] public bool autoMove = false;

	[HideInEditor] public bool jump = false;
	[HideInEditor] public bool run = false;
	[HideInEditor] public bool jog = false;
	[HideInEditor] public bool turbo;

	public float useActionDistance = 1.5f; // max distance player can use a door
	/// <summary>
	/// x and y form the clamp range for use distance.
	/// </summary>
	[HideInEditor] public vec2 useDistanceMinMax = new vec2(1.5f, 50f);

	public float informationDistance = 25.0f; // max distance player can view a statue
	public float scenePickupDistance = 2.5f; // max distance player can pickup from table

	[HideInEditor] public bool colliderCheck;

	public float targetOffset = 2.2f;

	public float offsetTime = 1.0f;

	public bool offsetRightSide = true;

	public GameAction currentActionData;
}
