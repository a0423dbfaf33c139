using Unigine;
using System;

[Component(PropertyGuid = "e70a813ac73edbc63bf0e5eb7bc8aab57a6cbcd7")]
public partial class Character_Object : Component
{
	[Serializable]
	public class GeometryObject
	{
		public Node equippedGeometry;
		public Node sceneGeometry;
		
		public Node targetBone;
		public bool attachToSkeleton = false;
		public Node[] boneNodes;

		public dvec3 positionOffset = dvec3.ZERO;
		public dvec3 rotationOffset = dvec3.ZERO;
	}
	
	public Node targetSkeleton;
	public bool objectEnabled = true;

	public Node[] boneNodes;
	public GeometryObject[] geometryObjects;
	
	private bool setEnabled = false;
	
	private dvec3[] localPositions;
	private dvec3[] skeletonPositions;
	
	/// <summary>
	/// Records start positions of skeleton children and of each equipped mesh, then applies the
	/// initial enabled state.
	/// </summary>
	void Init()
	{
		if(targetSkeleton != null)
		{
			skeletonPositions = new dvec3[targetSkeleton.NumChildren];
			for(int i = 0; i < targetSkeleton.NumChildren; i++)
			{
				skeletonPositions[i] = targetSkeleton.GetChild(i).WorldPosition;
			}
		}
		// Needs geometryObjects assigned and each equippedGeometry set, since both are
		// dereferenced without checks.
		localPositions = new dvec3[geometryObjects.Length];
		for(int i = 0; i < geometryObjects.Length; i++)
		{
			localPositions[i] = geometryObjects[i].equippedGeometry.Position;
		}
		EnableObject();
	}
	
	void Update()
	{
		// EnableObject reruns only when objectEnabled has changed since the last applied state.
		if(setEnabled != objectEnabled)
		{
			EnableObject();
		}
		
		// Each frame, bones are matched to skeleton children by name and snapped to their world
		// position; rotation is not copied.
		for(int i = 0; i < geometryObjects.Length; i++)
		{
			if(objectEnabled && geometryObjects[i].attachToSkeleton && geometryObjects[i].boneNodes.Length > 0 && targetSkeleton != null)
			{
				for(int a = 0; a < geometryObjects[i].boneNodes.Length; a++)
				{
					if(geometryObjects[i].boneNodes[a] != null)
					{
						for(int b = 0; b < targetSkeleton.NumChildren; b++)
						{
							var childNode = targetSkeleton.GetChild(b);
							// Stops at the first skeleton child with a matching name, so any later
							// duplicate names are ignored.
							if(geometryObjects[i].boneNodes[a].Name == childNode.Name)
							{
								geometryObjects[i].boneNodes[a].WorldPosition = childNode.WorldPosition;
								break;
							}
						}
					}
				}
			}
		}
	}
	
	void AttachToBone()
	{
		
	}
}
