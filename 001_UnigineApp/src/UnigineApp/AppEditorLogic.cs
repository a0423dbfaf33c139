using Unigine;

namespace UnigineApp
{
	/// <summary>
	/// Editor callbacks that do nothing and all return true.
	/// </summary>
	class AppEditorLogic : EditorLogic
	{
		public override bool Init() { return true; }

		// Editor update
		public override bool Update() { return true; }

		/// <summary>
		/// Called per editor viewport render; nothing is drawn here.
		/// </summary>
		public override bool Render(EngineWindowViewport window) { return true; }

		public override bool Shutdown() { return true; }

		public override bool WorldInit() { return true; }

		// called when closing a world.
		public override bool WorldShutdown() { return true; }

		public override bool WorldSave() { return true; }
	}
}
