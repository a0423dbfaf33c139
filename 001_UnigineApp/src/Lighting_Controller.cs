using Unigine;

/// <summary>
/// Global light settings shared by light objects.
/// </summary>
[Component(PropertyGuid = "1c385dbd685f1c890eed6c3306c10ddbbcc16022")]
public class Lighting_Controller : Component
{	
	public bool dimLightOverTime;
	/// <summary>
	/// Distance limit for active lights; units follow the scene.
	/// </summary>
	public float lightActiveDistance;

	public float outdoorActivation;
	public float indoorActivation;

	public float globalLightTint;
	public float globalLightIntensity;

	public float globalLightFlicker;
	public float globalLightFlickerSpeed;

	public float globalLightJitter;
	public float globalLightJitterSpeed;
}
