/*
 * Sets EnvironmentModule's date and clock fields, steps frames, and checks the derived day and
 * year fractions, the running clock, the sun and moon, sunrise and sunset, and where the GI probes
 * sit. Each test gets a fresh EnvironmentWorld from the field initializer, so the module starts at
 * the defaults these asserts rely on: noon (timeOfDay 0.5) on day 1 of month 10.
 */
using Unigine;
using Xunit;

/// <summary>
/// Clock, date, sun and moon: EnvironmentModule and CelestialCalculations on one node, with sun
/// and moon lights and a Controller_Master holding the camera and the player.
/// </summary>
public class EnvironmentTests : EngineTest
{
	readonly EnvironmentWorld world = new EnvironmentWorld();
	readonly EnvironmentModule env;

	public EnvironmentTests() { env = world.env; }

	[Theory]
	[InlineData(2023, 10, 1, 274)]
	[InlineData(2024, 1, 10, 10)]
	[InlineData(2024, 2, 29, 60)]
	[InlineData(2023, 12, 31, 365)]
	public void InitDerivesTheFractionsAndTheDateStays(int year, int month, int day, int dayOfYear)
	{
		(env.currentYear, env.currentMonth, env.currentDay) = (year, month, day);
		Frames(10);

		Assert.Equal(0.5f, env.timeOfDay, 4);
		// timeOfYear is the day of the year over 365.25: 29 February 2024 is day 31 + 29 = 60, and
		// 31 December 2023 is day 365.
		Assert.Equal(dayOfYear / 365.25f, env.timeOfYear, 4);
		Assert.Equal((year, month, day), (env.currentYear, env.currentMonth, env.currentDay));
	}

	[Fact]
	public void AutoTimeAdvancesTheClockAndPassesMidnightIntoTheNextDay()
	{
		env.currentHour = 23;
		env.currentMinute = 50;
		env.timeCurves = new Curve2d();
		env.timeCurves.AddKey(0f, 1f);
		env.timeCompression = 600f;
		env.autoTime = true;

		// Twenty game minutes pass in 120 frames, from 23:50 to 00:10, so midnight moves the date
		// from day 1 to day 2 of month 10 and timeOfDay restarts at 10/1440.
		Frames(120);

		Assert.Equal((0, 10), (env.currentHour, env.currentMinute));
		Assert.Equal((10, 2), (env.currentMonth, env.currentDay));
		Assert.Equal(10f / 1440f, env.timeOfDay, 4);
	}

	[Fact]
	public void AnHourTypedWhileTheClockRunsIsAppliedAndTheClockGoesOn()
	{
		env.timeCurves = new Curve2d();
		env.timeCurves.AddKey(0f, 1f);
		env.timeCompression = 600f;
		env.autoTime = true;
		Frames(1);

		// An hour typed while autoTime runs takes effect on the next frame as 18:00 and is not
		// overwritten by the running clock.
		env.currentHour = 18;
		Frames(1);
		Assert.Equal((18, 0), (env.currentHour, env.currentMinute));

		// Sixty frames at the rate above add ten minutes.
		Frames(60);
		Assert.Equal((18, 10), (env.currentHour, env.currentMinute));
	}

	[Fact]
	public void TypedFieldsRebuildTheFractions()
	{
		Frames(2);
		env.currentHour = 18;
		env.currentDay = 15;
		Frames(5);

		Assert.Equal(0.75f, env.timeOfDay, 4);
		// Days through September total 273, so day 15 of month 10 gives (273 + 15) / 365.25, and
		// 18:00 gives 18 / 24 = 0.75.
		Assert.Equal((273f + 15f) / 365.25f, env.timeOfYear, 4);
		Assert.Equal((18, 10, 15), (env.currentHour, env.currentMonth, env.currentDay));
	}

	[Fact]
	public void TheSunAndMoonTurnWithTheClock()
	{
		Frames(2);
		// At the default noon the sun sits about 51.8 degrees up. At midnight it is about 57.7
		// degrees below, and the night factors of both post materials reach 1.
		Assert.InRange(env.daylightAngle, 51.3f, 52.3f);
		Assert.Equal(0f, world.postFX.GetParameterFloat("Day Fac"));
		quat moon = env.moonObject.Rotation;
		Assert.False(float.IsNaN(moon.x + moon.y + moon.z + moon.w));
		Assert.NotEqual(0f, new vec3(moon.x, moon.y, moon.z).length());

		env.currentHour = 0;
		Frames(2);
		Assert.InRange(env.daylightAngle, -58.2f, -57.2f);
		Assert.Equal(1f, world.postFX.GetParameterFloat("Night Fac"));
		Assert.Equal(1f, world.postEnv.GetParameterFloat("NightFac"));
	}

	[Theory]
	[InlineData(2023, 10, 1, 5f * 60 + 45, 6f * 60 + 5, 17f * 60 + 30, 17f * 60 + 50)]
	[InlineData(2024, 12, 21, 7f * 60, 7f * 60 + 15, 16f * 60 + 40, 16f * 60 + 55)]
	public void SunriseAndSunsetOverKyoto(int year, int month, int day, float riseFrom, float riseTo, float setFrom, float setTo)
	{
		(env.currentYear, env.currentMonth, env.currentDay) = (year, month, day);
		Frames(1);

		// Rise and set are day fractions, and times 1440 they become minutes after midnight, so
		// 5:45 to 6:05 is 345 to 365. CelestialCalculations' m and D must hold the month and day
		// between two calls, and the second call must give the same result.
		env.CalculateSunriseSunset(out float rise, out float set, year, env.timeOfYear);
		CelestialCalculations probe = env.node.GetComponent<CelestialCalculations>();
		Assert.Equal((month, day), (probe.m, probe.D));
		env.CalculateSunriseSunset(out float riseAgain, out float setAgain, year, env.timeOfYear);

		Assert.InRange(rise * 1440f, riseFrom, riseTo);
		Assert.InRange(set * 1440f, setFrom, setTo);
		Assert.Equal((rise, set), (riseAgain, setAgain));
	}

	[Fact]
	public void GiProbesFollowThePlayerOrTheEditorCamera()
	{
		world.player.WorldPosition = new dvec3(10, 0, 0);
		world.camera.WorldPosition = new dvec3(0, 20, 5);
		Frames(1);
		// The diffuse probe sits 16.5 above the point it follows and the specular probe 2.5 above
		// it. In editor mode it follows the camera instead, so a camera at height 5 puts the
		// diffuse probe at 21.5.
		Assert.Equal(new dvec3(10, 0, 16.5), env.giProbe.WorldPosition);
		Assert.Equal(new dvec3(10, 0, 2.5), env.giProbeSpecular.WorldPosition);

		world.master.SetControllerEditor();
		Frames(1);
		Assert.Equal(new dvec3(0, 20, 21.5), env.giProbe.WorldPosition);
	}
}
