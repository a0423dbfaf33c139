using System;
using Unigine;

/// <summary>
/// Binds geometry to a target skeleton's bones.
/// </summary>
[Component(PropertyGuid = "e70a813ac73edbc63bf0e5eb7bc8aab57a6cbcd7")]
public class Character_Object : Component
{
	public Node targetSkeleton;
	public Node[] boneNodes;

	public bool objectEnabled = false;

	[Serializable]
	public class GeometryObject
	{
		public Node equippedGeometry;
		public Node sceneGeometry;
		public Node targetBone;
		/// <summary>
		/// When true, the geometry follows the skeleton; otherwise targetBone together with the
		/// position and rotation offsets places it.
		/// </summary>
		public bool attachToSkeleton;
		
		public Node[] boneNodes;

		public dvec3 positionOffset;
		public dvec3 rotationOffset;
	}

	public GeometryObject[] geometryObjects;
	
}
