using Unigine;

[Component(PropertyGuid = "f09162fdadf59d6e385f0aaa085d06526d66e914")]
public class Location_Data : Component
{
	public enum LocationMode
	{
		passiveLocation,
		interactiveInformation		
	}
	
	public Decal decalObject;
	public LocationMode mode;
	public bool alwaysDisplay;
	public string descriptionEn;
	public string descriptionJp;
	
	[HideInEditor] public float targetSpeed = -0.12f;
	[HideInEditor] public float targetOffset = 0.033f;
	[HideInEditor] public vec4 targetColor = vec4.RED;
	
	[HideInEditor] public bool isTargeted;
	private float targetTimer;
	
	private Location_Module module;
	private Material mat;
	
	private int propID_noiseEffectOn;
	private int propID_targetTimer;
	
	private void Init()
	{
		if(decalObject != null)
		{
			mat = decalObject.MaterialInherit;
		}
	}
	
	/// <summary>
	/// The marker highlight only lasts while something sets isTargeted again every frame, because
	/// the flag is cleared after each use.
	/// </summary>
	private void Update()
	{
		// Once targeting stops, this block keeps running until the timer decays back to exactly
		// zero.
		if(isTargeted || targetTimer != 0)
		{
			Log.Message("{0}\n{1}\n", descriptionEn, descriptionJp);
			if(isTargeted)
			{
				// Rises at 1 per second and falls at 2 per second, both saturated to 0..1; a full
				// fade-in takes 1 s and a fade-out 0.5 s.
				targetTimer = (targetTimer + Game.IFps * 1.0f).Saturate();
			}
			else
			{
				targetTimer = (targetTimer - Game.IFps * 2.0f).Saturate();
			}
			// Clearing here makes targeting a per-frame pulse rather than a latched state.
			isTargeted = false;
		}
		
		if(mat != null)
		{
			mat.SetParameterFloat("_noiseEffectSpeed", targetSpeed);
			mat.SetParameterFloat("_noiseEffectOffset", targetOffset);
			// The timer drives the noise strength directly, so the decal effect scales 0..1 with
			// it.
			mat.SetParameterFloat("_noiseEffectStrength", targetTimer);
			mat.SetParameterFloat4("_noiseEffectColor", targetColor);
		}
	}
}
