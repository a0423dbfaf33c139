using Unigine;

/// <summary>
/// Conversions between the world's double-precision coordinates and single-precision local ones.
/// </summary>
public static class ConvertTo
{
	/// <summary>
	/// A world vector as a local one; the caller reads it in single precision through .vec3.
	/// </summary>
	public static dvec3 Global2Local(dvec3 v)
	{
		return v;
	}
}
