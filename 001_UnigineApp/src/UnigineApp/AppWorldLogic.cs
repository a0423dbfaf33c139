using System.Linq;
using Unigine;

namespace UnigineApp
{
	/// <summary>
	/// World lifecycle hooks that are all empty; returning true lets the engine continue each
	/// stage.
	/// </summary>
	class AppWorldLogic : WorldLogic
	{
		// called when a world is loaded, right after world creation, after the engine has created all the services required to load and save the world: meshes, materials, shaders, etc.
		public override bool Init() { return true; }

		// called before rendering each frame.
		public override bool Update() { return true; }

		// called right before buffers are uploaded to the GPU for rendering. It can be used for updating buffers whose content depends on data calculated in Update.
		public override bool PostUpdate() { return true; }

		// 	called from the physics frame thread and is intended to be used for updating the states of physical objects. It is not recommended to perform any operations with nodes here, including creation and deletion of nodes.
		public override bool UpdatePhysics() { return true; }

		// 	called when a world is unloaded (clear(), shutdown()) and right before world destruction, when there is no need to update data that will be saved to the stream.
		public override bool Shutdown() { return true; }

		// sates serialization of the Logic into steam to save. called when a world is saved into a world state (sav file)
		public override bool Save(Stream stream) { return true; }

		// restores serialization of the Logic from the stream to load, called after a world is loaded
		public override bool Restore(Stream stream) { return true; }
	}
}
