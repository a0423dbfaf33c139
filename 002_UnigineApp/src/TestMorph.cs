using Unigine;

#region Editor

[Component(PropertyGuid = "b44bae03942d5546f0f81bd7ccce0bfa4bd6b693")]
public class TestMorph : Component
{
	public ObjectMeshSkinned mesh;
	/// <summary>
	/// Index of the morph target on mesh; 0 selects the first target.
	/// </summary>
	public int target = 0;
	public float strength = 1.0f;
	private void Init()
	{
		
	}

	private void Update()
	{
		
	}
}
#endregion
