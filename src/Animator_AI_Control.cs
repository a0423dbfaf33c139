using System;
using Unigine;

/// <summary>
/// Binds this class to its property asset; changing the GUID detaches instances already placed in
/// worlds.
/// </summary>
[Component(PropertyGuid = "c0f7f82211df9aacdb641fe41e7d99866791f9d8")]
public class Animator_AI_Control : Component
{
	public bool enableAvoidance = true;
	public bool enableTrackSearch = true;
	public bool enableFlocking = true;

	#region Enums
	public enum AI_Action
	{
		None = 0, // Do nothing
		Idle, // Show idle behavior
		Follow, // React to player's details
	}
	public enum AI_FollowMode
	{
		Omniscient = 0, // React to all of the player's details (doesn't require line of sight)
		Search, // Only react when player is within range, doesn't break view when player is beyond distance
		Track // Only react when player is within line of sight
	}
	#endregion

	// PUBLIC
	public AI_Action action; // The action this AI should perform.
	public AI_FollowMode followMode; // The follow behavior to use.
	public Node lookObject; // The object this AI will look at.
	public Node followObject; // The object this AI will follow.
	public Node eyeObject; // The view of the AI.
	public float maxFollowDistance = 100f;
	public float followDistance = 4f; // The distance at which the AI tries to reach to.
	public float followPauseDistance = 2f; // Stop movement at this distance.
	public float followAdjustSpeedDistance = 6f; // Move either slower or faster based on this distance.
	public float eyeDetectRange = 50f; // Maximum range the AI can look at something.
	public float offsetRange = 0.5f; // Random range for movement location.
	public float trackTime = 0.25f; // Remember target for x seconds.
	public int trackUpdateFPS = 4; // How likely the AI is to update this animator each frame.

	public float avoidanceRange = 5f; // How wide the AI avoids objects.
	public float avoidanceThreshold = 1.5f; // Despite the AI avoiding objects, don't get too near.
	public float avoidanceDistance = 1.5f; // Clear 1.5m between objects before letting the AI tryo to get to the type's destination
	public float flockDetectRange = 2f;
	public float flockForce = 2f;
	public bool randomizeFollowValues = true; // If the following values will be randomized per second based off the current animation speed, to simulate a more human variety behavior.
	public bool showAvoidanceDebug = false;

	private bool willTrackObject = true;
	private bool willTrackTrail = true;
	private bool willSearchGrid = true;
	
	// INFO
	[HideInEditor]
	public dvec3 lastTrackPosition; // In case this instance fails to track or search the target again.
	[HideInEditor]
	public dvec3 trackPosition;

	// VARIABLES
	private Controller_Master controller;
	private Controller_Character controllerChar;
	private Controller_Input controllerInput;
	private Animator_Character charAnimator;
	private Animator_Character followCharacter;
	private Node player;
	private float trackTimer;

	private dvec3 originPos;
	private dvec3 targetPos;
	private dvec3 avoidancePosition = dvec3.ZERO;
	private dvec3 trackHistoryPosition = dvec3.ZERO;

	private bool canSeeTarget;
	private float calcSpeed;
	private bool isDetectingAvoidObstacles;
	private bool isDetectingFlockObstacles;
	private bool isSearching;
	private vec3 playerFwd;
	private vec3 playerRight;
	private vec3 playerLeft;
	private dvec3 playerPos;
	private dvec3 followObjectPos;

	private PhysicsIntersection hitA;
	private PhysicsIntersection hitB;
	private PhysicsIntersectionNormal hitN;
	private WorldIntersection hitWorldA;
	private WorldIntersection hitWorldB;
	private vec3 hitNormal;
	private bool followHasRandomized;
	private float avoidanceTimer;

	// INIT
	private void Init()
	{
		controller = ComponentSystem.FindComponentInWorld<Controller_Master>();
		controllerChar = ComponentSystem.FindComponentInWorld<Controller_Character>();
		controllerInput = ComponentSystem.FindComponentInWorld<Controller_Input>();
		charAnimator = GetComponent<Animator_Character>(node);
		// Starting the target at the node's own position means no movement is requested until a
		// real target is set.
		targetPos = node.WorldPosition;
		// The intersection result objects are built once here and kept for reuse, rather than
		// created for each query.
		hitA = new PhysicsIntersection();
		hitB = new PhysicsIntersection();
		hitN = new PhysicsIntersectionNormal();
		hitWorldA = new WorldIntersection();
		hitWorldB = new WorldIntersection();
		trackPosition = dvec3.ZERO;
	}

	/// <summary>
	/// Re-rolls the follow distances once per stop: the roll happens only while the animator's
	/// speed is at or below 0.05, and the flag re-arms as soon as the character moves faster again.
	/// </summary>
	private void FollowRandomizer()
	{
		if (charAnimator.calcSpeed > 0.05f)
		{
			// Clearing the flag while moving allows exactly one new roll at the next stop, instead
			// of a new roll every frame while standing still.
			followHasRandomized = false;
			return;
		}

		if (!followHasRandomized)
		{
			followHasRandomized = true;
			// The follow distance, 3 to 5, always lies above the pause distance, 0.9 to 2.5, so
			// the character stops before it closes the full gap.
			followDistance = MathLib.RandFloat(3f, 5f);
			followPauseDistance = MathLib.RandFloat(0.9f, 2.5f);
			// The roll spans 4 to 25 but is clamped to 5..20, so 5 and 20 come up far more often
			// than other values; a roll of 22.3 gives 20.
			followAdjustSpeedDistance = MathLib.Clamp(MathLib.RandFloat(4f, 25f), 5f, 20f);
		}
	}
}
