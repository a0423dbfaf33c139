using Unigine;

/// <summary>
/// Wind soundscape made of several layered sources, each with its own volume field.
/// </summary>
[Component(PropertyGuid = "36f13cf5bceddade7766ac19b4471043c6960b53")]
public class Soundscape_Controller : Component
{	
	public float globalWindSpeed;

	public bool fadeVolume;
	public float fadeSpeed;
	public float masterVolume;

	public bool useHeightDifferential;
	public bool useWindSpeed;

	public Node windAudioObject;
	public SoundSource windBase;
	public SoundSource windBaseLow;
	public SoundSource windTurbLow;
	public SoundSource windTurbHigh;
	public SoundSource windHigh;
	public SoundSource windGust;
	public SoundSource windNoise;

	/// <summary>
	/// Each volume field pairs by name with the wind source declared above it.
	/// </summary>
	public float windVolume_Base;
	public float windVolume_BaseLow;
	public float windVolume_TurbLow;
	public float windVolume_TurbHigh;
	public float windVolume_High;
	public float windVolume_Gust;
	public float windVolume_Noise;

	/// <summary>
	/// Threshold and ceiling define a height band used when useHeightDifferential is on.
	/// </summary>
	public float heightThreshold;
	public float heightCeiling;

	/// <summary>
	/// Compared against squared distance, so set it as distance times distance, for example 400 for
	/// 20 units.
	/// </summary>
	public float sqDistance;	//squared distance
	public int subDiv;
}
