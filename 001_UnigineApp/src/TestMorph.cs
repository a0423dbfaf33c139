using Unigine;

/// <summary>
/// Settings for applying one morph target at a given strength on one mesh.
/// </summary>
[Component(PropertyGuid = "b44bae03942d5546f0f81bd7ccce0bfa4bd6b693")]
public class TestMorph : Component
{
    public ObjectMeshSkinned mesh;
    public int target;
    public float strength;
}
