using Unigine;

/// <summary>
/// Top-level mode switch and global pause and UI flags.
/// </summary>
[Component(PropertyGuid = "bf376826f08b75817f77570ed1303819cb3bc88a")]
public class Controller_Master : Component
{
	public enum ControllerMode
	{
		Player,
		Editor,
		Menu,
		CharacterCustomization
	}

	public ControllerMode controllerType;
	public Node useCamera;
	public Node playerCharacter;

	public bool showEngineConsole;
	public bool pauseGame;
	public bool pauseAudio;
	public bool allowAdminControls;
	public bool useActionMode;
	public bool focusMode;
	public bool inventoryMode;
	public bool selectionRing;

	[HideInEditor] public bool doubleClick;
}
