using Unigine;

/// <summary>
/// Marks a place the player can discover or inspect.
/// </summary>
[Component(PropertyGuid = "f09162fdadf59d6e385f0aaa085d06526d66e914")]
public class Location_Data : Component
{	
	public Decal decalObject;
	public enum LocationMode
	{
		/// <summary>
		/// Mode decides whether a location is only recorded or also opens an information element.
		/// </summary>
		passiveLocation,	//discovery only
		interactiveInformation,	//information - triggers GUI element
	}
	public LocationMode mode;
	public bool alwaysDisplay;
	public string descriptionEn;
	public string descriptionJp;

	//onClick settings
	[HideInEditor] public bool isTargeted;
    [HideInEditor] public float targetSpeed;
	[HideInEditor] public float targetOffset;
    [HideInEditor] public vec4 targetColor;
}
