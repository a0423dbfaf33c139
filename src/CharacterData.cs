using System;
using Unigine;

/// <summary>
/// Unigine component that only stores one CharacterAttribute bundle; nothing shown here reads or
/// changes its fields.
/// </summary>
[Component(PropertyGuid = "2b7864c53539cf24abaa6ab8a64d70648e0d26a6")]
public class CharacterData : Component
{
	public CharacterAttribute attributes;

	/// <summary>
	/// Serializable lets the nested class's public fields be stored as one grouped parameter of the
	/// component.
	/// </summary>
	[Serializable]
	public class CharacterAttribute
	{
		/// <summary>
		/// The constructor does not set this array, so it starts null.
		/// </summary>
		public Character_Settings.CharacterEthnicMix[] ethnicMix;

		public CharacterGender gender;
		public float genderStrength;
		public int age;

		public float baseHeight;
		public float actualHeight;
		public float baseWeight;
		public float actualWeight;
		public float muscle;

		public float skinMelanin;
		public float skinSallow;
		public float skinTone;

		/// <summary>
		/// Node slots, here and below, are not set by the constructor and start null.
		/// </summary>
		public Node bodySlotComplexion;

		public float complexionStrength;
		public float skinSunTan;
		public float skinSunBurn;

		public bool syncEyeSettings;

		/// <summary>
		/// The filter limits the editor's asset picker to .texture files.
		/// </summary>
		[ParameterAsset(Filter = ".texture")]
		public AssetLink eyeRightIrisTexture;
		public vec4 eyeRightColor;
		public vec4 eyeRightIrisColor;
		public float eyeRightScale;
		public float eyeRightIrisScale;
		public float eyeRightPupilScale;
		public float eyeRightStrength;
		public vec2 eyeRightPosition;

		[ParameterAsset(Filter = ".texture")]
		public AssetLink eyeLeftIrisTexture;
		public vec4 eyeLeftColor;
		public vec4 eyeLeftIrisColor;
		public float eyeLeftScale;
		public float eyeLeftIrisScale;
		public float eyeLeftPupilScale;
		public float eyeLeftStrength;
		public vec2 eyeLeftPosition;

		public Node bodySlotHairHead;
		public Node bodySlotMakeup;
		public Node clothingSlotUnderwearTop;
		public Node clothingSlotUnderwearBottom;
		public Node clothingSlotKimonoInner;
		public Node clothingSlotKimonoOuter;
		public Node accessorySlotHat;
		
		/// <summary>
		/// Sets defaults for every value field; the left and right eyes get identical defaults, and
		/// only the arrays, nodes and asset links stay unset.
		/// </summary>
		public CharacterAttribute()
		{
			gender = CharacterGender.female;
			genderStrength = 1.0f;
			age = 20;

			baseHeight = 0.64882f;
			actualHeight = 1.75f;
			baseWeight = 0.5f;
			actualWeight = 110f;
			muscle = 0.5f;

			skinMelanin = 0.0f;
			skinSallow = 0.0f;
			skinTone = 0.0f;

			complexionStrength = 1.0f;
			skinSunTan = 0.0f;
			skinSunBurn = 0.0f;

			syncEyeSettings = true;

			eyeRightColor = vec4.WHITE;
			eyeRightIrisColor = vec4.GREY;
			eyeRightScale = 0.5f;
			eyeRightIrisScale = 0.25f;
			eyeRightPupilScale = 0.25f;
			eyeRightStrength = 1.0f;
			eyeRightPosition = new vec2(0.5f, 0.5f);

			eyeLeftColor = vec4.WHITE;
			eyeLeftIrisColor = vec4.GREY;
			eyeLeftScale = 0.5f;
			eyeLeftIrisScale = 0.25f;
			eyeLeftPupilScale = 0.25f;
			eyeLeftStrength = 1.0f;
			eyeLeftPosition = new vec2(0.5f, 0.5f);
		}
	}

	/// <summary>
	/// Explicit numbers fix the stored integer for each gender, so reordering the members does not
	/// change what existing saved values mean.
	/// </summary>
	public enum CharacterGender
	{
		male = 0,
		female = 1
	}
}
