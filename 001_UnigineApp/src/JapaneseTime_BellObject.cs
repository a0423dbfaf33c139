using Unigine;

/// <summary>
/// Plays bell sounds from one source with optional repetition and randomized variation.
/// </summary>
[Component(PropertyGuid = "0594056dcac3c6166bb5004a569ba8424890dbc6")]
public class JapaneseTime_BellObject : Component
{

    public SoundSource soundSource;

    public bool isMorning;
    public int currentBellIndex;

    public int bellRepetitions;
    public float repeatDelay;

    public bool worldPosVariance;
    /// <summary>
    /// Each vec2 is read as a range pair for randomization.
    /// </summary>
    public vec2 pitchVariance;
    public vec2 volumeVariance;
    public vec2 timeDelay;

    public int[] morningBells;
    public int[] eveningBells;

    /// <summary>
    /// Start time is held as a float and compared as one.
    /// </summary>
    public float startTimeValue; //comparison in float
}
