using Unigine;

[Component(PropertyGuid = "02703317a1814b69cbb2047184dfe7713424105f")]
public class StepFX_Character : Component
{
	public float footstepDirt = 0.0f;
	public float footstepWet = 0.0f;
	public float footstepMud = 0.0f;
	public float footstepBlood = 0.0f;

	/// <summary>
	/// Euler angles in degrees.
	/// </summary>
	public vec3 rotationOffset; // adjusts the forward up orientation of the step fx on the object. Useful when objects are wider than long. circular objects use 90 1 0 0, and non-circular use 0

	// time between steps. if left foot and right same, pace is too fast and must alternate step fx in timing.
	public float minStepDelay = 0.25f;

	/// <summary>
	/// Index 0 is the left foot and 1 is the right, matching PlayFootstep's position argument.
	/// </summary>
	public Node[] footPositions;

	/// <summary>
	/// Play a footstep at foot position = 0 for left, 1 for right, etc
	/// </summary>
	public void PlayFootstep(int position, Node hitObject)
	{
	}

	public void PlayEffect(dvec3 hitPosition, vec3 hitNormal, vec3 hitForward, bool playFootprint, bool playParticle, bool playSound)
	{

	}
}
