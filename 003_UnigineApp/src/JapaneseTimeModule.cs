using System;
using Unigine;


/// <summary>
/// Maps the environment's time of day onto six daytime and six night-time bell periods, refreshed
/// about six times per second.
/// </summary>
[Component(PropertyGuid = "51c0257bafc35f34a456b6b0b3c47aba3fafbd4c")]
public class JapaneseTimeModule : Component
{
	// defines each time unit of bell/ hour
	[Serializable]
	public class JapaneseBells
	{
		/// <summary>
		/// Default bell number for a new entry; each array element carries its own labels.
		/// </summary>
		public int bellNumber = 6;
		public string bellLabelEn = "";
		public string bellLabelJp = "";
		public string hourLabelEn = "";
		public string hourLabelJp = "";
	}
	
	// matching bell/ hour labels in order
	public JapaneseBells currentBellLabel;
	public JapaneseBells[] morningBellLabels;
	public JapaneseBells[] eveningBellLabels;

	
	private EnvironmentModule environment;
		
	public float currentTimeValue = 0f;
	public float sunriseTimeVal = 0f;
	public float sunsetTimeVal = 0f;
	
	/// <summary>
	/// Offsets are in minutes; 30 moves the daytime window half an hour inward at both ends.
	/// </summary>
	public int sunriseOffset = 30;
	public int sunsetOffset = 30;

	public bool isMorning = true;
	public int  currentBellIndex = 0;

	private float savedYearValue = -1f;
	private int savedYear = 2000;
	
	private float delayedUpdateTimer = 0f;
	private void Init()
	{
		environment = ComponentSystem.FindComponentInWorld<EnvironmentModule>();
	}
	private void Update()
	{
		// 減算呼び出し用の加算と時間経過の制御
		delayedUpdateTimer += Game.IFps;
		// Recalculating only every 1/6 s avoids calling the sunrise/sunset calculation each frame.
		if(delayedUpdateTimer>1f/6f)
		{
			delayedUpdateTimer = 0f; 
			CalculatePositions(); 
		}
	}
	
	[HideInEditor] public float adjSunriseTimeVal;
	[HideInEditor] public float adjSunsetTimeVal;
	[HideInEditor] public float dayLength;
	[HideInEditor] public float nightLength;
	[HideInEditor] public float dayRemapValue;
	[HideInEditor] public float nightRemapValue;

	private void CalculatePositions()
	{
		if(environment!=null)
		{
			savedYear = environment.currentYear;
			currentTimeValue = environment.timeOfDay;
			savedYearValue = environment.timeOfYear;
				
			environment.CalculateSunriseSunset(out sunriseTimeVal, out sunsetTimeVal, savedYear, savedYearValue);
			// Time values are fractions of a day, so minutes convert by /24/60; 30 min = 0.0208.
			adjSunriseTimeVal = sunriseTimeVal + (float)sunriseOffset * (1f/24f) * (1f/60f);
			adjSunsetTimeVal = sunsetTimeVal - (float)sunsetOffset * (1f/24f) * (1f/60f);
			
			dayLength = adjSunsetTimeVal - adjSunriseTimeVal;
			// Night wraps past midnight: with sunrise 0.25 and sunset 0.75 this gives 0.5.
			nightLength = 1f - adjSunsetTimeVal + adjSunriseTimeVal;

				dayRemapValue = 0f;
			nightRemapValue = 0f;
		
			if(currentTimeValue>= adjSunriseTimeVal && currentTimeValue<adjSunsetTimeVal)
			{
				isMorning = true;
				dayRemapValue = MathLib.Saturate((currentTimeValue - adjSunriseTimeVal) / dayLength);
					
				// Six equal slices of daylight; a remap of 0.5 gives index 3, and exactly 1.0
				// would give 6, which the clamp below handles.
				currentBellIndex = (int)(MathLib.Floor(dayRemapValue/ (1f/6f)));
			}
			else
			{
				isMorning = false;
				if(currentTimeValue>= adjSunsetTimeVal)		nightRemapValue = MathLib.Saturate( (currentTimeValue-adjSunsetTimeVal) / (1f-adjSunsetTimeVal + adjSunriseTimeVal) );
				// Before sunrise the night fraction continues from the part already elapsed before
				// midnight, so both halves of one night share a single 0..1 range.
				if(currentTimeValue< adjSunriseTimeVal)		nightRemapValue = MathLib.Saturate( (currentTimeValue / nightLength) + ((1f-adjSunsetTimeVal) / (1f-adjSunsetTimeVal + sunriseTimeVal) ) );

				currentBellIndex = (int)(Math.Floor(nightRemapValue/ (1f/6f)));
			}

			if(isMorning)
			{
				// Clamps the index to the last label so a short array or a remap of 1.0 never
				// reads past the end.
				if(!(currentBellIndex<morningBellLabels.Length))	currentBellIndex = morningBellLabels.Length - 1;
				currentBellLabel = morningBellLabels[currentBellIndex];
			}
			else
			{
				if(!(currentBellIndex<eveningBellLabels.Length))	currentBellIndex = eveningBellLabels.Length - 1;
				currentBellLabel = eveningBellLabels[currentBellIndex];
			}
		}
	}
}
