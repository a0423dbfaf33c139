using Unigine;

[Component(PropertyGuid = "53efaad07a57f7cad1e6bf76d3b8b79994694a7c")]
public class Animation_Set : Component
{
	/// <summary>
	/// Clip asset paths for each movement speed of the character.
	/// </summary>
	[ParameterAsset(Filter = ".anim")]
	public string idle;
	[ParameterAsset(Filter = ".anim")]
	public string walk;
	[ParameterAsset(Filter = ".anim")]
	public string jog;
	[ParameterAsset(Filter = ".anim")]
	public string run;
}
