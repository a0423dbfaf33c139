using System.Collections.Generic;
using Unigine;

/// <summary>
/// Tracks the current player, the location data being shown, and discovered locations.
/// </summary>
[Component(PropertyGuid = "eaa3edf16d8233ebdd05412e34a51dedb02c8138")]
public class Location_Module : Component
{	
	public float displayTime;
	public float informationDistance;

	public float effectStrength;
	public float effectSpeed;
	public float effectOffset;
	public vec4 effectColor;


	public Node currentPlayer;
	public Location_Data currentInformationData;
	public Location_Data currentLocationData;

	/// <summary>
	/// Cap on how many entries the pool keeps.
	/// </summary>
	public int maxSavedLocations;
	/// <summary>
	/// The pool stores names as strings, not component references, so duplicates are not prevented
	/// by the type.
	/// </summary>
	public List<string> locationPool;	//collect "Location_Data" indenty name => add to pool

	/// <summary>
	/// Hidden fields hold display state such as the fade timer.
	/// </summary>
	[HideInEditor] public Location_Data displayLocationData;
	[HideInEditor] public float timerFade;
}
