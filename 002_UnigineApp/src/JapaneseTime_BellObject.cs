using Unigine;

#region Editor
[Component(PropertyGuid = "0594056dcac3c6166bb5004a569ba8424890dbc6")]
public class JapaneseTime_BellObject : Component
{
	Controller_Master controller;
	JapaneseTimeModule timeModule;
    private Controller_Master.ControllerMode savedMenuState;
	
	public SoundSource soundSource;
	public bool isMorning;
	public int currentBellIndex;
	public int bellRepetitions = 1;
	public float repeatDelay = 5f;
	
	public int[] morningBells;
	public int[] eveningBells;
	
	int sequenceTimer;
	float repeatTimer;
	bool playSequence;
	
	bool savedMorning;

    public float startTimeValue = 0.0f;
    /// <summary>
    /// -1 lies outside every valid bell index, so it marks that no bell is saved.
    /// </summary>
    private int savedBell = -1;

    private bool hasStarted = false;
	
	public bool worldPosVariance = true;
	private float posVar = 0f;
	
	private float iitoki = 0.1f;
	
	public vec2 pitchVariance = vec2.ZERO;
	public vec2 volumeVariance = vec2.ONE;
	public vec2 timeDelay = vec2.ZERO;

	private bool enableSounds = true;

    private void Init()
    {
		//FIND AND SAVE CORE COMPONENTS
		timeModule = ComponentSystem.FindComponentInWorld<JapaneseTimeModule>();
		// Either lookup returns null when that component is absent; savedMenuState then keeps its
		// default value.
		controller = ComponentSystem.FindComponentInWorld<Controller_Master>();
		
		//Save Original Controller Mode
        if (controller != null) { savedMenuState = controller.controllerType; } //Save the old mode
    }
}
#endregion
