using Unigine;

/// <summary>
/// Editor-set AI behaviour settings. Follow distances and speeds here correspond to the ai_* fields
/// on Animator_Character.
/// </summary>
[Component(PropertyGuid = "c0f7f82211df9aacdb641fe41e7d99866791f9d8")]
public class Animator_AI_Control : Component
{
	/// <summary>
	/// None means no AI action is taken.
	/// </summary>
	public enum AI_Action
	{
		None,
		Idle,
		Follow
	}

	public AI_Action action = AI_Action.None;
	public Node lookObject;

	public enum AI_FollowMode
	{
		Omniscient,
		Search,
		Track
	}

	public AI_FollowMode followMode = AI_FollowMode.Omniscient;
	public Node followObject;
	/// <summary>
	/// followPauseDistance should stay below followDistance, and followAdjustSpeedDistance above
	/// it, for the distances to form ordered bands.
	/// </summary>
	public float followDistance = 3;
	public float followPauseDistance = 1.5f;
	public float followAdjustSpeedDistance = 5;
	public float maxFollowDistance = 50;
	public Node eyeObject;
	public float eyeDetectRange = 110;
	public float offsetRange = 0.1f;
	public float trackTime = 3;
	/// <summary>
	/// Track updates per second.
	/// </summary>
	public int trackUpdateFPS = 1;

	public bool randomizeFollowValues = false;

	// movement & avoidance
	public float avoidanceRange = 3.0f;
	public float avoidanceThreshold = 15.0f;
	public float avoidanceDistance = 1.5f;

	public bool enableAvoidance = true;
	public bool enableTrackSearch = true;

	// flocking
	public bool enableFlocking = false;
	public float flockDetectRange = 20;
	public float flockForce = 2;

	// Visible avoidance debug values
	public bool showAvoidanceDebug = false;

	// Track
	[HideInEditor]
	public dvec3 lastTrackPosition;
	[HideInEditor]
	public dvec3 trackPosition;
}
