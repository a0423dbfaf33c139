using System;
using System.Reflection;
using Unigine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each builds a small world, steps the stand-in engine's frames, and the engine
/// is shut down (its world cleared) after the test.
/// </summary>
public abstract class EngineTest : IDisposable
{
	public void Dispose() { Engine.Shutdown(); }

	protected static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Update();
	}

	protected static T Add<T>(Node node) where T : Component, new()
	{
		return ComponentSystem.AddComponent<T>(node);
	}

	protected static T Make<T>(string name, Node parent = null) where T : Node, new()
	{
		return new T { Name = name, Parent = parent };
	}

	protected static object Private(object target, string field)
	{
		return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	protected static void Key(Input.KEY key, bool pressed) { Input.SetKey(key, pressed); }

	/// <summary>Runs the game's own Main, the assembly's entry point.</summary>
	protected static void RunMain()
	{
		typeof(EnvironmentModule).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
	}

	/// <summary>
	/// The environment's world: EnvironmentModule and CelestialCalculations on one node, sun and
	/// moon lights with post materials and GI probes, a Controller_Master with camera and player.
	/// </summary>
	protected class EnvironmentWorld
	{
		public readonly Node player;
		public readonly Player camera = Make<Player>("camera");
		public readonly Controller_Master master;
		public readonly EnvironmentModule env;
		public readonly Material postEnv = new Material(), postFX = new Material();

		public EnvironmentWorld(Node player = null)
		{
			this.player = player ?? Make<NodeDummy>("player");
			master = Add<Controller_Master>(Make<NodeDummy>("master"));
			master.useCamera = camera;
			master.playerCharacter = this.player;

			NodeDummy envNode = Make<NodeDummy>("environment");
			env = Add<EnvironmentModule>(envNode);
			Add<CelestialCalculations>(envNode);
			env.sunObject = Make<LightWorld>("sun");
			env.moonObject = Make<LightWorld>("moon");
			env.postEnvMaterial = postEnv;
			env.postFXMaterial = postFX;
			env.giProbe = Make<NodeDummy>("gi");
			env.giProbeSpecular = Make<NodeDummy>("giSpecular");
		}
	}

	/// <summary>A component that ends the engine loop after a number of frames.</summary>
	public class Quitter : Component
	{
		public int frames;
		public int inits, updates;
		public Action update, shutdown;

		void Init() { inits++; }

		void Update()
		{
			update?.Invoke();
			if (++updates >= frames) Engine.Quit();
		}

		void Shutdown() { shutdown?.Invoke(); }
	}

	/// <summary>
	/// The master node as the game joins it: Controller_Master with Controller_Input,
	/// Controller_Character and Controller_Editor, a camera Player and a player character.
	/// </summary>
	protected class MasterWorld
	{
		public readonly Player camera = Make<Player>("camera");
		public readonly Node player;
		public readonly Controller_Master master;
		public readonly Controller_Character character;
		public readonly Controller_Editor editor;

		public MasterWorld(Node player = null)
		{
			this.player = player ?? Make<NodeDummy>("player");
			Node node = Make<NodeDummy>("master");
			master = Add<Controller_Master>(node);
			Add<Controller_Input>(node);
			character = Add<Controller_Character>(node);
			editor = Add<Controller_Editor>(node);
			master.useCamera = camera;
			master.playerCharacter = this.player;
			Game.Player = camera;
		}
	}

	/// <summary>Presses a key for one frame and releases it on the next.</summary>
	protected static void Tap(Input.KEY key)
	{
		Key(key, true);
		Frames(1);
		Key(key, false);
		Frames(1);
	}
}
