using UnigineApp.data.source.CUSTOM;
using Unigine;

/// <summary>
/// Door settings: sliding or swinging motion, open and close target poses with timing curves, lock
/// flags and the sounds for each event.
/// </summary>
[Component(PropertyGuid = "2f66eaeb6d89468f598c44b09b84dd41643f4706")]
public class GameAction_Door : Component {
	
	public enum DoorType {
		sliding,
		swinging
	}
	public DoorType doorAction;
	
	//door object
	public Node doorObject = null;
	public SoundSource soundObject = null;
	
	//audio
	[ParameterAsset(Filter = ".wav")]
	public string openSound;
	[ParameterAsset(Filter = ".wav")]
	public string closeSound;
	[ParameterAsset(Filter = ".wav")]
	public string isLockedSound;
	[ParameterAsset(Filter = ".wav")]
	public string lockSound;
	[ParameterAsset(Filter = ".wav")]
	public string unlockSound;
	
	//sliding
	public dvec3 openPosition;
	public dvec3 openRotation;
	public Curve2d openCurve;
	
	public dvec3 closePosition;
	public dvec3 closeRotation;
	public Curve2d closeCurve;
	
	void Init() {
		
	}
	
	//use
	public bool startAction = false;
	public bool isOpen = false;
	public float openTime = 1.0f;
	public float closeTime = 1.0f;
	public bool isOpenable = false;
	public bool isLocked = false;
	public bool isLockable = false;
	public bool isUnlockable = false;
	public bool isPickable = false;
	float useTime = 0.0f;
	float actionTime = 0.0f;
	bool isRunning = false;
	dvec3 setMovePosition = dvec3.ZERO;
	dvec3 setRotatePosition = dvec3.ZERO;
	float shakeTimerV = 0f;
	float shakeTimerH = 0f;
}
