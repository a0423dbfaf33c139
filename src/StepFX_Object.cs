/*
 * Tags a node with one StepFX surface option, Default unless changed.
 */
using Unigine;

[Component(PropertyGuid="b88a1ca08cb7e5b09ea888ae0a056cd59c624f86")]
public class StepFX_Object : Component
{
	public StepFX.StepOption stepFX = StepFX.StepOption.Default;
}
