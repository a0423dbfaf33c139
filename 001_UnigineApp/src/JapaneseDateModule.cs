using System;
using Unigine;

/// <summary>
/// Editor-facing state for the calendar; fields are public so the property system can expose and
/// serialize them, and this class holds no logic of its own.
/// </summary>
[Component(PropertyGuid = "e1c815e324c3ac040bc42982031a3c1a7157099f")]
public class JapaneseDateModule : Component
{
    #region Variables

    public int currentSolarYear;
    public int currentSolarDayCount;
    public int currentSolarMonth;
    public int currentSolarDay;

    /// <summary>
    /// Stored as a two-component vector, so a date here is a pair of numbers rather than a calendar
    /// type.
    /// </summary>
    public vec2 lunarYearStartDate;

    public int currentLunarYear;
    public int currentLunarDayCount;
    public int currentLunarMonth;
    public int currentLunarDay;

    public int japaneseImperialYear;

    /// <summary>
    /// Serializable nested types let each label pair be edited as one grouped entry in the editor.
    /// </summary>
    [System.Serializable]
    public class ZodiacYear
    {
        public string zodiacLabelEn;
        public string zodiacLabelJp;
    }
    public ZodiacYear japaneseZodiac;

    [System.Serializable]
    public class ZodiacElement
    {
        public string elementLabelEn;
        public string elementLabelJp;
        public string inyoLabelEn;
        public string inyoLabelJp;
    }
    public ZodiacElement japaneseElement;


    [System.Serializable]
    public class NengoYear
    {
        public string nengoLabelEn;
        public string nengoLabelJp;

        /// <summary>
        /// The start date is held both as a year and as a vec2 pair, so each era entry needs both
        /// set.
        /// </summary>
        public int startYear;
        public vec2 startDate;

        public string emperorNameEn;
        public string emperorNameJp;

        public bool southernCourt;
    }
    public NengoYear japaneseNengo;
    public int japaneseNengoYear;


    [System.Serializable]
    public class JapaneseMonth
    {
        public string monthLabelEn;
        public string monthLabelJp;
    }
    public int japaneseMonth;
    public JapaneseMonth japaneseTraditionalMonth;
    [System.Serializable]
    public class WeekDay
    {
        public string weekdayLabelEn;
        public string weekdayLabelJp;
    }
    public WeekDay dayOfWeek;


    [System.Serializable]
    public class RokuyoDay
    {       
        public string rokuyoLabelEn;
        public string rokuyoLabelJp;
    }
    public RokuyoDay rokuyoDay;
    public string JapaneseSeason;

    /// <summary>
    /// Lookup tables filled in the editor; an empty array leaves nothing to pick from.
    /// </summary>
    public ZodiacYear[] zodiacIndex;
    public ZodiacElement[] elementIndex;
    public JapaneseMonth[] monthIndex;
    public WeekDay[] weekIndex;
    public RokuyoDay[] rokuyoIndex;
    public NengoYear[] nengoIndex;
    #endregion
}
