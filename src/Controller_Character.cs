/*
 * Tuning values and runtime state for a camera that orbits a followed character, held as component
 * fields. They cover zoom distance limits and smoothing, pitch and yaw ranges for normal and map
 * views, head bobbing and interaction ranges. They also cover a shoulder offset and input flags
 * such as yaw, pitch, run and jump kept as public fields. Init looks up the Controller_Input on
 * the same node and the first Controller_Master in the world. It seeds the zoom values from
 * targetDistance, sets a starting height of 1.5, creates a dummy node named TrackTarget and
 * allocates the physics and world intersection objects.
 */
using System.Linq;
using Unigine;

[Component(PropertyGuid = "2704fd4ca117a13cf27f62f413ee965ffcd0ba90")]
public partial class Controller_Character : Component
{
	#region //Variables
	
	#region // PUBLIC VARIABLES
	
	/// <summary>
	/// ObjectFollow and ObjectRotate are separate nodes; savedObjectRotate is a further slot for a
	/// rotate node.
	/// </summary>
	public Node ObjectFollow = null;
	public Node ObjectRotate = null;
	// Invert axis
	public bool invert_X = false;
	public bool invert_Y = false;
	// Distance from camera target
	public float Radius = 2.0f;
	// Adjust speed of cursor lock
	public float Rotation_Speed_Horizontal = 0.5f;
	public float Rotation_Speed_Vertical = 0.5f;
	// Height offset for camera pivot, not much for 1st person
	public float HeightOffset = 0.0f;
	// Vertical angle restrictions
	// Minimum and max height
	public float Maximum_Height = 2.0f;
	public float Minimum_Height = -0.5f;
	
	public bool  requireScrollKey = true;
	public float distanceSmoothStep = 0.5f;
	public float distanceSmoothTime = 4.0f;
	public float targetDistance = 2.0f;
	/// <summary>
	/// Zoom range from 0.6 to 3.5; the default targetDistance of 2.0 lies inside it.
	/// </summary>
	public vec2  distanceMinMax = new vec2(0.6f, 3.5f);
	/// <summary>
	/// The map counterparts hold narrower defaults than the normal ranges: 0.85 to 0.9 for distance
	/// and 10 to 30 for pitch, against -40 to 85.
	/// </summary>
	public vec2  mapDistanceMinMax = new vec2(0.85f, 0.9f);
	
	public float rotationSmoothTime = 0.125f;
	public float rotationSpeedPitch = 0.4f;
	public float rotationSpeedYaw = 0.25f;
	
	public vec2  mouseSensitivity = new vec2(1.0f, 1.0f);
	
	public float focusModeMovementAdjust = 0.2f;
	
	public float dstFromTarget = 2.5f;
	public float camFromTarget = 2.0f;
	public vec2  pitchMinMax = new vec2(-40, 85);
	public vec2  mapPitchMinMax = new vec2(10, 30);
	public vec2  mapYawMinMax = new vec2(-20, 20);
	
	public float compassZoomFactor = 1.1f;
	
	public bool  isInside = false;
	/// <summary>
	/// Multiplier paired with isInside; it defaults to 0.55 here and to 0.85 in Controller_Editor.
	/// </summary>
	public float interiorMult = 0.55f;
	
	public bool enableCollisionCamera = true;
	
	public float walkingBobbingSpeed = 6.0f;
	public float bobbingAmount = 0.005f;
	
	public float charMoveFactor = 0.0f;
	
	public float useActionDistance = 1.0f;
	public float informationDistance = 8.0f;
	public float scenePickupDistance = 4.8f;
	
	public float targetOffset = 0.2f;
	public float offsetTime = 0.25f;
	public bool offsetRightSide = false;
	
	#endregion
	
	#region // HIDDEN VARIABLES
	[HideInEditor] public bool mapView = false;
	[HideInEditor] public bool compassView = false;
	[HideInEditor] public bool compassHold = true;
	public float collisionoffset = 0.2f;
	#endregion
	
	private Controller_Input controllerInput = null;
	private Controller_Master controller = null;
	private Animator_Character characterAnim = null;
	private Unigine.Camera controllerCamera = null;
	
	float verticalBob = 0.0f;
	float horizontalBob = 0.0f;
	float rotationBob = 0.0f;
	
	float distValue;
	
	float timerV = 0;
	float timerH = 0;
	
	/// <summary>
	/// Plain floats starting at -1, kept apart from the invert_X and invert_Y booleans.
	/// </summary>
	float InvertX = -1;
	float InvertY = -1;

	float Angle = 0.0f;
	float Height = 0;
	
	/// <summary>
	/// Initialised from vec3.ZERO, which C# converts implicitly to the double-precision dvec3.
	/// </summary>
	dvec3 NPoint = vec3.ZERO;
	dvec3 CPoint = dvec3.ZERO;
	
	dvec3 targetCPoint = dvec3.ZERO;
	dvec3 pastCPoint = dvec3.ZERO;
	
	vec2 MousePos = vec2.ZERO;
	
	bool isClick = false;
	bool isDclick = false;
	
	/// <summary>
	/// Both default to 2, but Init overwrites them with targetDistance, so the editor value wins.
	/// </summary>
	float currentDist = 2; 
	float targetDist = 2;
	float normalizedZoom = 0.25f;
	
	Node savedObjectRotate = null;
	
	vec3 cameraFwd = vec3.ZERO;
    vec3 cameraRight = vec3.ZERO;
    vec3 playerFwd = vec3.ZERO;
    vec3 playerRight = vec3.ZERO;
	
	/// <summary>
	/// Left null until Init creates the dummy node.
	/// </summary>
	NodeDummy trackTgt = null;
	Node target = null;
	
	vec3 baseTgtPosition;
	vec3 targetValue;
	
	float useTargetOffset = 0.0f;
	
	float offsetValue = 0.0f;
	
	#region // REDOUBT COMMANDS
    /// <summary>
    /// Public but hidden in the editor, so other components can read or set the live camera and
    /// input state without it showing as a tuning value.
    /// </summary>
    [HideInEditor] public vec3 currentRotation;
    [HideInEditor] public float currentDistance = 2.5f;

    [HideInEditor] public bool colliderCheck = false;
    private bool colliderCheckFlag = false;
    private vec2 usePitchMinMax;
    private vec2 useYawMinMax;

    private vec2 yawTarget = vec2.ZERO;

    [HideInEditor] public vec2 useDistanceMinMax;
    private vec3 rotationFac;

    /// <summary>
    /// Both start at 0.
    /// </summary>
    private float useDstFromTarget = 0;
    private float useDistSmoothTime = 0;


    private vec2 yawValue = vec2.ZERO;

    [HideInEditor] public float fovFac = 0;
    [HideInEditor] public float currentFOV = 0;

    private vec3 input = vec3.ZERO;
    private vec3 inputDir = vec3.ZERO;

    private float camDotPlayer = 0;

    private float colliderDistance = 2;

    private float finalDistValue = 0;

    [HideInEditor] public vec2 inputMatrix = vec2.ZERO;		// Vector2 containing X and Y inputs (WASD)

    [HideInEditor] public float yaw;				// Left and right head movement

    [HideInEditor] public float pitch;			// Up and down head movement

    [HideInEditor] public bool freeLook = false;	// Free-look (assigned to 'leftalt')
    [HideInEditor] public bool autoMove = false;	// Auto movement (assigned to 'z')
    [HideInEditor] public bool jump = false;		// Jump (assigned to 'space')
    [HideInEditor] public bool run = false;		// Run (assigned to 'leftshift')
    [HideInEditor] public bool jog = false;		// Jog (assigned to 'x')
	[HideInEditor] public bool turbo = false;	// Turbo (assigned to 'tilde')
	
	#endregion
	
	/// <summary>
	/// Created once in Init and kept for the component's lifetime.
	/// </summary>
	PhysicsIntersection hitA = null;
	WorldIntersection hitWorld = null;
	
	public GameAction currentActionData = null;
	#endregion
	
	void Init()
	{
		controllerInput = GetComponent<Controller_Input>(node);
		controller = ComponentSystem.FindComponentInWorld<Controller_Master>(false);
		
		// Fixed at 2.5 no matter what targetDistance is, so with defaults currentDistance starts
		// at 2.5 while currentDist and targetDist start at 2.0.
		currentDistance = 2.5f;
		currentDist = targetDistance;
		targetDist = targetDistance;
		// Overrides the field default of 0.
		Height = 1.5f;
		
		// Created without a parent; the name TrackTarget lets it be found by name in the world.
		trackTgt = new NodeDummy();
		trackTgt.Name = "TrackTarget";
		
		hitA = new PhysicsIntersection();
		hitWorld = new WorldIntersection();
	}
}
