/*
 * Drives the sun and moon nodes, two GI probes and two post-process materials from a simulated
 * clock and calendar. Each Update first reconciles the hour, minute, second, month and day fields
 * with the timeOfDay and timeOfYear fractions, using the set* copies from the previous frame to
 * tell which side was edited, and can advance time on its own. It then feeds date, UT and location
 * into the CelestialCalculations component found on this node and turns each returned coordinate
 * pair into a node rotation, from which the sky blend factors follow. CalculateSunriseSunset runs
 * the same sun calculation on a child dummy node to search for sunrise and sunset times.
 */
using Unigine;

[Component(PropertyGuid="ab64e598eb8e7bd8f487e0a80fdd973612d6263a")]
public class EnvironmentModule : Component
{
	public Node sunObject;
	public Node moonObject;

	public Node giProbe;
	public Node giProbeSpecular;

	public Material postEnvMaterial;
	public Material postFXMaterial;

	/// <summary>
	/// Day fraction: 12:00:00 is 43200 / 86400 = 0.5.
	/// </summary>
	public float timeOfDay = 0.5f;
	/// <summary>
	/// Year fraction, (days before the month + day) / 365.25, so one day is about 0.00274.
	/// </summary>
	public float timeOfYear = 0.5f;

	public float latitude = 35.009064f;
	public float longitude = 135.77194f;
	public int timeZone = 9;
	/// <summary>
	/// Added to the second coordinate of both bodies; postEnvMaterial gets it minus 180, so the
	/// default sends 0.
	/// </summary>
	public float setRotation = 180.0f;

	public int currentYear = 2023;
	public int currentMonth = 10;
	public int currentDay = 1;
	public int currentHour = 12;
	public int currentMinute = 0;
	public int currentSecond = 0;

	public bool isDST = false;
	public bool timeAdvancesDate = true;
	public bool autoTimeSync = false;
	public bool autoDateSync = false;
	public bool autoTime = false;

	public float minimumUpdateTime = 0f;
	public float timeCompression = 1f;

	/// <summary>
	/// Evaluated at timeOfDay to scale timeCompression; needed whenever autoTime is on.
	/// </summary>
	public Curve2d timeCurves;

	CelestialCalculations calcComponent;

	Controller_Master controller = null;

	/// <summary>
	/// The set* fields hold what the previous Update ended with, so a difference marks a user edit;
	/// starting at -1 makes the first Update take the clock fields as edited.
	/// </summary>
	float setTimeOfDay = -1f;
	float setTimeOfYear = -1f;

	int setMonth = -1;
	int setDay = -1;
	int setHour = -1;
	int setMinute = -1;
	int setSecond = -1;

	void Init()
	{
		// Update and CalculateSunriseSunset both use calcComponent directly, so this component
		// must sit on the same node.
		calcComponent = node.GetComponent<CelestialCalculations>();

		controller = ComponentSystem.FindComponentInWorld<Controller_Master>();

		sunObjectLight = GetComponent<LightWorld>(sunObject);
		moonObjectLight = GetComponent<LightWorld>(moonObject);

		timeOfDay = (currentHour * 3600f + currentMinute * 60f + currentSecond) / 86400f;

		float monthAmount = GetMonthAmount(currentMonth);
		// Year fraction from days before the month plus the day: 1 October 2023 gives (245 + 28 +
		// 1) / 365.25, about 0.750.
		timeOfYear = (monthAmount + currentDay) / 365.25f;
	}

	//Unigine data
	static vec3 sunNode = new vec3(0f, 0f, 0f);
	/// <summary>
	/// Static and shared by every instance; passed as they are to CalculateNode, the sun set with
	/// index 0 and the moon set with index 1.
	/// </summary>
	static vec3 sunInclination = new vec3(0f, 0f, 0f);
	static vec3 sunPerihelion = new vec3(282.940399, 4.70935011E-05, 1d);
	static vec3 sunAxis = new vec3(1f, 0f, 0f);
	static vec3 sunEccentricity = new vec3(0.0167089999, 1.15099996E-09, -1d);
	static vec3 sunMeanAnomaly = new vec3(356.046997, 0.985599995, 1d);

	static vec3 moonNode = new vec3(125.122803, 0.0529538095, -1d);
	static vec3 moonInclination = new vec3(5.14540005, 0d, 0d);
	static vec3 moonPerihelion = new vec3(318.063385, 0.164357319, 1d);
	static vec3 moonAxis = new vec3(60.2666016, 0d, 0d);
	static vec3 moonEccentricity = new vec3(0.0549000017, 0d, 0d);
	static vec3 moonMeanAnomaly = new vec3(115.365402, 13.0649929, 1d);
	static vec3 moonSolarMean = new vec3(356.046997, 0.985599995, 1d);

	vec3 starCoords = vec3.ZERO;
	dvec3 cameraPosition = dvec3.ZERO;
	dvec3 playerPosition = dvec3.ZERO;
	dvec3 setGiPosition = dvec3.ZERO;
	dvec3 setGiPositionSpecular = dvec3.ZERO;
	dvec3 giPosition = dvec3.ZERO;
	dvec3 giPositionSpecular = dvec3.ZERO;
	float giTimer = 0f;

	[HideInEditor]
	public float daylightAngle = 1.0f;

	float dayFac = 1.0f;
	float morningFac = 1.0f;
	float nightFac = 0.0f;
	float starFac = 0.0f;
	float galaxyFac = 0.0f;

	private LightWorld sunObjectLight;
	private LightWorld moonObjectLight;
	private LightWorld skyObjectLight;

	float posOffset = 0f;

	NodeDummy riseNode;

	void Update()
	{
		// Looked up every frame; while none exists the probe block is skipped.
		controller = ComponentSystem.FindComponentInWorld<Controller_Master>();

		if (giProbe != null && controller != null)
		{
			giTimer += Game.IFps;

			cameraPosition = controller.useCamera.WorldPosition;
			playerPosition = controller.playerCharacter.WorldPosition;

			// Player mode centres the probes over the character, Editor mode over the camera, 16.5
			// and 2.5 units higher; any other mode keeps last frame's positions.
			if (controller.controllerType == Controller_Master.ControllerMode.Player)
			{
				giPosition = playerPosition;
				giPosition.z = playerPosition.z + 16.5;

				giPositionSpecular = playerPosition;
				giPositionSpecular.z = playerPosition.z + 2.5;
			}

			if (controller.controllerType == Controller_Master.ControllerMode.Editor)
			{
				giPosition = cameraPosition;
				giPosition.z = cameraPosition.z + 16.5;

				giPositionSpecular = cameraPosition;
				giPositionSpecular.z = cameraPosition.z + 2.5;
			}

			Animator_Character characterModule = GetComponent<Animator_Character>(controller.playerCharacter, true);

			// Inside an interior only the main probe moves, to the last interior object, or to the
			// last interior's positionNode when that is set.
			if (characterModule != null && characterModule.isInInterior && characterModule.interiorObjects.Count > 0 &&
			    characterModule.interiorObjects[characterModule.interiorObjects.Count - 1] != null)
			{
				giPosition = characterModule.interiorObjects[characterModule.interiorObjects.Count - 1].WorldPosition;

				if (characterModule.interiors[characterModule.interiors.Count - 1] != null && characterModule.interiors[characterModule.interiors.Count - 1].positionNode != null)
				{
					giPosition = characterModule.interiors[characterModule.interiors.Count - 1].positionNode.WorldPosition;
				}
			}

			giProbe.WorldPosition = giPosition;
			setGiPosition = giPosition;
			giProbeSpecular.WorldPosition = giPositionSpecular;
			setGiPositionSpecular = giPositionSpecular;

			giTimer = 0f;
		}

		vec3 sunDir = sunObject.GetDirection(MathLib.AXIS.Z);

		// Angle of the reversed Z axis to world up, minus 90: -90 when it points straight up, 0 at
		// the horizon; the factors below grow as this goes negative.
		daylightAngle = MathLib.Angle(-sunDir, new vec3(0, 0, 1)) - 90f;

		if (setHour != currentHour || setMinute != currentMinute || setSecond != currentSecond)
		{
			// A changed hour, minute or second field feeds back into timeOfDay before the clock
			// advances, so either side can be edited; the typed clock is kept as it stands.
			timeOfDay = (currentHour * 3600f + currentMinute * 60f + currentSecond) / 86400f;
			setTimeOfDay = timeOfDay;
		}

		if (autoTime)
		{
			float timeCompressionValue = (timeCompression * timeCurves.Evaluate(timeOfDay));

			// 0.000011574 is about 1 / 86400, so with compression and curve value both 1, one game
			// second passes per real second.
			timeOfDay += 0.000011574f * (Game.IFps * timeCompressionValue);

			// Crossing midnight adds a day here; timeOfDay itself wraps below 1 in the block
			// further down.
			if (timeAdvancesDate && timeOfDay >= 1.0f)
			{
				timeOfYear += 0.002737851f; //incomplete year

				// The day after 31 December is 1 January of the next year.
				if (MathLib.Round(timeOfYear * 365.25f) > GetMonthAmount(12) + 31f)
				{
					currentYear++;
					timeOfYear = 1f / 365.25f;
				}
			}
		}

		// Rebuilds the clock fields whenever timeOfDay moved; 1.25 wraps to 0.25, which gives
		// 06:00:00.
		if (setTimeOfDay != timeOfDay)
		{
			if (timeOfDay >= 1.0f)
			{
				timeOfDay -= 1.0f;
			}

			currentHour = (int)MathLib.Floor(timeOfDay * 24f);
			currentMinute = (int)MathLib.Floor((timeOfDay * 24f - MathLib.Floor(timeOfDay * 24f)) * 60f);
			currentSecond = (int)(((timeOfDay * 24f - MathLib.Floor(timeOfDay * 24f)) * 60f - currentMinute) * 60f);
		}

		// Taken after both syncs, or the next frame would read its own output as an edit.
		setTimeOfDay = timeOfDay;
		setHour = currentHour;
		setMinute = currentMinute;
		setSecond = currentSecond;

		if (setTimeOfYear != timeOfYear)
		{
			ConvertValueToDate(out currentMonth, out currentDay, currentYear, timeOfYear);

			setTimeOfYear = timeOfYear;
		}

		// Also runs right after the conversion above, snapping timeOfYear to its whole day: 0.7505
		// rounds to day 274, October 1 2023, and returns as 274 / 365.25 = 0.7502.
		if (setMonth != currentMonth || setDay != currentDay)
		{
			float monthAmount = GetMonthAmount(currentMonth);
			timeOfYear = (monthAmount + currentDay) / 365.25f;
		}

		setTimeOfYear = timeOfYear;
		setMonth = currentMonth;
		setDay = currentDay;

		// Rewritten every frame, which also replaces the test values CalculateSunriseSunset leaves
		// here.
		calcComponent.y = currentYear;
		calcComponent.m = currentMonth;
		calcComponent.D = currentDay;

		// UT sits one hour behind the clock: 12:30:00 gives 11 + 0.5 = 11.5; dstOffset is 1 only
		// while isDST is false.
		calcComponent.UT = (currentHour - 1f) + (currentMinute / 60f) + (currentSecond / 60f / 60f);
		calcComponent.local_latitude = latitude;
		calcComponent.local_longitude = longitude;

		calcComponent.tzOffset = timeZone;
		calcComponent.dstOffset = !isDST ? 1 : 0;

		vec2 sunCoords = calcComponent.CalculateNode(0, sunNode, sunInclination, sunPerihelion, sunAxis,
			sunEccentricity, sunMeanAnomaly, sunMeanAnomaly);

		//round the decimals as some may be off incrementally because of time
		sunCoords.x = RoundDigit(sunCoords.x, 3);
		sunCoords.y = RoundDigit(sunCoords.y, 3) - 0.5f + setRotation;

		sunCoords.x = MathLib.Clamp(sunCoords.x, -90f, 90f);

		// After rounding to three decimals and the setRotation - 0.5 shift, x (clamped to ±90)
		// becomes 90 - x and y becomes 180 - y: x 30 and y 279.623 give the angles (0, 60,
		// -99.623).
		vec3 sunCoordsMatrix = new vec3(0, 90f - sunCoords.x, -sunCoords.y + 180f);

		mat4 sunMatrix = MathLib.ComposeRotationXZY(sunCoordsMatrix);

		sunObject.SetRotation(new quat(sunMatrix));


		vec2 moonCoords = calcComponent.CalculateNode(1, moonNode, moonInclination, moonPerihelion, moonAxis,
			moonEccentricity, moonMeanAnomaly, moonSolarMean);

		//round the decimals as some may be off incrementally because of time
		moonCoords.x = RoundDigit(moonCoords.x, 3);
		moonCoords.y = RoundDigit(moonCoords.y, 3) - 0.5f + setRotation;

		moonCoords.x = MathLib.Clamp(moonCoords.x, -90f, 90f);

		vec3 moonCoordsMatrix = new vec3(0, 90f - moonCoords.x, -moonCoords.y + 180f);

		mat4 moonMatrix = MathLib.ComposeRotationXZY(moonCoordsMatrix);

		moonObject.SetRotation(new quat(moonMatrix));


		//moon
		vec3 moonDir = moonObject.GetDirection(MathLib.AXIS.NZ);
		vec2 moonDirXY = new vec2(moonCoords.x - 90f, -moonCoords.y + 90f);


		//stars
		float yearCoord = (2600f - currentYear) / 71.666f - 8.11f;
		float stellarHourRate = 15.000175f;

		float stellar_time = - (calcComponent.UT * stellarHourRate) - (calcComponent.dstOffset * stellarHourRate);
		float st2 = stellar_time - (360f * MathLib.Abs((calcComponent.day / 365.25f) - MathLib.Floor(calcComponent.day / 365.25f))) - longitude + (calcComponent.tzOffset * stellarHourRate);

		starCoords.z = -90f + latitude - 2f;
		starCoords.y = 90f;
		starCoords.x = st2 - yearCoord - 190f;


		// Each factor is 0 above its offset and saturates a span lower; at -17.5 dayFac is 0.5,
		// nightFac 0.625, starFac 0.2375 and galaxyFac 0.
		dayFac = MathLib.Saturate((daylightAngle - 0f) / -35f);
		morningFac = MathLib.Saturate((daylightAngle - 10f) / -35f);
		nightFac = MathLib.Saturate((daylightAngle + 5f) / -20f);
		starFac = MathLib.Saturate((daylightAngle + 8f) / -40f);
		galaxyFac = MathLib.Saturate((daylightAngle + 35f) / -50f);

		if (postEnvMaterial != null)
		{
			postEnvMaterial.SetParameterFloat3("SetRotation", setRotation - 180f);
			postEnvMaterial.SetParameterFloat3("MoonVector", moonDir);
			postEnvMaterial.SetParameterFloat2("MoonCoords", moonDirXY);
			postEnvMaterial.SetParameterFloat3("StarVector", starCoords);
			postEnvMaterial.SetParameterFloat3("NightFac", nightFac);
			postEnvMaterial.SetParameterFloat3("StarFac", starFac);
			postEnvMaterial.SetParameterFloat3("GalaxyFac", galaxyFac);
		}

		if (postFXMaterial != null)
		{
			postFXMaterial.SetParameterFloat3("Day Fac", dayFac);
			postFXMaterial.SetParameterFloat3("Morning Fac", morningFac);
			postFXMaterial.SetParameterFloat3("Night Fac", nightFac);
		}
	}

	// Function to get the amount based on the month
	float GetMonthAmount(int month)
	{
		// January and any month outside 1..12 get 0. For 2023, October gives 245 + 28 = 273.
		float amount = 0f;

		// The offsets below leave out February, whose length in currentYear is added to them.
		float februaryDays = CalculateDaysInMonth(2, currentYear);

		if (month == 2)
			amount = 31f;
		if (month == 3)
			amount = 31f + februaryDays;
		if (month == 4)
			amount = 62f + februaryDays;
		if (month == 5)
			amount = 92f + februaryDays;
		if (month == 6)
			amount = 123f + februaryDays;
		if (month == 7)
			amount = 153f + februaryDays;
		if (month == 8)
			amount = 184f + februaryDays;
		if (month == 9)
			amount = 215f + februaryDays;
		if (month == 10)
			amount = 245f + februaryDays;
		if (month == 11)
			amount = 276f + februaryDays;
		if (month == 12)
			amount = 306f + februaryDays;

		return amount;
	}

	/// <summary>
	/// 12.34567 at 3 digits becomes 12345.67, rounds to 12346 and returns 12.346.
	/// </summary>
	public float RoundDigit(float value, int digits)
	{
		float powerOf10 = MathLib.Pow(10f, digits);
		value *= powerOf10;
		return (MathLib.Round(value) / powerOf10);
	}

	/// <summary>
	/// A year is leap whenever year / 4 has no fraction: 2024 gives 29 days, 2023 gives 28. Months
	/// outside 1..12 get 31.
	/// </summary>
	float CalculateDaysInMonth(int month, int year)
	{
		float daysInMonth = 31f;

		if (month == 4 || month == 6 || month == 9 || month == 11)
		{
			daysInMonth = 30f;
		}

		if (month == 2)
		{
			if ((year / 4f) - MathLib.Floor(year / 4f) == 0)
			{
				daysInMonth = 29f;
			}
			else
			{
				daysInMonth = 28f;
			}
		}

		return daysInMonth;
	}

	void ConvertValueToDate(out int month, out int day, int testYear, float yearValue)
	{
		month = 1;

		// The inverse of Init's year fraction, used by Update as well: the day of the year, rounded
		// as the float fraction is not exact, counted through the real month lengths.
		day = (int)MathLib.Round(yearValue * 365.25f);

		// Day 274 of 2023 runs down 243, 215, 184, 154, 123, 93, 62, 31, 1 to October 1; month
		// stops at 12, so a day past 31 December stays a December day above 31.
		while (month < 12 && day > CalculateDaysInMonth(month, testYear))
		{
			day -= (int)CalculateDaysInMonth(month, testYear);
			month++;
		}
	}

	void ConvertValueToTime(out int hour, out int minute, out int second, float timeValue)
	{
		hour = (int)MathLib.Floor(timeValue * 24f);
		minute = (int)MathLib.Floor((timeValue * 24f - MathLib.Floor(timeValue * 24f)) * 60f);
		second = (int)(((timeValue * 24f - MathLib.Floor(timeValue * 24f)) * 60f - minute) * 60f);
	}

	/// <summary>
	/// Falls back to 0.25 and 0.75, 06:00 and 18:00, when a scan finds no crossing; it leaves
	/// calcComponent holding the test date until the next Update.
	/// </summary>
	public void CalculateSunriseSunset(out float retRiseVal, out float retSetVal, int testYear, float yearValue)
	{
		retRiseVal = 0.25f;
		retSetVal = 0.75f;

		// 5 / 1440 of a day: five-minute steps.
		float minuteCheck = 0.0034722222f;

		vec2 sunCoords = vec2.ZERO;

		//Sun oject is used so that the object doesn't overwrite the real coord positions
		//Make sure that only ONE sun object exists in the world
		if (riseNode == null)
		{
			riseNode = new NodeDummy();
			riseNode.Name = "testSunriseGameObject";
			riseNode.Parent = node;
		}

		if (riseNode != null)
		{
			int sMonth = 1, sDay = 1;

			ConvertValueToDate(out sMonth, out sDay, testYear, yearValue);
			
			//Calculate sunrise
			float timeCheck = 0.2f;

			// Scans 04:48 to 08:24 for the first step whose elevation reaches 0.01 degrees.
			while (timeCheck < 0.35f)
			{
				int hour = 0, minute = 0, second = 0;
				
				ConvertValueToTime(out hour, out minute, out second, timeCheck);

				calcComponent.y = testYear;
				calcComponent.m = sMonth;
				calcComponent.D = sDay;

				calcComponent.UT = (hour - 1f) + (minute / 60f) + (second / 60f / 60f);
				calcComponent.local_latitude = latitude;
				calcComponent.local_longitude = longitude;

				calcComponent.tzOffset = timeZone;
				calcComponent.dstOffset = !isDST ? 1 : 0;

				sunCoords = calcComponent.CalculateNode(0, sunNode, sunInclination, sunPerihelion, sunAxis,
					sunEccentricity, sunMeanAnomaly, sunMeanAnomaly);

				//round the decimals as some may be off incrementally because of time
				sunCoords.x = RoundDigit(sunCoords.x, 3);
				sunCoords.y = RoundDigit(sunCoords.y, 3) - 0.5f + setRotation;

				sunCoords.x = MathLib.Clamp(sunCoords.x, -90f, 90f);

				// Sets the rotation as Update does for the sun node, so each test step checks the
				// sun at that time alone.
				riseNode.SetRotation(new quat(MathLib.ComposeRotationXZY(new vec3(0, 90f - sunCoords.x, -sunCoords.y + 180f))));

				// Elevation in degrees: 90 minus the angle of the dummy's -Z axis to up, reading 0
				// whenever that angle is 90 or more.
				float angleCheck = 90f - MathLib.Clamp(MathLib.Angle(-riseNode.GetWorldDirection(MathLib.AXIS.NZ), vec3.UP), 0f, 90f);

				if (MathLib.Clamp(angleCheck, 0f, 0.01f) / 0.01f >= 1f)
				{
					retRiseVal = timeCheck;
					break;
				}

				timeCheck += minuteCheck;
			}


			//Calculate sunset
			timeCheck = 0.67f;
			
			// Scans about 16:05 to 20:53 for the first step whose elevation has dropped to 0.
			while (timeCheck < 0.87f)
			{
				int hour = 0, minute = 0, second = 0;
				
				ConvertValueToTime(out hour, out minute, out second, timeCheck);

				calcComponent.y = testYear;
				calcComponent.m = sMonth;
				calcComponent.D = sDay;

				calcComponent.UT = (hour - 1f) + (minute / 60f) + (second / 60f / 60f);
				calcComponent.local_latitude = latitude;
				calcComponent.local_longitude = longitude;

				calcComponent.tzOffset = timeZone;
				calcComponent.dstOffset = !isDST ? 1 : 0;

				sunCoords = calcComponent.CalculateNode(0, sunNode, sunInclination, sunPerihelion, sunAxis,
					sunEccentricity, sunMeanAnomaly, sunMeanAnomaly);

				//round the decimals as some may be off incrementally because of time
				sunCoords.x = RoundDigit(sunCoords.x, 3);
				sunCoords.y = RoundDigit(sunCoords.y, 3) - 0.5f + setRotation;

				sunCoords.x = MathLib.Clamp(sunCoords.x, -90f, 90f);

				riseNode.SetRotation(new quat(MathLib.ComposeRotationXZY(new vec3(0, 90f - sunCoords.x, -sunCoords.y + 180f))));

				float angleCheck = 90f - MathLib.Clamp(MathLib.Angle(-riseNode.GetWorldDirection(MathLib.AXIS.NZ), vec3.UP), 0f, 90f);

				// Holds only at an elevation of exactly 0 after the clamp, that is an angle to up
				// of 90 degrees or more.
				if (MathLib.Clamp(angleCheck, 0f, 1.25f) / 1.25f <= 0f)
				{
					retSetVal = timeCheck;
					break;
				}

				timeCheck += minuteCheck;
			}
		}
	}
}
