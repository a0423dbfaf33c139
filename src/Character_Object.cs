/*
 * Shows or hides a set of equipped geometry pieces on a character and pins their bone nodes to a
 * target skeleton. Init caches the world positions of the skeleton's direct children and the local
 * position of each piece. It then applies the initial visibility. Each frame Update reapplies
 * visibility only when objectEnabled differs from the last state applied. While enabled, each
 * piece marked attachToSkeleton has its bone nodes moved onto the skeleton child with the same
 * name.
 */
using Unigine;

[Component(PropertyGuid = "e70a813ac73edbc63bf0e5eb7bc8aab57a6cbcd7")]
public partial class Character_Object : Component
{
	#region //Variables
	
    /// <summary>
    /// Settings for one geometry piece; its boneNodes are paired with direct children of
    /// targetSkeleton by exact name in Update.
    /// </summary>
    [System.Serializable]
    public class GeometryObject
	{
		public Node equippedGeometry = null;
		public Node sceneGeometry = null;
		
		public Node targetBone = null;
		public Node[] boneNodes = null;
		
		public bool attachToSkeleton = false;
		public dvec3 positionOffset = dvec3.ZERO;
		public dvec3 rotationOffset = dvec3.ZERO;
		
    }
	
	public Node targetSkeleton = null;
	public Node[] boneNodes = null;
	
	public GeometryObject[] geometryObjects = null;
	
	public bool objectEnabled = true;
	/// <summary>
	/// Holds the visibility last written by EnableObject, so a change to objectEnabled is detected
	/// by comparing the two.
	/// </summary>
	private bool setEnabled = false;
	
	dvec3[] localPositions;
	dvec3[] skeletonPositions;
	#endregion
	
	void Init()
	{
		if(targetSkeleton != null)
		{
			// Sized to the child count at Init time; slot n keeps the world position of child n.
			skeletonPositions = new dvec3[targetSkeleton.NumChildren];
			
			for(int n = 0; n < targetSkeleton.NumChildren; n++)
			{
				skeletonPositions[n] = targetSkeleton.GetChild(n).WorldPosition;
			}
		}
		
		// Init reads equippedGeometry from every entry, so each entry needs it set before Init
		// runs.
		localPositions = new dvec3[geometryObjects.Length];
		
		for(int p = 0; p < geometryObjects.Length; p++)
		{
			localPositions[p] = geometryObjects[p].equippedGeometry.Position;
		}
		
		// Called last so the pieces match objectEnabled from the start and setEnabled is in sync
		// before the first Update.
		EnableObject();
	}
	
	void Update()
	{
		if(setEnabled != objectEnabled) EnableObject();
		
		for(int n = 0; n < geometryObjects.Length; n++)
		{
			if(objectEnabled)
			{
				// boneNodes is read whenever attachToSkeleton is true, so it must be assigned for
				// those entries.
				if(geometryObjects[n].attachToSkeleton && geometryObjects[n].boneNodes.Length > 0)
				{
					if(targetSkeleton != null)
					{
						for(int b = 0; b < geometryObjects[n].boneNodes.Length; b ++)
						{
							if(geometryObjects[n].boneNodes[b] != null)
							{
								// Linear search over direct children only, so per frame the cost
								// is bones times children.
								for(int v = 0; v < targetSkeleton.NumChildren; v++)
								{
									Node skeletonNode = targetSkeleton.GetChild(v);
									
									if(geometryObjects[n].boneNodes[b].Name == skeletonNode.Name)
									{
										// Only the world position is copied; rotation and the
										// offsets in GeometryObject are not applied here.
										geometryObjects[n].boneNodes[b].WorldPosition = skeletonNode.WorldPosition;
										// Stops at the first match, so if two children share a
										// name, the lower index wins.
										break;
									}
								}
							}
						}
					}
				}
			}
		}
		
		if(setEnabled)
		{
			
		}
	}
	
	/// <summary>
	/// Shows or hides every equipped geometry as objectEnabled says, and records the state applied.
	/// </summary>
	void EnableObject()
	{
		for(int p = 0; p < geometryObjects.Length; p++)
		{
			geometryObjects[p].equippedGeometry.Enabled = objectEnabled;
		}
		
		setEnabled = objectEnabled;
	}
	
	void AttachToBone()
	{
		
	}
}
