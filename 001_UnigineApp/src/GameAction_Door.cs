using Unigine;

/// <summary>
/// Door that moves between its close and open position and rotation over openTime or closeTime,
/// shaped by the curves.
/// </summary>
[Component(PropertyGuid = "2f66eaeb6d89468f598c44b09b84dd41643f4706")]
public class GameAction_Door : Component
{
	public bool startAction;

	public enum DoorType
	{
		sliding,
		swinging
	}
	
	public DoorType doorAction = DoorType.sliding;
	
	public bool isOpen = false;

	public Node doorObject; 
	
	public SoundSource soundObject;
	[ParameterAsset(Filter = ".wav")] public string openSound;
	[ParameterAsset(Filter = ".wav")] public string closeSound;
	[ParameterAsset(Filter = ".wav")] public string isLockedSound;
	[ParameterAsset(Filter = ".wav")] public string lockSound;
	[ParameterAsset(Filter = ".wav")] public string unlockSound;

	/// <summary>
	/// Values are in the door node's transform space, relative to its parent.
	/// </summary>
	public dvec3 openPosition;
	public dvec3 openRotation;
	public float openTime = 0.35f;
	public Curve2d openCurve;

	public dvec3 closePosition;
	public dvec3 closeRotation;
	public float closeTime = 0.35f;
	public Curve2d closeCurve;

	public bool isOpenable = true;
	public bool isLocked = false;

	public bool isLockable = false;
	public bool isUnlockable = false;

	public bool isPickable = true;
}
