using System;
using Unigine;

/// <summary>
/// Holds one character's appearance attributes as a serializable block.
/// </summary>
[Component(PropertyGuid = "2b7864c53539cf24abaa6ab8a64d70648e0d26a6")]
public class CharacterData : Component
{
	public enum CharacterGender { male, female };

	public CharacterAttribute attributes;

	/// <summary>
	/// Serializable so the whole attribute set can be stored and copied as a template.
	/// </summary>
	[Serializable]
	public class CharacterAttribute

	{
		// ethnic mix
		public Character_Settings.CharacterEthnicMix[] ethnicMix;

		// gender
		public CharacterGender gender = CharacterGender.male;
		/// <summary>
		/// Ranges from 0.0 (more male features) to 1.0 (more female features).
		/// </summary>
		public float genderStrength = 0.0f; // how manly or feminine of face features.( 0.0f = more male features, 1.0f = more female features )

		// age
		public int age = 25;

		// body
		public float baseHeight = 0.0f;
		/// <summary>
		/// The base values are the starting points; the actual values are the results after
		/// adjustment.
		/// </summary>
		public float actualHeight = 0.0f;

		public float baseWeight = 0.0f;
		public float actualWeight = 0.0f;

		public float muscle = 0.0f;

		// skin tones
		public float skinMelanin = 0.0f;
		public float skinSallow = 0.0f;
		public float skinTone = 0.0f; // preview only

		// optional skin complexion
		public Node bodySlotComplexion;
		public float complexionStrength;

		// damage
		public float skinSunTan = 0.0f;
		public float skinSunBurn = 0.0f;

		public bool syncEyeSettings = true; // not really needed since its painted now

		// Eye
		[ParameterAsset(Filter = ".texture")]
		public AssetLink eyeRightIrisTexture;
		/// <summary>
		/// Colors are RGBA; white (1,1,1,1) leaves the iris texture untinted.
		/// </summary>
		public vec4 eyeRightColor = new (1, 1, 1, 1);
		public vec4 eyeRightIrisColor = new (1, 1, 1, 1);

		public float eyeRightScale = 1.0f;
		public float eyeRightIrisScale = 1.0f;
		public float eyeRightPupilScale = 0.1f;
		public float eyeRightStrength = 0.1f;
		
		public vec2 eyeRightPosition = new (0, 0);
		
		[ParameterAsset(Filter = ".texture")]
		public AssetLink eyeLeftIrisTexture;
		public vec4 eyeLeftColor = new (1, 1, 1, 1);
		public vec4 eyeLeftIrisColor = new (1, 1, 1, 1);

		public float eyeLeftScale = 1.0f;
		public float eyeLeftIrisScale = 1.0f;
		public float eyeLeftPupilScale = 0.1f;
		public float eyeLeftStrength = 0.1f;
		
		public vec2 eyeLeftPosition = new (0, 0);		

		// hair
		public Node bodySlotHairHead;

		// make up
		public Node bodySlotMakeup;

		// hat
		public Node accessorySlotHat;

		// upper body clothes
		public Node clothingSlotUnderwearTop;
		public Node clothingSlotKimonoInner;
		public Node clothingSlotKimonoOuter;

		// lower body clothes
		public Node clothingSlotUnderwearBottom;
	}
}
