using Unigine;
using System.Collections.Generic;

/// <summary>
/// Holds movement and animation state flags that other components read, such as walking, jogging
/// and running for footstep loudness.
/// </summary>
[Component(PropertyGuid = "aa34250cdd0e77527546c2b41bea5f7394fb8650")]
public class Animator_Character : Component {
	
	public bool useAIControl = false;
	public bool isTracking = false;
	public bool isTrackable = true;
	
	public bool isInInterior = false;
	public Node interiorObject = null;
	public Intersect_Interior interior = null;
	public List<Node> interiorObjects = new List<Node>();
	public List<Intersect_Interior> interiors = new List<Intersect_Interior>();

	public bool animate = true;
	public bool useRootMotion = true;
	public Node characterFocusObject = null;
	public float turnSmoothTime = 0.35f;
	public float turboSpeed = 10.0f;
	public float animationSpeed = 1.0f;
	public float walkSpeed = 3.0f;
	public float jogSpeed = 5.5f;
	public float runSpeed = 13.0f;
	public float slopePoint = 40.0f;
	public float slopeSpeed = 0.15f;
	public float upSlopeMoveFac = 1.25f;
	// Set the amount which the player should be above ground.
	public float raycastHitHeight = 0.0f;
	
	//HEADLOOK
	public bool useHeadLook = true; //enable head movenets
	public float headHeight = 1.5f; //head height offset (move head origin position)

	public ObjectMeshSkinned[] skinnedObjects;

	public Animation_Set animationSet = null;

	// Internal references
	[HideInEditor]
	public Node trackObject;
	[HideInEditor]
	public bool moveForward = false;
	[HideInEditor]
	public bool moveBackward = false;
	[HideInEditor]
	public bool moveRight = false;
	[HideInEditor]
	public bool moveLeft = false;
	[HideInEditor]
	public bool jumping = false;
	[HideInEditor]
	public bool hasJumped = false;
	[HideInEditor]
	public bool walking = false;
	[HideInEditor]
	public bool jogging = false;
	[HideInEditor]
	public bool running = false;
	[HideInEditor]
	public bool sliding = false;
	[HideInEditor]
	public bool moving = false;
	[HideInEditor]
	public bool grounded = true;
	[HideInEditor]
	public bool groundedObject = true;
	[HideInEditor]
	public bool groundedTerrain = true;
	[HideInEditor]
	public bool lostControl = false;
	[HideInEditor]
	public bool isGettingUp = false;
	[HideInEditor]
	public bool hasGottenUp = true;
	[HideInEditor]
	public bool hasLanded = false;
	[HideInEditor]
	public bool isFalling = false;
	[HideInEditor]
	public bool turbo = false;
	[HideInEditor]
	public bool runKey = false;
	[HideInEditor]
	public bool jogKey = false;
	Controller_Master controller = null;
	Controller_Character controllerChar = null;
	Controller_Input controllerInput = null;
	StepFX_Character characterStep = null;


	[HideInEditor]
	public vec2 inputMatrix = vec2.ZERO;

	vec2 savedInputMatrix = vec2.ZERO;
	vec2 tgtInputMatrix = vec2.ZERO;
	vec2 inputMatrixFac = vec2.ZERO;
	vec2 inputDir = vec2.ZERO;

	bool freeLook = false;
	bool autoMove = false;
	vec3 vecthreeUp = new vec3(0.0f,0.0f,1.0f);
	vec2 vectwozero = new vec2(0.0f, 0.0f);

	float currentSpeed = 0f;
	float targetRotation = 0f;
	float turnSmoothVelocity;
	float runKeyTime = 0f;
	float setMoveSpeed = 0.0f;
	float setJumpVelocity = 0.0f;
	float useTurboSpeed = 1.0f;
	float waterDepth = 0.0f;
	float speedSmoothTime = 0.35f;
	float useSpeedSmoothTime = 0.35f;
	float speedSmoothVelocity = 0.0f;
	
	[HideInEditor]
	public float calcMoveSpeed = 0.0f;
	float moveTransitionSpeed = 0.5f;
	float tgtCalcMoveSpeed = 0.0f;
	float calcSpeedFac = 0.0f;
	
	float runHoldTime = 0f;
	BodyRigid rb;
	dvec3 wPos;
	dvec3 lookPosition = vec3.ZERO;
	vec3 lookPositionFac = vec3.ZERO;
	
	PhysicsIntersection hitA;
	PhysicsIntersection hitB;
	PhysicsIntersection hitC;
	PhysicsIntersectionNormal hitN;
	WorldIntersection hitWorldA;
	WorldIntersection hitWorldB;
	
	vec3 hitNormal;
	dvec3 angleDiff;
	float gSlope = 0.0f;
	float gSlopeAbs = 0.0f;
	[HideInEditor]
	public float relativeSlope = 0.0f;
	float groundSlope = 0.0f;
	float groundRelativeSlope = 0.0f;
	/// <summary>
	/// Degrees per radian.
	/// </summary>
	static float rad2degrees = 57.29578f;
	
	/// <summary>
	/// COUNT marks the end of the state list and is not a playable state.
	/// </summary>
	enum ANIM_STATE {
		PROCEDURAL = 0,
		IDLE,
		WALK,
		JOG,
		RUN,
		COUNT
	}
	ANIM_STATE animState = ANIM_STATE.IDLE;
	ANIM_STATE setAnimState = ANIM_STATE.IDLE;
	ANIM_STATE prevAnimState = ANIM_STATE.IDLE;
	float animWeight = 0f;
	bool isAnimWeightChanged = false;
	float animBlendSpeed = 1.0f;
	
	vec3 cameraFwd = vec3.ZERO;
	vec3 cameraRight = vec3.ZERO;
	vec3 cameraLeft = vec3.ZERO;
	dvec3 cameraPos = dvec3.ZERO;
	vec3 playerFwd = vec3.ZERO;
	vec3 playerRight = vec3.ZERO;
	vec3 playerLeft = vec3.ZERO;
	dvec3 playerPos = dvec3.ZERO;
	float camDotPlayer = 0.0f;
	WorldBoundBox boundBox;
	int counter = 1;

	[HideInEditor]
	public vec3 ai_moveDir = vec3.ZERO;
	[HideInEditor]
	public float ai_followPauseDistance = 0.0f;
	[HideInEditor]
	public float ai_followAdjustSpeedDistance = 0.0f;
	[HideInEditor]
	public float ai_moveDistance = 0.0f;
	
	/// <summary>
	/// Picks the target state from the movement flags; later checks win, so running beats jogging
	/// and jogging beats walking.
	/// </summary>
	void BlendAnimations() {
		
		if (!moving) setAnimState = ANIM_STATE.IDLE;
		if (moving && walking && !jogging && !running) setAnimState = ANIM_STATE.WALK;
		if (moving && jogging && !running) setAnimState = ANIM_STATE.JOG;
		if (moving && running) setAnimState = ANIM_STATE.RUN;
		// When the state changes, the blend weight restarts at 0 and the old state is kept in
		// prevAnimState for cross-fading.
		if (animState != setAnimState) {
			
			//custom blend speeds
			animBlendSpeed = 1.0f;
			if ((animState == ANIM_STATE.IDLE) && (setAnimState == ANIM_STATE.WALK)) {
				animBlendSpeed = 1.0f;
			}
			if ((animState == ANIM_STATE.WALK) && (setAnimState == ANIM_STATE.IDLE)) {
				animBlendSpeed = 3.0f;
			}
			if ((animState == ANIM_STATE.IDLE) && (setAnimState == ANIM_STATE.JOG)) {
				animBlendSpeed = 1.25f;
			}
			if ((animState == ANIM_STATE.JOG) && (setAnimState == ANIM_STATE.IDLE)) {
				animBlendSpeed = 4.0f;
			}
			if ((animState == ANIM_STATE.IDLE) && (setAnimState == ANIM_STATE.RUN)) {
				animBlendSpeed = 1.5f;
			}
			if ((animState == ANIM_STATE.RUN) && (setAnimState == ANIM_STATE.IDLE)) {
				animBlendSpeed = 5.0f;
			}
			
			moveTransitionSpeed = 0.6f;
			animWeight = 0.0f;
			prevAnimState = animState;
			animState = setAnimState;
		}
		// Rises at animBlendSpeed per second and is clamped to 0..1.
		animWeight = MathLib.Saturate(animWeight + Game.IFps * animBlendSpeed);
	}
	
	void PostUpdate() {
		
	}
}
