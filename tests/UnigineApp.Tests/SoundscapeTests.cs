/*
 * Places the character above a wide ground object, steps frames and reads each wind layer's gain.
 * masterVolume 0.5 scales every expected value.
 */
using Unigine;
using Xunit;
using KEY = Unigine.Input.KEY;

/// <summary>Soundscape_Controller: wind layers over a ground object under the character.</summary>
public class SoundscapeTests : EngineTest
{
	readonly MasterWorld world = new MasterWorld();
	readonly Soundscape_Controller wind;
	readonly SoundSource[] layers;

	public SoundscapeTests()
	{
		Object ground = Make<Object>("ground");
		ground.Scale = new vec3(2000f, 2000f, 1f);
		world.player.WorldPosition = new dvec3(0, 0, 10.5);

		wind = Add<Soundscape_Controller>(Make<NodeDummy>("soundscape"));
		wind.masterVolume = 0.5f;
		wind.windAudioObject = Make<NodeDummy>("windAudio");
		layers = new[] { wind.windBase = new SoundSource("base"), wind.windTurbLow = new SoundSource("turbLow"),
			wind.windGust = new SoundSource("gust"), wind.windNoise = new SoundSource("noise") };
	}

	[Fact]
	public void LayersAreSilentFiveSecondsThenFadeInWithGainFromHeightAndSpeed()
	{
		Frames(16);
		// After sixteen frames the averaged height reads 0.5.
		Assert.Equal(0.5f, (float)Private(wind, "avgHeight"));

		Frames(280);
		// For the first 296 frames every layer loops and plays at zero gain.
		foreach (SoundSource layer in layers)
			Assert.Equal((0f, 1, true), (layer.Gain, layer.Loop, layer.IsPlaying));

		Frames(250);
		Assert.Equal(0.1f * 0.5f, wind.windBase.Gain, 4);
		Assert.Equal(1f * 0.5f, wind.windTurbLow.Gain, 4);

		wind.globalWindSpeed = 0f;
		Frames(30);
		float still = wind.windNoise.Gain;
		for (int i = 0; i < 30; i++)
		{
			world.player.WorldPosition += new dvec3(0.1, 0, 0);
			Frames(1);
		}
		// With the global wind at 0, moving 0.1 per frame for 30 frames raises the noise gain by
		// 6/18 of the master volume.
		Assert.Equal(still + 6f / 18f * 0.5f, wind.windNoise.Gain, 2);

		world.player.WorldPosition = new dvec3(0, 0, 900.5);
		Frames(16);
		// At a height of 900 the base layer rises from 0.1 to 0.4.
		Assert.Equal(0.4f * 0.5f, wind.windBase.Gain, 4);

		wind.fadeVolume = true;
		Frames(240);
		Assert.Equal(0f, wind.windGust.Gain, 4);
	}

	[Fact]
	public void TheMenuStopsTheLayersAndTheWindFollowsTheCamera()
	{
		world.camera.WorldPosition = new dvec3(1, 2, 3);
		Frames(1);
		// The menu stops every layer and leaving it restarts them, and the wind audio node sits at
		// the camera position.
		Tap(KEY.ESC);
		Assert.All(layers, layer => Assert.False(layer.IsPlaying));

		Tap(KEY.ESC);
		Assert.All(layers, layer => Assert.True(layer.IsPlaying));
		Assert.Equal(new dvec3(1, 2, 3), wind.windAudioObject.WorldPosition);
	}
}
