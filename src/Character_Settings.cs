/*
 * Per-character configuration exposed as component fields, plus the nested types those fields use.
 * These are an eye-target choice, ethnicity entries with labels and trait averages, an ethnic mix
 * weight and a set of flags choosing which parts to randomize. Init and Update are empty, so the
 * component has no per-frame behaviour of its own and serves as a data holder.
 */
using System;

using Unigine;

[Component(PropertyGuid = "8cf964f76f3d4d03aca73dc237230992cc5ed120")]
public class Character_Settings : Component
{
	#region //Variables
		
	#region // HIDDEN VARIABLES
	public bool loadTemplate = false;
	public bool saveTemplate = false;
	public bool randomize = false;
	#endregion
	
	public Node characterSkeleton = null;
	public Node[] showWhenCensored = null;
	public Node[] hideWhenCensored = null;
	
	public CharacterRandomizeSet randomSet = null;
	
	public float randomChaos = 1.0f;
	
	public string characterName = "";
	
	public bool allowNudity = false;
	
	public CharacterData characterTemplate = null;
	
	/// <summary>
	/// A nested type of CharacterData, kept beside characterTemplate as its own field.
	/// </summary>
	public CharacterData.CharacterAttribute characterAttributes = null;
	
	public EyeTarget eyeTarget = EyeTarget.Right;
	
	#endregion
		
	#region // PUBLIC VARIABLES
		
	public enum EyeTarget
	{
		Right,
		Left,
	}
	
		
	[System.Serializable]
	public class CharacterEthnicMix
	{
		public string labelEn = "---";
		
		/// <summary>
		/// Weight of this label within a mix; defaults to full weight, 1.0.
		/// </summary>
		public float strength = 1.0f;
	}
	
	[System.Serializable]
	public class CharacterEthnicTraits
	{
		/// <summary>
		/// Trait averages are split by sex where it applies; height defaults are 1.56 and 1.45,
		/// while the weight and muscle defaults all lie between 0 and 1.
		/// </summary>
		public float avgSkinMelanin = 0.21f;
		public float avgSkinSallow = 0.6f;
		
		public float avgHeightMale = 1.56f;
		public float avgHeightFemale = 1.45f;
		
		public float avgWeightMale = 0.5f;
		public float avgWeightFemale = 0.45f;
		
		public float avgMuscleMale = 0.55f;
		public float avgMuscleFemale = 0.30f;
		
		public vec4 avgHairColor = vec4.BLACK;
		public vec4 avgIrisColor = vec4.GREY;
		
		/// <summary>
		/// No default is given, so these arrays are null until assigned, unlike the single average
		/// colours, which default to black and grey.
		/// </summary>
		public vec4[] hairColors;
		public vec4[] irisColors;
	}
	
	[System.Serializable]
	public class CharacterEthnicity
	{
		public string labelEn = "---";
		/// <summary>
		/// English and Japanese labels both start as placeholders until an entry is named.
		/// </summary>
		public string labelJp = "無";
		
		public CharacterEthnicTraits traits;
	}
	
	[System.Serializable]
	public class CharacterRandomizeSet
	{
		public bool ethnicity = false;
		
		/// <summary>
		/// Every flag defaults to false, so a fresh set selects nothing for randomizing.
		/// </summary>
		public bool all = false;
		public bool gender = false;
		public bool face = false;
		public bool eyes = false;
		public bool makeup = false;
		public bool hairHead = false;
		public bool body = false;
		public bool skin = false;
		/// <summary>
		/// The outfit flags go from general to specific: the whole outfit, then kimono and under
		/// clothes, with under clothes split into top and bottom.
		/// </summary>
		public bool outfitAll = false;
		public bool outfitKimono = false;
		public bool outfitUnderClothes = false;
		public bool outfitUnderClothesTop = false;
		public bool outfitUnderClothesBottom = false;
	}
	#endregion
	
	#region Init, Update, and Shutdown
	void Init()
	{
	}
		
	void Update()
	{}
	#endregion
	
}
