using Unigine;

/// <summary>
/// Screen fade, frame-rate display and UI sound settings.
/// </summary>
[Component(PropertyGuid = "b3d216c750c1a59bde2dca904acfc87aa0507f42")]
public class UI_Master : Component
{
    public bool showFps;

    public bool fadeScreen;
    public float fadeSpeed;
    public Material postFXMaterial;
    public AssetLink _image;

    public Node soundObject;
    public SoundSource[] uiSoundSources;
    /// <summary>
    /// Clips are stored as path strings filtered to wav files, not as asset links.
    /// </summary>
    [ParameterAsset(Filter = ".wav")]
    public string audioclip_woodHit;
    [ParameterAsset(Filter = ".wav")]
    public string audioclip_drumHit;
}
