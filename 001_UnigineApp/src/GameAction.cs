using Unigine;

/// <summary>
/// Action descriptor on interactable objects; defaultAction is the action used when none is picked
/// from actionList.
/// </summary>
[Component(PropertyGuid = "78f019c1129c5c56bae3625877fb78a1b7ff6ddf")]
public class GameAction : Component
{
	public bool startAction;
	public enum ActionType
	{
		UseDoor,
		UseItem_Hold,
		UseSeat
	};

	public ActionType defaultAction = ActionType.UseDoor;
	public ActionType[] actionList;
}
