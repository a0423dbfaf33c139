/*
 * Feeds key and mouse input through Controller_Input into Controller_Master and checks the mode
 * switches, what each mode enables or pauses, the inventory, focus and action flags, and the
 * cursor wrap. Twenty frames in the constructor let every component initialize before any key is
 * pressed.
 */
using Unigine;
using Xunit;
using Mode = Controller_Master.ControllerMode;
using KEY = Unigine.Input.KEY;

/// <summary>Controller_Master's modes and input through Controller_Input's bindings.</summary>
public class ModeTests : EngineTest
{
	readonly MasterWorld world = new MasterWorld();
	readonly Controller_Master master;

	public ModeTests()
	{
		master = world.master;
		Frames(20);
	}

	[Fact]
	public void EscapeSwitchesToTheMenuAndF1ToTheEditor()
	{
		Tap(KEY.ESC);
		Assert.Equal(Mode.Menu, master.controllerType);
		Assert.True(master.pauseGame && master.pauseAudio);
		Assert.False(world.character.Enabled);
		Assert.False(Input.MouseGrab);

		// F1 does nothing from the menu; the editor opens only from player mode.
		Tap(KEY.F1);
		Assert.Equal(Mode.Menu, master.controllerType);

		Tap(KEY.ESC);
		Assert.Equal(Mode.Player, master.controllerType);
		Assert.False(master.pauseGame || master.pauseAudio);
		Assert.True(world.character.Enabled);
		Assert.True(Input.MouseGrab);

		Tap(KEY.F1);
		Assert.Equal(Mode.Editor, master.controllerType);
		Assert.True(world.editor.Enabled);
		Assert.False(world.character.Enabled);

		Tap(KEY.F1);
		Assert.Equal(Mode.Player, master.controllerType);
		Assert.False(world.editor.Enabled);
	}

	[Fact]
	public void InventoryTogglesInPlayerModeOnlyAndCancelsActionAndFocus()
	{
		Tap(KEY.I);
		Assert.True(master.inventoryMode);

		// With the inventory open, holding F sets no focus and releasing it sets no action.
		Key(KEY.F, true);
		Frames(1);
		Assert.False(master.focusMode);
		Key(KEY.F, false);
		Frames(1);
		Assert.False(master.useActionMode);

		Tap(KEY.I);
		Assert.False(master.inventoryMode);

		Tap(KEY.ESC);
		Tap(KEY.I);
		Assert.False(master.inventoryMode);
	}

	[Fact]
	public void TheFunctionKeyTapsActsHoldsFocusAndActsWithTheLeftButton()
	{
		Input.MousePosition = new ivec2(300, 200);
		Key(KEY.F, true);
		Frames(1);
		Assert.True(master.focusMode);
		// Focus moves the mouse to (640, 360) on the press frame and frees the grab one frame
		// later.
		Assert.Equal(new ivec2(640, 360), Input.MousePosition);
		Frames(1);
		Assert.False(Input.MouseGrab);
		Assert.False(master.useActionMode);

		Key(KEY.F, false);
		Frames(1);
		// A short press acts for exactly one frame on release. Holding F past 20 frames and
		// clicking the left button acts instead, until F is released.
		Assert.True(master.useActionMode);
		Assert.False(master.focusMode);
		Frames(1);
		Assert.False(master.useActionMode);
		Assert.True(Input.MouseGrab);

		Key(KEY.F, true);
		Frames(20);
		Input.SetMouseButton(Input.MOUSE_BUTTON.LEFT, true);
		Frames(1);
		Assert.True(master.useActionMode);
		Key(KEY.F, false);
		Frames(1);
		Assert.False(master.useActionMode);
	}

	[Fact]
	public void TheLockedCursorWrapsInsideTheWindowEdgesAndADoubleClickIsSeen()
	{
		Input.MousePosition = new ivec2(1250, 50);
		Frames(1);
		// Near the window edges the cursor is moved: (1250, 50) lands at (100, 610).
		Assert.Equal(new ivec2(100, 610), Input.MousePosition);

		Input.SetMouseButton(Input.MOUSE_BUTTON.DCLICK, true);
		Frames(1);
		Assert.True(master.doubleClick);
		Input.SetMouseButton(Input.MOUSE_BUTTON.DCLICK, false);
		Frames(1);
		Assert.False(master.doubleClick);
	}
}
