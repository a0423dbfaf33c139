using Unigine;

[Component(PropertyGuid = "bf376826f08b75817f77570ed1303819cb3bc88a")]
public class Controller_Master : Component {
	public enum ControllerMode
	{
		Player,
		Editor,
		Menu,
		CharacterCustomization,
	};

	public Node useCamera;
	public Node playerCharacter;
	private Controller_Input controllerInput;
	private Controller_Editor editController;
	private Controller_Character playerController;

	private ControllerMode setController;
	private Controls controls;
	private EngineWindow window;

	public ControllerMode controllerType = ControllerMode.Player;
	public bool showEngineConsole = true;
	public bool pauseGame = false;
	public bool pauseAudio = false;
	public bool allowAdminControls = true;

	public bool useActionMode = false;
	public bool focusMode = false;
	public bool inventoryMode = false;
	public bool selectionRing = false;

	private bool lockCursor = false;
	private float focusHoldTime = 0.0f;
	[HideInEditor]
	public bool doubleClick = false;
	private bool useFocusMode = false;
	private float funcKeyTimer = 0.0f;

	void Init() {
		Console.Onscreen = showEngineConsole;

		window = WindowManager.MainWindow;
		controllerInput = node.GetComponent<Controller_Input>();
		editController = node.GetComponent<Controller_Editor>();
		playerController = node.GetComponent<Controller_Character>();

		Input.MouseGrab = true;
		CenterMouseCursor();

		lockCursor = true;
		focusHoldTime = 0.0f;

		if(editController != null) editController.Enabled = false;
		if(playerController != null) {
			playerController.Enabled = true;
		}
	}

	void UpdateSyncThread() {
		// Set only on the frames where the right button goes down, not while it is held.
		doubleClick = false;
		if(Input.IsMouseButtonPressed(Input.MOUSE_BUTTON.MOUSE_BUTTON_RIGHT)) {
			doubleClick = true;
		}

		if (lockCursor) {
			Input.MouseGrab = true;
			Input.MouseHandle = Input.MOUSE_HANDLE.MOUSE_HANDLE_GRAB;
			Input.MouseCursorSystem = false;
			Input.MouseCursorHide = true;

			// While the cursor is locked, it wraps to the opposite side once it comes within 100
			// pixels of a window edge. The jump lands 110 pixels from the far edge, so it stays
			// inside the band and does not bounce straight back.
			if (Input.MousePosition.x >= window.Position.x + window.Size.x - 100) Input.MousePosition = new ivec2(window.Position.x + 100, Input.MousePosition.y);
			if (Input.MousePosition.x < window.Position.x + 100) Input.MousePosition = new ivec2(window.Position.x + window.Size.x - 110, Input.MousePosition.y);
			if (Input.MousePosition.y >= window.Position.y + window.Size.y - 100) Input.MousePosition = new ivec2(Input.MousePosition.x, window.Position.y + 100);
			if (Input.MousePosition.y < window.Position.y + 100) Input.MousePosition = new ivec2(Input.MousePosition.x, window.Position.y + window.Size.y - 110);
		}
		else {
			Input.MouseGrab = false;
			Input.MouseCursorSystem = true;
			Input.MouseCursorHide = false;
		}

		// The selection ring can stay on only in Player mode; any other mode clears it every
		// frame.
		if(selectionRing == true && controllerType == ControllerMode.Player) {
			selectionRing = true;
		}
		else {
			selectionRing = false;
		}

		if(controllerInput != null) {
			if(Input.IsKeyDown(controllerInput.inventoryButton) && controllerType == ControllerMode.Player) {
				inventoryMode = !inventoryMode;
			}
		}

		if(controllerInput != null) {
			// A release after less than 0.2 s of holding counts as a tap and turns on action mode.
			// Because the timer saturates at 1, the longest hold it can measure is 1 s.
			if(Input.IsKeyUp(controllerInput.playFunctionButton) && funcKeyTimer < 0.2f && controllerType == ControllerMode.Player) {
				useActionMode = true;
			}
			else if(Input.IsKeyPressed(controllerInput.playFunctionButton) && controllerType == ControllerMode.Player) {
				funcKeyTimer = MathLib.Saturate(funcKeyTimer + Game.IFps);
				if(Input.IsMouseButtonDown(Input.MOUSE_BUTTON.MOUSE_BUTTON_LEFT)) {
					useActionMode = true;
				}
				else {
					useActionMode = false;
				}
			}
			else {
				funcKeyTimer = 0.0f;
				useActionMode = false;
			}
		}

		// Inventory and the selection ring override action mode, so these checks must run after
		// the key handling above.
		if(inventoryMode == true) useActionMode = false;
		if(selectionRing == true) useActionMode = false;

		if(controllerInput != null) {
			if(Input.IsKeyPressed(controllerInput.playFunctionButton) && controllerType == ControllerMode.Player) {
				// This compares with the time of the previous held frame, which is updated every
				// frame below. It is true only when there was a gap of at least 0.3 s, such as a
				// fresh press after a pause.
				if((Game.Time - focusHoldTime) >= 0.3f) {
					focusMode = true;
					lockCursor = false;
					// The cursor is centred and unlocked only on the frame focus turns on.
					// Releasing the key locks the cursor again.
					if(useFocusMode != focusMode) {
						useFocusMode = focusMode;
						CenterMouseCursor();
					}
				}
				focusHoldTime = Game.Time;
			}
			else {
				focusMode = false;
				if(useFocusMode != focusMode) {
					useFocusMode = focusMode;
					lockCursor = true;
				}
			}
		}

		// Disable other controls
		if(inventoryMode == true) focusMode = false;
		if(selectionRing == true) focusMode = false;

		// Menu
		if(controllerInput != null && Input.IsKeyDown(controllerInput.menuButton)) {
			if(controllerType == ControllerMode.Player) {
				controllerType = ControllerMode.Menu;
			}
			else if(controllerType == ControllerMode.CharacterCustomization) {
				controllerType = ControllerMode.Menu;
			}
			else if(controllerType == ControllerMode.Menu) {
				controllerType = ControllerMode.Player;
			}

			// Setup runs only when the mode differs from the one applied last frame.
			if(setController != controllerType) {
				if(controllerType == ControllerMode.Player) {
					SetControllerPlay();
				}
				else if(controllerType == ControllerMode.Menu) {
					SetControllerMenu();
				}
			}
		}

		// Editor
		if(controllerInput != null && Input.IsKeyDown(controllerInput.adminButton)) {
			if(controllerType == ControllerMode.Player) {
				controllerType = ControllerMode.Editor;
			}
			else if(controllerType == ControllerMode.CharacterCustomization) {
				controllerType = ControllerMode.Editor;
			}
			else if(controllerType == ControllerMode.Editor) {
				controllerType = ControllerMode.Player;
			}

			if(setController != controllerType) {
				if(controllerType == ControllerMode.Player) {
					SetControllerPlay();
				}
				else if(controllerType == ControllerMode.Editor) {
					SetControllerEditor();
				}
			}
		}

		// This stores the applied mode for next frame's change check.
		setController = controllerType;
	}

	/// <summary>
	/// This centres the cursor in screen coordinates, for example a 1920x1080 window at (100,50)
	/// gives (1060,590).
	/// </summary>
	public void CenterMouseCursor() {
		Input.MousePosition = new ivec2(window.Size.x / 2 + window.Position.x, window.Size.y / 2 + window.Position.y);
	}

	public void SetControllerPlay() {
		controllerType = ControllerMode.Player;
		if(playerController != null) {
			playerController.Enabled = true;
		}
		if(editController != null) {
			editController.Enabled = false;
		}

		pauseGame = false;
		pauseAudio = false;
		lockCursor = true;
		CenterMouseCursor();
	}

	/// <summary>
	/// The menu pauses game and audio and frees the cursor.
	/// </summary>
	public void SetControllerMenu() {
		controllerType = ControllerMode.Menu;
		if(playerController != null) {
			playerController.Enabled = false;
		}
		if(editController != null) {
			editController.Enabled = false;
		}

		pauseGame = true;
		pauseAudio = true;
		lockCursor = false;
		CenterMouseCursor();
	}

	/// <summary>
	/// Editor mode frees the cursor but leaves the game running.
	/// </summary>
	public void SetControllerEditor() {
		controllerType = ControllerMode.Editor;
		if(playerController != null) {
			playerController.Enabled = false;
		}
		if(editController != null) {
			editController.Enabled = true;
		}

		pauseGame = false;
		pauseAudio = false;
		lockCursor = false;
		CenterMouseCursor();
	}
}
