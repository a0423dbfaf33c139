using System;
using Unigine;

/// <summary>
/// Mixes several looping wind sounds from the tracked character's height above the terrain, its
/// movement speed and the menu/player mode.
/// </summary>
[Component(PropertyGuid = "36f13cf5bceddade7766ac19b4471043c6960b53")]
public class Soundscape_Controller : Component
{
	public float globalWindSpeed = 1.0f;
	
	public bool fadeVolume = false;
	public float fadeSpeed = 4f;
	
	public float masterVolume = 1f;
	
	public Node windAudioObject = null;
	
	public bool useHeightDifferential = true;
	public bool useWindSpeed = true;
	
	public SoundSource windBase = null;
		public float windVolume_Base = 1f;
	public SoundSource windBaseLow = null;
		public float windVolume_BaseLow = 1f;
	
	public SoundSource windTurbLow = null;
		public float windVolume_TurbLow = 1f;
	public SoundSource windTurbHigh = null;
		public float windVolume_TurbHigh = 1f;
	
	public SoundSource windHigh = null;
		public float windVolume_High = 1f;
	
	public SoundSource windGust = null;
		public float windVolume_Gust = 1f;
	
	public SoundSource windNoise = null;
		public float windVolume_Noise = 1f;
	
	public float heightThreshold = 500f;
	public float heightCeiling = 800f;
	
	public float sqDistance = 1000f;
	public int subDiv = 10;
	
	private Controller_Master controller;
	
	private EnvironmentModule environmentModule;
	private Node trackObject;
	private Node audioRefPoint;
	
	private float localWindSpeed = 0f;
	
	private dvec3 trackPosition;
	private dvec3 currTrackPosition;
	
	private float currentSpeed = 0f;
	private float currentSpeedTimer = 0f;
	
	private float avgHeight = 0f;
	private float heightDifferential = 0f;
	private float heightAvgTimer = 0f;
	
	private bool enableSounds = true;
	private float fadeInitTimer = 0f;
	
	private float fadeTimer = 0f;
	private float fadeFac = 0f;
	private float fadeAdjust = 0f;
	
	private PhysicsIntersection hitA;
	
	private Controller_Master.ControllerMode savedMenuState;
	private void Init()
	{
		controller = ComponentSystem.FindComponentInWorld<Controller_Master>();
		if(controller!=null)
		{
			savedMenuState   = controller.controllerType;
		}
		
		environmentModule = ComponentSystem.FindComponentInWorld<EnvironmentModule>();
		

		hitA = new PhysicsIntersection();
		
		fadeTimer = 1f;
		fadeAdjust = 0f;
	}
	private void Update()
	{
		// Overwrites the inspector value every frame, so the serialized wind speed has no effect
		// at runtime.
		globalWindSpeed = 0.1f;
		if(controller!=null)
		{
			trackObject = controller.playerCharacter;
			audioRefPoint = controller.useCamera;
			
			// Sounds only toggle on the transitions menu to player and player to menu; other mode
			// changes leave the current state.
			if( savedMenuState != controller.controllerType )
			{
				// 停止して初めてプレイヤーになったら
				if( controller.controllerType == Controller_Master.ControllerMode.Player && savedMenuState == Controller_Master.ControllerMode.Menu)
				{
					enableSounds = true;
				}
				
				if( controller.controllerType == Controller_Master.ControllerMode.Menu && savedMenuState == Controller_Master.ControllerMode.Player)
				{
					enableSounds = false;
				}
				
				savedMenuState = controller.controllerType;
			}
		}
		// Requires a tracked object; without a controller or player character this dereference
		// fails.
		trackPosition = trackObject.WorldPosition;
		
		if(useWindSpeed)
		{
			// Speed in units per second from the per-frame displacement; the first frame measures
			// from the origin, which SmoothDamp softens.
			float trackDelta = (float)MathLib.Distance(currTrackPosition, trackPosition) / (Game.IFps);
			currentSpeed = MathLib.SmoothDamp(currentSpeed, trackDelta, ref currentSpeedTimer, 0.125f, Game.IFps);
		}
		
		if(windAudioObject!=null) windAudioObject.WorldPosition = audioRefPoint.WorldPosition;
		
		if(useHeightDifferential)
		{
			heightAvgTimer += Game.IFps;
			// Terrain sampling is costly, so the average height is only refreshed four times a
			// second.
			if(heightAvgTimer>0.25f)
			{
				heightAvgTimer = 0f;
				CalculateAverageHeight();
			}
		
			heightDifferential = (float)trackPosition.y - avgHeight;
		}
		else
		{
			heightDifferential = (float)trackPosition.y;
		}
		
		// For the first 5 seconds the fade is held at its initial value, keeping every layer
		// silent since fadeTimer starts at 1.
		fadeInitTimer = MathLib.Clamp(fadeInitTimer + Game.IFps, 0f, 5f);
		
		if(fadeInitTimer>=5f)
		{
			fadeFac = (fadeVolume)? 1f:-1f;
			// fadeSpeed is the seconds for a full fade; 4 means gain goes from 0 to 1 over four
			// seconds.
			fadeTimer = MathLib.Saturate(fadeTimer + Game.IFps * (1f/fadeSpeed) * fadeFac);
		}
		
		// Inverted so fadeTimer 1 is silence and 0 is full volume.
		fadeAdjust = 1f - fadeTimer;
		
		// Stored after use so next frame's speed measures this frame's movement.
		currTrackPosition = trackPosition;
		
		CalculateAudioSystem();
	}
	
	private void CalculateAverageHeight()
	{
		float avg = 0f;
		
		dvec3 pos;
		dvec3 posTar;
		
		int mask = 1;
		int count = 0;
		
		// Casts a subDiv x subDiv grid of vertical rays across a sqDistance square; defaults give
		// 100 rays spaced 100 units over 1000.
		for(int i=0;i<subDiv;i++)
		{
			for(int j=0;j<subDiv;j++)
			{
				pos.x = trackPosition.x - (sqDistance * 0.5f) + i * (sqDistance / subDiv);
				pos.y = trackPosition.y - (sqDistance * 0.5f) + j * (sqDistance / subDiv);
				pos.z = 10000f;
				
				posTar = pos;
				posTar.z = -1000f;
				
				// Rays run from z 10000 down to z -1000, so terrain outside that range is ignored.
				Object intersectedObject = Physics.GetIntersection(pos, posTar, mask, hitA);
				
				if(intersectedObject)
				{
					avg += (float)hitA.Point.z;
					count += 1;
				}
			}
		}
		// If nothing is hit the previous average is kept rather than reset to zero.
		if(count>0) avgHeight = avg/(float)count;
	}
	
	private void CalculateAudioSystem()
	{
		// Adds up to 0.5 extra wind as the character rises from 5 to 230 units above the average
		// ground height.
		localWindSpeed = globalWindSpeed + MathLib.Lerp(0f, 0.5f, MathLib.Saturate(((float)trackPosition.z - (avgHeight + 5f)) / ((avgHeight + 250f) - (avgHeight + 20f))));
		
		if(windBase != null)
		{
			windVolume_Base = 0f;
			float trackFac = 1f;
			
			// The 0.5 factor makes this layer reach full level halfway between threshold and
			// ceiling; with defaults at 650.
			if(heightDifferential>=heightThreshold) windVolume_Base = localWindSpeed * MathLib.Saturate((heightDifferential - heightThreshold)/( (heightCeiling - heightThreshold) * 0.5f));
			// Clamped so the base layer never falls below 0.1 or exceeds 0.4, even below the
			// threshold.
			windVolume_Base = MathLib.Clamp(windVolume_Base, 0.1f, 0.4f);
			
			windBase.Gain = trackFac * windVolume_Base * masterVolume * fadeAdjust;
			
			windBase.Loop = 1;
			windBase.MaxDistance = 500f;
			windBase.MinDistance = 100f;
			
			if(!windBase.IsPlaying && enableSounds) windBase.Play();
			if(windBase.IsPlaying && !enableSounds) windBase.Stop();
		}
		
		if(windBaseLow != null)
		{
			windVolume_BaseLow = 0f;
			float trackFac = 1f;
			
			if(heightDifferential>=heightThreshold) windVolume_BaseLow = localWindSpeed * MathLib.Saturate((heightDifferential - heightThreshold)/( (heightCeiling - heightThreshold) * 1f));
			windVolume_BaseLow = MathLib.Clamp(windVolume_BaseLow, 0.15f, 1f);
			
			windBaseLow.Gain = trackFac * windVolume_BaseLow * masterVolume * fadeAdjust;
			
			windBaseLow.Loop = 1;
			windBaseLow.MaxDistance = 500f;
			windBaseLow.MinDistance = 100f;
			
			if(!windBaseLow.IsPlaying && enableSounds) windBaseLow.Play();
			if(windBaseLow.IsPlaying && !enableSounds) windBaseLow.Stop();
		}
		
		if(windTurbLow != null)
		{
			windVolume_TurbLow = 0f;
			float trackFac = 1f;
			
			if(heightDifferential>=heightThreshold) windVolume_TurbLow = localWindSpeed * MathLib.Saturate((heightDifferential - heightThreshold)/( (heightCeiling - heightThreshold) * 0.85f));
			// Adds a speed term that saturates at wind 0.6, so this layer can be loud even at low
			// height.
			windVolume_TurbLow = MathLib.Saturate(windVolume_TurbLow + MathLib.Saturate(localWindSpeed / 0.6f));
			
			windTurbLow.Gain = trackFac * windVolume_TurbLow * masterVolume * fadeAdjust;
			
			windTurbLow.Loop = 1;
			windTurbLow.MaxDistance = 500f;
			windTurbLow.MinDistance = 100f;
			
			if(!windTurbLow.IsPlaying && enableSounds) windTurbLow.Play();
			if(windTurbLow.IsPlaying && !enableSounds) windTurbLow.Stop();
		}
		
		if(windTurbHigh != null)
		{
			windVolume_TurbHigh = 0f;
			float trackFac = 1f;
			
			if(heightDifferential>=heightThreshold) windVolume_TurbHigh = localWindSpeed * MathLib.Saturate((heightDifferential - heightThreshold)/(heightCeiling - heightThreshold));
			windVolume_TurbHigh = MathLib.Saturate(windVolume_TurbHigh + MathLib.Saturate(localWindSpeed / 0.9f));
			
			windTurbHigh.Gain = trackFac * windVolume_TurbHigh * masterVolume * fadeAdjust;
			
			windTurbHigh.Loop = 1;
			windTurbHigh.MaxDistance = 500f;
			windTurbHigh.MinDistance = 100f;
			
			if(!windTurbHigh.IsPlaying && enableSounds) windTurbHigh.Play();
			if(windTurbHigh.IsPlaying && !enableSounds) windTurbHigh.Stop();
		}
		
		if(windHigh != null)
		{
			windVolume_High = 0f;
			float trackFac = 1f;
			
			// Fades in as the character goes below the average ground: 0 at -5 units, full at -70;
			// the lerp maps wind 0.5..1 onto 0..1.
			if(heightDifferential<=-5f) windVolume_High = MathLib.Saturate(MathLib.Lerp(-1f,1f, globalWindSpeed)) * MathLib.Saturate(((heightDifferential - -5f)/ (-65f)));
			
			windHigh.Gain = trackFac * windVolume_High * masterVolume * fadeAdjust;
			
			windHigh.Loop = 1;
			windHigh.MaxDistance = 500f;
			windHigh.MinDistance = 100f;
			
			if(!windHigh.IsPlaying && enableSounds) windHigh.Play();
			if(windHigh.IsPlaying && !enableSounds) windHigh.Stop();
		}
		
		if(windGust != null)
		{
			windVolume_Gust = 0f;
			float trackFac = 1f;
			
			windVolume_Gust = localWindSpeed ;
			windVolume_Gust = MathLib.Saturate(windVolume_Gust + MathLib.Saturate(localWindSpeed / 0.6f));
			
			windGust.Gain = trackFac * windVolume_Gust * masterVolume * fadeAdjust;
			
			windGust.Loop = 1;
			windGust.MaxDistance = 500f;
			windGust.MinDistance = 100f;
			
			if(!windGust.IsPlaying && enableSounds) windGust.Play();
			if(windGust.IsPlaying && !enableSounds) windGust.Stop();
		}
		
		if(windNoise != null && useWindSpeed)
		{
			windVolume_Noise = 0f;
			float trackFac = 1f;
			
			// Movement speed and wind share one scale: 18 units per second alone, or wind 1 plus 2
			// units per second, reaches full gain.
			windVolume_Noise = (MathLib.Abs(currentSpeed) + MathLib.Lerp(0f, 16f, localWindSpeed )) / 18f;
			windVolume_Noise = MathLib.Saturate(windVolume_Noise);
			
			windNoise.Gain = trackFac * windVolume_Noise * masterVolume * fadeAdjust;
			
			windNoise.Loop = 1;
			windNoise.MaxDistance = 500f;
			windNoise.MinDistance = 500f;

			if(!windNoise.IsPlaying && enableSounds) windNoise.Play();
			if(windNoise.IsPlaying && !enableSounds) windNoise.Stop();
		}
	}
}
