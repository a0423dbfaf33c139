using System;
using Unigine;

/// <summary>
/// Character creation settings: ethnic data types, randomization flags and censorship node lists.
/// </summary>
[Component(PropertyGuid = "8cf964f76f3d4d03aca73dc237230992cc5ed120")]
public class Character_Settings : Component
{
	public enum EyeTarget { Right, Left}
	/// <summary>
	/// One ethnicity's weight within a character's mix; labelEn identifies which CharacterEthnicity
	/// it refers to.
	/// </summary>
	[Serializable]
	public class CharacterEthnicMix
	{
		public float strength;
		public string labelEn;
	}
	/// <summary>
	/// Average traits per ethnicity, kept separately for male and female where the two differ.
	/// </summary>
	[Serializable]
	public class CharacterEthnicTraits
	{
		public float avgSkinMelanin;
		public float avgSkinSallow;
		
		public float avgHeightMale;
		public float avgHeightFemale;
		
		public float avgWeightMale;
		public float avgWeightFemale;

		public float avgMuscleMale;
		public float avgMuscleFemale;
		
		public vec4 avgHairColor;
		public vec4 avgIrisColor;
		
		public vec4[] hairColors;
		public vec4[] irisColors;
	}

	[Serializable]
	public class CharacterEthnicity
	{
		public string labelEn;
		public string labelJp;
		
		public CharacterEthnicTraits traits;
	}

	/// <summary>
	/// Randomization toggles; the group flags (all, face, body, outfitAll) sit alongside their
	/// individual sub-options.
	/// </summary>
	[Serializable]
	public class CharacterRandomizeSet
	{
		// individual selections
		public bool ethnicity = true;

		public bool all = true;
		public bool gender = true;

		// face : all eyes makeup hairHead
		public bool face = true;
		public bool eyes = true;
		public bool makeup = true;
		public bool hairHead = true;

		// body : skin & body
		public bool body = true;
		public bool skin = true;

		// outfit : all kimono underclothes
		public bool outfitAll = true;
		public bool outfitKimono = true;
		public bool outfitUnderClothes = true;
		public bool outfitUnderClothesTop = true;
		public bool outfitUnderClothesBottom = true;

	}

	public Node characterSkeleton;
	/// <summary>
	/// Node lists switched on or off depending on whether nudity is allowed.
	/// </summary>
	public Node[] showWhenCensored;
	public Node[] hideWhenCensored;

	// character creation functions
	public bool loadTemplate;
	public bool saveTemplate;
	public bool randomize;
	public CharacterRandomizeSet randomSet;
	/// <summary>
	/// Scales how far randomized values may stray from the ethnic averages.
	/// </summary>
	public float randomChaos = 1f;

	public string characterName;

	public bool allowNudity;

	// if you want right or left eyes on center
	public EyeTarget eyeTarget = EyeTarget.Right;

	public CharacterData characterTemplate;
	public CharacterData.CharacterAttribute characterAttributes;
}
