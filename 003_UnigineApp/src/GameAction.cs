using UnigineApp.data.source.CUSTOM;
using Unigine;

/// <summary>
/// Routes a generic use request to the matching action component.
/// </summary>
[Component(PropertyGuid = "78f019c1129c5c56bae3625877fb78a1b7ff6ddf")]
public class GameAction : Component {
	
	public enum ActionType {
		UseDoor,
		UseItem_Hold,
		UseSeat
	}
	public ActionType defaultAction;
	public ActionType[] actionList;
	
	void Init() {
		
	}
	
	void Update() {
		
	}
	
	public bool startAction = false;

	public void RunAction() {
		//universal door action
		if (defaultAction == ActionType.UseDoor) {
			// The door component may sit on this node or a child; RunAction only raises its
			// startAction flag.
			GameAction_Door doorActionComponent = GetComponent<GameAction_Door>(node, true);
			if (doorActionComponent != null) {
				doorActionComponent.startAction = true;
			}
		}
	}
}
