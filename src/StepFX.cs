/*
 * Picks the terrain detail mask under a position so footstep effects can be chosen per surface,
 * and declares the surface options and effect settings that go with them. Init finds the
 * controller and the landscape terrain by its node name, caches that terrain's detail masks, then
 * runs the particle setup; CalculateDetailMask needs the terrain found there.
 */
using Unigine;

[Component(PropertyGuid="90a9c9d6d8c43bbb0659ccf4049863fd0011730c")]
public class StepFX : Component
{
	#region variables
	public Node particleSystemDust;
	public Node particleSystemFootprints;

	[ParameterAsset(Filter=".node")] 	public string footstepDecal;
	public Material footstepDecalMaterial;

	Controller_Master controller = null;

	/*Terrain Options*/
	[HideInEditor] public ObjectLandscapeTerrain landscapeTerrain;

	[HideInEditor] public TerrainDetailMask[] detailMasks;

	[System.Serializable]
	public enum StepOption
	{
		Default = 0,
		Dirt = 1,
		DirtRock = 2,
		Grass = 3,
		Sand = 4,
		Stone = 5,
		Leaves = 6,
		Needles = 7,
		GrassDry = 8,
		LeavesBamboo = 9,
		DirtWet = 10,
		Wet = 11,
		Blood = 12,
		Wood = 13,
		Gravel = 14,
		WaterShallow = 15,
		WaterMid = 16,
		WaterDeep = 17,
		Tile = 18
	}

	/*Footstep Objects*/
	[System.Serializable]
	public class StepFX_Object
	{
		public StepOption stepFX;

		[ParameterAsset(Filter=".wav")]
		public string[] audioclips;

		public float dirtContribution = 0;
		public float wetContribution = 0;
		public float mudContribution = 0;
		public float bloodContribution = 0;

		[ParameterColor]
		public vec4 dustColor = vec4.ONE;

		public float hardness = 0.5f;
	}
	public StepFX_Object[] stepObjects;

	[System.Serializable]
	public class TerrainFX
	{
		public Texture texture;
		public StepOption stepFX;
	}
	public TerrainFX[] terrainFX;

	public int maxStepObjects = 10;
	public int maxDecals = 100;
	public float minimumOverlap = 0.1f;

	#endregion

	void Init()
	{
		controller = ComponentSystem.FindComponentInWorld<Controller_Master>();

		// Null when no node has that name, which leaves detailMasks unset.
		landscapeTerrain = World.GetNodeByName("ObjectLandscapeTerrain") as ObjectLandscapeTerrain;

		InitDetailMasks();

		InitParticles();
	}

	void Update()
	{

	}

	void InitDetailMasks()
	{
		if (landscapeTerrain != null)
		{
			// Room for 20 masks; entries past the terrain's mask count stay null.
			detailMasks = new TerrainDetailMask[20];

			for (int i = 0; i < landscapeTerrain.NumDetailMasks; i++)
			{
				detailMasks[i] = landscapeTerrain.GetDetailMask(i);
			}
		}
	}

	public TerrainDetailMask CalculateDetailMask(dvec2 lPosition)
	{
		TerrainDetailMask foundMask = null;
		int highestMask = 0;
		float stillMaskValue = 0f;
		float highestMaskValue = -1f;

		LandscapeFetch f = new LandscapeFetch();

		// Every mask is enabled in the fetch so each weight can be read below.
		for (int i = 0; i < landscapeTerrain.NumDetailMasks; i++)
		{
			f.SetUsesMask(i, true);
		}

		f.FetchPosition = lPosition;

		if (f.FetchForce())
		{
			// Mask 0 is the fallback and is never compared; from 1 up, the heaviest weight above
			// 0.16 wins.
			for (int i = 1; i < landscapeTerrain.NumDetailMasks; i++)
			{
				stillMaskValue = f.GetMask(i);

				if (stillMaskValue > 0.16f && stillMaskValue > highestMaskValue)
				{
					highestMask = i;
					highestMaskValue = stillMaskValue;
				}
			}
		}

		// The winner still needs more than 0.2, so weights from 0.16 to 0.2 also fall back:
		// weights 0.1, 0.18 and 0.5 for masks 1 to 3 give mask 3, while 0.1 and 0.18 alone give
		// mask 0.
		if (highestMaskValue > 0.2f)
		{
			foundMask = landscapeTerrain.GetDetailMask(highestMask);
		}
		else
		{
			foundMask = landscapeTerrain.GetDetailMask(0);
		}

		return foundMask;
	}
	
	void RemoveBendPos(int idx)
	{
	}


	public void AddBendPosition(dvec3 newPos)
	{
	}
	
	#region stepPool
	void InitStepPool()
	{
	}
	#endregion

	#region particles
	void InitParticles()
	{

	}
	#endregion

	/*more footstep functions*/
	public void PlayStepEffect(dvec3 stepPosition, vec3 stepAngle, StepOption stepOption, int modifier, vec4 footstepFX, bool playFootstep, float footSize, bool playParticle, bool playDust, bool playSound, float gravityMod)
	{
	}
}
