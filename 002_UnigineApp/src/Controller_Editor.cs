using Unigine;

[Component(PropertyGuid = "3b228b4375b1e78a66ba3abbf505081cf4e868bf")]
public class Controller_Editor : Component
{
	public Node ObjectFollow;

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

	public vec2 mouseSensitivity = new vec2(1.0f, 1.0f);

	public float focusModeMovementAdjust = 0.2f;

	public float compassZoomFactor = 1.1f;

	public bool isInside = false;
	public float interiorMult = 0.85f;

	public bool enableCollisionCamera = true;

	public float collisionoffset = 0.2f;

	public float charMoveFactor = 0.0f;

	public float useActionDistance = 1.0f;

	public float informationDistance = 8.0f;

	public float scenePickupDistance = 4.8f;

	[HideInEditor] public quat currentRotation;
	[HideInEditor] public float currentDistance;
	
	[HideInEditor] public float fovFac;
	[HideInEditor] public float currentFOV;
	
	[HideInEditor] public float yaw;
	[HideInEditor] public float pitch;
	
	[HideInEditor] public vec3 inputMatrix = vec3.ZERO;
	[HideInEditor] public bool jump;
	[HideInEditor] public bool run;
	[HideInEditor] public bool jog;
	
	private EngineWindow window;
	private Player player;
	
	private Controller_Input controllerInput;
	private Controller_Master controller;

	private Animator_Character characterAnim;
	
	private Camera controllerCamera;
	
	private float distValue = 0.0f;
	private float timerV = 0.0f;
	private float timerH = 0.0f;
	private Node ObjectRotate;

	private float InvertX = -1.0f;
	private float InvertY = -1.0f;
	private float Angle = 0.0f;
	private float Height = 0.0f;
	
	private dvec3 NPoint = vec3.ZERO;
	private dvec3 CPoint = vec3.ZERO;
	
	private vec2 MousePos = vec2.ZERO;

	private float currentDist = 2.0f;
	private float targetDist = 2.0f;
	private float normalizedZoom = 0.25f;

	private float currentRadius = 0.3f;
	private float targetRadius = 0.3f;
	private float radiusValue;
	private float radiusSmoothTime = 0.35f;
	private float useRadiusSmoothTime = 0.35f;

	private Node savedObjectRotate;

	private bool moving = false;
	private float moveSpeed = 1.0f;

	private float moveMultiplier = 1.0f;
	private float heightMoveMultiplier = 1.0f;
	private float heightRotMultiplier = 1.0f;

	private dvec3 cameraPosition;
	private vec3 cameraPositionFac;

	private float calcMoveSpeed = 0.0f;
	public float turnSmoothTime = 0.35f;

	private PhysicsIntersection hitA;
	private PhysicsIntersection hitH;
	private PhysicsIntersection hitC;

	private dvec3 cameraLookPos = dvec3.ZERO;

	private int mouse_x;
	private int mouse_y;
	private int detectMask;

	private dvec3 p0;
	private dvec3 p1;

	private ivec2 main_size;
	
	/// <summary>
	/// Looks up the input component on this node and the master controller anywhere in the world;
	/// both stay null if absent, and nothing here checks them.
	/// </summary>
	private void Init()
	{
		controllerInput = node.GetComponent<Controller_Input>();
		controller = ComponentSystem.FindComponentInWorld<Controller_Master>();
		
		window = WindowManager.MainWindow;
		player = Game.Player;

		// The three intersection objects are made once here so later physics queries can reuse
		// them instead of allocating per frame.
		hitA = new PhysicsIntersection();
		hitH = new PhysicsIntersection();
		hitC = new PhysicsIntersection();
		
		// Starts the camera farther out than targetDistance's default, so the distance eases in
		// from 2.5 toward the target.
		currentDistance = 2.5f;

		// Current and target distance both start at targetDistance, so no zoom transition plays on
		// the first frame.
		currentDist = targetDistance;
		targetDist = targetDistance;
		
		// Height starts at 1.5 regardless of Minimum_Height and Maximum_Height, which default to
		// -0.5 and 2.0.
		Height = 1.5f;
	}
}
