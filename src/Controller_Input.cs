/*
 * Holds the default keyboard and mouse bindings for admin, play, editor and customization controls
 * as public fields of a Unigine component, so each can be remapped per instance without code
 * changes. It has no logic of its own; behavior depends on code that reads these fields.
 */
using Unigine;

[Component(PropertyGuid = "ceb9f90d828216b233e79945baeee93140bf4a29")]
public class Controller_Input : Component
{
	//Admin Mode General Input
	public Input.KEY adminButton = Input.KEY.F1;
	public Input.KEY customizationButton = Input.KEY.F5;
	
	//Play Mode General Input
	public Input.KEY menuButton = Input.KEY.ESC;
	public Input.KEY inventoryButton = Input.KEY.I;
	
	//Play Mode Functional Input
	public Input.KEY playFunctionButton = Input.KEY.F;
	public Input.KEY playMapButton = Input.KEY.M;
	public Input.KEY playCompassButton = Input.KEY.C;
	/// <summary>
	/// Defaults to E, the same key as playUpButton, so the two overlap unless one is remapped.
	/// </summary>
	public Input.KEY playZoomScrollButton = Input.KEY.E;	//Use a modifier normally

	//Play Mode Character Control Input
	public Input.KEY playForwardButton = Input.KEY.W;
	public Input.KEY playReverseButton = Input.KEY.S;
	public Input.KEY playLeftButton = Input.KEY.A;
	public Input.KEY playRightButton = Input.KEY.D;
	public Input.KEY playUpButton = Input.KEY.E;
	public Input.KEY playDownButton = Input.KEY.Q;
	public Input.KEY playJumpButton = Input.KEY.SPACE;
	public Input.KEY playSpeedMoveButton = Input.KEY.LEFT_SHIFT;
	public Input.KEY playFreeLookButton = Input.KEY.LEFT_CTRL;
	/// <summary>
	/// Defaults to Q, the same key as playDownButton.
	/// </summary>
	public Input.KEY playAutoMoveButton = Input.KEY.Q;
	public Input.KEY playTurboButton = Input.KEY.T;
	
	
	//Admin Mode Editor Controls
	public Input.KEY editorForwardButton = Input.KEY.W;
	/// <summary>
	/// These repeat the play-mode defaults but are separate fields, so either set can be remapped
	/// without affecting the other.
	/// </summary>
	public Input.KEY editorReverseButton = Input.KEY.S;
	public Input.KEY editorLeftButton = Input.KEY.A;
	public Input.KEY editorRightButton = Input.KEY.D;
	public Input.KEY editorUpButton = Input.KEY.E;
	public Input.KEY editorDownButton = Input.KEY.Q;
	public Input.KEY editorSpeedMoveButton = Input.KEY.LEFT_SHIFT;
	public Input.KEY editorQuickExitButton = Input.KEY.LEFT_CTRL;
	public Input.KEY editorQuickTransferButton = Input.KEY.TAB;
	
	public Input.MOUSE_BUTTON editorRotateCameraButton = Input.MOUSE_BUTTON.RIGHT;
	
	//Customization Controls
	public Input.MOUSE_BUTTON charCustomRotateCameraButton = Input.MOUSE_BUTTON.RIGHT;
	/// <summary>
	/// Defaults to the left button, leaving the right button to charCustomRotateCameraButton.
	/// </summary>
	public Input.MOUSE_BUTTON charCustomRotateCharacterButton = Input.MOUSE_BUTTON.LEFT;
}
