using Unigine;

[Component(PropertyGuid = "b88a1ca08cb7e5b09ea888ae0a056cd59c624f86")]
public class StepFX_Object : Component
{
	/// <summary>
	/// Surface this object stands for, in the step types of StepFX.
	/// </summary>
	public StepFX.StepOption stepFX;
}
