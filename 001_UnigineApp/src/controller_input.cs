using Unigine;

/// <summary>
/// Key bindings for play, freecam and editor modes.
/// </summary>
[Component(PropertyGuid = "ceb9f90d828216b233e79945baeee93140bf4a29")]
public class Controller_Input : Component
{
	// ADMIN
	public Input.KEY adminButton = Input.KEY.BACKQUOTE;

	// CUSTOMIZATION
	public Input.KEY customizationButton = Input.KEY.BACKQUOTE;

	// MENU FUNCTIONS
	public Input.KEY menuButton = Input.KEY.ESC;

	// INVENTORY
	public Input.KEY inventoryButton = Input.KEY.TAB;

	// PLAY FUNCTIONS
	public Input.KEY playFunctionButton = Input.KEY.F;
	public Input.KEY playMapButton = Input.KEY.M;
	/// <summary>
	/// C is also playDownButton and LCTRL is also playFreeLookButton; the active mode has to
	/// separate them.
	/// </summary>
	public Input.KEY playCompassButton = Input.KEY.C;
	public Input.KEY playZoomScrollButton = Input.KEY.LCTRL;

	// player movement
	public Input.KEY playForwardButton = Input.KEY.W;
	public Input.KEY playReverseButton = Input.KEY.S;
	public Input.KEY playLeftButton = Input.KEY.A;
	public Input.KEY playRightButton = Input.KEY.D;

	// freecam movement
	public Input.KEY playUpButton = Input.KEY.LSHIFT;
	public Input.KEY playDownButton = Input.KEY.C;

	/// <summary>
	/// F is shared with playFunctionButton.
	/// </summary>
	public Input.KEY playJumpButton = Input.KEY.F;
	public Input.KEY playSpeedMoveButton = Input.KEY.LALT;
	public Input.KEY playFreeLookButton = Input.KEY.LCTRL;
	public Input.KEY playAutoMoveButton = Input.KEY.Q;
	public Input.KEY playTurboButton = Input.KEY.X;

	// EDITOR FUNCTIONS
	public Input.KEY editorForwardButton = Input.KEY.W;
	public Input.KEY editorReverseButton = Input.KEY.S;
	public Input.KEY editorLeftButton = Input.KEY.A;
	public Input.KEY editorRightButton = Input.KEY.D;
	public Input.KEY editorUpButton = Input.KEY.E;
	public Input.KEY editorDownButton = Input.KEY.Q;
	public Input.KEY editorSpeedMoveButton = Input.KEY.LSHIFT;
	public Input.KEY editorQuickExitButton = Input.KEY.ESC;
	public Input.KEY editorQuickTransferButton = Input.KEY.T;

	// ROTATE CONTROL
	public Input.MOUSE_BUTTON editorRotateCameraButton = Input.MOUSE_BUTTON.LEFT;
	public Input.MOUSE_BUTTON charCustomRotateCameraButton = Input.MOUSE_BUTTON.LEFT;
	public Input.MOUSE_BUTTON charCustomRotateCharacterButton = Input.MOUSE_BUTTON.RIGHT;
}
