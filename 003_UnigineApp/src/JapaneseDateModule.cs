using System;
using System.Collections.Generic;
using Unigine;

[Component(PropertyGuid = "e1c815e324c3ac040bc42982031a3c1a7157099f")]
public class JapaneseDateModule : Component
{	
	public int currentSolarYear = 2023;
	public int currentSolarDayCount = 0;
	public int currentSolarMonth = 0; // 1-12
	public int currentSolarDay = 0; // day of solar month
	
	[Serializable]
	public class ZodiacYear
	{
		public string zodiacLabelEn = "";
		public string zodiacLabelJp = "";
	}
	public ZodiacYear japaneseZodiac;
	
	[Serializable]
	public class ZodiacElement
	{
		public string elementLabelEn = "";
		public string elementLabelJp = "";
		public string inyoLabelEn = "";
		public string inyoLabelJp = "";
	}
	public ZodiacElement japaneseElement;
	
	[Serializable]
	public class NengoYear
	{
		public string nengoLabelEn = "";
		public string nengoLabelJp = "";
		public int startYear = 0;
		public vec2 startDate = vec2.ONE;
		public string emperorNameEn = "";
		public string emperorNameJp = "";
		public bool southernCourt = false;
	}
	public NengoYear japaneseNengo;
	
	[Serializable]
	public class JapaneseMonth
	{
		public string monthLabelEn = "";
		public string monthLabelJp = "";
	}
	public JapaneseMonth japaneseTraditionalMonth;
	
	[Serializable]
	public class WeekDay
	{
		public string weekdayLabelEn = "";
		public string weekdayLabelJp = "";
	}
	public WeekDay dayOfWeek;
	
	[Serializable]
	public class RokuyoDay
	{
		public string rokuyoLabelEn = "";
		public string rokuyoLabelJp = "";
	}
	public RokuyoDay rokuyoDay;
	
	public ZodiacYear[] zodiacIndex;
	public ZodiacElement[] elementIndex;
	public JapaneseMonth[] monthIndex;
	public WeekDay[] weekIndex;
	public RokuyoDay[] rokuyoIndex;
	public NengoYear[] nengoIndex;
	
	public vec2 lunarYearStartDate = vec2.ZERO;
	public int currentLunarYear = 0;
	public int currentLunarDayCount = 0;
	public int currentLunarMonth = 0; // 1-12
	public int currentLunarDay = 0; // day of lunar month
	
	public int japaneseImperialYear = 0; // calculated using the lunar year (current year + 660 )
	public int japaneseNengoYear = 1; // year of current nengo
	public int japaneseMonth = 1; // traditional japanese month
	public string JapaneseSeason = "---";
	
	float moonAngleFac = -1.0f;
	float lastMoonAngleFac = -1.0f;
	float nextMoonAngleFac = -1.0f;
	List<vec2> newMoons = new List<vec2>();
	List<vec2> oldMoons = new List<vec2>();
	List<vec2> PrevPrevMoons = new List<vec2>();
	List<int> lunarMonthStartValues = new List<int>();
	
	EnvironmentModule environment;
	CelestialCalculations environmentCalcComponent;
	
	int savedYear = -1;
	int savedMonth = -1;
	int savedDay = -1;
	
	float currentSolarDayValue = 0.0f;
	
	void Init()
	{
		environment = ComponentSystem.FindComponentInWorld<EnvironmentModule>(false);
		environmentCalcComponent = GetComponent<CelestialCalculations>(environment.node);
	}
	
	float delayedUpdateTimer = 0.0f;
	
	/// <summary>
	/// Runs the date conversion about six times a second rather than every frame, and only when the
	/// environment's year, month or day has changed since the last pass.
	/// </summary>
	void Update()
	{
		delayedUpdateTimer += Game.IFps;
		
		if(delayedUpdateTimer > 0.16666667f)
		{
			delayedUpdateTimer = 0.0f;
			
			if(savedYear != environment.currentYear || savedMonth != environment.currentMonth || savedDay != environment.currentDay)
			{
				CalculateSolarYear();
				CalculateLunarYear();
				CalculateJapaneseYear();
			}
			
			// The saved values are taken from the solar fields, so a change is only noticed after
			// CalculateSolarYear has copied the new date in.
			savedYear = currentSolarYear;
			savedMonth = currentSolarMonth;
			savedDay = currentSolarDay;
		}
	}
	
	void CalculateSolarYear()
	{
		if(environment != null)
		{
			currentSolarYear = environment.currentYear;
			currentSolarMonth = environment.currentMonth;
			currentSolarDay = environment.currentDay;
			currentSolarDayValue = environment.timeOfYear;
		}
		
		currentSolarDayCount = CalculateDayNumber(currentSolarYear, currentSolarMonth, currentSolarDay,
			currentSolarYear, 1, 1);
	}
	
	void CalculateLunarYear()
	{
		if(environment != null)
		{
			// New-moon lists are rebuilt only when the year changes, since each list costs three
			// moon-angle evaluations for every day of the year.
			if (savedYear != environment.currentYear)
			{
				PrevPrevMoons = new List<vec2>();
				oldMoons = new List<vec2>();
				newMoons = new List<vec2>();
				PrevPrevMoons = CalculateNewMoons(currentSolarYear - 2);
				oldMoons = CalculateNewMoons(currentSolarYear - 1);
				newMoons = CalculateNewMoons(currentSolarYear);
				
				// The lunar year starts at the first new moon of the year when the previous year
				// held 13 or more new moons, otherwise at the second one.
				if (oldMoons.Count >= 13)
				{
					lunarYearStartDate = newMoons[0];
				}
				else if (oldMoons.Count <= 12)
				{
					lunarYearStartDate = newMoons[1];
				}
			}
			
			currentLunarDayCount = CalculateDayNumber(currentSolarYear, currentSolarMonth, currentSolarDay,
				currentSolarYear, (int)lunarYearStartDate.x, (int)lunarYearStartDate.y);
				
			currentLunarYear = currentSolarYear;
			
			// Dates before this year's lunar start belong to the previous lunar year, so the count
			// is measured from last year's starting new moon instead.
			if(currentLunarDayCount < 1)
			{
				int oldMoonIndex = 1;
				if(PrevPrevMoons.Count >= 13)
				{
					oldMoonIndex = 0;
				}
				currentLunarDayCount = currentSolarDayCount +
					CalculateDayNumber(currentSolarYear - 1, 12, 31,
					currentSolarYear - 1, (int)oldMoons[oldMoonIndex].x, (int)oldMoons[oldMoonIndex].y);
				// Caps the carried-over count, for example 370 becomes 340, so it stays inside one
				// lunar year.
				if(currentLunarDayCount > 356)
				{
					currentLunarDayCount -= 30;
				}
				currentLunarYear = currentSolarYear - 1;
			}
			
			// calculate the starts of the lunar months
			lunarMonthStartValues = new List<int>();
			int tmpCount = 1;
			for(int i = 0; i < newMoons.Count; i++)
			{
				tmpCount = CalculateDayNumber(currentSolarYear,
					(int)newMoons[i].x, (int)newMoons[i].y,
					currentSolarYear, (int)lunarYearStartDate.x, (int)lunarYearStartDate.y);
				
				// New moons before the lunar year start give a count of 0 and are left out, so
				// index 0 is always the month that starts the lunar year.
				if(tmpCount >= 1)
					lunarMonthStartValues.Add(tmpCount);
			}
			for(int i = 0; i < lunarMonthStartValues.Count; i++)
			{
				// The last known month start catches every count past it, so currentLunarMonth is
				// always set while the list is non-empty.
				if(i >= lunarMonthStartValues.Count - 1)
				{
					currentLunarMonth = i + 1;
					break;
				}
				else
				{
					if(currentLunarDayCount >= lunarMonthStartValues[i] &&
						currentLunarDayCount < lunarMonthStartValues[i + 1])
					{
						currentLunarMonth = i + 1;
						break;
					}
				}
			}
			
			
			// An empty start list makes currentLunarMonth stay at its old value, and with 0 this
			// index is -1 and throws.
			currentLunarDay = currentLunarDayCount - lunarMonthStartValues[currentLunarMonth - 1] + 1;
			if(currentLunarDay > 30)
			{
				currentLunarDay -= 30;
			}
		}
	}
	
	void CalculateJapaneseYear()
	{
		// get imperial calendar year
		japaneseImperialYear = currentLunarYear + 660;
		
		
		
		// get traditional month
		japaneseTraditionalMonth = new JapaneseMonth();
		japaneseMonth = currentLunarMonth;
		Log.Message("{0}\n", japaneseMonth - 1);
		
		// get weekday
		dayOfWeek = new WeekDay();
		dayOfWeek.weekdayLabelEn = "None";
		dayOfWeek.weekdayLabelJp = "---";
		int currentWeekday = CalculateWeekDay(currentSolarYear, currentSolarMonth, currentSolarDay);
		
		if(weekIndex[currentWeekday] != null)
		{
			dayOfWeek.weekdayLabelEn = weekIndex[currentWeekday].weekdayLabelEn;
			dayOfWeek.weekdayLabelJp = weekIndex[currentWeekday].weekdayLabelJp;
		}
		
		// get rokuyo
		rokuyoDay = new RokuyoDay();
		// Rokuyo follows the weekday shifted by two, wrapping at the length of rokuyoIndex; an
		// empty rokuyoIndex makes this divide by zero.
		int tmpRokuyo = (currentWeekday + 2) % (rokuyoIndex.Length);
		
		rokuyoDay.rokuyoLabelEn = rokuyoIndex[tmpRokuyo].rokuyoLabelEn;
		rokuyoDay.rokuyoLabelJp = rokuyoIndex[tmpRokuyo].rokuyoLabelJp;
		
		// get zodiac
		int fixedYear = currentLunarYear - 4;
		// Counts years from year 4 so that index 0 matches zodiacIndex[0]; for example 2024 gives
		// (2020 % 12) = 4. Negative years are wrapped into 1..12.
		int yearToCraft = fixedYear < 0 ? 12 - MathLib.Abs( (int)MathLib.Floor(fixedYear % 12.0f) ) : (int)MathLib.Floor(fixedYear % 12.0f);
		// A result of 12, or an index past the array, keeps the previous zodiac value.
		if(yearToCraft < zodiacIndex.Length)
		{
			japaneseZodiac = new ZodiacYear();
			japaneseZodiac.zodiacLabelEn = zodiacIndex[yearToCraft].zodiacLabelEn;
			japaneseZodiac.zodiacLabelJp = zodiacIndex[yearToCraft].zodiacLabelJp;
		}
		
		// get element
		int yearToFortune = MathLib.Abs(currentLunarYear) % 10;
		if(yearToFortune < elementIndex.Length)
		{
			japaneseElement = new ZodiacElement();
			
			japaneseElement.elementLabelEn = elementIndex[yearToFortune].elementLabelEn;
			japaneseElement.elementLabelJp = elementIndex[yearToFortune].elementLabelJp;
			japaneseElement.inyoLabelEn = elementIndex[yearToFortune].inyoLabelEn;
			japaneseElement.inyoLabelJp = elementIndex[yearToFortune].inyoLabelJp;
		}
		
		// nengo Index
		int currentNengoIndex = -1;
		// nengoIndex must be sorted by startYear; years before the first entry fall to index 0,
		// years after the last start fall to the last entry.
		for(int i = 0; i < nengoIndex.Length; i++)
		{
			if(i + 1 < nengoIndex.Length)
			{
				if(currentLunarYear >= nengoIndex[i].startYear && currentLunarYear < nengoIndex[i + 1].startYear)
				{
					currentNengoIndex = i;
					break;
				}
				else if(currentLunarYear < nengoIndex[0].startYear)
				{
					currentNengoIndex = 0;
					break;
				}
			}
			else
			{
				currentNengoIndex = nengoIndex.Length - 1;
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
		// An empty nengoIndex leaves the index at -1, and this lookup throws.
		if(nengoIndex[currentNengoIndex] != null)
		{
			japaneseNengo.nengoLabelEn = nengoIndex[currentNengoIndex].nengoLabelEn;
			japaneseNengo.nengoLabelJp = nengoIndex[currentNengoIndex].nengoLabelJp;
			japaneseNengo.startYear = nengoIndex[currentNengoIndex].startYear;
			japaneseNengo.startDate = nengoIndex[currentNengoIndex].startDate;
			japaneseNengo.emperorNameEn = nengoIndex[currentNengoIndex].emperorNameEn;
			japaneseNengo.emperorNameJp = nengoIndex[currentNengoIndex].emperorNameJp;
		}
		
		japaneseNengoYear = 0;
		if(japaneseNengo != null)
		{
			// The first year of an era counts as year 1, for example start year 2019 in 2023 gives
			// 5.
			japaneseNengoYear = currentLunarYear - japaneseNengo.startYear + 1;
		}
	}

	float CalculateMoonAngle(int year, int month, int day)
	{
		// Fixes the observer at one latitude and longitude and a constant time of day, so every
		// day's moon angle is taken at the same moment.
		environmentCalcComponent.y = year;
		environmentCalcComponent.m = month;
		environmentCalcComponent.D = day;
		environmentCalcComponent.UT = 5.0169449f;
		environmentCalcComponent.local_latitude = 35.011665f;
		environmentCalcComponent.local_longitude = 135.75385f;
		environmentCalcComponent.tzOffset = 0;
		environmentCalcComponent.dstOffset = 1;
		
		vec3 N = new vec3(0.0f, 0.0f, 0.0f);
		vec3 N1 = new vec3(0.0f, 0.0f, 0.0f);
		vec3 aLon = new vec3(282.9404f, 0.00004709350f, 1.0f);
		vec3 bLat = new vec3(1.0f, 0.0f, 0.0f);
		vec3 cDist = new vec3(0.016709f, 0.00000000115100f, -1.0f);
		vec3 dRot = new vec3(356.0470f, 0.9856f, 1.0f);
		
		vec2 SunPosition = environmentCalcComponent.CalculateNode(0, N, N1, aLon, bLat, cDist, dRot, dRot);
		
		SunPosition.x = RoundDigit(SunPosition.x, 3);
		SunPosition.y = RoundDigit(SunPosition.y, 3) - 0.5f + environment.setRotation;
		
		vec3 sunDirection = new vec3(0.0f, 90.0f - SunPosition.x, -SunPosition.y + 180);
		
		vec3 No = new vec3(125.1228f, 0.0529538100f, -1.0f);
		vec3 No1 = new vec3(5.1454f, 0.0f, 0.0f);
		vec3 di = new vec3(318.0634f, 0.1643573200f, 1.0f);
		vec3 Perio = new vec3(60.2666f, 0.0f, 0.0f);
		vec3 MEcc = new vec3(0.0549f, 0.0f, 0.0f);
		vec3 Lvec = new vec3(115.3654f, 13.0649930000f, 1.0f);
		vec3 avec = new vec3(356.0470f, 0.9856f, 1.0f);
		
		vec2 MoonPosition = environmentCalcComponent.CalculateNode(1, No, No1, di, Perio, MEcc, Lvec, avec);
		
		MoonPosition.x = RoundDigit(MoonPosition.x, 3);
		MoonPosition.y = RoundDigit(MoonPosition.y, 3) - 0.5f + environment.setRotation;
		
		vec3 moonDirection = new vec3(0.0f, 90.0f - MoonPosition.x, -MoonPosition.y + 180);
		
		// The smallest sun-moon angle marks a new moon, which is what CalculateNewMoons looks for.
		float angleFac = MathLib.Angle(sunDirection, moonDirection);
		
		return angleFac;
	}
	
	List<vec2> CalculateNewMoons(int year)
	{
		List<vec2> moons = new List<vec2>();
		
		for(int m = 1; m <= 12; m++)
		{
			// determine number of days in a month
			float numberDaysMonth = 31.0f;
			
			if(m == 2)
			{
				// Treats every year divisible by 4 as a leap year, with no century rule.
				numberDaysMonth = (year / 4.0f) - MathLib.Floor(year / 4.0f) == 0.0f ? 29.0f : 28.0f;
			}
			
			if(m == 4 || m == 6 || m == 9 || m == 11)
				numberDaysMonth = 30.0f;
			// calculate moon angle and compare with those of the days before and after
			
			for(int d = 1; d <= numberDaysMonth; d++)
			{
				// Day 0 and the day after the month's end are passed on as they are; the
				// calculator gets them unchanged.
				lastMoonAngleFac = CalculateMoonAngle(year, m, d - 1);
				moonAngleFac = CalculateMoonAngle(year, m, d);
				nextMoonAngleFac = CalculateMoonAngle(year, m, d + 1);
				
				// A day is a new moon when its angle is lower than both neighbours; on a tie
				// neither day is counted.
				if(moonAngleFac < lastMoonAngleFac && moonAngleFac < nextMoonAngleFac)
				{
					moons.Add(new vec2(m, d));
				}
			}
		}
		
		return moons;
	}
	
	/// <summary>
	/// Returns the 1-based day offset of a date from a start date within the same year, for example
	/// 15 January from 1 January gives 15; results below zero are clamped to 0.
	/// </summary>
	int CalculateDayNumber(int year, int month, int day, int startYear, int startMonth, int startDay)
	{
		float tmpMonth = 0.0f;
		float tmpDaysInFebruary = 28.0f;
		
		// determinine if the year is a leap year - we need to know because it has 29 days instead of 28
		if((year / 4.0f) - MathLib.Floor(year / 4.0f) == 0.0f)
		{
			tmpDaysInFebruary = 29.0f;
		}
		else
		{
			tmpDaysInFebruary = 28.0f;
		}
		
		// calulcate number of days from start of the year
		if(month == 2)
			tmpMonth = 31.0f;
		if(month == 3)
			tmpMonth = 31.0f + tmpDaysInFebruary;
		if(month == 4)
			tmpMonth = 62.0f + tmpDaysInFebruary;
		if(month == 5)
			tmpMonth = 92.0f + tmpDaysInFebruary;
		if(month == 6)
			tmpMonth = 123.0f + tmpDaysInFebruary;
		if(month == 7)
			tmpMonth = 153.0f + tmpDaysInFebruary;
		if(month == 8)
			tmpMonth = 184.0f + tmpDaysInFebruary;
		if(month == 9)
			tmpMonth = 215.0f + tmpDaysInFebruary;
		if(month == 10)
			tmpMonth = 245.0f + tmpDaysInFebruary;
		if(month == 11)
			tmpMonth = 276.0f + tmpDaysInFebruary;
		if(month == 12)
			tmpMonth = 306.0f + tmpDaysInFebruary;
		
		// Scaling by 365/365.25 can lose one day late in the year, for example day 365 becomes
		// 364.
		float yearTmp = ( ( tmpMonth + day ) / 365.25f );
		
		int yearsElapsedDays = (int)MathLib.Floor(yearTmp * 365.0f) + 1;
		
		// determinine if the year is a leap year - we need to know because it has 29 days instead of 28
		if((startYear / 4.0f) - MathLib.Floor(startYear / 4.0f) == 0.0f)
		{
			tmpDaysInFebruary = 29.0f;
		}
		else
		{
			tmpDaysInFebruary = 28.0f;
		}
		
		// calulcate number of days from start of the year
		tmpMonth = 0.0f;
		if(startMonth == 2)
			tmpMonth = 31.0f;
		if(startMonth == 3)
			tmpMonth = 31.0f + tmpDaysInFebruary;
		if(startMonth == 4)
			tmpMonth = 62.0f + tmpDaysInFebruary;
		if(startMonth == 5)
			tmpMonth = 92.0f + tmpDaysInFebruary;
		if(startMonth == 6)
			tmpMonth = 123.0f + tmpDaysInFebruary;
		if(startMonth == 7)
			tmpMonth = 153.0f + tmpDaysInFebruary;
		if(startMonth == 8)
			tmpMonth = 184.0f + tmpDaysInFebruary;
		if(startMonth == 9)
			tmpMonth = 215.0f + tmpDaysInFebruary;
		if(startMonth == 10)
			tmpMonth = 245.0f + tmpDaysInFebruary;
		if(startMonth == 11)
			tmpMonth = 276.0f + tmpDaysInFebruary;
		if(startMonth == 12)
			tmpMonth = 306.0f + tmpDaysInFebruary;
		
		yearTmp = ( ( tmpMonth + startDay ) / 365.25f );
		
		int startYearsElapsedDays = (int)MathLib.Floor(yearTmp * 365.0f) + 1;
		
		// return the distance between both elapsed days --> correct for accidentally getting negative lenghts
		return MathLib.Max(0, yearsElapsedDays - (startYearsElapsedDays - 1) );
	}
	
	int CalculateWeekDay(int year, int month, int day)
	{
		int M = year;
		// Per-month offsets for weekday arithmetic; January and February are counted against the
		// year before.
		int[] Month = {0, 3, 2, 5, 0, 3, 5, 1, 4, 6, 2, 4};

		if(month < 3)
		{
			M--;
		}

		// Gives 0 for Sunday through 6 for Saturday on the Gregorian calendar, which is how
		// weekIndex is indexed.
		int result = ( (M + (M/4) - (M/100) + (M/400) + Month[month - 1] + day ) % 7);
		
		return MathLib.Abs(result);
	}
	
	/// <summary>
	/// Rounds to a number of decimal places, for example 12.34567 with 3 gives 12.346.
	/// </summary>
	static float RoundDigit(float value, int digits)
	{
		float temp = MathLib.Pow(10f, digits);
		float scaled = value * temp;
		return MathLib.Round(scaled) / temp;
	}
}
