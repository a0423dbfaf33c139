using Unigine;

[Component(PropertyGuid = "ceb9f90d828216b233e79945baeee93140bf4a29")]
public class Controller_Input : Component
{
	// user interface
	public Input.KEY adminButton = Input.KEY.F1;
	public Input.KEY customizationButton = Input.KEY.F5;
	/// <summary>
	/// Default bindings, changeable per node in the editor.
	/// </summary>
	public Input.KEY menuButton = Input.KEY.ESC; // open menu screen 
	public Input.KEY inventoryButton = Input.KEY.I; // press to open the inventory     
	
	// player supported buttons
	public Input.KEY playFunctionButton = Input.KEY.F; // for interacting with an interactible object 
	public Input.KEY playMapButton = Input.KEY.M; // press to open full screen map  
	public Input.KEY playCompassButton = Input.KEY.C; // hold to see the first person compass 
	public Input.KEY playZoomScrollButton = Input.KEY.E;
	public Input.KEY playForwardButton = Input.KEY.W; // for controling player position
	public Input.KEY playLeftButton = Input.KEY.A; // for controling player position
	public Input.KEY playRightButton = Input.KEY.D; // for controling player position
	public Input.KEY playReverseButton = Input.KEY.S; // for controling player position
	public Input.KEY playUpButton = Input.KEY.E; // for controling player position
	public Input.KEY playDownButton = Input.KEY.Q; // for controling player position
	public Input.KEY playJumpButton = Input.KEY.SPACE; // for controlling player jumping

	public Input.KEY playSpeedMoveButton = Input.KEY.LEFT_SHIFT; // speed up the player
	public Input.KEY playFreeLookButton = Input.KEY.LEFT_CTRL; // debug button for free camera movement indepentent from the player body
	
	public Input.KEY playAutoMoveButton = Input.KEY.Q;
	public Input.KEY playTurboButton = Input.KEY.T;
	
	// editor supported buttons
	public Input.KEY editorForwardButton = Input.KEY.W; // for controling editor camera position
	public Input.KEY editorLeftButton = Input.KEY.A; // for controling editor camera position
	public Input.KEY editorRightButton = Input.KEY.D; // for controling editor camera position
	public Input.KEY editorReverseButton = Input.KEY.S; // for controling editor camera position
	public Input.KEY editorUpButton = Input.KEY.E; // for controling editor camera position
	public Input.KEY editorDownButton = Input.KEY.Q; // for controling editor camera position
	public Input.KEY editorSpeedMoveButton = Input.KEY.LEFT_SHIFT; // speed up the editor camera speed
	public Input.KEY editorQuickExitButton = Input.KEY.LEFT_CTRL; // exit the free mode without going into default player mode
	public Input.KEY editorQuickTransferButton = Input.KEY.TAB; // transfer into the players body directly

	/// <summary>
	/// Right mouse rotates the view both in the editor and in character customization.
	/// </summary>
	public Input.MOUSE_BUTTON editorRotateCameraButton = Input.MOUSE_BUTTON.RIGHT; // hold to rotate view 

	// character customizations supported buttons

	public Input.MOUSE_BUTTON charCustomRotateCameraButton = Input.MOUSE_BUTTON.RIGHT; // hold to rotate view 
	public Input.MOUSE_BUTTON charCustomRotateCharacterButton = Input.MOUSE_BUTTON.LEFT; // hold to rotate character     
}
