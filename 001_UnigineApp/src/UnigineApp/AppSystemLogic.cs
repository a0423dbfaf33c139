using Unigine;

namespace UnigineApp
{
	/// <summary>
	/// System-level engine hooks; each returns true with no work.
	/// </summary>
	class AppSystemLogic : SystemLogic
	{
		// called at the beginning of the engine initialization, right after engine.Init()
		public override bool Init() { return true; }

		// called at the beginning of each rendered frame, before engine.Update()
		public override bool Update() { return true; }

		// called at the beginning of each rendered frame before engine.Render() and the buffer upload to the GPU
		public override bool PostUpdate() { return true; }

		// called when the engine is shutting down, right before engine.Shutdown()
		public override bool Shutdown() { return true; }
	}
}
