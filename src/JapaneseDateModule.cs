using System;
using System.Collections.Generic;
using Unigine;

[Component(PropertyGuid = "e1c815e324c3ac040bc42982031a3c1a7157099f")]
public class JapaneseDateModule : Component
{
	/// <summary>
	/// The saved date starts at -1 so the first throttled update always sees a change and fills
	/// every derived field.
	/// </summary>
	private int savedYear = -1;
	private int savedMonth = -1;
	private int savedDay = -1;

	[System.Serializable]
	public class ZodiacYear
	{
		public string zodiacLabelEn = "";
		public string zodiacLabelJp = "";
	}

	[System.Serializable]
	public class ZodiacElement
	{
		public string elementLabelEn = "";
		public string elementLabelJp = "";
		public string inyoLabelEn = "";
		public string inyoLabelJp = "";
	}

	[System.Serializable]
	public class WeekDay
	{
		public string weekdayLabelEn = "";
		public string weekdayLabelJp = "";
	}

	[System.Serializable]
	public class RokuyoDay
	{
		public string rokuyoLabelEn = "";
		public string rokuyoLabelJp = "";
	}

	[System.Serializable]
	public class JapaneseMonth
	{
		public string monthLabelEn = "";
		public string monthLabelJp = "";
	}

	[System.Serializable]
	public class NengoYear
	{
		public int startYear = 0;
		public bool southernCourt = false;
		public string nengoLabelEn = "";
		public string nengoLabelJp = "";
		public vec2 startDate = vec2.ONE;
		public string emperorNameEn = "";
		public string emperorNameJp = "";
	}

	public int currentSolarYear = 2023;
	public int currentSolarDayCount;
	public int currentSolarMonth;
	public int currentSolarDay;
	public vec2 lunarYearStartDate = vec2.ZERO;
	public int currentLunarYear;
	public int currentLunarDayCount;
	public int currentLunarMonth;
	public int currentLunarDay;
	public int japaneseImperialYear;
	public int japaneseNengoYear = 1;
	public ZodiacYear japaneseZodiac;
	public ZodiacElement japaneseElement;
	public NengoYear japaneseNengo;
	public JapaneseMonth japaneseTraditionalMonth;
	public int japaneseMonth = 1;
	public WeekDay dayOfWeek;
	public RokuyoDay rokuyoDay;
	public ZodiacYear[] zodiacIndex;
	public ZodiacElement[] elementIndex;
	public JapaneseMonth[] monthIndex;
	public WeekDay[] weekIndex;
	public RokuyoDay[] rokuyoIndex;
	public NengoYear[] nengoIndex;
	public string JapaneseSeason = "---";

	EnvironmentModule environment;
	CelestialCalculations environmentCalcComponent;

	float currentSolarDayValue = 0f;

	float moonAngleFac = -1f;
	float lastMoonAngleFac = -1f;
	float nextMoonAngleFac = -1f;
	List<vec2> newMoons = new List<vec2>();
	List<vec2> oldMoons = new List<vec2>();
	List<vec2> PrevPrevMoons = new List<vec2>();
	List<int> lunarMonthStartValues = new List<int>();

	float delayedUpdateTimer = 0f;
	
	private void Init()
	{
		environment = ComponentSystem.FindComponentInWorld<EnvironmentModule>(false);
		environmentCalcComponent = GetComponent<CelestialCalculations>(environment.node, false);
	}
	
	private void Update()
	{
		delayedUpdateTimer += Game.IFps;
		// The -1 starting values also force the first run to compute new moons, since the year
		// differs then as well.
		if (delayedUpdateTimer > .166666f)//Update the dates only over the course of multiple frames to avoid hangups
		{
			delayedUpdateTimer = 0f;

			//Check if the date has changed
			if (savedYear != environment.currentYear || savedMonth != environment.currentMonth || savedDay != environment.currentDay)
			{
				// This order is required. The lunar step reads the solar day count, and the
				// Japanese step reads the lunar year and month.
				CalculateSolarYear();
				CalculateLunarYear();

				CalculateJapaneseYear(); //Run this after the other dates
			}

			// These copy the solar fields, which CalculateSolarYear has just taken from the
			// environment, so the next check compares against the environment date.
			savedYear = currentSolarYear;
			savedMonth = currentSolarMonth;
			savedDay = currentSolarDay;
		}
	}

	/// <summary>
	/// This rounds to a number of decimal places. For example, RoundDigit(12.34567, 3) gives
	/// 12.346.
	/// </summary>
	static float RoundDigit(float value, int digits)
	{
		float pow = MathLib.Pow(10f, digits);
		return MathLib.Round(value * pow) / pow;
	}
	
	void CalculateSolarYear()
	{
		//Convert float to normal date here
		if (environment != null)
		{
			currentSolarYear = environment.currentYear;
			currentSolarMonth = environment.currentMonth;
			currentSolarDay = environment.currentDay;
			currentSolarDayValue = environment.timeOfYear;
		}

		// The result is the day of the year starting at 1, so January 1 gives 1. It is not an
		// astronomical Julian Day.
		currentSolarDayCount = CalculateDayNumber(currentSolarYear, currentSolarMonth, currentSolarDay, currentSolarYear, 1, 1); //Julian Day count = day count since the start of the year
	}
	
	void CalculateLunarYear()
	{
		if (environment != null)
		{
			// Scanning for new moons calls the moon angle three times for each day of each of the
			// three years, so it only runs when the year changes.
			if (savedYear != environment.currentYear)
			{
				PrevPrevMoons = new List<vec2>();
				oldMoons = new List<vec2>();
				newMoons = new List<vec2>();
				
				PrevPrevMoons = CalculateNewMoons(currentSolarYear - 2);
				oldMoons = CalculateNewMoons(currentSolarYear - 1);
				newMoons = CalculateNewMoons(currentSolarYear);

				// This compares against last year's new-moon count to choose which of this year's
				// new moons begins the lunar year. Both branches index newMoons, so it must hold
				// at least two entries.
				if (oldMoons.Count >= 13) //If a lunar year starts in January (Which happens 8 out of 18 or 19 years)
				{
					lunarYearStartDate = newMoons[0];
				}
				else if (oldMoons.Count <= 12) //If the lunar year started in December
				{
					lunarYearStartDate = newMoons[1];
				}
			}
			
			// The result is the day of the lunar year starting at 1. It is clamped to 0 when the
			// date falls before the lunar new year, and the branch below catches that.
			currentLunarDayCount = CalculateDayNumber(currentSolarYear, currentSolarMonth, currentSolarDay, currentSolarYear, (int)lunarYearStartDate.x, (int)lunarYearStartDate.y);
			currentLunarYear = currentSolarYear;

			if (currentLunarDayCount < 1) //If current lunar day is infront of the start of the new lunar year, it should be in the previous lunar year
			{
				int offset = 1; //Determines how far back the game should look for the lunar year's start date. The correct New Moon date is column 1. Occasionally it is column 0, since sometimes lunar new year falls on the 1st of December
				if(PrevPrevMoons.Count >= 13) //This keeps track of lunar YEARs rather than months. Checking newmoons for Dec + Jan is not enough as these months can sometimes be a 13th leftover month that belongs to the previous year's lunar calendar
				{
					offset = 0;
				}

				// The days elapsed in the previous year since its lunar new year are added to
				// today's solar day count.
				currentLunarDayCount = currentSolarDayCount + CalculateDayNumber(currentSolarYear - 1, 12, 31, currentSolarYear - 1, (int)oldMoons[offset].x, (int)oldMoons[offset].y);
				if (currentLunarDayCount > 356)
				{
					// A thirteen-month year would push the count past 356, so one 30-day month is
					// taken off.
					currentLunarDayCount -= 30; //fix for years with 13 months
				}
				
				currentLunarYear = currentSolarYear - 1;
			}
			
			// These are the day offsets of each new moon this year from the lunar new year. Moons
			// before the start are dropped because their offset is clamped to 0.
			lunarMonthStartValues = new List<int>();
			int tempValue = 1;
			for (int i = 0; i < newMoons.Count; i++)
			{
				tempValue = CalculateDayNumber(currentSolarYear, (int)newMoons[i].x, (int)newMoons[i].y, currentSolarYear, (int)lunarYearStartDate.x, (int)lunarYearStartDate.y);
				if (tempValue >= 1)
				{
					lunarMonthStartValues.Add(tempValue);
				}
			}

			for (int i = 0; i < lunarMonthStartValues.Count; i++)
			{
				// The last month start has no end bound, so any day past it falls in the final
				// month.
				if (i >= lunarMonthStartValues.Count - 1)
				{
					currentLunarMonth = i + 1;
					break;
				}
				else
				{
					if(currentLunarDayCount >= lunarMonthStartValues[i] && currentLunarDayCount < lunarMonthStartValues[i + 1])
					{
						currentLunarMonth = i + 1;
						break;
					}
				}
			}
			// The day within the month starts at 1. If lunarMonthStartValues is empty, this index
			// fails.
			currentLunarDay = currentLunarDayCount - lunarMonthStartValues[currentLunarMonth-1] + 1;
			if(currentLunarDay > 30)
			{
				currentLunarDay -= 30;
			}
		}
	}

	//Reference resource:
	//https://aa.usno.navy.mil/faq/docs/moon_phases.php
	//https://aa.usno.navy.mil/faq/docs/JD_Formula.php
	float CalculateMoonAngle(int year, int month, int day)
	{
		// The fixed time, latitude and longitude feed the calculator so every day is sampled at
		// the same moment and place.
		environmentCalcComponent.y = year;
		environmentCalcComponent.m = month;
		environmentCalcComponent.D = day;
		environmentCalcComponent.UT = 5.016945f;
		environmentCalcComponent.local_latitude = 35.011665f;
		environmentCalcComponent.local_longitude = 135.753845f;
		environmentCalcComponent.tzOffset = 0; // 0
		environmentCalcComponent.dstOffset = 1; // 1
		
		//CALCULATE SUN POSITION
		//Longitude of the ascending node, inclination to the ecliptic, argument of perihelion, semi-major axis, eccentricity of Earth's orbit, mean anomaly of the Sun
		vec3 N_0 = new vec3(0f, 0f, 0f);
		vec3 i_0 = new vec3(0f, 0f, 0f);
		vec3 W_0 = new vec3(282.9404f, 4.70935E-5f, 1f);
		vec3 A_0 = new vec3(1f, 0f, 0f);
		vec3 e_0 = new vec3(0.016709f, 1.151E-9f, -1f);
		vec3 M_0 = new vec3(356.047f, 0.9856f, 1f);

		vec2 sun = environmentCalcComponent.CalculateNode(0, N_0, i_0, W_0, A_0, e_0, M_0, M_0);
		sun.x = RoundDigit(sun.x, 3);
		// The sun's second coordinate gets the same -0.5 and setRotation offset as the moon below,
		// so the angle between them stays consistent.
		sun.y = RoundDigit(sun.y, 3) - .5f + environment.setRotation;	

		vec3 sunV = new vec3(0, 90f - sun.x, -sun.y + 180f);
		
		//CALCULATE MOON POSITION
		//Longitude of the ascending node, inclination to the ecliptic, argument of perigee, semi-major axis, eccentricity , mean anomaly
		vec3 N_1 = new vec3(125.1228f, 0.05295381f, -1f);
		vec3 i_1 = new vec3(5.1454f, 0f, 0f);
		vec3 W_1 = new vec3(318.0634f, 0.16435732f, 1f);
		vec3 A_1 = new vec3(60.2666f, 0f, 0f);
		vec3 e_1 = new vec3(0.0549f, 0f, 0f);
		vec3 M_1 = new vec3(115.3654f, 13.0649930f, 1f);
		vec3 MA_1 = new vec3(356.047f, 0.9856f, 1f);

		vec2 moon = environmentCalcComponent.CalculateNode(1, N_1, i_1, W_1, A_1, e_1, M_1, MA_1);
		moon.x = RoundDigit(moon.x, 3);
		moon.y = RoundDigit(moon.y, 3) - .5f + environment.setRotation;

		vec3 moonV = new vec3(0, 90f - moon.x, -moon.y + 180f);
		
		// The triplets are rotations, as EnvironmentModule turns the sun node with them: the angle
		// is measured between the directions of their Z axes. A smaller angle means the sun and
		// moon are closer together in the sky; a local minimum of it marks a new moon.
		vec3 sunDir = new quat(MathLib.ComposeRotationXZY(sunV)) * vec3.UP;
		vec3 moonDir = new quat(MathLib.ComposeRotationXZY(moonV)) * vec3.UP;
		return MathLib.Angle(sunDir, moonDir);
	}

	List<vec2> CalculateNewMoons(int year)
	{
		List<vec2> moonDays = new List<vec2>();
		
		for (int i = 1; i <= 12; i++)
		{
			float dayCount = 31f;
			if (i == 2)
			{
				// The leap-year test uses divisibility by 4 only, with no century rule.
				// CalculateDayNumber uses the same test.
				dayCount = (year / 4f) - MathLib.Floor(year / 4f) == 0 ? 29f : 28f;
			}
			
			switch (i)
			{
				case 4:
				case 6:
				case 9:
				case 11:
					dayCount = 30f;
					break;
			}

			// Day 0 and day past the month end are passed straight to the calculator, which
			// handles the edges of the month.
			for (int j = 1; j <= dayCount; j++)
			{
				lastMoonAngleFac = CalculateMoonAngle(year, i, j - 1);
				moonAngleFac = CalculateMoonAngle(year, i, j);
				nextMoonAngleFac = CalculateMoonAngle(year, i, j + 1);
				
				// A day counts as a new moon when its sun-moon angle is below both neighbouring
				// days.
				if (moonAngleFac < lastMoonAngleFac && moonAngleFac < nextMoonAngleFac)
				{
					moonDays.Add(new vec2(i, j));
				}
			}
		}

		return moonDays;
	}

	int CalculateDayNumber(int year, int month, int day, int startYear, int startMonth, int startDay)
	{
		float monthValue = 0f;
		float febValueCurrentYear = 28;
		
		if((year / 4f) - MathLib.Floor(year / 4f) == 0)
		{
			febValueCurrentYear = 29;
		}
		else
		{
			febValueCurrentYear = 28;
		}
		
		if(month == 2)
		{
			monthValue = 31f;
		}
		
		if(month == 3)
		{
			monthValue = 31f + febValueCurrentYear;
		}
		
		if(month == 4)
		{
			monthValue = 62f + febValueCurrentYear;
		}
		
		if(month == 5)
		{
			monthValue = 92f + febValueCurrentYear;
		}
		
		if(month == 6)
		{
			monthValue = 123f + febValueCurrentYear;
		}
		
		if(month == 7)
		{
			monthValue = 153f + febValueCurrentYear;
		}
		
		if(month == 8)
		{
			monthValue = 184f + febValueCurrentYear;
		}
		
		if(month == 9)
		{
			monthValue = 215f + febValueCurrentYear;
		}
		
		if(month == 10)
		{
			monthValue = 245f + febValueCurrentYear;
		}
		
		if(month == 11)
		{
			monthValue = 276f + febValueCurrentYear;
		}
		
		if(month == 12)
		{
			monthValue = 306f + febValueCurrentYear;
		}
		
		// This scales the day by 365/365.25 before flooring. For example, March 1 in a common year
		// is floor((59+1)/365.25*365)+1 = 60.
		int dayNumber = (int)MathLib.Floor(((monthValue + day) / 365.25f) * 365) + 1;


		float monthValueStart = 0f;
		float febValueStart = 28;
		if((startYear / 4f) - MathLib.Floor(startYear / 4f) == 0)
		{
			febValueStart = 29;
		}
		else
		{
			febValueStart = 28;
		}
		
		if(startMonth == 2)
		{
			monthValueStart = 31f;
		}
		
		if(startMonth == 3)
		{
			monthValueStart = 31f + febValueStart;
		}
		
		if(startMonth == 4)
		{
			monthValueStart = 62f + febValueStart;
		}
		
		if(startMonth == 5)
		{
			monthValueStart = 92f + febValueStart;
		}
		
		if(startMonth == 6)
		{
			monthValueStart = 123f + febValueStart;
		}
		
		if(startMonth == 7)
		{
			monthValueStart = 153f + febValueStart;
		}
		
		if(startMonth == 8)
		{
			monthValueStart = 184f + febValueStart;
		}
		
		if(startMonth == 9)
		{
			monthValueStart = 215f + febValueStart;
		}
		
		if(startMonth == 10)
		{
			monthValueStart = 245f + febValueStart;
		}
		
		if(startMonth == 11)
		{
			monthValueStart = 276f + febValueStart;
		}
		
		if(startMonth == 12)
		{
			monthValueStart = 306f + febValueStart;
		}
		
		int startDayNumber = (int)MathLib.Floor(((monthValueStart + startDay) / 365.25f) * 365) + 1;
		
		int value = dayNumber - (startDayNumber - 1);
		
		// Dates before the start are clamped to 0, and callers treat a result below 1 as meaning
		// before the start.
		return(MathLib.Max(0, value));
	}

	int CalculateWeekDay(int year, int month, int day)
	{
		int y = year;
		int[] t = { 0, 3, 2, 5, 0, 3, 5, 1, 4, 6, 2, 4 };
		if (month < 3) y -= 1;
		// Sunday is 0 and Saturday is 6. For 2023-01-01 this gives y=2022, and
		// (2022+505-20+5+0+1)%7 = 0. weekIndex needs at least 7 entries.
		int result = (y + y / 4 - y / 100 + y / 400 + t[month - 1] + day) % 7;
		return MathLib.Abs(result);
	}
	
	void CalculateJapaneseYear()
	{
		// The imperial year is the lunar year plus 660, so 2023 gives 2683.
		japaneseImperialYear = currentLunarYear + 660;
		japaneseTraditionalMonth = new JapaneseMonth();
		japaneseMonth = currentLunarMonth;
		Log.Message("{0}\n", japaneseMonth - 1);
		dayOfWeek = new WeekDay();
		dayOfWeek.weekdayLabelEn = "None";
		dayOfWeek.weekdayLabelJp = "---";

		//Day of week info
		int tempValue = CalculateWeekDay(currentSolarYear, currentSolarMonth, currentSolarDay);
		if (weekIndex[tempValue] != null)
		{
			dayOfWeek.weekdayLabelEn = weekIndex[tempValue].weekdayLabelEn;
			dayOfWeek.weekdayLabelJp = weekIndex[tempValue].weekdayLabelJp;
		}

		//Rokuyo of the day info
		rokuyoDay = new RokuyoDay();
		// The rokuyo follows the lunar month and day: the first day of the first month takes entry 0
		// (Sensho), each day the next entry, and each month starts one entry later.
		tempValue = (currentLunarMonth + currentLunarDay - 2) % rokuyoIndex.Length;
		rokuyoDay.rokuyoLabelEn = rokuyoIndex[tempValue].rokuyoLabelEn;
		rokuyoDay.rokuyoLabelJp = rokuyoIndex[tempValue].rokuyoLabelJp;

		//Zodiac info
		int japZodiacCount = currentLunarYear - 4;
		// Year 4 maps to index 0. For example, 2023 gives (2019 % 12) = 3. Negative remainders are
		// wrapped into the range 0 to 11 below.
		int imperialZodiacIndex = (int)MathLib.Floor(japZodiacCount % 12.0f);
		if (japZodiacCount < 0)
		{
			imperialZodiacIndex = 12 - MathLib.Abs(imperialZodiacIndex);
		}
		if (imperialZodiacIndex < zodiacIndex.Length)
		{
			japaneseZodiac = new ZodiacYear();
			japaneseZodiac.zodiacLabelEn = zodiacIndex[imperialZodiacIndex].zodiacLabelEn;
			japaneseZodiac.zodiacLabelJp = zodiacIndex[imperialZodiacIndex].zodiacLabelJp;
		}

		//Zodiac Element + Yin/Yang info
		int nameID = MathLib.Abs(currentLunarYear) % 10;
		if (nameID < elementIndex.Length)
		{
			japaneseElement = new ZodiacElement();
			japaneseElement.elementLabelEn = elementIndex[nameID].elementLabelEn;
			japaneseElement.elementLabelJp = elementIndex[nameID].elementLabelJp;
			japaneseElement.inyoLabelEn = elementIndex[nameID].inyoLabelEn;
			japaneseElement.inyoLabelJp = elementIndex[nameID].inyoLabelJp;
		}

		//Japanese Nengou
		int nengoID = -1;
		// nengoIndex must be sorted by ascending startYear. Years before the first era map to
		// entry 0, and years after the last start map to the last entry.
		for (int i = 0; i < nengoIndex.Length; i++) //https://en.wikipedia.org/wiki/List_of_Japanese_eras
		{
			if (i + 1 < nengoIndex.Length)
			{
				if (currentLunarYear >= nengoIndex[i].startYear && currentLunarYear < nengoIndex[i + 1].startYear)
				{
					nengoID = i;
					break;
				}
				else if (currentLunarYear < nengoIndex[0].startYear)
				{
					nengoID = 0;
					break;
				}
			}
			else
			{
				nengoID = nengoIndex.Length - 1;
				break;
			}
		}

		japaneseNengo = new NengoYear();
		japaneseNengo.nengoLabelEn = "None";
		japaneseNengo.nengoLabelJp = "---";
		japaneseNengo.startYear = -999999;
		japaneseNengo.startDate = vec2.ONE;
		japaneseNengo.emperorNameEn = "None";
		japaneseNengo.emperorNameJp = "---";
		if (nengoID >= 0 && nengoIndex[nengoID] != null)
		{
			japaneseNengo.nengoLabelEn = nengoIndex[nengoID].nengoLabelEn;
			japaneseNengo.nengoLabelJp = nengoIndex[nengoID].nengoLabelJp;
			japaneseNengo.startYear = nengoIndex[nengoID].startYear;
			japaneseNengo.startDate = nengoIndex[nengoID].startDate;
			japaneseNengo.emperorNameEn = nengoIndex[nengoID].emperorNameEn;
			japaneseNengo.emperorNameJp = nengoIndex[nengoID].emperorNameJp;
		}

		//Count year based on the start of the japanese nengo
		japaneseNengoYear = 0;
		if (japaneseNengo != null)
		{
			// The first year of an era counts as year 1.
			japaneseNengoYear = currentLunarYear - japaneseNengo.startYear + 1;
		}
	}
}
