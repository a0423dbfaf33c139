using Unigine;

[Component(PropertyGuid = "6a5b352799ccf232c130a90197827a61b89e586f")]
public class SoundObject : Component
{
	public SoundSource[] audioPool;
	/// <summary>
	/// The x component of each range is the low end and y is the high end. The default of one gives
	/// a fixed volume and pitch.
	/// </summary>
	public vec2 volumeRange = vec2.ONE;
	public vec2 pitchRange = vec2.ONE;
	public float maxDistance = 4f;
}
