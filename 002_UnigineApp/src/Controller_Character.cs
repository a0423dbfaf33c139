using Unigine;

[Component(PropertyGuid = "2704fd4ca117a13cf27f62f413ee965ffcd0ba90")]
public class Controller_Character : Component
{
	public Node ObjectFollow;
	public Node ObjectRotate;

	public bool invert_X = false;
	public bool invert_Y = false;

	public float Radius = 2.0f;

	public float Rotation_Speed_Horizontal = 0.5f;
	public float Rotation_Speed_Vertical = 0.5f;

	public float HeightOffset = 0.0f;

	public float Maximum_Height = 2.0f;
	public float Minimum_Height = -0.5f;

	public bool requireScrollKey = true;

	public float distanceSmoothStep = 0.5f;
	public float distanceSmoothTime = 4.0f;

	public float targetDistance = 2.0f;
	public vec2 distanceMinMax = new vec2(0.6f, 3.5f);

	public vec2 mapDistanceMinMax = new vec2(0.85f, 0.9f);

	public float rotationSmoothTime = 0.125f;
	public float rotationSpeedPitch = 0.4f;
	public float rotationSpeedYaw = 0.25f;

	public vec2 mouseSensitivity = new vec2(1.0f, 1.0f);

	public float focusModeMovementAdjust = 0.2f;

	[HideInEditor] public bool mapView = false;
	[HideInEditor] public bool compassView = false;
	[HideInEditor] public bool compassHold = true;

	public float dstFromTarget = 2.5f;
	public float camFromTarget = 2f;

	public vec2 pitchMinMax = new vec2(-40, 85);
	public vec2 mapPitchMinMax = new vec2(10, 30);
	public vec2 mapYawMinMax = new vec2(-20, 20);
	
	public float compassZoomFactor = 1.1f;
	
	[HideInEditor] public vec3 currentRotation;
	[HideInEditor] public float currentDistance;
	
	[HideInEditor] public float fovFac;
	[HideInEditor] public float currentFOV;
	
	[HideInEditor] public float yaw;
	[HideInEditor] public float pitch;
	
	[HideInEditor] public vec2 inputMatrix = vec2.ZERO;
	[HideInEditor] public bool freeLook = false;
	[HideInEditor] public bool autoMove;
	[HideInEditor] public bool jump;
	[HideInEditor] public bool run;
	[HideInEditor] public bool jog;
	[HideInEditor] public bool turbo;

	public bool isInside = false;
	public float interiorMult = 0.55f;

	public bool enableCollisionCamera = true;

	public float collisionoffset = 0.2f;

	public float walkingBobbingSpeed = 6.0f;
	public float bobbingAmount = 0.005f;

	public float charMoveFactor = 0.0f;

	public float useActionDistance = 1.0f;

	public float informationDistance = 8.0f;

	public float scenePickupDistance = 4.8f;

	public float targetOffset = 0.2f;

	public float offsetTime = 0.25f;
	public bool offsetRightSide = false;
	
	private Controller_Input controllerInput;
	private Controller_Master controller;

	private Animator_Character characterAnim;
	
	private Camera controllerCamera;
	
	private float verticalBob;
	private float horizontalBob;
	private float rotationBob;
	
	private float distValue = 0.0f;
	private float timerV = 0.0f;
	private float timerH = 0.0f;

	private float InvertX = -1.0f;
	private float InvertY = -1.0f;
	private float Angle = 0.0f;
	private float Height = 0.0f;
	
	private dvec3 NPoint = vec3.ZERO;
	private dvec3 CPoint = vec3.ZERO;
	private dvec3 targetCPoint = vec3.ZERO;
	private dvec3 pastCPoint = vec3.ZERO;
	
	private vec2 MousePos = vec2.ZERO;

	private bool isClick;
	private bool isDclick;

	private float currentDist = 2.0f;
	private float targetDist = 2.0f;
	private float normalizedZoom = 0.25f;

	private Node savedObjectRotate;

	private vec3 cameraFwd = vec3.ZERO;
	private vec3 cameraRight = vec3.ZERO;
	private vec3 playerFwd = vec3.ZERO;
	private vec3 playerRight = vec3.ZERO;
	
	private NodeDummy trackTgt;
	private Node target;
	private vec3 baseTgtPosition;
	private vec3 targetValue;
	private float useTargetOffset;
	private float offsetValue;

	[HideInEditor] public bool colliderCheck = false;
	private bool colliderCheckFlag = false;
	
	private vec2 usePitchMinMax;
	private vec2 useYawMinMax;
	
	private vec2 yawTarget;
	
	[HideInEditor] public vec2 useDistanceMinMax;

	private vec3 rotationFac;
	private float useDstFromTarget;
	private float useDistSmoothTime;
	private vec2 yawValue;
	
	private vec3 input = vec3.ZERO;
	private vec3 inputDir = vec3.ZERO;
	
	private float camDotPlayer;
	
	private float colliderDistance = 2.0f;
	
	private float finalDistValue;
	
	private PhysicsIntersection hitA;
	private WorldIntersection hitWorld;

	public GameAction currentActionData;
	
	/// <summary>
	/// Caches input and master controller, seeds the zoom distances, and creates the helper node
	/// and intersection objects reused every frame.
	/// </summary>
	private void Init()
	{
		controllerInput = node.GetComponent<Controller_Input>();
		controller = ComponentSystem.FindComponentInWorld<Controller_Master>();
		
		// Starts beyond targetDistance's default of 2.0 so the camera eases toward the target
		// distance.
		currentDistance = 2.5f;

		// Current and target distances start equal, so zoom begins at rest.
		currentDist = targetDistance;
		targetDist = targetDistance;
		
		// Initial orbit height, independent of HeightOffset.
		Height = 1.5f;
		
		// The dummy node gets a fixed name so it can be told apart from other nodes in the scene.
		trackTgt = new NodeDummy();
		trackTgt.Name = "TrackTarget";
		
		// Intersection result objects are allocated once and reused for camera collision and world
		// queries.
		hitA = new PhysicsIntersection();
		hitWorld = new WorldIntersection();
	}
}
