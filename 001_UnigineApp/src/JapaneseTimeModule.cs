using System;
using Unigine;

/// <summary>
/// Time-of-day state for temple bells; the time, sunrise and sunset values are floats.
/// </summary>
[Component(PropertyGuid = "51c0257bafc35f34a456b6b0b3c47aba3fafbd4c")]
public class JapaneseTimeModule : Component
{
	
	public float currentTimeValue;

	public float sunriseTimeVal;
	public float sunsetTimeVal;

	public int sunriseOffset;
	public int sunsetOffset;

	public bool isMorning;

	public int currentBellIndex;

	[System.Serializable]
	public class JapaneseBells
	{
		public int bellNumber;
		public string bellLabelEn;
		public string bellLabelJp;

		public string hourLabelEn;
		public string hourLabelJp;

	}
	public JapaneseBells currentBellLabel;
	/// <summary>
	/// Morning and evening bells use separate tables, so isMorning decides which one a bell index
	/// refers to.
	/// </summary>
	public JapaneseBells[] morningBellLabels;
	public JapaneseBells[] eveningBellLabels;

	/// <summary>
	/// Derived values, hidden from the editor so they are not set by hand.
	/// </summary>
	[HideInEditor]public float adjSunriseTimeVal;
	[HideInEditor]public float adjSunsetTimeVal;

	[HideInEditor]public float dayLength;
	[HideInEditor]public float nightLength;

	[HideInEditor]public float dayRemapValue;
	[HideInEditor]public float nightRemapValue;
}
