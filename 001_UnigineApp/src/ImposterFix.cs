using Unigine;

/// <summary>
/// References a billboard object.
/// </summary>
[Component(PropertyGuid = "7240a1536e3067604191d497129fbff75b0390e7")]
public class ImposterFix : Component
{
	public ObjectBillboards billboardNode;
}
