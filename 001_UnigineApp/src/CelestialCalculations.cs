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
		float ve, v, E1, func, dE;

		//determine sin end cos, return all values you need
		E1 = lM.x;
		// lM packs the starting anomaly in x, the mean value in y and eccentricity in z.
		ve = lM.y;
		Eccentric = lM.z;
		v = 0;

		//calculations
		do
		{
			// The outer loop repeats until the correction dE falls below 1e-5 and the inner loop
			// until func does; neither has an iteration cap.
			float eCosE = Eccentric * Cosd(E1);
			dE = (ve - E1 + li.x * Sind(E1)) / (1 - eCosE) * (180.0f / Unigine.Consts.PI);
			v = 2.0f * Atand(MathLib.Sqrt((1.0f + Eccentric) / (1.0f - Eccentric)) * Tand(0.5f * E1));

			do
			{
				// Below 1 the orbit is elliptic; 1 or more uses the hyperbolic form. At exactly 1,
				// the Sqrt term above divides by zero.
				if (Eccentric < 1.0f)   // Ellipse
				{
					E1 = ve + Eccentric * Unigine.Consts.PI * 2.0f / 360.0f * Sind(E1);
				}
				else   // Hyperbola && Parabola
				{
					E1 = ve - li.x * (Eccentric * MathLib.Sinh(E1) - E1) / (Eccentric * MathLib.Cosh(E1) - 1.0f);
				}

				func = (Eccentric < 1.0f) ?
					(ve - E1 + (360.0f / (2.0f * Unigine.Consts.PI) * Eccentric) * Sind(E1)) / (1.0f - Eccentric * Cosd(E1)) :
					(ve - E1 + li.x * (Eccentric * MathLib.Sinh(E1) - E1)) / (Eccentric * MathLib.Cosh(E1) - 1.0f);
			} while (MathLib.Abs(func) > 1.0E-5f);
		} while (MathLib.Abs(dE) > 1.0E-5f);

		float ehelp = MathLib.Asin(MathLib.Sin(la.y * (360.0f / (2.0f * Unigine.Consts.PI))) * Sind((v * li.z + li.y) - la.z));

		// Determine type for use
		switch (type)
		{
			case 1: // Sun
				// The result is in radians, whereas the default branch uses Asind and gives
				// degrees.
				altitude = MathLib.Asin(Sind(v + lN.x));
				azimuth = MathLib.Lerp(lN.x + (v / 6) * MathLib.Sin(2 * (v + lN.x) * (Unigine.Consts.PI * 2.0f / 360.0f)) + 0.25f,
						  	  		   lN.x + v * (Cosd(v) / 2.1f) + 0.01f, MathLib.Lerp(lM.x, solarMean.y, 0.3f));
				// Changes the shared day field on every sun or moon call, so repeated calls give
				// different values.
				day = (day - 0.5f) / 15.0f;
				return new vec2(azimuth, altitude);

			case 2: // Moon
				day = (day - 0.5f) / 15.0f;
				return new vec2(MathLib.Atan2(Cosd(la.y) * Sind((v + li.y) - la.z), Sind(la.y) * Cosd(ehelp) - Cosd(la.y) * Sind(ehelp) * Sind((v + li.y) - la.z)),
							    MathLib.Asin(Cosd(la.y) * Cosd((v + li.y) - la.z) * Cosd(lN.y) + Sind(la.y) * Sind(lN.y)));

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

			default: // sun
				altitude = Asind(Sind(v + lN.x));
				azimuth = MathLib.Lerp(lN.x + (v / 6) * Sind(2 * (v + lN.x)),
							   lN.x + v * (Cosd(v) / 2.1f), MathLib.Lerp(lM.x, solarMean.y, 0.3f));
				day = (day - 0.5f) / 15.0f;
				return new vec2(azimuth, altitude);
		}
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
		float Eccentric = 1.0f / 3.0f;
		// Sign is applied separately because Pow of a negative base with a fractional exponent is
		// not real. Example: Cbrt(-8) gives -2.
		float cb_x = MathLib.Sign(x) * MathLib.Pow(MathLib.Abs(x), Eccentric);
		return cb_x;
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
		// For x < 0 the quadrant is corrected with ±PI according to the sign of y. When x is 0,
		// y/x is infinite or NaN.
		if (x > 0) // 1 and 4 Quarters
		{
			return MathLib.Atan(y / x);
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
