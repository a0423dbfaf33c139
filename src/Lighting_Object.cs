using Unigine;

[Component(PropertyGuid="1b5a285dfd1de6ef79ec7aff83c0840abc65eef3")]
public class Lighting_Object : Component
{
	public enum LightType
	{
		Outdoor = 0,
		Indoor = 1,
		Off = 2
	}

	//Outdoor, indoor or off
	public LightType lightType = LightType.Outdoor;
	/// <summary>
	/// alwaysOn is stored here and not read in this component.
	/// </summary>
	public bool alwaysOn = false;

	//Unfortunately "Light Source" can only adress one material, thus we need multiliple light nodes in our objects
	public LightOmni lightNode;
	public Node distantLight;

	public float flickerAmount = 0.25f;
	public float flickerSpeed = 1.0f;
	public float positionDiming = 0.85f;

	public float jitterAmount = 0.25f;
	public float jitterSpeed = 1.0f;
}
