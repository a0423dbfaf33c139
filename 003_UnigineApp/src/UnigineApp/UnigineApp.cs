using Unigine;

namespace UnigineApp
{
	class UnigineApp
	{
		[System.STAThread]
		static void Main(string[] args)
		{
			// The engine must be initialised before the logic objects are created and handed to
			// Engine.Main.
			Engine.Init(args);

			var systemLogic = new AppSystemLogic();
			var worldLogic = new AppWorldLogic();
			var editorLogic = new AppEditorLogic();

			// Blocks until the engine loop ends; Shutdown runs after that.
			Engine.Main(systemLogic, worldLogic, editorLogic);
			Engine.Shutdown();
		}
	}
}
