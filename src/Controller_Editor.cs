/*
 * State and settings for an editor-style free camera. It shares the orbit, zoom, inversion and
 * interaction-range fields of the character camera and adds radius smoothing, move-speed
 * multipliers, screen and mouse fields, and a quaternion rotation. Init finds the Controller_Input
 * on this node and the world's Controller_Master. It captures the main engine window and the game
 * player, allocates three physics intersection objects, and seeds the zoom distances the same way
 * Controller_Character does.
 */
using System.Linq;
using Unigine;

[Component(PropertyGuid = "3b228b4375b1e78a66ba3abbf505081cf4e868bf")]
public class Controller_Editor : Component
{
	#region //Variables
	
	#region // PUBLIC VARIABLES
	
	public Node ObjectFollow = null;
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
	public vec2  distanceMinMax = new vec2(0.6f, 3.5f);
	
	public vec2  mouseSensitivity = new vec2(1.0f, 1.0f);
	
	public float focusModeMovementAdjust = 0.2f;
	public float compassZoomFactor = 1.1f;
	
	public bool  isInside = false;
	/// <summary>
	/// Defaults to 0.85 here, against 0.55 in Controller_Character.
	/// </summary>
	public float interiorMult = 0.85f;
	
	public bool enableCollisionCamera = true;
	
	#endregion
	
	
	#region // HIDDEN VARIABLES
	public float collisionoffset = 0.2f;
	#endregion

	#region // PRIVATE VARIABLES
	EngineWindow window = null;
	Player player = null;
	#endregion
	
	private Controller_Input controllerInput = null;
	private Controller_Master controller = null;
	private Animator_Character characterAnim = null;
	private Unigine.Camera controllerCamera = null;
	
	public float charMoveFactor = 0.0f;
	
	public float useActionDistance = 1.0f;
	public float informationDistance = 8.0f;
	public float scenePickupDistance = 4.8f;
	
	float distValue;
	
	float timerV = 0;
	float timerH = 0;
	
	/// <summary>
	/// Private here, whereas Controller_Character exposes ObjectRotate as a public field.
	/// </summary>
	Node ObjectRotate = null;
	
	float InvertX = -1;
	float InvertY = -1;

	float Angle = 0.0f;
	float Height = 0;
	
	dvec3 NPoint = vec3.ZERO;
	dvec3 CPoint = dvec3.ZERO;
	
	vec2 MousePos = vec2.ZERO;
	
	float currentDist = 2; 
	float targetDist = 2;
	float normalizedZoom = 0.25f;
	/// <summary>
	/// Radius values start at 0.3, each with a smoothing time of 0.35 and a separate working copy
	/// of that time.
	/// </summary>
	float currentRadius = 0.3f;
	float targetRadius = 0.3f;
	float radiusValue = 0; 
	float radiusSmoothTime = 0.35f;
	float useRadiusSmoothTime = 0.35f;
	
	Node savedObjectRotate = null;
	
	bool moving = false;
	
	float moveSpeed = 1.0f;
	
	/// <summary>
	/// Multipliers default to 1, so they leave speeds unchanged until altered.
	/// </summary>
	float moveMultiplier = 1.0f;
	float heightMoveMultiplier = 1.0f;
	float heightRotMultiplier = 1.0f;
	
	dvec3 cameraPosition;
	vec3 cameraPositionFac;
	
	float calcMoveSpeed = 0;
	
	public float turnSmoothTime = 0.35f;
	
	[HideInEditor]
	public quat currentRotation;
	[HideInEditor]
	public float currentDistance = 2.5f;
	[HideInEditor]
	public float fovFac = 0;
	[HideInEditor]
	public float currentFOV = 0;
	
	#region // REDOUBT COMMANDS
	[HideInEditor]
	public float yaw;			// Left and right head movement
	
	[HideInEditor]
	public float pitch;			// Up and down head movement
	
	[HideInEditor]
	public vec3 inputMatrix = vec3.ZERO;
	
	[HideInEditor]
	public bool jump = false;	// Jump (assigned to 'space')
	[HideInEditor]
	public bool run = false;	// Run (assigned to 'leftshift')
	[HideInEditor]
	public bool jog = false;	// Jog (assigned to 'x')
	#endregion
	
	PhysicsIntersection hitA = null;
	PhysicsIntersection hitH = null;
	PhysicsIntersection hitC = null;
	
	dvec3 cameraLookPos = dvec3.ZERO;

	/// <summary>
	/// Integer mouse coordinates and a detection mask, all starting at 0.
	/// </summary>
	int mouse_x = 0, mouse_y = 0;
	int detectMask  = 0;
	
	dvec3 p0;
	dvec3 p1;

	/// <summary>
	/// Uninitialised ivec2, so it starts at zero until assigned.
	/// </summary>
	ivec2 main_size;
	#endregion

	#region Init, Update, and Shutdown
	void Init()
	{
		controllerInput = GetComponent<Controller_Input>(node);
		controller = ComponentSystem.FindComponentInWorld<Controller_Master>(false);
		// Both references are taken once at Init; if the main window or player changes later,
		// these fields keep the earlier ones.
		window = WindowManager.MainWindow;
		player = Game.Player;
		
		// Three separate intersection objects, so results from different queries can be held at
		// the same time.
		hitA = new PhysicsIntersection();
		hitH = new PhysicsIntersection();
		hitC = new PhysicsIntersection();
		
		// Same seeding as Controller_Character: a fixed 2.5 for currentDistance and targetDistance
		// for both zoom values.
		currentDistance = 2.5f;
		currentDist = targetDistance;
		targetDist = targetDistance;
		Height = 1.5f;
	}
	#endregion
}
