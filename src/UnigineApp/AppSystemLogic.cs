/*
 * Supplies the engine's system-level callbacks (init, update, post-update and shutdown). Each
 * override only returns true.
 */
namespace UnigineApp
{
	class AppSystemLogic : Unigine.SystemLogic
	{

		public AppSystemLogic()
		{}

		public override bool Init()
		{
			return true;
		}

		public override bool Update()
		{
			return true;
		}

		public override bool PostUpdate()
		{
			return true;
		}

		public override bool Shutdown()
		{
			return true;
		}

	}
}
