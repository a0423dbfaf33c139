using System.Collections.Generic;
using Unigine;

[Component(PropertyGuid = "aa34250cdd0e77527546c2b41bea5f7394fb8650")]
public partial class Animator_Character : Component
{
	// allow the object to be animated
	public bool animate = true;

	// enable moving the character and include the movements in the animations
	public bool useRootMotion = false;

	// Character focus target object (body or no_focusObject). Automatically set.
	public Node characterFocusObject;

	// Speed that the target Rotates
	public float turnSmoothTime = 0.15f;

	// multiplybest animation speed with the raw input speed ( may cause ice skating if extremely excessive )
	public float turboSpeed = 2.5f;

	// how fast does the animation speed up/slow down (ie.. if walking faster than normal, animation plays faster)
	public float animationSpeed = 1.0f;

	// if walking uphill and finds a steeper slope, when should the  speed be modified
	public float slopePoint = 0.5f;
	/// <summary>
	/// Multiplier applied to the slope ratio in the grounded branch of CalculateMovementSpeed,
	/// before the product is clamped to 0..1.
	/// </summary>
	public float slopeSpeed = 0.5f;

	// how much should the speed affect the slope (1 = up to slopSpeed , 2 = up to slopSpeed * 2)
	public float upSlopeMoveFac = 1.0f;

	// how far up should the raycast for a slope hit
	public float raycastHitHeight = 3.0f;

	// calculated targeted move speed.  returns 0 to 4 value
	[HideInEditor] public float calcMoveSpeed;

	// calculate current speed
	[HideInEditor] public float calcSpeed;

	// is true anytime there is any movement.  position or animation syncID or just changed rotation
	[HideInEditor] public bool moving;

	// triggers to pause the procedural sit/stand to allow for development
	public bool debugDisplayPositions = false;

	// the original average speed of the character  used to calculate speed walkSpeed, jogSpeed, runSpeed
	public float walkSpeed = 1.125f;
	/// <summary>
	/// Jog and run speeds are interpolation end points: calcMoveSpeed 2 gives jogSpeed, 3 gives
	/// runSpeed.
	/// </summary>
	public float jogSpeed = 3.5f;
	public float runSpeed = 6.0f;

	// destination calculation
	[HideInEditor] public List<dvec3> trackPositions;
	/// <summary>
	/// Upper bound intended for trackPositions; the list itself is not capped here.
	/// </summary>
	[HideInEditor] public int maxPositions = 100;
	[HideInEditor] public Node trackObject;

	// Specifies whether the object moves forward.
	[HideInEditor] public bool moveForward = false;

	// Specifies whether the object moves backward.
	[HideInEditor] public bool moveBackward = false;

	// Specifies whether the object moves right.
	[HideInEditor] public bool moveRight = false;

	// Specifies whether the object moves left.
	[HideInEditor] public bool moveLeft = false;

	// Determines if character is jumping
	[HideInEditor] public bool jumping = false;

	// Determines if character jump animation completed 1 time
	[HideInEditor] public bool hasJumped = false;

	// Determines if character movement animation is walking mode
	[HideInEditor] public bool walking = false;

	// Determines if character movement animation is jogging mode
	[HideInEditor] public bool jogging = false;

	// Determines if character movement animation is running mode
	[HideInEditor] public bool running = false;

	// Determines if character movement animation is sliding mode
	// can be amount of speed or likeness of sliding due to speed going uphill, ie hit the wall
	[HideInEditor] public bool sliding = false;

	// if on the ground, specifies if the object is grounded, recorded automatically
	[HideInEditor] public bool grounded = false;

	// Determines if ground object/physic is solid  (ie.. would collide with collider)
	[HideInEditor] public bool groundedObject = false;

	// Determines if ground object/physic is not solid (ie.. would would fall through collider), assuming terrain
	[HideInEditor] public bool groundedTerrain = false;

	// what to another character attacks and knocks down character, (ie unmoving trigger)
	// this tells animation to play frozen animation until ai can get up and get control again   0 = true 1 = false
	[HideInEditor] public bool lostControl = false;

	// used for ragdoll fallen character or when slid to a complete stop during fall animation
	// this tells animation to play getup animation until it gets up and stands correctly,
	// then animation automatically sets getup parameter to false to allow fallen to occur again, with all tests completed again , 0 = true  1 = false
	[HideInEditor] public bool isGettingUp = false;

	// Determines if getup animation completed 1 time
	[HideInEditor] public bool hasGottenUp = false;

	// Hard hit on ground when fall checkFall > fallHitthreshold
	[HideInEditor] public bool hasLanded = false;

	// Hard hit on ground when fall checkFall > fallHitthreshold
	[HideInEditor] public bool isFalling = false;

	// is character running faster than run. also helps determine walkStop()
	[HideInEditor] public bool turbo = false;

	// toggle player to run
	[HideInEditor] public bool runKey = false;

	// toggle player to walk
	[HideInEditor] public bool jogKey = false;

	// As Set by AIController to control Animator for running to location, specifically velocity
	[HideInEditor] public dvec3 ai_movePosition;
	/// <summary>
	/// AI movement inputs: when useAIControl and ai_movement are both true, CalculateMovementSpeed
	/// treats the character as moving forward with full input.
	/// </summary>
	[HideInEditor] public vec3 ai_moveDir;
	[HideInEditor] public float ai_followAdjustSpeedDistance;
	[HideInEditor] public float ai_moveDistance;
	[HideInEditor] public bool ai_movement;
	[HideInEditor] public float ai_followDistance;
	[HideInEditor] public float ai_followPauseDistance;
	[HideInEditor] public float ai_walkDistance;
	[HideInEditor] public float ai_jogDistance;
	[HideInEditor] public float ai_runDistance;

	/// <summary>
	/// Must be true together with ai_movement for AI input to drive the speed calculation.
	/// </summary>
	public bool useAIControl = false;

	// press to track mouse checking for mouse has stopped
	public bool isTracking = false;
	public bool isTrackable = false; // as set by Controller_Character.cs  to find if they are trackable

	// is object in interior
	public bool isInInterior = false;
	public Node interiorObject; 
	public Intersect_Interior interior;

	// list previous interior objects just left behind (the person who went upstairs) can remain for a bit, then removed
	public List<Node> interiorObjects;
	public List<Intersect_Interior> interiors;

	// setup speed and grounded
	// use ground() to adjust walking / running on ground
	// use air() to determine jumps, height of jumps, gravity
	// use slope() to handle walking into slopes and their dynamics
	// use hold() to lock rotation and movement
	// use getup() to hold rotation and movement when standing up getting around
	private enum ANIM_STATE : int
	{
		// reserved for procedural
		PROCEDURAL,

		// reserver for idle
		IDLE,

		// reserved for animation
		WALK, JOG, RUN, COUNT
	}

	/// <summary>
	/// Reset to zero at the start of every CalculateMovementSpeed call; x is forward input and y is
	/// sideways input.
	/// </summary>
	[HideInEditor] public vec2 inputMatrix;

	// references for directions for animator setting
	[HideInEditor] public float relativeSlope;

	public float headHeight = 0.075f;

	// use the head movement
	public bool useHeadLook = false;

	// attension to speed, since animation will only move character with rootmotion and the root moves the object
	public ObjectMeshSkinned[] skinnedObjects;

	// extend of animation selection
	public Animation_Set animationSet;


	/// <summary>
	/// Function to calculate rotation.
	/// </summary>
	public void CalculateRotation()
	{
		// ENABLE CALCULATE ROTATION AND SLOPES
		// rotation and setup
		// gets the velocity of the forward direction to determine slope rotation
		vec3 velocity = ConvertTo.Global2Local(EngineAppBase.AdaptVelocityFromPreviousFrame(isTracking ? trackObject : node)).vec3;
		// Exponential smoothing of local forward velocity over frames. At 60 fps about 1/60 of the
		// gap is closed each frame, so slope changes lag briefly.
		relativeSlope += Engine.IFps * (velocity.y - relativeSlope);

		// tracking rotation , looking at moused object
		if (isTracking)
		{
			// get rotation difference from this objects center of mass
			dvec3 target = trackObject.WorldPosition;
			// Flattens the target to the same height so the character turns only around the
			// vertical axis.
			target.z = wsTarget.z;
			// match heighth of orientation

			// calculate rotation to target
			quat targetRotation = quat.Look((dvec3)(target - wsTarget).normalize());

			// slow rotation toward target. will check which direction is the shortest rotation for avoiding turnarounds
			quat midpoint = quat.Slerp(node.Rotation, targetRotation, (Engine.IFps / (turnSmoothTime - 0.1f)) % 1.0f);

			// mid point is the point in space that it returns the new rotation
			node.SetRotation(quat.Look((dvec3)((midpoint * vec3.FORWARD).normalize())));
		}
		else if (isTrackable)
		{
			// no object is clicked, will allow for auto rotation
			if (moveForward || moveBackward || moveRight || moveLeft || ai_movement)
			{
				// get rotation difference from desired
				dvec3 target = node.WorldPosition + (dvec3)velocity.normalize();

				// match heighth of orientation

				// calculate rotation to target
				quat targetRotation = quat.Look((dvec3)(target - wsTarget).normalize());

				// slow rotation toward target
				node.SetRotation(quat.Slerp(node.Rotation, targetRotation, (Engine.IFps / (turnSmoothTime - 0.1f)) % 1.0f));
			}
		}
	}


	/// <summary>
	/// Function to calculate movement speed
	/// </summary>
	public float CalculateMovementSpeed()
	{
		// Only the AI branch writes input below, so player keys set flag1 but leave inputMatrix at
		// zero.
		inputMatrix = vec2.ZERO;

		// True when any movement key is held; the AI branch below forces it to true as well.
		bool flag1 = moveForward || moveLeft || moveBackward || moveRight;

		// Jumping zeroes the input, so the speed only decays while airborne.
		if (jumping)
		{
			// when jumping make cubic animation float forward in direction by law F=MA
			// or could measure distance of jump and apply the the distance from velocity
			// character can speed along at certain speed before the jump and be constant
			// but in air the character glides in a drag, so the cube animation regulates the speed when jumping
			inputMatrix[0] = 0.0f;
			inputMatrix[1] = 0.0f;
		}
		else if (useAIControl && ai_movement)
		{
			// AI movement is always full forward input with length 1.
			inputMatrix[0] = 1.0f;
			inputMatrix[1] = 0.0f;
			flag1 = true;
		}

		// Records whether the speed was still below the input magnitude before this frame's
		// increment.
		bool flag2 = calcMoveSpeed < (double)inputMatrix.length();
		// Speed grows by input length per second: with length 1 at 60 fps it rises about 0.0167
		// per frame.
		calcMoveSpeed += Engine.IFps * inputMatrix.length();

		// goes down to walk speed. run and jog done separately.
		if (calcMoveSpeed - (double)inputMatrix.length() < walkSpeed && calcMoveSpeed > walkSpeed)
		{
			// Snaps to walkSpeed when the increment has just crossed it. With walkSpeed 1.125 and
			// input 1, a value of 1.2 becomes 1.125.
			calcMoveSpeed = walkSpeed;
		}
		else
		{
			// Values within 1e-5 of 1 are snapped to exactly 1 so the <= 1 band below is hit
			// reliably.
			if (calcMoveSpeed >= 1.0f - 1E-05f && calcMoveSpeed <= 1.0f + 1E-05f)
			{
				calcMoveSpeed = 1f;
				// Normalizing does not change the value read by later checks, because
				// inputMatrix.length() is 1 or 0 here.
				inputMatrix.normalize();
			}

			// if move forward and run or jog (combinations) make sure it doesn't get beyond run
			calcMoveSpeed = MathLib.Clamp(calcMoveSpeed, 0f, 4f);
		}

		// if incrementing towards target but moving to the left or backwards, slow down speed
		if (flag2 && calcMoveSpeed < (double)inputMatrix.length())
		{
			// Decays toward zero at a rate of Engine.IFps/0.3 per frame.
			calcMoveSpeed = MathLib.Lerp(calcMoveSpeed, 0.0f, Engine.IFps / 0.3f);
		}
		else if (flag1)
		{
			// Decays every frame while movement is active, so the per-frame increment must
			// outweigh this for speed to build.
			calcMoveSpeed = MathLib.Lerp(calcMoveSpeed, 0.0f, Engine.IFps / 0.4f);

			if (turbo)
			{
				// Doubling can push the value past 4, which makes the switch below fall to its
				// default and keep the previous calcSpeed.
				calcMoveSpeed *= 2.0f;
			}
			else if (!jumping)
			{
				// if not jumping
				if (groundedObject)
				{
					// and moving up slope -  was grounded object before going up slope
					calcMoveSpeed *= MathLib.Clamp(MathLib.Clamp(relativeSlope / slopePoint, -1.0f, 1.0f) * slopeSpeed, 0.0f, 1.0f) * upSlopeMoveFac;
					// Slope factor: relativeSlope/slopePoint is clamped to -1..1, scaled by
					// slopeSpeed, clamped to 0..1, then multiplied by upSlopeMoveFac. Level or
					// downhill ground gives factor 0 and stops the speed. The result is then
					// clamped to -1..2.
					calcMoveSpeed = MathLib.Clamp(calcMoveSpeed, -1.0f, 2.0f);
				}
			}
		}
		else
		{
			// With no input, speed decays at twice Engine.IFps per frame.
			calcMoveSpeed = MathLib.Lerp(calcMoveSpeed, 0.0f, Engine.IFps * 2f);
		}

		// animationSpeed scales the result after all clamps, so a value above 1 can push it past
		// the 0..4 range.
		calcMoveSpeed = calcMoveSpeed * animationSpeed;

		// calculate Speed
		calcSpeed = calcMoveSpeed switch
		{
			// for smooth transition from speed 0 to run.
			<= 0 => calcSpeed += 0.1f * new vec2(-calcSpeed / 0.25f, calcMoveSpeed - calcSpeed).clamp(-1.0f, 1.0f).x,

			// set speed from 0 to walk speed, mult = 0.3 , speed at 1.0
			<= 1 => calcSpeed = calcMoveSpeed * walkSpeed,

			// set speed from 1 to run speed, mult as percent bewteen walk and run , speed at (1.0 - 2.0)
			<= 2 => calcSpeed = walkSpeed + (jogSpeed - walkSpeed) * (calcMoveSpeed - 1.0f),

			// set speed from run speed to turbo, mult as percent bewteen jog and run , speed at ( 2.0 - 3.0)
			<= 3 => calcSpeed = jogSpeed + (runSpeed - jogSpeed) * (calcMoveSpeed - 2.0f),

			// same as above at speed 3.0 then increment with the turboSpeed, which is 2x, so speed (3.0-4.0)
			<= 4 => calcSpeed = runSpeed + (runSpeed * turboSpeed) * (calcMoveSpeed - 3.0f),

			// default
			_ => calcSpeed
		};

		// returns speed
		return calcSpeed;
	}
}
