using System;
using System.Collections.Generic;
using Unigine;

[Component(PropertyGuid = "eaa3edf16d8233ebdd05412e34a51dedb02c8138")]
public class Location_Module : Component
{
	Controller_Master controller;
	UI_Master uiMaster;
	public float displayTime = 5f; //Amount of time a location stays in the UI
	public float informationDistance = 5f;
	public float effectStrength = 1f;
	public float effectSpeed = 1f;
	public float effectOffset = .01f;
	public vec4 effectColor = vec4.WHITE;
	public Node currentPlayer;
	public Location_Data currentInformationData;
	public Location_Data currentLocationData;
	[HideInEditor] public Location_Data displayLocationData;
	public int maxSavedLocations = 10;
	public List<string> locationPool;
	vec4 labelColor = new vec4(.8f, .85f, .85f, 1f);

	float timerDisplay = 0;
	[HideInEditor] public float timerFade = 0f;

	void Init()
	{
		controller = ComponentSystem.FindComponentInWorld<Controller_Master>();
		uiMaster = ComponentSystem.FindComponentInWorld<UI_Master>();
	}
	
	void Update()
	{
		//Clear current info. This is here so the added class isn't instantly gone after assignment
		currentInformationData = null;
		
		//Detect objects on the map to relay information scanned
		if(controller != null)
		{
			if (controller.focusMode)
			{
				Player currentPlayer = Game.Player;
				ivec2 windowRes = WindowManager.MainWindow.Size;
				Gui currentGUI = Gui.GetCurrent();
				currentPlayer.GetDirectionFromScreen(out dvec3 p0, out dvec3 p1, currentGUI.MouseX, currentGUI.MouseY, 0, 0, windowRes.x, windowRes.y); //Find cursor position
				
				Object intersection = World.GetIntersection(p0, p1, 1);
				if (intersection != null)
				{
					// Only hits within informationDistance of the player character are taken.
					if (MathLib.Distance(controller.playerCharacter.WorldPosition, intersection.WorldPosition) <= informationDistance) //If the focus point is too close
					{
						// The Location_Data search also covers the hit node's parents, so a child
						// mesh resolves to its location.
						Location_Data intersectionData = GetComponent<Location_Data>(intersection, true);

						if (intersectionData != null)
						{
							currentInformationData = intersectionData;
						}
					}
				}
			}
		}
		
		//Update location_Data if currention target is specified
		if(currentInformationData != null)
		{
			// This pushes the module-wide effect settings onto the targeted location each frame it
			// is hovered.
			currentInformationData.isTargeted = true;
			
			currentInformationData.targetSpeed = effectSpeed;
			currentInformationData.targetOffset = effectOffset;
			currentInformationData.targetColor = effectColor;
		}
	}
}
