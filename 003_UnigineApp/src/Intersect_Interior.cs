using System;
using System.Collections.Generic;
using Unigine;

[Component(PropertyGuid = "a452061b0b7fcf1436c8d21dfa3ee6bfde5a42e4")]
public class Intersect_Interior : Component
{


	#region //Variables
	
	PhysicalTrigger trigger = null;
	public Node positionNode = null;
	public Object occlusionNode = null;
	
	#region // HIDDEN VARIABLES
	EventConnections trigger_event_connections = new EventConnections();
	#endregion
	
	public float occlusionFadeSpeed = 1.0f;
	public float occlusionGrowSpeed = 0.5f;
	
	float voxelStrength = 1.0f;
	float targetVoxelStrength = 1.0f;
	bool insideTrigger = false;
	float voxelFac = 0.0f;
	float voxelSpeed = 1.0f;
	
	vec4 voxelColor = vec4.WHITE;
	
	void Init()
	{
		if(positionNode != null) positionNode.Enabled = false;
		
		// The component must sit on a PhysicalTrigger; otherwise events are never connected and
		// UpdatePhysics throws.
		trigger = node as PhysicalTrigger;
		if(trigger != null)
		{
			
			// Connections are stored so that Shutdown can disconnect them all together.
			trigger.EventEnter.Connect(trigger_event_connections, Trigger_Enter);
			trigger.EventLeave.Connect(trigger_event_connections, Trigger_Exit);
		}
		
		else
		{
			Log.Message("Trigger {0} Not Detected!\n", node.Name);
		}
		
		// The occlusion volume starts enabled at full density, which is the outdoor state.
		if(occlusionNode != null) occlusionNode.SetEnabled(true, 0);
		
		voxelStrength = 1.0f;
		targetVoxelStrength = 1.0f;
		insideTrigger = false;
	}
	
	void Update()
	{
		// Target density is 0 inside and 1 outside; any body entering counts as inside, not only
		// the player.
		targetVoxelStrength = insideTrigger ? 0.0f : 1.0f;
		
		// Eases density toward the target; voxelSpeed is the smoothing time, so entering uses fade
		// speed and leaving uses grow speed.
		voxelStrength = MathLib.SmoothDamp(ref voxelStrength, ref targetVoxelStrength, ref voxelFac, voxelSpeed, Game.IFps);
		
		if(occlusionNode != null)
		{
			occlusionNode.SetMaterialParameterFloat("volume_density", voxelStrength, 0);
		}
	}
	
	void Trigger_Enter(Body body)
	{
		voxelSpeed = occlusionFadeSpeed;
		
		insideTrigger = true;
		// Registers this zone only with characters, letting them know which interiors they stand
		// in.
		Animator_Character animScript = GetComponent<Animator_Character>(body.Object, true);
		if(animScript != null)
		{
			animScript.interiorObjects.Add(node);
			animScript.interiors.Add(GetComponent<Intersect_Interior>(node, true));
		}
	}
	
	void Trigger_Exit(Body body)
	{
		voxelSpeed = occlusionGrowSpeed;
		
		// Leaving clears the flag even while other bodies are still in the trigger, so overlapping
		// bodies can switch the zone back to outdoors early.
		insideTrigger = false;
		Animator_Character animScript = GetComponent<Animator_Character>(body.Object, true);
		if(animScript != null)
		{
			animScript.interiorObjects.Remove(node);
			animScript.interiors.Remove(GetComponent<Intersect_Interior>(node, true));
		}
	}
	
	void UpdatePhysics()
	{
		// Refreshes contacts every physics tick so enter and leave events fire.
		trigger.UpdateContacts();
	}
	
	#region Init, Update, and Shutdown
	void Shutdown()
	{
		trigger_event_connections.DisconnectAll();
	}
	#endregion
	#endregion
}
