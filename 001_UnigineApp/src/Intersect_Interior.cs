using System;
using Unigine;

/// <summary>
/// Fades occlusion geometry while a character is inside. positionNode sets which side counts as
/// inside.
/// </summary>
[Component(PropertyGuid = "a452061b0b7fcf1436c8d21dfa3ee6bfde5a42e4")]
public class Intersect_Interior : Component
{
	// this intersects from inside (above positionNode) to outside (below positionNode) and determines when to fadeout interior walls and other hideable objects
	public Node positionNode; // must check this to determine if the current hit is "inside" from the view of the player, or its actually outside, then fade walls when outside, use signChecking = true to check if a player is looking at an interior or an exterior in the proper direction.

	// Use different parts of the object to fade out the occlusion objects, examples below
	public Unigine.Object occlusionNode; // main objec to test for collision, either a child for mesh and a parent for fadeout or the same object. If root parent for occlusion, like a barn, and child for intersection for each mesh section with animation, then when a character enters the barn animation section plays occluding the roof. If intersected where the mesh and occlusion are the same, then the mesh occludes itself when entered.

	/// <summary>
	/// Per-second rates; fade is faster than regrowth by default (3 vs 1).
	/// </summary>
	public float occlusionFadeSpeed = 3f; // speed that the inside occlusion fades away.
	public float occlusionGrowSpeed = 1f; // speed that the inside occlusion grows back in
}
