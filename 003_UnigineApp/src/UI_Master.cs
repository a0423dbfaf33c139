using Unigine;

/// <summary>
/// Drives menu post effects, the screen fade, the FPS counter and the menu enter/leave sounds.
/// </summary>
[Component(PropertyGuid = "b3d216c750c1a59bde2dca904acfc87aa0507f42")]
public class UI_Master : Component
{
	public Material postFXMaterial;
	public AssetLink _image;
	public Node soundObject = null;
	public SoundSource[] uiSoundSources;
	[ParameterAsset(Filter = ".wav")]
	public string audioclip_woodHit;
	[ParameterAsset(Filter = ".wav")]
	public string audioclip_drumHit;
	Controller_Master controller;
	Controller_Master.ControllerMode savedMenuState;
	Gui ui;
	WidgetCanvas Canvas;
	WidgetSprite Sprite;
	public bool showFps = true;
	int previousFpsCounterState;
	
	public bool fadeScreen = false;
	public float fadeSpeed = 2.0f;
	float menuFxVis = 0.0f;
	float menuFxVisFac = 0.0f;
	float menuFxTgt = 0.0f;
	float menuFxTransSpeed = 0.5f;

	int currSoundIdx = 0;
	
	float fadeInitTimer = 0.0f;
	float fadeTimer = 0.0f;
	float fadeFac = 0.0f;

	void Init() {
		
		//find controller
		controller = ComponentSystem.FindComponentInWorld <Controller_Master>();
		if (controller != null) {
			// Starting from the current mode keeps the first Update from playing a transition
			// sound.
			savedMenuState = controller.controllerType;
		}
		
		//post fx
		if (postFXMaterial != null) {
			// Starts fully faded.
			fadeTimer = 1.0f;
			postFXMaterial.SetParameterFloat4("FadeStrength", fadeTimer);
		}
		
		//general ui
		previousFpsCounterState = Console.GetInt("show_fps");
		// The console value read here is put back in Shutdown.
		Console.SetInt("show_fps", 0);
	}

	void Update() {
		
		int fps_state = 0;
		if (showFps) fps_state = 1;
		if (Console.GetInt("show_fps") != fps_state) {
			Console.SetInt("show_fps", fps_state);
		}
		
		//controller sets states
		if (controller != null) {
			
			if (soundObject != null) {
				soundObject.WorldPosition = controller.useCamera.WorldPosition;
			}
			
			menuFxTgt = 0.0f;
			menuFxTransSpeed = 0.05f;
			
			if (controller.controllerType == Controller_Master.ControllerMode.Menu) {
				menuFxTgt = 1.0f;
				menuFxTransSpeed = 0.2f;
			}
			
			//post fx
			if (postFXMaterial != null) {
				// The menu effect eases toward 1 in Menu mode (0.2 s) and back to 0 otherwise
				// (0.05 s).
				menuFxVis = MathLib.SmoothDamp(menuFxVis, menuFxTgt, ref menuFxVisFac, menuFxTransSpeed, Game.IFps);
				postFXMaterial.SetParameterFloat4("EffectMenuStrength", menuFxVis);
			}
			
			//fade
			if (postFXMaterial != null) {
				// The fade stays frozen for the first 5 s, then moves 1/fadeSpeed per second. With
				// fadeSpeed 2 a full fade takes 2 s, toward 1 if fadeScreen is set and toward 0
				// otherwise.
				fadeInitTimer = MathLib.Clamp(fadeInitTimer + Game.IFps, 0.0f, 5.0f);
				if (fadeInitTimer >= 5.0f) {
					fadeFac = 1.0f;
					if (!fadeScreen) fadeFac = -1.0f;
					fadeTimer = MathLib.Saturate(fadeTimer + Game.IFps * (1.0f/fadeSpeed) * fadeFac);
					postFXMaterial.SetParameterFloat4("FadeStrength", fadeTimer);
				}
			}
			
			//ui audio events
			if (savedMenuState != controller.controllerType) {
				if ((controller.controllerType == Controller_Master.ControllerMode.Player) && savedMenuState == Controller_Master.ControllerMode.Menu) {
					PlayUiAudio(audioclip_drumHit, 1.0f, false);
				}
				if ((controller.controllerType == Controller_Master.ControllerMode.Menu) && savedMenuState == Controller_Master.ControllerMode.Player) {
					PlayUiAudio(audioclip_woodHit, 1.0f, false);
				}
				savedMenuState = controller.controllerType;
			}
		}
	}
	
	/// <summary>
	/// Cycles through the assigned sources. An empty slot does not advance the index, so later
	/// slots are skipped until that slot is filled.
	/// </summary>
	void PlayUiAudio(string clipName, float gain, bool isLooping) {
		if (currSoundIdx >= uiSoundSources.Length) {
			currSoundIdx = 0;
		}
		if (uiSoundSources[currSoundIdx] != null) {
			uiSoundSources[currSoundIdx].SampleName = clipName;
			uiSoundSources[currSoundIdx].Gain = gain;
			uiSoundSources[currSoundIdx].Loop = isLooping ? 1 : 0;
			uiSoundSources[currSoundIdx].Play();
			currSoundIdx++;
		}
	}

	void Shutdown() {
		Console.SetInt("show_fps", previousFpsCounterState);
	}
}
