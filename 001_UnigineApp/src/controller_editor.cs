using Unigine;

/// <summary>
/// Settings for the editor and orbit camera: distances, pitch limits in degrees, and smoothing
/// times.
/// </summary>
[Component(PropertyGuid = "3b228b4375b1e78a66ba3abbf505081cf4e868bf")]
public class Controller_Editor : Component // the 3rd person camera controller
{
	// camera target object
	public Node ObjectFollow;

	// public variables
	public bool invert_X = false;
	public bool invert_Y = false;
	public float Radius = 10.0f;
	public float Rotation_Speed_Horizontal = 0.5f;
	public float Rotation_Speed_Vertical = 0.5f;
	public float HeightOffset = 0f;
	/// <summary>
	/// Pitch limits in degrees; the ±85 values stay short of straight up and down.
	/// </summary>
	public float Maximum_Height = 85.0f;
	public float Minimum_Height = -85.0f;
	public bool requireScrollKey = true;
	public float distanceSmoothStep = 0.1f;
	public float distanceSmoothTime = 0.25f;
	public float targetDistance = 5;
	/// <summary>
	/// Zoom distance is kept between x and y; targetDistance should lie inside this range.
	/// </summary>
	public vec2 distanceMinMax = new vec2(1.5f, 50f);
	public float turnSmoothTime = 0.2f;

	// rotation matrix
	[HideInEditor] public quat currentRotation;

	[HideInEditor] public float currentDistance = 0;

	[HideInEditor] public float fovFac = 75;

	/// <summary>
	/// Multiplier on fovFac; 1 means fovFac is used unchanged.
	/// </summary>
	[HideInEditor] public float currentFOV = 1f;

	[HideInEditor] public float yaw = 0f;
	[HideInEditor] public float pitch = 0f;

	// mouse sensitivity
	public vec2 mouseSensitivity = new vec2(5, 3);

	// speed of horizontal movement
	public float focusModeMovementAdjust = 0.5f;

	// input matrix
	[HideInEditor] public vec3 inputMatrix;

	// character move factor
	public float charMoveFactor = 5.0f;

	[HideInEditor] public bool jump;
	[HideInEditor] public bool run;
	[HideInEditor] public bool jog;

	public float useActionDistance = 1.5f; // max distance player can use a door
	public float informationDistance = 25.0f; // max distance player can view a statue
	public float scenePickupDistance = 2.5f; // max distance player can pickup from table

	public float compassZoomFactor = 0.5f;

	// interior handling (fade out obstacles from above)
	public bool isInside = false;
	public float interiorMult = 0.5f;
	public bool enableCollisionCamera = false;
	public float collisionoffset = 0.1f;
}
