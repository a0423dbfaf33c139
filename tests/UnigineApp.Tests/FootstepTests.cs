/*
 * Calls StepFX_Character.PlayFootstep directly, as an animation event would, and reads its private
 * sound and decal arrays to check which clip plays, how loud it is, how far it carries and where
 * each footprint lands. The constructor gives StepFX two object surfaces and three terrain
 * entries, tags the stones object as Stone, and gives the terrain two weight functions. It then
 * attaches two feet to the character and runs ten frames so every component initializes.
 */
using Unigine;
using Xunit;
using Option = StepFX.StepOption;

/// <summary>
/// StepFX and StepFX_Character: footsteps on objects and on the terrain, as an animation event
/// calls PlayFootstep.
/// </summary>
public class FootstepTests : EngineTest
{
	readonly MasterWorld world = new MasterWorld(Make<ObjectMeshSkinned>("character"));
	readonly StepFX stepFX;
	readonly StepFX_Character steps;
	readonly Animator_Character animator;
	readonly ObjectLandscapeTerrain terrain = new ObjectLandscapeTerrain("ground", "grass", "sand") { Name = "ObjectLandscapeTerrain" };
	readonly Object stones = Make<Object>("stones");
	readonly NodeDummy leftFoot, rightFoot;

	public FootstepTests()
	{
		stepFX = Add<StepFX>(Make<NodeDummy>("stepFX"));
		stepFX.stepObjects = new[]
		{
			new StepFX.StepFX_Object { stepFX = Option.Stone, audioclips = new[] { "stone1.wav", "stone2.wav" }, hardness = 0.9f },
			new StepFX.StepFX_Object { stepFX = Option.Grass, audioclips = new[] { "grass1.wav", "grass2.wav" }, hardness = 0.2f },
		};
		stepFX.terrainFX = new[]
		{
			new StepFX.TerrainFX { stepFX = Option.Default },
			new StepFX.TerrainFX { stepFX = Option.Grass },
			new StepFX.TerrainFX { stepFX = Option.Sand },
		};
		stepFX.maxDecals = 2;
		stepFX.footstepDecalMaterial = new Material();
		Add<StepFX_Object>(stones).stepFX = Option.Stone;
		// Mask 1 weighs 0.5 where x > 0 and 0.1 elsewhere; mask 2 weighs 0.7 where y > 0 and 0.15
		// elsewhere.
		terrain.GetDetailMask(1).Weight = p => p.x > 0 ? 0.5f : 0.1f;
		terrain.GetDetailMask(2).Weight = p => p.y > 0 ? 0.7f : 0.15f;

		animator = Add<Animator_Character>(world.player);
		steps = Add<StepFX_Character>(world.player);
		leftFoot = Make<NodeDummy>("leftFoot", world.player);
		rightFoot = Make<NodeDummy>("rightFoot", world.player);
		steps.footPositions = new Node[] { leftFoot, rightFoot };
		Frames(10);
	}

	SoundSource Sound(int slot) { return ((SoundSource[])Private(steps, "stepSounds"))[slot]; }
	DecalOrtho Decal(int slot) { return ((DecalOrtho[])Private(steps, "stepDecals"))[slot]; }

	[Fact]
	public void AStepPlaysAClipOfTheSurfaceAtTheFootAndPlacesAFootprint()
	{
		leftFoot.WorldPosition = new dvec3(1, 2, 0);
		// A 90 degree turn about the up axis points the decal's Y axis along -X: (0, 1, 0) becomes
		// (-1, 0, 0).
		leftFoot.SetRotation(new quat(vec3.UP, 90f));
		animator.walking = true;

		steps.PlayFootstep(0, stones);

		SoundSource sound = Sound(0);
		Assert.Contains(sound.SampleName, stepFX.stepObjects[0].audioclips);
		Assert.True(sound.IsPlaying);
		Assert.Equal(new dvec3(1, 2, 0), sound.WorldPosition);
		// Walking gives a gain between 0.5 and 0.6 and a reach of 5; running, in the next test,
		// gives 1.6 to 2.4 and 10.
		Assert.InRange(sound.Gain, 0.5f, 0.6f);
		Assert.Equal(5f, sound.MaxDistance);
		Assert.Equal(new dvec3(1, 2, 0), Decal(0).WorldPosition);
		Assert.Equal(0.9f, Decal(0).Material.GetParameterFloat("Hardness"));
		vec3 facing = Decal(0).GetWorldDirection(MathLib.AXIS.Y);
		Assert.Equal(-1f, facing.x, 4);
		Assert.Equal(0f, facing.y, 4);

		// A second step in the same frame leaves sound slot 1 empty.
		steps.PlayFootstep(1, stones);
		Assert.Null(Sound(1));
	}

	[Fact]
	public void RunningIsLouderAndFartherAndNoClipPlaysTwiceInARow()
	{
		animator.running = true;
		string last = null;
		for (int i = 0; i < 12; i++)
		{
			steps.PlayFootstep(i % 2, stones);
			Frames(10);
			SoundSource sound = Sound(i);
			Assert.NotEqual(last, sound.SampleName);
			Assert.InRange(sound.Gain, 1.6f, 2.4f);
			Assert.Equal(10f, sound.MaxDistance);
			last = sound.SampleName;
		}
		// With maxDecals at 2, twelve steps wrap the decal index back to 0, and each decal keeps
		// its own material.
		Assert.Equal(0, (int)Private(steps, "stepDecalIdx"));
		Assert.NotSame(Decal(0).Material, Decal(1).Material);
	}

	[Fact]
	public void OnTheTerrainTheDetailMaskChoosesTheSurface()
	{
		leftFoot.WorldPosition = new dvec3(5, -5, 0);
		steps.PlayFootstep(0, terrain);
		Assert.StartsWith("grass", Sound(0).SampleName);

		Frames(10);
		leftFoot.WorldPosition = new dvec3(-5, -5, 0);
		// At (-5, -5) neither mask clears a fifth, so the Default entry applies. Foot index 5
		// plays no sound in slot 1, yet a decal still lands with hardness 0.
		steps.PlayFootstep(5, terrain);
		Assert.Null(Sound(1));
		Assert.Equal(0f, Decal(1).Material.GetParameterFloat("Hardness"));
	}

	[Fact]
	public void StepFXFindsTheTerrainAndTheStrongestMaskAboveAFifth()
	{
		Assert.Same(terrain, stepFX.landscapeTerrain);
		Assert.Same(terrain.GetDetailMask(2), stepFX.detailMasks[2]);

		// The strongest mask wins only above 0.2. At (5, 5) mask 2's 0.7 beats 0.5, and at (5, -5)
		// mask 1's 0.5 beats 0.15. At (-5, -5) neither 0.1 nor 0.15 clears the bar, so index 0 is
		// returned.
		Assert.Equal(2, stepFX.CalculateDetailMask(new dvec2(5, 5)).Index);
		Assert.Equal(1, stepFX.CalculateDetailMask(new dvec2(5, -5)).Index);
		Assert.Equal(0, stepFX.CalculateDetailMask(new dvec2(-5, -5)).Index);
	}
}
