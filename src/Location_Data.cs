/*
 * Highlights a location by driving a noise effect on its decal's material. Each frame, while
 * isTargeted is set or the timer is non-zero, both descriptions are logged and targetTimer moves
 * toward 1 or 0. isTargeted is then cleared. The timer is written to the material as effect
 * strength.
 */
using Unigine;

[Component(PropertyGuid = "f09162fdadf59d6e385f0aaa085d06526d66e914")]
public class Location_Data : Component
{
	public enum LocationMode
	{
		passiveLocation,
		interactiveInformation,
	}

	public Decal decalObject = null;
	private Material mat = null;
	public LocationMode mode = LocationMode.passiveLocation;
	public bool alwaysDisplay = false;
	
	public string descriptionEn = "";
	public string descriptionJp = "";
	private int propID_noiseEffectOn = 0;
	private int propID_targetTimer = 0;
	
	#region //Variables
	
	#region // HIDDEN VARIABLES
	[HideInEditor] public bool isTargeted = false;

	[HideInEditor] public float targetSpeed   = -0.12f;
	[HideInEditor] public float targetOffset = 0.033f;
	[HideInEditor] public vec4  targetColor = vec4.RED;
	
	private Location_Module module = null;
	#endregion
	#endregion
	
	#region // PRIVATE VARIABLES
	private float targetTimer = 0.0f;
	#endregion
	
	#region Init, Update, and Shutdown
	void Init()
	{
		// Takes the decal's inherited material; Update writes parameters only when one was found.
		if(decalObject != null) mat = decalObject.MaterialInherit;
	}
	
	void Update()
	{
		if(isTargeted || targetTimer != 0.0f)
		{
			Log.Message("{0}\n{1}\n", descriptionEn, descriptionJp);
			
			if(isTargeted)
			{
				// Rises at 1 per second, so at 60 fps (IFps about 0.0167) it goes from 0 to 1 in
				// about a second; Saturate clamps it to 0..1.
				targetTimer = MathLib.Saturate(targetTimer + Game.IFps * 1.0f);
			}
			
			else
			{
				// Falls twice as fast, taking about half a second from 1 to 0.
				targetTimer = MathLib.Saturate(targetTimer - Game.IFps * 2.0f);
			}
			
			// Cleared every frame, so the highlight fades unless isTargeted is set again each
			// frame.
			isTargeted = false;
		}
		
		if(mat != null)
		{
			mat.SetParameterFloat("_noiseEffectSpeed",  		targetSpeed);
			mat.SetParameterFloat("_noiseEffectOffset",  	targetOffset);
			mat.SetParameterFloat("_noiseEffectStrength",  	targetTimer);
			mat.SetParameterFloat4("_noiseEffectColor",  		targetColor);
		}
	}
		
		#endregion
}
