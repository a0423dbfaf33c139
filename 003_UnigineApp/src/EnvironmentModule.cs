using Unigine;

[Component(PropertyGuid = "ab64e598eb8e7bd8f487e0a80fdd973612d6263a")]
public class EnvironmentModule : Component
{
	public float timeOfDay = 0.5f;
	public float timeOfYear = 0.5f;

	public float latitude = 35.009064f;
	public float longitude = 135.77194f;
	public int timeZone = 9;
	public bool isDST = false;

	public float setRotation = 180f;

	public int currentYear = 2023;
	public int currentMonth = 10;
	public int currentDay = 1;
	public int currentHour = 12;
	public int currentMinute = 0;
	public int currentSecond = 0;

	public bool autoTimeSync = false;
	public bool autoDateSync = false;
	public bool autoTime = false;
	public bool timeAdvancesDate = true;
	public float minimumUpdateTime = 0.0f;
	public float timeCompression = 1f;

	private float setTimeOfDay = -1f;
	private float setTimeOfYear = -1f;
	private int setMonth = -1;
	private int setDay = -1;
	private int setHour = -1;
	private int setMinute = -1;
	private int setSecond = -1;

	private vec3 starCoords = vec3.ZERO;

	public Node sunObject;
	public Node moonObject;

	[HideInEditor]
	public float daylightAngle = 1f;

	public Node giProbe;
	public Node giProbeSpecular;

	public Material postFXMaterial;

	public Curve2d timeCurves;

	private dvec3 cameraPosition = dvec3.ZERO;
	private dvec3 playerPosition = dvec3.ZERO;

	private dvec3 setGiPosition = dvec3.ZERO;
	private dvec3 setGiPositionSpecular = dvec3.ZERO;
	private float posOffset = 0f;

	private dvec3 giPosition = dvec3.ZERO;
	private dvec3 giPositionSpecular = dvec3.ZERO;

	private float giTimer = 0f;

	private float dayFac = 1f;
	private float morningFac = 1f;
	private float nightFac = 0f;
	private float starFac = 0f;
	private float galaxyFac = 0f;

	private CelestialCalculations calcComponent;
	private Controller_Master controller;
	private static vec3 sunNode = new vec3(0f, 0f, 0f);
	private static vec3 sunInclination = new vec3(0, 0, 0);
	private static vec3 sunPerihelion = new vec3(282.940399, 0.0000470935011, 1);
	private static vec3 sunAxis = new vec3(1, 0, 0);
	private static vec3 sunEccentricity = new vec3(0.0167089999, 0.00000000115099996, -1);
	private static vec3 sunMeanAnomaly = new vec3(356.046997, 0.985599995, 1);
	private static vec3 moonNode = new vec3(125.122803, 0.0529538095, -1);
	private static vec3 moonInclination = new vec3(5.14540005, 0, 0);
	private static vec3 moonPerihelion = new vec3(318.063385, 0.164357319, 1);
	private static vec3 moonAxis = new vec3(60.2666016, 0, 0);
	private static vec3 moonEccentricity = new vec3(0.0549000017, 0, 0);
	private static vec3 moonMeanAnomaly = new vec3(115.365402, 13.0649929, 1);
	private static vec3 moonSolarMean = new vec3(356.046997, 0.985599995, 1);

	LightWorld sunObjectLight;
	LightWorld moonObjectLight;
	LightWorld skyObjectLight;

	NodeDummy riseNode;

	private void Init()
	{
		calcComponent = node.GetComponent<CelestialCalculations>();

		controller = ComponentSystem.FindComponentInWorld<Controller_Master>();

		sunObjectLight = GetComponent<LightWorld>(sunObject);
		moonObjectLight = GetComponent<LightWorld>(moonObject);

		// Fraction of a day from the clock fields; 12:00:00 gives 43200 / 86400 = 0.5.
		timeOfDay = ((currentHour * 3600) + (currentMinute * 60) + currentSecond) / 86400.0f;
		float tempMonthVal = GetMonthAmount(currentMonth);
		// Fraction of a year from days before the month plus the day; 1 October gives (245 + 31 +
		// 1) / 365.25, about 0.758, since GetMonthAmount adds the month length of currentMonth.
		timeOfYear = (tempMonthVal + currentDay) / 365.25f;
	}

	private void Update()
	{
		if (giProbe != null && controller != null)
		{
			giTimer += Game.IFps;

			cameraPosition = controller.useCamera.WorldPosition;
			playerPosition = controller.playerCharacter.WorldPosition;

			giPosition = playerPosition;
			giPosition.z = playerPosition.z + 16.5f;
			giPositionSpecular = playerPosition;
			giPositionSpecular.z = playerPosition.z + 1.5f;

			if (controller.controllerType == Controller_Master.ControllerMode.Player)
			{
				Animator_Character tempAnimator = GetComponent<Animator_Character>(controller.playerCharacter, true);
				if (tempAnimator != null)
				{
					if (tempAnimator.isInInterior)
					{
						if (tempAnimator.interiorObjects.Count > 0)
						{
							if (tempAnimator.interiorObjects[tempAnimator.interiorObjects.Count - 1] != null)
							{
								giPosition = tempAnimator.interiorObjects[tempAnimator.interiorObjects.Count - 1]
									.WorldPosition;

								if (tempAnimator.interiors[tempAnimator.interiors.Count - 1] != null)
								{
									if (tempAnimator.interiors[tempAnimator.interiors.Count - 1].positionNode != null)
									{
										giPosition = tempAnimator.interiors[tempAnimator.interiors.Count - 1]
											.positionNode.WorldPosition;
									}
								}
							}
						}
					}
				}
			}

			giProbe.WorldPosition = giPosition;
			setGiPosition = giPosition;

			giProbeSpecular.WorldPosition = giPositionSpecular;
			setGiPositionSpecular = giPositionSpecular;

			giTimer = 0f;
		}

		vec3 sunDir = sunObject.GetDirection(MathLib.AXIS.Z);
		daylightAngle = MathLib.Angle(-sunDir, new vec3(0f, 0f, 1f)) - 90.0f;
		float tempGammaVal = ((daylightAngle / 90f) * 0.5f) + 0.5f;

		if (autoTime)
		{
			float tempTimeVal = timeCompression * timeCurves.Evaluate(timeOfDay);
			// 0.000011574 is 1 / 86400, so one real second at a compression of 1 and a curve value
			// of 1 advances one game second.
			timeOfDay = timeOfDay + (0.000011574f * (Game.IFps * tempTimeVal));

			if (timeAdvancesDate)
			{
				if (timeOfDay >= 1f)
				{
					// Adds about 1 / 365.25 of a year on the frame timeOfDay reaches 1, before the
					// wrap below brings it back under 1.
					timeOfYear = timeOfYear + 0.002737851f;
				}
			}
		}

		// Only a changed timeOfDay rederives the clock fields, so values typed into the hour,
		// minute or second survive the frame.
		if (setTimeOfDay != timeOfDay)
		{
			// A single subtraction assumes less than one day of overshoot per frame; a larger step
			// leaves timeOfDay at 1 or more.
			if (timeOfDay >= 1f)
			{
				timeOfDay -= 1f;
			}

			currentHour = (int)MathLib.Floor(timeOfDay * 24);
			currentMinute = (int)MathLib.Floor((timeOfDay * 24 - MathLib.Floor(timeOfDay * 24)) * 60);
			currentSecond = (int)(((timeOfDay * 24 - MathLib.Floor(timeOfDay * 24)) * 60 - currentMinute) * 60);
		}

		// A clock field edited in the editor wins over timeOfDay and rebuilds it; this runs after
		// the derivation above, so a derived value matches and changes nothing.
		if (setHour != currentHour || setMinute != currentMinute || setSecond != currentSecond)
		{
			timeOfDay = ((currentHour * 3600) + (currentMinute * 60) + currentSecond) / 86400.0f;
		}

		// Storing the last seen values is what lets the next frame tell an editor change from its
		// own update.
		setTimeOfDay = timeOfDay;
		setHour = currentHour;
		setMinute = currentMinute;
		setSecond = currentSecond;

		if (setTimeOfYear != timeOfYear)
		{
			// Month comes from twelve equal slices of the year, not from real month lengths, so
			// 0.758 falls in slice 9 and gives month 10.
			currentMonth = (int)MathLib.Floor(timeOfYear * 12f) + 1;
			setTimeOfYear = timeOfYear;

			currentDay = (int)MathLib.Floor((timeOfYear * 12f - MathLib.Floor(timeOfYear * 12f)) *
									 CaclulateDayMultiplier(currentMonth, currentYear)) + 1;
		}

		// An edited month or day rebuilds timeOfYear, the same precedence as the clock fields
		// above.
		if (setMonth != currentMonth || setDay != currentDay)
		{
			float tempMonthVal = GetMonthAmount(currentMonth);
			timeOfYear = (tempMonthVal + currentDay) / 365.25f;
		}

		setTimeOfYear = timeOfYear;
		setMonth = currentMonth;
		setDay = currentDay;

		calcComponent.y = (float) currentYear;
		calcComponent.m = (float) currentMonth;
		calcComponent.D = (float) currentDay;
		// The UT value sent to the calculation is the local hour minus one, plus minutes and
		// seconds as fractions of an hour.
		calcComponent.UT = currentHour - 1f + (currentMinute / 60f) + currentSecond / (60f * 60f);
		calcComponent.local_latitude = latitude;
		calcComponent.local_longitude = longitude;
		calcComponent.tzOffset = timeZone;
		// The offset passed is 1 when isDST is false and 0 when it is true.
		calcComponent.dstOffset = isDST ? 0 : 1;

		vec2 tempVal = calcComponent.CalculateNode(0, sunNode, sunInclination, sunPerihelion, sunAxis, sunEccentricity,
			sunMeanAnomaly,
			sunMeanAnomaly);

		tempVal.x = RoundDigit(tempVal.x, 3);
		// setRotation turns the whole sky about the vertical; the default 180 is taken back off
		// where it is sent to the shader.
		tempVal.y = (RoundDigit(tempVal.y, 3) - 0.5f) + this.setRotation;

		// Clamped to the valid elevation range so 90 - x stays between 0 and 180 degrees of tilt.
		tempVal.x = MathLib.Clamp(tempVal.x, -90.0f, 90.0f);
		vec3 sunRot = new vec3(0.0f, 90f - tempVal.x, -tempVal.y + 180f);

		mat4 targetRotationSunTilt = MathLib.ComposeRotationXZY(sunRot);
		sunObject.SetRotation(new quat(targetRotationSunTilt));

		vec2 setAngleVal = calcComponent.CalculateNode(1, moonNode, moonInclination, moonPerihelion, moonAxis,
			moonEccentricity, moonMeanAnomaly, moonSolarMean);

		setAngleVal.x = RoundDigit(setAngleVal.x, 3);
		setAngleVal.y = (RoundDigit(setAngleVal.y, 3) - 0.5f) + this.setRotation;

		setAngleVal.x = MathLib.Clamp(setAngleVal.x, -90.0f, 90.0f);
		vec3 moonRot = new vec3(0.0f, 90f - setAngleVal.x, -setAngleVal.y + 180f);

		mat4 targetRotationMoonTilt = MathLib.ComposeRotationXZY(moonRot);
		moonObject.SetRotation(new quat(targetRotationMoonTilt));
		vec3 moonVector = moonObject.GetDirection(MathLib.AXIS.NZ);
		vec2 moonCoords = new vec2(setAngleVal.x - 90f, -setAngleVal.y + 90f);
		// Drift term for the star field that shrinks as currentYear approaches 2600.
		float tempNorthStarVal = (2600 - currentYear) / 71.666f - 8.11f;
		float tempStarVal = 15.000175f;
		// Negative fractional part of the elapsed years, scaled by 360 below to turn the star
		// field through the year.
		float tempYearFac = (MathLib.Floor(calcComponent.day / 365.25f) - calcComponent.day / 365.25f);
		float tempRVal = -(calcComponent.UT * tempStarVal) - calcComponent.dstOffset * tempStarVal -
						 360 * MathLib.Abs(tempYearFac) - longitude +
						 (calcComponent.tzOffset * tempStarVal);
		starCoords.z = -90 + latitude - 2;
		starCoords.y = 90f;
		starCoords.x = tempRVal - tempNorthStarVal - 190f;
		// Fades run from 0 to 1 as the sun goes down; dayFac is 0 at 10 degrees of elevation and 1
		// at -25.
		dayFac = MathLib.Saturate((daylightAngle - 10f) / -35f);
		morningFac = MathLib.Saturate((daylightAngle - 10f) / -35f);
		// nightFac is 0 at -5 degrees and reaches 1 at -25.
		nightFac = MathLib.Saturate((daylightAngle + 5f) / -20f);
		starFac = MathLib.Saturate((daylightAngle + 8f) / -40f);
		// The galaxy fades in last, from -35 down to -85 degrees.
		galaxyFac = MathLib.Saturate((daylightAngle + 35f) / -50f);
		if (postFXMaterial != null)
		{
			postFXMaterial.SetParameterFloat3("SetRotation", setRotation - 180);
			postFXMaterial.SetParameterFloat3("MoonVector", moonVector);
			postFXMaterial.SetParameterFloat2("MoonCoords", moonCoords);
			postFXMaterial.SetParameterFloat3("StarVector", starCoords);
			postFXMaterial.SetParameterFloat3("NightFac", nightFac);
			postFXMaterial.SetParameterFloat3("StarFac", starFac);
			postFXMaterial.SetParameterFloat3("GalaxyFac", galaxyFac);
		}
	}

	/// <summary>
	/// Returns the days before the month, adding the length of currentMonth rather than the month
	/// passed in; any month outside 2 to 12 gives 0.
	/// </summary>
	private float GetMonthAmount(int month)
	{
		float tempAmount = 0f;
		float tempDayMultiplier = CaclulateDayMultiplier(currentMonth, currentYear);
		if (month == 2)
		{
			tempAmount = 31f;
		}

		if (month == 3)
		{
			tempAmount = 31f + tempDayMultiplier;
		}

		if (month == 4)
		{
			tempAmount = 62f + tempDayMultiplier;
		}

		if (month == 5)
		{
			tempAmount = 92f + tempDayMultiplier;
		}

		if (month == 6)
		{
			tempAmount = 123f + tempDayMultiplier;
		}

		if (month == 7)
		{
			tempAmount = 153f + tempDayMultiplier;
		}

		if (month == 8)
		{
			tempAmount = 184f + tempDayMultiplier;
		}

		if (month == 9)
		{
			tempAmount = 215f + tempDayMultiplier;
		}

		if (month == 10)
		{
			tempAmount = 245f + tempDayMultiplier;
		}

		if (month == 11)
		{
			tempAmount = 276f + tempDayMultiplier;
		}

		if (month == 12)
		{
			tempAmount = 306f + tempDayMultiplier;
		}

		return tempAmount;
	}

	/// <summary>
	/// Rounds to a number of decimal places; 12.34567 with 3 digits gives 12.346.
	/// </summary>
	public float RoundDigit(float value, int digits)
	{
		float k = MathLib.Pow((float) 10, (float) digits);
		return MathLib.Round(value * k) / k;
	}

	/// <summary>
	/// Days in a month, with February at 29 for any year divisible by four and 28 otherwise.
	/// </summary>
	private float CaclulateDayMultiplier(int month, int year)
	{
		float tempAmount = 31f;
		if (month == 4 || month == 6 || month == 9 || month == 11)
		{
			tempAmount = 30f;
		}

		if (month == 2)
		{
			if ((year / 4f) - MathLib.Floor(year / 4f) == 0)
			{
				tempAmount = 29f;
			}
			else
			{
				tempAmount = 28f;
			}
		}

		return tempAmount;
	}

	/// <summary>
	/// Maps a year fraction to month and day the same way Update does, twelve equal slices times
	/// that month's length.
	/// </summary>
	private void ConvertValueToDate(out int month, out int day, int testYear, float yearValue)
	{
		int tempMonth = (int)MathLib.Floor(yearValue * 12f) + 1;
		float tempAmount = 31f;
		if (tempMonth == 4 || tempMonth == 6 || tempMonth == 9 || tempMonth == 11)
		{
			tempAmount = 30f;
		}

		if (tempMonth == 2)
		{
			if ((testYear / 4f) - MathLib.Floor(testYear / 4f) == 0)
			{
				tempAmount = 29f;
			}
			else
			{
				tempAmount = 28f;
			}
		}

		int tempDay = (int)MathLib.Floor((yearValue * 12f - MathLib.Floor(yearValue * 12f)) *
								  CaclulateDayMultiplier(tempMonth, testYear)) + 1;

		month = tempMonth;
		day = tempDay;

		if (month != tempMonth || day != tempDay)
		{
			float tempMonthVal = 0f;
			float tempDayMultiplier = CaclulateDayMultiplier(tempMonth, testYear);
			if (tempMonth == 2)
			{
				tempMonthVal = 31f;
			}

			if (tempMonth == 3)
			{
				tempMonthVal = 31f + tempDayMultiplier;
			}

			if (tempMonth == 4)
			{
				tempMonthVal = 62f + tempDayMultiplier;
			}

			if (tempMonth == 5)
			{
				tempMonthVal = 92f + tempDayMultiplier;
			}

			if (tempMonth == 6)
			{
				tempMonthVal = 123f + tempDayMultiplier;
			}

			if (tempMonth == 7)
			{
				tempMonthVal = 153f + tempDayMultiplier;
			}

			if (tempMonth == 8)
			{
				tempMonthVal = 184f + tempDayMultiplier;
			}

			if (tempMonth == 9)
			{
				tempMonthVal = 215f + tempDayMultiplier;
			}

			if (tempMonth == 10)
			{
				tempMonthVal = 245f + tempDayMultiplier;
			}

			if (tempMonth == 11)
			{
				tempMonthVal = 276f + tempDayMultiplier;
			}

			if (tempMonth == 12)
			{
				tempMonthVal = 306f + tempDayMultiplier;
			}

			yearValue = (tempMonthVal + tempDay) / 365.25f;
		}

		month = tempMonth;
		day = tempDay;
	}

	private void ConvertValueToTime(out int hour, out int minute, out int second, float timeValue)
	{
		int tempHour = (int)MathLib.Floor(timeValue * 24);
		int tempMinute = (int)MathLib.Floor((timeValue * 24 - MathLib.Floor(timeValue * 24)) * 60);
		int tempSecond = (int)(((timeValue * 24 - MathLib.Floor(timeValue * 24)) * 60 - tempMinute) * 60f);

		hour = tempHour;
		minute = tempMinute;
		second = tempSecond;
	}

	/// <summary>
	/// Scans the morning and the evening one minute apart, 0.0034722 being 1 / 288 of a day, and
	/// falls back to 0.25 and 0.75 when no crossing is found.
	/// </summary>
	public void CalculateSunriseSunset(out float retRiseVal, out float retSetVal, int testYear, float yearValue)
	{
		retRiseVal = 0.25f;
		retSetVal = 0.75f;
		float tempMinuteVal = 0.0034722222f;
		vec2 tempVal = vec2.ZERO;
		// The helper node is made once, under this node, and reused for every later call.
		if (riseNode == null)
		{
			riseNode = new NodeDummy();
			riseNode.Name = "testSunriseGameObject";
			riseNode.Parent = node;
		}

		if (riseNode != null)
		{
			int testMonth = 1;
			int testDay = 1;
			ConvertValueToDate(out testMonth, out testDay, testYear, yearValue);
			float tempSunriseTime = 0.2f;
			// Sunrise is searched from 0.2 to 0.35 of the day, about 04:48 to 08:24.
			while (tempSunriseTime < 0.35f)
			{
				float tempCalcTime = tempSunriseTime;

				int testHour = 1;
				int testMinute = 0;
				int testSecond = 0;
				ConvertValueToTime(out testHour, out testMinute, out testSecond, tempCalcTime);
				calcComponent.y = (float) testYear;
				calcComponent.m = (float) testMonth;
				calcComponent.D = (float) testDay;
				calcComponent.UT = testHour - 1f + (testMinute / 60f) + testSecond / (60f * 60f);
				calcComponent.local_latitude = latitude;
				calcComponent.local_longitude = longitude;
				calcComponent.tzOffset = timeZone;
				calcComponent.dstOffset = isDST ? 0 : 1;
				tempVal = calcComponent.CalculateNode(0, sunNode, sunInclination, sunPerihelion, sunAxis,
					sunEccentricity,
					sunMeanAnomaly,
					sunMeanAnomaly);
				tempVal.x = RoundDigit(tempVal.x, 3);
				tempVal.y = (RoundDigit(tempVal.y, 3) - 0.5f) + this.setRotation;

				tempVal.x = MathLib.Clamp(tempVal.x, -90.0f, 90.0f);
				// Rotate is relative, so each step turns the helper node further from where the
				// last step left it.
				riseNode.Rotate(new vec3(tempVal.x, tempVal.y, 0f));
				float tempAngle = 90f;
				vec3 dir = riseNode.GetWorldDirection(MathLib.AXIS.NZ);
				float oppositeAngle = MathLib.Angle(-dir, vec3.UP);
				float tempVal1 = tempAngle - MathLib.Clamp(oppositeAngle, 0f, 90f);
				// Reaches 1 once the helper direction is at least 0.01 degrees above the horizon.
				float tempLerpValue = MathLib.Clamp(tempVal1, 0f, 0.01f) / 0.01f;
				if (tempLerpValue >= 1f)
				{
					retRiseVal = tempCalcTime;
					break;
				}

				tempSunriseTime = tempSunriseTime + tempMinuteVal;
			}

			float tempSunsetTime = 0.67f;
			// Sunset is searched from 0.67 to 0.87 of the day, about 16:05 to 20:53.
			while (tempSunsetTime < 0.87f)
			{
				float tempCalcTime = tempSunsetTime;

				int testHour = 1;
				int testMinute = 0;
				int testSecond = 0;
				ConvertValueToTime(out testHour, out testMinute, out testSecond, tempCalcTime);
				calcComponent.y = (float) testYear;
				calcComponent.m = (float) testMonth;
				calcComponent.D = (float) testDay;
				calcComponent.UT = testHour - 1f + (testMinute / 60f) + testSecond / (60f * 60f);
				calcComponent.local_latitude = latitude;
				calcComponent.local_longitude = longitude;
				calcComponent.tzOffset = timeZone;
				calcComponent.dstOffset = isDST ? 0 : 1;
				tempVal = calcComponent.CalculateNode(0, sunNode, sunInclination, sunPerihelion, sunAxis,
					sunEccentricity,
					sunMeanAnomaly,
					sunMeanAnomaly);
				tempVal.x = RoundDigit(tempVal.x, 3);
				tempVal.y = (RoundDigit(tempVal.y, 3) - 0.5f) + this.setRotation;

				tempVal.x = MathLib.Clamp(tempVal.x, -90.0f, 90.0f);
				riseNode.Rotate(new vec3(tempVal.x, tempVal.y, 0f));
				float tempAngle = 90f;
				vec3 dir = riseNode.GetWorldDirection(MathLib.AXIS.NZ);
				float oppositeAngle = MathLib.Angle(-dir, vec3.UP);
				float tempVal1 = tempAngle - MathLib.Clamp(oppositeAngle, 0f, 90f);
				// Reaches 0 once the helper direction is at or below the horizon.
				float tempLerpValue = MathLib.Clamp(tempVal1, 0f, 1.25f) / 1.25f;
				if (tempLerpValue <= 0f)
				{
					retSetVal = tempCalcTime;
					break;
				}

				tempSunsetTime = tempSunsetTime + tempMinuteVal;
			}
		}
	}
}
