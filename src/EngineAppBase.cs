using System.Collections.Generic;
using Unigine;

/// <summary>
/// Per-node helpers that need the node's state from the previous frame.
/// </summary>
public static class EngineAppBase
{
	static readonly Dictionary<Node, dvec3> previousPositions = new Dictionary<Node, dvec3>();

	/// <summary>
	/// The node's world velocity: its movement since the previous call for the same node, divided by
	/// the frame time. The first call for a node gives zero.
	/// </summary>
	public static dvec3 AdaptVelocityFromPreviousFrame(Node node)
	{
		dvec3 position = node.WorldPosition;
		dvec3 previous;
		if (!previousPositions.TryGetValue(node, out previous)) previous = position;
		previousPositions[node] = position;
		return (position - previous) * (1.0 / Game.IFps);
	}
}
