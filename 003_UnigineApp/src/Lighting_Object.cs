using Unigine;

[Component(PropertyGuid = "1b5a285dfd1de6ef79ec7aff83c0840abc65eef3")]
public class Lighting_Object : Component
{
	public enum LightType
	{
		Outdoor,
		Indoor,
		Off
	}

	public LightOmni lightNode;
	/// <summary>
	/// Node for the far light, kept apart from the omni light.
	/// </summary>
	public Node distantLight;
	/// <summary>
	/// Off is a third mode next to Outdoor and Indoor.
	/// </summary>
	public LightType lightType = LightType.Outdoor;

	public bool alwaysOn = false;

	public float flickerAmount = 0.25f;
	public float flickerSpeed = 1.0f;
	public float positionDiming = 0.85f;
	public float jitterAmount = 0.25f;
	public float jitterSpeed = 1.0f;
}
