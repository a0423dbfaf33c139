using System;
using Unigine;

/// <summary>
/// Surface-based footstep effects: dust, footprint decals and sounds per StepOption.
/// </summary>
[Component(PropertyGuid = "90a9c9d6d8c43bbb0659ccf4049863fd0011730c")]
public class StepFX : Component
{
	public Node particleSystemDust;
	public Node particleSystemFootprints;

	/// <summary>
	/// Caps on pooled step objects and decals.
	/// </summary>
	public float minimumOverlap;
	public int maxStepObjects;

	[ParameterAsset(Filter = ".node")] public string footstepDecal;
	public Material footstepDecalMaterial;
	public int maxDecals;

	public StepFX_Object[] stepObjects;
	public TerrainFX[] terrainFX;

	[HideInEditor] public ObjectLandscapeTerrain landscapeTerrain;
	[HideInEditor] public TerrainDetailMask[] detailMasks;

	[Serializable]
	public class StepFX_Object
	{
		public StepOption stepFX;
		[ParameterAsset(Filter = ".wav")] public string[] audioclips;
		[ParameterColor] public vec4 dustColor;
		public float hardness;
		public float dirtContribution;
		public float wetContribution;
		public float mudContribution;
		public float bloodContribution;
	}

	/// <summary>
	/// Values are stored by name and index, so add new entries at the end to keep saved data valid.
	/// </summary>
	[Serializable]
	public enum StepOption
	{
		Default,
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

	[Serializable]
	public class TerrainFX
	{
		/// <summary>
		/// Maps a terrain texture to the step surface used where that texture appears.
		/// </summary>
		public Texture texture;
		public StepOption stepFX;
	}
}
