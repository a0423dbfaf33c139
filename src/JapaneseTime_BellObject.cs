/*
 * Settings for bell sounds chosen from morning and evening index lists, with pitch, volume, delay
 * and position variance. Init looks up the JapaneseTimeModule and Controller_Master in the world
 * and records the controller's current mode only when a controller exists.
 */
using Unigine;

[Component(PropertyGuid = "0594056dcac3c6166bb5004a569ba8424890dbc6")]
public class JapaneseTime_BellObject : Component
{

	#region //Variables
	public bool isMorning = false;
	public int currentBellIndex = 0;
	public int bellRepetitions = 1;
	public float repeatDelay = 5;
	public bool worldPosVariance = true;
	public vec2 pitchVariance = vec2.ZERO;
	/// <summary>
	/// Volume variance defaults to (1, 1), while pitch variance and time delay default to (0, 0).
	/// </summary>
	public vec2 volumeVariance = vec2.ONE;
	public vec2 timeDelay = vec2.ZERO;
	
	public SoundSource soundSource = null;
	
	public int[] morningBells;
	public int[] eveningBells;
	
	/// <summary>
	/// Starts at -1, outside any valid array index.
	/// </summary>
	int savedBell = -1;
	private int sequenceTimer = 0;
	
	private float repeatTimer = 0;
	
	private bool playSequence = false;
	private bool savedMorning = false;
	
	public float startTimeValue = 0;
	private bool hasStarted = false;
	
	float iitoki = 0.1f;
	
	float posVar = 0.0f;
	
	bool enableSounds = true;
	
	 private Controller_Master controller = null;
	 private JapaneseTimeModule timeModule = null;
	 
	 private Controller_Master.ControllerMode savedMenuState;
	#endregion

	#region Init, Update, and Shutdown
	void Init()
	{
		timeModule = ComponentSystem.FindComponentInWorld<JapaneseTimeModule>(false);
		controller = ComponentSystem.FindComponentInWorld<Controller_Master>(false);
		
		// Without a controller, savedMenuState stays at the enum's default value.
		if(controller != null)
		{
			savedMenuState = controller.controllerType;
		}
	}
	#endregion
}
