using System.Collections.Generic;
using Unigine;

// Component for marking a node as a location
// This module "paints" certain assets to highlight their presence to the player

[Component(PropertyGuid = "eaa3edf16d8233ebdd05412e34a51dedb02c8138")]
public class Location_Module : Component
{	
	public float displayTime = 5.0f;
	
	public float informationDistance = 5.0f;
	
	public float effectStrength = 1.0f;
	public float effectSpeed = 1.0f;
	public float effectOffset = 0.01f;
	public vec4 effectColor = vec4.WHITE;
	
	public Node currentPlayer;
	
	public Location_Data currentInformationData;
	public Location_Data currentLocationData;
	
	Controller_Master controller;
	UI_Master uiMaster;
	
	public int maxSavedLocations = 10;
	public List<string> locationPool;
	
	[HideInEditor]
	public Location_Data displayLocationData;
	vec4 labelColor = new vec4(0.8f, 0.85f, 0.85f, 1.0f);
	float timerDisplay = 0.0f;
	[HideInEditor]
	public float timerFade = 0.0f;
	
	void Init()
	{		
		controller = ComponentSystem.FindComponentInWorld<Controller_Master>(false);
		uiMaster = ComponentSystem.FindComponentInWorld<UI_Master>(false);
	}
	
	void Update()
	{
		// Cleared every frame so that a location is marked only while it is the current target.
		currentInformationData = null;
		
		//determine which Object the player is targeting, do this by casting a ray into the world
		
		if(controller != null)
		{
			if(controller.focusMode)
			{
				dvec3 vectorStart;
				dvec3 vectorEnd;
				Player player = Game.Player;
				EngineWindow mainWind = WindowManager.MainWindow;
				ivec2 windowSize = mainWind.Size;
				int mousePositionX = Gui.GetCurrent().MouseX;
				int mousePositionY = Gui.GetCurrent().MouseY;
				
				// acquire vector directions and cast a ray
				player.GetDirectionFromScreen(out vectorStart, out vectorEnd, mousePositionX, mousePositionY, 0, 0, windowSize.x, windowSize.y);
				// Mask 1 limits which surfaces the ray can hit.
				Object obj = World.GetIntersection(vectorStart, vectorEnd, 1);
				
				if(obj != null)
				{
					// check if the distance is valid for information display
					
					dvec3 characterPos = controller.playerCharacter.WorldPosition;
					dvec3 targetPos = obj.WorldPosition;
					
					// Distance is measured from the player character, not the camera, against
					// informationDistance.
					if(MathLib.Distance(characterPos, targetPos) <= informationDistance)
					{
						// check if its a useable object
						Location_Data findLocationData = GetComponent<Location_Data>(obj, true);
						
						if(findLocationData != null)
						{
							currentInformationData = findLocationData;
						}
					}
				}
			}
		}
		
		//paint useable objects
		if(currentInformationData != null)
		{
			// Only sets the flag to true; clearing it is left to Location_Data itself.
			currentInformationData.isTargeted = true;
			currentInformationData.targetSpeed = effectSpeed;
			currentInformationData.targetOffset = effectOffset;
			currentInformationData.targetColor = effectColor;
		}
	}
}
