using Unigine;

/// <summary>
/// Pool of sound sources with volume and pitch ranges given as vec2 pairs.
/// </summary>
[Component(PropertyGuid = "6a5b352799ccf232c130a90197827a61b89e586f")]
public class SoundObject : Component
{
    public SoundSource[] audioPool;
    public vec2 volumeRange;
    public vec2 pitchRange;
    public float maxDistance;
}
