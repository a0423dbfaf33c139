using Unigine;

using System;
using System.Collections.Immutable;

using Unigine;

[Component(PropertyGuid = "2b7864c53539cf24abaa6ab8a64d70648e0d26a6")]
public class CharacterData : Component
{
	public CharacterData.CharacterAttribute attributes;

	#region Structures

	/// <summary>
	/// Serializable so a whole character setup can be stored and assigned as one value.
	/// </summary>
	[Serializable]
	public class CharacterAttribute
	{
		public CharacterGender gender = CharacterGender.female;
		public float genderStrength = 1.0f;
		public int age = 20;
		/// <summary>
		/// baseHeight and baseWeight are normalized sliders; actualHeight and actualWeight hold the
		/// resulting values in their own units.
		/// </summary>
		public float baseHeight = 0.64882f;
		public float actualHeight = 1.75f;
		public float baseWeight = 0.5f;
		public float actualWeight = 110f;
		public float muscle = 0.5f;
		public float skinMelanin = 0.0f;
		public float skinSallow = 0.0f;
		public float skinTone = 0.0f;	
		public Node bodySlotComplexion;
		public float complexionStrength = 1.0f;
		public float skinSunTan = 0.0f;
		public float skinSunBurn = 0.0f;

		/// <summary>
		/// When true, the left eye settings are meant to follow the right eye ones.
		/// </summary>
		public bool syncEyeSettings = true;

		[ParameterAssetAttribute(Filter = ".texture")]
		public AssetLink eyeRightIrisTexture;
		public vec4 eyeRightColor = vec4.WHITE;
		public vec4 eyeRightIrisColor = vec4.GREY;
		public float eyeRightScale = 0.5f;
		public float eyeRightIrisScale = 0.25f;
		public float eyeRightPupilScale = 0.25f;
		public float eyeRightStrength = 1.0f;
		/// <summary>
		/// Eye position defaults to the center of its 0..1 range on both axes.
		/// </summary>
		public vec2 eyeRightPosition = new vec2(0.5f,0.5f);

		[ParameterAssetAttribute(Filter = ".texture")]
		public AssetLink eyeLeftIrisTexture;
		public vec4 eyeLeftColor = vec4.WHITE;
		public vec4 eyeLeftIrisColor = vec4.GREY;
		public float eyeLeftScale = 0.5f;
		public float eyeLeftIrisScale = 0.25f;
		public float eyeLeftPupilScale = 0.25f;
		public float eyeLeftStrength = 1.0f;
		public vec2 eyeLeftPosition = new vec2(0.5f, 0.5f);

		public Character_Settings.CharacterEthnicMix[] ethnicMix;

		/// <summary>
		/// Each slot holds at most one node; null leaves the slot empty.
		/// </summary>
		public Node bodySlotHairHead;
		public Node bodySlotMakeup;
		public Node clothingSlotUnderwearTop;
		public Node clothingSlotUnderwearBottom;
		public Node clothingSlotKimonoInner;
		public Node clothingSlotKimonoOuter;
		public Node accessorySlotHat;
	};

	#endregion

	public enum CharacterGender
	{
	    male,
		female
	};
}
