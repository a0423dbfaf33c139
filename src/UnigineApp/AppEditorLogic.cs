/*
 * Supplies the engine's editor-side callbacks (init, per-frame update, render, shutdown and world
 * load, unload and save). Every override is empty and returns true, so it adds no editor behavior
 * yet.
 */
namespace UnigineApp
{
	class AppEditorLogic : Unigine.EditorLogic
	{

		public AppEditorLogic()
		{}

		public override bool Init()
		{
			return true;
		}

		public override bool Update()
		{
			return true;
		}

		public override bool Render(Unigine.EngineWindowViewport window)
		{
			return true;
		}

		public override bool Shutdown()
		{
			return true;
		}

		public override bool WorldInit()
		{
			return true;
		}

		public override bool WorldShutdown()
		{
			return true;
		}

		public override bool WorldSave()
		{
			return true;
		}

	}
}
