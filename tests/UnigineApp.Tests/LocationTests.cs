/*
 * Holds F for focus mode with the camera 20 above a marker at the origin. It checks that the
 * marker's decal material takes the module's effect speed, offset and colour, that the English
 * description reaches the console, and that the strength fades to zero after release.
 */
using System.IO;
using Unigine;
using Xunit;
using KEY = Unigine.Input.KEY;

/// <summary>
/// Location_Module and Location_Data: a marker under the mouse in focus mode, seen through the
/// camera looking straight down on it.
/// </summary>
public class LocationTests : EngineTest
{
	readonly MasterWorld world = new MasterWorld();
	readonly Location_Data marker;
	readonly Decal decal = new Decal { Material = new Material() };

	public LocationTests()
	{
		world.camera.WorldPosition = new dvec3(0, 0, 20);
		Location_Module module = Add<Location_Module>(Make<NodeDummy>("locations"));
		module.effectSpeed = 2f;
		module.effectOffset = 0.5f;
		module.effectColor = vec4.RED;

		marker = Add<Location_Data>(Make<Object>("marker"));
		marker.decalObject = decal;
		marker.descriptionEn = "Shrine gate";
		Frames(20);
	}

	float Strength { get { return decal.Material.GetParameterFloat("_noiseEffectStrength"); } }

	[Fact]
	public void AMarkerUnderTheMouseInFocusModeLightsUpAndFadesOut()
	{
		StringWriter log = new StringWriter();
		// Console output is captured while F is held, then reset to standard output.
		System.Console.SetOut(log);
		Key(KEY.F, true);
		Frames(30);
		System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });

		Assert.InRange(Strength, 0.48f, 0.52f);
		Assert.Equal(2f, decal.Material.GetParameterFloat("_noiseEffectSpeed"));
		Assert.Equal(0.5f, decal.Material.GetParameterFloat("_noiseEffectOffset"));
		Assert.Equal(vec4.RED, decal.Material.GetParameterFloat4("_noiseEffectColor"));
		Assert.Contains("Shrine gate", log.ToString());

		Key(KEY.F, false);
		// The fade is still under way 14 frames after release and done by frame 16.
		Frames(14);
		Assert.True(Strength > 0f);
		Frames(2);
		Assert.Equal(0f, Strength);
	}

	[Fact]
	public void AMarkerBeyondTheDistanceOrAHitWithoutLocationDataMarksNothing()
	{
		// Moving the player 10 away puts the marker out of reach. Back at the origin, a roof at
		// height 10 is hit first, and it carries no Location_Data.
		world.player.WorldPosition = new dvec3(10, 0, 0);
		Key(KEY.F, true);
		Frames(10);
		Assert.Equal(0f, Strength);

		world.player.WorldPosition = dvec3.ZERO;
		Make<Object>("roof").WorldPosition = new dvec3(0, 0, 10);
		Frames(10);
		Assert.Equal(0f, Strength);
	}
}
