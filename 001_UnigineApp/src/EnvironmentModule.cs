using Unigine;

/// <summary>
/// Sun, moon and GI probe control driven by date, time and location.
/// </summary>
[Component(PropertyGuid = "ab64e598eb8e7bd8f487e0a80fdd973612d6263a")]
public class EnvironmentModule : Component
{
	public Node sunObject;
	public Node moonObject;

	public Node giProbe;
	public Node giProbeSpecular;

	public Material postEnvMaterial = null;
	public Material postFXMaterial = null;
	// - time of day settings

	// - date and time
	public float timeOfDay;
	public float timeOfYear;

	// - latitude / longitude of the virtual scene location
	public float latitude; // calculate actual latitude to sunrise sunset
	public float longitude;
	/// <summary>
	/// Hours offset from UTC; isDST adds daylight saving on top.
	/// </summary>
	public int timeZone; // time zone
	public bool isDST; // describe daylight savings

	public float setRotation = 0;

	//our finalized date and time array
	public int currentYear;
	public int currentMonth;
	public int currentDay;
	public int currentHour;
	public int currentMinute;
	public int currentSecond;

	public bool autoTimeSync = true; // sync up to the systems time to create day light
	public bool autoDateSync = true; // sync up current date

	public bool autoTime = true; // automatically runs the compute sun offset
	public bool timeAdvancesDate = false; // time advances date?

	public float minimumUpdateTime = 30.0f;
	/// <summary>
	/// Real seconds are multiplied by this value: at 60x a 24-hour day lasts 24 minutes, at 20x it
	/// lasts 72.
	/// </summary>
	public float timeCompression = 20.0f; // n times faster than real time   60x = 24 minute days, 

	public Curve2d timeCurves;
	[HideInEditor]
	public float daylightAngle;

	// function to round the value to the specified digits
	public float RoundDigit(float value, int digits)
	{
		// Example: RoundDigit(3.14159, 2) uses mult 100 and gives 3.14. Negative digits round to
		// tens, hundreds and so on.
		float mult = MathLib.Pow(10.0f, (float)digits);
		return MathLib.Round(value * mult) / mult;
	}

	// calculate the sunrise and sunset
	public void CalculateSunriseSunset(out float retRiseVal, out float retSetVal, int testYear, float yearValue)
	{
		// Both outputs are set to 0 whatever the arguments are.
		retRiseVal = 0;
		retSetVal = 0;
	}
}
