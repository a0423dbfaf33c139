using Unigine;
using Xunit;
using KEY = Unigine.Input.KEY;

/// <summary>UI_Master: the fps counter, menu and fade effects, UI sounds.</summary>
public class UiTests : EngineTest
{
	readonly MasterWorld world = new MasterWorld();
	readonly UI_Master ui;
	readonly Material postFX = new Material();
	readonly SoundSource[] sources = { new SoundSource(""), new SoundSource("") };

	public UiTests()
	{
		ui = Add<UI_Master>(Make<NodeDummy>("ui"));
		ui.postFXMaterial = postFX;
		ui.uiSoundSources = sources;
		ui.soundObject = Make<NodeDummy>("uiSound");
		ui.audioclip_woodHit = "wood.wav";
		ui.audioclip_drumHit = "drum.wav";
	}

	[Fact]
	public void TheFpsCounterFollowsShowFpsAndIsRestoredAtShutdown()
	{
		// The preset 7 must come back at shutdown although showFps forces 1 while running.
		Unigine.Console.SetInt("show_fps", 7);
		int duringGame = -1, atShutdown = -1;
		Quitter quitter = Add<Quitter>(Make<NodeDummy>("quitter"));
		quitter.frames = 3;
		quitter.update = () => duringGame = Unigine.Console.GetInt("show_fps");
		quitter.shutdown = () => atShutdown = Unigine.Console.GetInt("show_fps");
		ui.showFps = true;

		RunMain();

		Assert.Equal(1, duringGame);
		Assert.Equal(7, atShutdown);
	}

	[Fact]
	public void TheMenuEffectEasesInAndOut()
	{
		Frames(1);
		Tap(KEY.ESC);
		Frames(60);
		Assert.InRange(postFX.GetParameterFloat("EffectMenuStrength"), 0.9f, 1f);

		Tap(KEY.ESC);
		Frames(60);
		Assert.InRange(postFX.GetParameterFloat("EffectMenuStrength"), 0f, 0.05f);
	}

	[Fact]
	public void TheFadeHoldsForFiveSecondsThenFollowsFadeScreen()
	{
		Frames(299);
		// The fade holds at full strength for the first 299 frames.
		Assert.Equal(1f, postFX.GetParameterFloat("FadeStrength"));

		Frames(60);
		// One second later it is halfway out.
		Assert.InRange(postFX.GetParameterFloat("FadeStrength"), 0.45f, 0.55f);

		ui.fadeScreen = true;
		Frames(30);
		// Setting fadeScreen drives the strength back up.
		Assert.InRange(postFX.GetParameterFloat("FadeStrength"), 0.7f, 0.8f);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ModeChangesPlayUiSoundsInTurnAndTheSoundFollowsTheCamera(bool emptyMiddleSlot)
	{
		// An empty middle slot plays nothing and is passed over: the third change reaches the last source.
		if (emptyMiddleSlot) ui.uiSoundSources = new[] { sources[0], null, sources[1] };
		world.camera.WorldPosition = new dvec3(3, 4, 5);
		Frames(1);
		Tap(KEY.ESC);
		// Mode changes alternate between the wood and drum clips, each on the next source in turn.
		Assert.Equal(("wood.wav", true), (sources[0].SampleName, sources[0].IsPlaying));

		Tap(KEY.ESC);
		Assert.Equal(emptyMiddleSlot ? ("", false) : ("drum.wav", true), (sources[1].SampleName, sources[1].IsPlaying));
		Assert.Equal(new dvec3(3, 4, 5), ui.soundObject.WorldPosition);

		Tap(KEY.ESC);
		// With two sources, the third change wraps to sources[0] and leaves drum in sources[1].
		// With the empty slot it lands on sources[1] with the wood clip.
		Assert.Equal(emptyMiddleSlot ? "wood.wav" : "drum.wav", sources[1].SampleName);
	}
}
