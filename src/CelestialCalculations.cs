using Unigine;

/// <summary>
/// Orbital and celestial angle helpers; unless noted, angles are in degrees.
/// </summary>
[Component(PropertyGuid = "c9fde7b555e17009e98cf065119d8277c0a8c19f")]
public class CelestialCalculations : Component
{
	// variables
	[HideInEditor]
	public int dstOffset;  //daylight savings time offset
	[HideInEditor]
	public int tzOffset;   //timezone offset
	[HideInEditor]
	public int yamt;       //year amount of days
	[HideInEditor]
	public float eclipticoffset;
	[HideInEditor]
	public float day;      //calculating day
	[HideInEditor]
	public int y, m, D;      //temporary dates
	[HideInEditor]
	public float UT;       //universal time
	[HideInEditor]
	public float LT;       //local time
	[HideInEditor]
	public float local_latitude;
	[HideInEditor]
	public float local_longitude;
	[HideInEditor]
	public float Epoch;
	[HideInEditor]
	public int iteration;  //iteration for recalculation

	//outcoming data members
	[HideInEditor]
	public float azimuth;  //sun angular position by azimuth
	[HideInEditor]
	public float altitude; //sun angular position by elevation
	[HideInEditor]		 
	public float moonApogee;
	[HideInEditor]
	public float ecl;

	//in-class use functions
	public vec2 CalculateNode(int type, vec3 lN, vec3 li, vec3 lw, vec3 la, vec3 le, vec3 lM, vec3 solarMean)
	{
		//trig
		float Eccentric;
		float ve, v, E1, dE;

		// Universal time in hours from the callers' clock, and the day number: day 0.0 is 2000
		// January 0.0 (integer division as in the day-number formula).
		float ut = UT + dstOffset - tzOffset;
		double d = 367 * y - 7 * (y + (m + 9) / 12) / 4 + 275 * m / 9 + D - 730530 + ut / 24.0;
		day = (float)d;

		// Each element is packed as (value at the epoch, daily rate, sign of the rate).
		float N = Rev((float)(lN.x + lN.z * lN.y * d));
		float incl = (float)(li.x + li.z * li.y * d);
		float w = Rev((float)(lw.x + lw.z * lw.y * d));
		float a = (float)(la.x + la.z * la.y * d);
		Eccentric = (float)(le.x + le.z * le.y * d);
		ve = Rev((float)(lM.x + lM.z * lM.y * d));
		ecl = 23.4393f - 3.563E-7f * day;

		// Eccentric anomaly from Kepler's equation, iterated until the correction is small, at
		// most 20 times.
		E1 = ve + (180.0f / Unigine.Consts.PI) * Eccentric * Sind(ve) * (1.0f + Eccentric * Cosd(ve));
		for (iteration = 0; iteration < 20; iteration++)
		{
			dE = (E1 - (180.0f / Unigine.Consts.PI) * Eccentric * Sind(E1) - ve) / (1.0f - Eccentric * Cosd(E1));
			E1 -= dE;
			if (MathLib.Abs(dE) < 1.0E-4f) break;
		}

		// true anomaly and distance
		float xOrbit = a * (Cosd(E1) - Eccentric);
		float yOrbit = a * MathLib.Sqrt(1.0f - Eccentric * Eccentric) * Sind(E1);
		v = Atan2d(yOrbit, xOrbit);
		float dist = MathLib.Sqrt(xOrbit * xOrbit + yOrbit * yOrbit);

		// ecliptic position
		float xh, yh, zh;

		// Determine type for use
		switch (type)
		{
			case 1: // Moon
				xh = dist * (Cosd(N) * Cosd(v + w) - Sind(N) * Sind(v + w) * Cosd(incl));
				yh = dist * (Sind(N) * Cosd(v + w) + Cosd(N) * Sind(v + w) * Cosd(incl));
				zh = dist * Sind(v + w) * Sind(incl);
				break;

			case 3: // Mars, Jupiter, Neptune
				float r = li.x * (1 - Eccentric * Cosd(E1));
				float xv = r * Cosd(v);
				// The same as Sind(v) written out inline.
				float yv = r * MathLib.Sin(v * (Unigine.Consts.PI / 180f));
				float vlong = Atan2d(yv, xv);
				return new vec2(vlong + li.y - li.z, r);

			case 4: // Venus
				return new vec2(v + li.y, MathLib.Sqrt((lw.x * lw.x) + (li.x * li.x) - (2.0f * li.x * lw.x) * Cosd(lw.y - lN.x)));

			case 5: // Mercury
				float r5 = li.x * (1.0f - Eccentric * Cosd(E1));
				float xv5 = r5 * Cosd(v);
				float yv5 = r5 * MathLib.Sin(v * (Unigine.Consts.PI / 180f));
				float vlong5 = Atan2d(yv5, xv5);
				float lambdaMercury = vlong5 + li.y;
				return new vec2(lambdaMercury - li.z, r5);

			default: // sun (ecliptic longitude v + w)
				xh = dist * Cosd(v + w);
				yh = dist * Sind(v + w);
				zh = 0f;
				break;
		}

		// ecliptic to equatorial: right ascension and declination
		float xe = xh;
		float ye = yh * Cosd(ecl) - zh * Sind(ecl);
		float ze = yh * Sind(ecl) + zh * Cosd(ecl);
		float ra = Atan2d(ye, xe);
		float dec = Atan2d(ze, MathLib.Sqrt(xe * xe + ye * ye));

		// local sidereal time from the sun's mean longitude (its M plus its perihelion) plus 180
		// degrees, the universal time and the longitude; then the hour angle
		float solarM = (float)(solarMean.x + solarMean.z * solarMean.y * d);
		float sidereal = Rev(solarM + 282.9404f + 4.70935E-5f * day + 180.0f + ut * 15.0f + local_longitude);
		float hourAngle = sidereal - ra;

		// horizontal coordinates for the latitude
		float x = Cosd(hourAngle) * Cosd(dec);
		float yy = Sind(hourAngle) * Cosd(dec);
		float z = Sind(dec);
		float xhor = x * Sind(local_latitude) - z * Cosd(local_latitude);
		float zhor = x * Cosd(local_latitude) + z * Sind(local_latitude);

		azimuth = Rev(Atan2d(yy, xhor) + 180.0f);
		altitude = Asind(zhor);
		return new vec2(altitude, azimuth);
	}

	// generic convenience functions for sin/cos/tan and arc versions
	public float Sind(float x)  // x in degrees
	{
		// Converts degrees to radians: 180 becomes PI.
		return MathLib.Sin(x * (Unigine.Consts.PI * 2.0f / 360.0f));
	}

	public float Cosd(float x)  // x in degrees
	{
		return MathLib.Cos(x * (Unigine.Consts.PI * 2.0f / 360.0f));
	}

	public float Tand(float x)  // x in degrees
	{
		return MathLib.Tan(x * (Unigine.Consts.PI * 2.0f / 360.0f));
	}

	public float Asind(float x)  // return degrees
	{
		// Converts the result to degrees, so Asind(1) gives 90.
		return MathLib.Asin(x) * (360.0f / (Unigine.Consts.PI * 2.0f));
	}

	public float Acosd(float x)  // return degrees
	{
		return MathLib.Acos(x) * (360.0f / (Unigine.Consts.PI * 2.0f));
	}

	public float Atand(float x)  // return degrees
	{
		return MathLib.Atan(x) * (360.0f / (Unigine.Consts.PI * 2.0f));
	}

	/// <summary>
	/// The first argument is the numerator, as in MathLib.Atan2.
	/// </summary>
	public float Atan2d(float x, float y) // return degrees
	{
		return MathLib.Atan2(x, y) * (360.0f / (Unigine.Consts.PI * 2.0f));
	}

	public float Rev(float x) // x is value to revolved around circle
	{
		// Wraps into [0, 360): -30 gives 330 and 725 gives 5.
		return x - MathLib.Floor(x * (1.0f / 360.0f)) * 360.0f;
	}

	public float Cbrt(float x)  // Calculates cube root
	{
		// Sign is applied separately because Pow of a negative base with a fractional exponent is
		// not real. Example: Cbrt(-8) gives -2.
		return MathLib.Sign(x) * MathLib.Pow(MathLib.Abs(x), 1.0f / 3.0f);
	}

	// Calculates the arctangent of y and x using the signs of the two to determine the quadrant of the result.
	// A given arbitrary point has the coordinates (a,b).
	// The angle PHI its vector forms with the OX axis ranges from (-PI) to PI,
	// and its tangent is b / a.
	// atan2 (y, x) must return PHI value.
	// The following are atan2 () values for some points in different quarters:
	// atan2(0, 5 ) = 0      // 1 quarter
	// atan2(5, 5)  = PI / 4 // 1 quarter
	// atan2(5, 0)  = PI / 2 // 
	public float Atan2(float y, float x)
	{
		// For x < 0 the quadrant is corrected with ±PI according to the sign of y. When x is 0 the
		// point lies on the Y axis: PI / 2 above, -PI / 2 below, and 0 at the origin.
		if (x > 0) // 1 and 4 Quarters
		{
			return MathLib.Atan(y / x);
		}

		if (x == 0)
		{
			return y > 0 ? Unigine.Consts.PI / 2.0f : (y < 0 ? -Unigine.Consts.PI / 2.0f : 0.0f);
		}

		// 2 and 3 quarters
		if (y >= 0)
		{
			return MathLib.Atan(y / x) + Unigine.Consts.PI;
		}

		return MathLib.Atan(y / x) - Unigine.Consts.PI;
	}

	public float SolveAngle(float deg) // Finds a certain angle to make it readable to our worldscape. A simplified and macro version of Rev, or if you wanna look at it from another point of view
	{
		// deg of 0 gives 0 in the divisor.
		return (1.7f - (1 * MathLib.Sign(deg)) / MathLib.Degree(deg));
	}
}
