using System.Collections.Generic;
using Unigine;

public partial class Animator_Character : Component
{
	// the character's own world position that the turn is measured from
	private dvec3 wsTarget;

	/// <summary>
	/// Function to calculate rotation.
	/// </summary>
	public void CalculateRotation()
	{
		// ENABLE CALCULATE ROTATION AND SLOPES
		wsTarget = node.WorldPosition;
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
			quat targetRotation = quat.Look((target - wsTarget).normalize());

			// slow rotation toward target. will check which direction is the shortest rotation for avoiding turnarounds
			quat midpoint = quat.Slerp(node.Rotation, targetRotation, MathLib.Saturate(Engine.IFps / (turnSmoothTime - 0.1f)));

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
				quat targetRotation = quat.Look((target - wsTarget).normalize());

				// slow rotation toward target
				node.SetRotation(quat.Slerp(node.Rotation, targetRotation, MathLib.Saturate(Engine.IFps / (turnSmoothTime - 0.1f))));
			}
		}
	}
}
