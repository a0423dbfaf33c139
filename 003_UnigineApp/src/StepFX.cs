using Unigine;

[Component(PropertyGuid = "90a9c9d6d8c43bbb0659ccf4049863fd0011730c")]
public class StepFX : Component
{
	[System.Serializable]
	public enum StepOption
	{
		Default = 0,
		Dirt,
		DirtRock,
		Grass,
		Sand,
		Stone,
		Leaves,
		Needles,
		GrassDry,
		LeavesBamboo,
		DirtWet,
		Wet,
		Blood,
		Wood,
		Gravel,
		WaterShallow,
		WaterMid,
		WaterDeep,
		Tile
	}

	[System.Serializable]
	public class StepFX_Object
	{
		public StepOption stepFX;
		[ParameterAsset(Filter = ".wav")] public string[] audioclips;
		[ParameterColor] public vec4 dustColor = vec4.ONE;
		public float hardness = 0.5f;
		public float dirtContribution = 0f;
		public float wetContribution = 0f;
		public float mudContribution = 0f;
		public float bloodContribution = 0f;
	}

	[System.Serializable]
	public class TerrainFX
	{
		public Texture texture;
		public StepOption stepFX;
	}

	public Node particleSystemDust;
	public Node particleSystemFootprints;

    [ParameterAsset(Filter = ".node")]
    public string footstepDecal;
    public Material footstepDecalMaterial;
    public StepFX_Object[] stepObjects;
	public TerrainFX[] terrainFX;

    Controller_Master controller;
	
	public float minimumOverlap = 0.1f;
	
	[HideInEditor] public ObjectLandscapeTerrain landscapeTerrain;

	[HideInEditor] public TerrainDetailMask[] detailMasks;

	public int maxStepObjects = 10;

	public int maxDecals = 100;

    void Init()
    {
        controller = ComponentSystem.FindComponentInWorld<Controller_Master>();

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
			// The array has a fixed size of 20, so more detail masks than that on the terrain fail
			// on assignment.
			detailMasks = new TerrainDetailMask[20];
			for (var i = 0; i < landscapeTerrain.NumDetailMasks; i++)
			{
				detailMasks[i] = landscapeTerrain.GetDetailMask(i);
			}
		}
	}

	/// <summary>
	/// Returns the strongest detail mask at a point, or mask 0 when no other mask is strong enough.
	/// </summary>
	public TerrainDetailMask CalculateDetailMask(dvec2 lPosition)
	{
		TerrainDetailMask returnVal = null;
		int pdx = 0;
		float pmx = 0f;
		float tmx = -1f;

		// Every mask is flagged for fetching so that GetMask below can read each one.
		var tempFetch = new LandscapeFetch();
		for (int i = 0; i < landscapeTerrain.NumDetailMasks; i++)
		{
			tempFetch.SetUsesMask(i, true);
		}

		tempFetch.FetchPosition = lPosition;
		
		if (tempFetch.FetchForce())
		{
			// Starts at 1 because mask 0 is the fallback and never competes.
			for (var i = 1; i < landscapeTerrain.NumDetailMasks; i++)
			{
				pmx = tempFetch.GetMask(i);
				// Only weights above 0.16 are considered, and the result is used only above 0.2,
				// so a weight between them still falls back to mask 0.
				if (pmx > 0.16f && pmx > tmx)
				{
					pdx = i;
					tmx = pmx;
				}
			}
		}

		if (tmx > 0.2f)
		{
			returnVal = landscapeTerrain.GetDetailMask(pdx);
		}
		else
		{
			returnVal = landscapeTerrain.GetDetailMask(0);
		}

		return returnVal;
	}
	
	void RemoveBendPos(int idx)
	{
	}

	public void AddBendPosition(dvec3 newPos)
    {
    }
	
	void InitStepPool()
	{
	}

	void InitParticles()
	{
	}

	public void PlayStepEffect(dvec3 stepPosition, vec3 stepAngle, StepOption stepOption, int modifier, vec4 footstepFX, bool playFootstep, float footSize, 
								bool playParticle, bool playDust, bool playSound, float gravityMod)
	{
	}
}
