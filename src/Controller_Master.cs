/*
 * Runs a per-frame state machine that picks the controller mode and drives the mouse cursor. Init
 * finds the input, editor and character components on the same node, grabs and centers the cursor,
 * and enables the character controller. UpdateSyncThread then wraps the locked cursor inside the
 * window and derives the action, focus and inventory flags from the play function key. It also
 * switches modes on the menu and admin keys. Each SetController method sets the mode, toggles both
 * controller components, the pause flags and the cursor lock, then centers the cursor.
 */
using Unigine;
using System;
using System.Runtime;
using System.Runtime.CompilerServices;

[Component(PropertyGuid = "bf376826f08b75817f77570ed1303819cb3bc88a")]
public class Controller_Master : Component
{
	public bool showEngineConsole = true;
	public bool allowAdminControls = true;

	public ControllerMode controllerType;
	public Node useCamera;
	public Node playerCharacter;

	public bool pauseGame;
	public bool pauseAudio;
	public bool useActionMode;
	public bool focusMode;
	public bool inventoryMode;


	public bool selectionRing;


	Controller_Input controllerInput;
	Controller_Editor editController;
	Controller_Character playerController;

	/// <summary>
	/// The mode at the end of the previous update, compared with controllerType so a SetController
	/// method runs only when a key press changes the mode.
	/// </summary>
	ControllerMode setController;

	bool lockCursor = false;
	/// <summary>
	/// Game.Time of the last frame the play function key was held.
	/// </summary>
	float focusHoldTime = 0;

	[HideInEditor]
	public bool doubleClick;

	Controls controls;
	EngineWindow window;

	/// <summary>
	/// Previous focusMode, so centering and relocking happen once per transition rather than every
	/// frame.
	/// </summary>
	bool useFocusMode;
	/// <summary>
	/// Seconds the play function key has been held, clamped to 0..1 by Saturate.
	/// </summary>
	float funcKeyTimer;

	void Init()
	{
		Unigine.Console.Onscreen = showEngineConsole;

		window = WindowManager.MainWindow;

		controllerInput = node.GetComponent<Controller_Input>();
		editController = node.GetComponent<Controller_Editor>();
		playerController = node.GetComponent<Controller_Character>();

		Input.MouseGrab = true;

		CenterMouseCursor();
		lockCursor = true;
		focusHoldTime = 0;

		// controllerType is not set here, so it keeps its assigned or default value.
		if (editController != null) editController.Enabled = false;
		if (playerController != null) playerController.Enabled = true;
	}
		

	void UpdateSyncThread()
	{
		doubleClick = false;
		if (Input.IsMouseButtonPressed(Input.MOUSE_BUTTON.DCLICK))
			doubleClick = true;


		if (lockCursor == true)
		{
			Input.MouseGrab = true;
			Input.MouseHandle = Input.MOUSE_HANDLE.USER;
			Input.MouseCursorSystem = false;
			Input.MouseCursorHide = true;

			// Near an edge the cursor jumps to the opposite side so relative motion never stalls.
			// With x=0 and width 1920, x>=1820 moves to 100 and x<100 moves to 1810, which lies
			// outside the 1820 trigger zone.
			if (Input.MousePosition.x >= window.Position.x + window.Size.x - 100)
				Input.MousePosition = new ivec2(window.Position.x + 100, Input.MousePosition.y);

			if (Input.MousePosition.x < window.Position.x + 100)
				Input.MousePosition = new ivec2(window.Position.x + window.Size.x - 110, Input.MousePosition.y);

			if (Input.MousePosition.y >= window.Position.y + window.Size.y - 100)
				Input.MousePosition = new ivec2(Input.MousePosition.x, window.Position.y + 100);

			if (Input.MousePosition.y < window.Position.y + 100)
				Input.MousePosition = new ivec2(Input.MousePosition.x, window.Position.y + window.Size.y - 110);
		}
		else
		{
			Input.MouseGrab = false;
			Input.MouseCursorSystem = true;
			Input.MouseCursorHide = false;
		}

		// The selection ring survives only in Player mode.
		if (selectionRing == true && controllerType == ControllerMode.Player)
			selectionRing = true;
		else 
			selectionRing = false;	



		if (controllerInput != null && Input.IsKeyDown(controllerInput.inventoryButton) && controllerType == ControllerMode.Player)
		{
			inventoryMode = !inventoryMode;
		}


		

		if (controllerInput != null)
		{		
			// A release with under 0.2 s held counts as a tap and sets action mode for that frame.
			// While the key is held, action mode follows the left button instead.
			if(Input.IsKeyUp(controllerInput.playFunctionButton) && funcKeyTimer < 0.2f && controllerType == ControllerMode.Player)
			{			
				useActionMode = true;
			}
			else if (Input.IsKeyPressed(controllerInput.playFunctionButton) && controllerType == ControllerMode.Player)
			{
				funcKeyTimer = MathLib.Saturate(funcKeyTimer += Game.IFps);

				if (Input.IsMouseButtonDown(Input.MOUSE_BUTTON.LEFT))
				{	
					useActionMode = true;
				}
				else
				{
					useActionMode = false;
				}
			}
			else
			{
				funcKeyTimer = 0;
				useActionMode = false;
			}
		}

		// Inventory and the selection ring override action mode whatever the key state.
		if (inventoryMode == true)
		{
			useActionMode = false;
		}

		if (selectionRing == true)
		{
			useActionMode = false;
		}

		if (controllerInput != null)
		{
			if (Input.IsKeyPressed(controllerInput.playFunctionButton) && controllerType == ControllerMode.Player)
			{
				// focusHoldTime is refreshed on every held frame, so this passes only on the first
				// held frame after 0.3 s or more without the key. focusMode then stays set until
				// release.
				if (Game.Time - focusHoldTime >= 0.3f)
				{
					focusMode = true;
					lockCursor = false;

					if (useFocusMode != focusMode)
					{
						useFocusMode = focusMode;

						CenterMouseCursor();
					}
				}

				focusHoldTime = Game.Time;
			}
			else
			{
				// On release focus ends, and the cursor is relocked once on that transition.
				focusMode = false;

				if (useFocusMode != focusMode)
				{
					useFocusMode = focusMode;
					lockCursor = true;
				}
			}
		}


		if (inventoryMode == true)
		{
			focusMode = false;
		}

		if (selectionRing == true)
		{
			focusMode = false;
		}

		// The menu key toggles Player or CharacterCustomization to Menu and back to Player; Editor
		// is left unchanged.
		if (controllerInput != null && Input.IsKeyDown(controllerInput.menuButton))
		{
			if (controllerType == ControllerMode.Player)
				controllerType = ControllerMode.Menu;
			else if (controllerType == ControllerMode.CharacterCustomization)
				controllerType = ControllerMode.Menu;
			else if (controllerType == ControllerMode.Menu)
				controllerType = ControllerMode.Player;
			else if (controllerType == ControllerMode.Editor)
				controllerType = ControllerMode.Editor;

			// Only Player and Menu have setters here, so a switch to another mode changes
			// controllerType alone.
			if (setController != controllerType)
			{	
				if (controllerType == ControllerMode.Player)
					SetControllerPlay();
				else if (controllerType == ControllerMode.Menu)
					SetControllerMenu();
			}
		}

		// The admin key toggles Player or CharacterCustomization to Editor and back to Player;
		// Menu is left unchanged.
		if (controllerInput != null && Input.IsKeyDown(controllerInput.adminButton))
		{
			if (controllerType == ControllerMode.Player)
				controllerType = ControllerMode.Editor;
			else if (controllerType == ControllerMode.CharacterCustomization)
				controllerType = ControllerMode.Editor;	
			else if (controllerType == ControllerMode.Menu)
				controllerType = ControllerMode.Menu;	
			else if (controllerType == ControllerMode.Editor)
				controllerType = ControllerMode.Player;


			if (setController != controllerType)
			{
				if (controllerType == ControllerMode.Player)
					SetControllerPlay();
				else if (controllerType == ControllerMode.Editor)
					SetControllerEditor();
			}
		}

		setController = controllerType;


	}
	


	public void CenterMouseCursor()
	{
		// Window position is added so the center is in screen coordinates.
		Input.MousePosition = new ivec2(window.Size.x / 2 + window.Position.x, window.Size.y / 2 + window.Position.y);
	}
	
	public void SetControllerPlay()
	{
		controllerType = ControllerMode.Player;
		if (playerController != null) playerController.Enabled = true;
		if (editController != null) editController.Enabled = false;

		pauseGame = false;
		pauseAudio = false;

		lockCursor = true;
		CenterMouseCursor();
	}	
	
	public void SetControllerMenu()
	{
		controllerType = ControllerMode.Menu;
		if (playerController != null) playerController.Enabled = false;
		if (editController != null) editController.Enabled = false;

		// The pause flags are only set here.
		pauseGame = true;
		pauseAudio = true;

		lockCursor = false;

		CenterMouseCursor();
	}

	public void SetControllerEditor()
	{
		controllerType = ControllerMode.Editor;
		if (playerController != null) playerController.Enabled = false;
		if (editController != null) editController.Enabled = true;
	

		pauseGame = false;
		pauseAudio = false;

		lockCursor = false;

		CenterMouseCursor();
	}

	public enum ControllerMode
	{
		Player,
		Editor,
		Menu,
		CharacterCustomization
	}
}
