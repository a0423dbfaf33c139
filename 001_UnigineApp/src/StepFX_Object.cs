using Unigine;

/// <summary>
/// Attaches a footstep option to an object.
/// </summary>
[Component(PropertyGuid = "b88a1ca08cb7e5b09ea888ae0a056cd59c624f86")]
public class StepFX_Object : Component
{
	public StepFX.StepOption stepFX;
}
