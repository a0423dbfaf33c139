using System;
using Unigine;

#region Editor
[Component(PropertyGuid = "8cf964f76f3d4d03aca73dc237230992cc5ed120")]
public class Character_Settings : Component
{
	//####CHARACTER TEMPLATE####
	public Node characterSkeleton;
	/// <summary>
	/// These lists are opposites: censoring shows the nodes in the first and hides those in the
	/// second.
	/// </summary>
	public Node[] showWhenCensored;
	public Node[] hideWhenCensored;
	
    public bool loadTemplate;
    public bool saveTemplate;
	public string characterName = "";
	
    public bool randomize;
	public CharacterRandomizeSet randomSet;
	public float randomChaos = 1f;
	
	//####CHARACTER SETTINGS####
	public bool allowNudity = false;
	
	public enum EyeTarget { Right, Left }
	public EyeTarget eyeTarget = EyeTarget.Right;
	
	public CharacterData characterTemplate;
	public CharacterData.CharacterAttribute characterAttributes;

	private void Init()
	{
		
	}

	private void Update()
	{
		
	}

	/// <summary>
	/// Serializable lets these nested settings be shown and stored as part of the component.
	/// </summary>
	[Serializable]
	public class CharacterRandomizeSet
	{
		public bool ethnicity = false;
		public bool all = false;
		public bool gender = false;
		public bool face = false;
		public bool eyes = false;
		public bool makeup = false;
		public bool hairHead = false;
		public bool body = false;
		public bool skin = false;
		public bool outfitAll = false;
		public bool outfitKimono = false;
		public bool outfitUnderClothes = false;
		public bool outfitUnderClothesTop = false;
		public bool outfitUnderClothesBottom = false;
	}
	/// <summary>
	/// Per-ethnicity defaults; height, weight and muscle keep separate male and female averages.
	/// </summary>
	[Serializable]
	public class CharacterEthnicTraits
	{
		//Main Values
		public float avgSkinMelanin = 0.21f;
		public float avgSkinSallow = 0.6f;

		public float avgHeightMale = 1.56f;
		public float avgHeightFemale = 1.45f;

		public float avgWeightMale = 0.5f;
		public float avgWeightFemale = 0.45f;

		public float avgMuscleMale = 0.55f;
		public float avgMuscleFemale = 0.3f;

		//Color Values
		public vec4 avgHairColor = vec4.BLACK;
		public vec4[] hairColors;
		public vec4 avgIrisColor = vec4.GREY;
		public vec4[] irisColors;
	}
	
	[Serializable]
	public class CharacterEthnicMix
	{
		//Main Values
		public string labelEn = "---";
		/// <summary>
		/// The default of 1 gives this entry its full weight in a mix.
		/// </summary>
		public float strength = 1f;
	}

	[Serializable]
	public class CharacterEthnicity
	{
		/// <summary>
		/// Both labels start as placeholders, so an unnamed entry still shows text in each
		/// language.
		/// </summary>
		public string labelEn = "---";
		public string labelJp = "無";
		
		public CharacterEthnicTraits traits;
	}
}
#endregion
