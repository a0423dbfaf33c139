/*
 * Holds editor-set sound data only: a source pool, volume and pitch ranges and a distance.
 */
using Unigine;

[Component(PropertyGuid = "6a5b352799ccf232c130a90197827a61b89e586f")]
public class SoundObject : Component
{
	public SoundSource[] audioPool;
	public vec2 volumeRange = new vec2(1.0f, 1.0f);
	public vec2 pitchRange = new vec2(1.0f, 1.0f);
	public float maxDistance = 4.0f;
}
