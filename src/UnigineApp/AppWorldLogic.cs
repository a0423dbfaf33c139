/*
 * Supplies per-world engine callbacks for frame, physics, shutdown and stream save/restore. Each
 * override returns true without touching any state.
 */
namespace UnigineApp
{
	class AppWorldLogic : Unigine.WorldLogic
	{

		public AppWorldLogic()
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

		public override bool UpdatePhysics()
		{
			return true;
		}

		public override bool Shutdown()
		{
			return true;
		}

		/// <summary>
		/// Writes nothing to the stream. Anything added here must be read back in the same order in
		/// Restore.
		/// </summary>
		public override bool Save(Unigine.Stream stream)
		{
			return true;
		}

		public override bool Restore(Unigine.Stream stream)
		{
			return true;
		}

	}
}
