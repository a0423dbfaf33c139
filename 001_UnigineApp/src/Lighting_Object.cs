using Unigine;

/// <summary>
/// Per-light settings; the omni light and a separate distant node are referenced independently.
/// </summary>
[Component(PropertyGuid = "1b5a285dfd1de6ef79ec7aff83c0840abc65eef3")]
public class Lighting_Object : Component
{
	
	public LightOmni lightNode;
	public Node distantLight;

	/// <summary>
	/// Off is a member of the light type itself, separate from the alwaysOn flag.
	/// </summary>
	public enum LightType
	{
		Outdoor,
		Indoor,
		Off,
	}
	public LightType lightType;

	public bool alwaysOn;

	public float flickerAmount;
	public float flickerSpeed;
	
	public float positionDiming;

	public float jitterAmount;
	public float jitterSpeed;
}
