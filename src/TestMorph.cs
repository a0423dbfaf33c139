/*
 * Sets one morph target on a skinned mesh and applies strength to index target each frame.
 */
using Unigine;

[Component(PropertyGuid = "b44bae03942d5546f0f81bd7ccce0bfa4bd6b693")]
public class TestMorph : Component
{
	public ObjectMeshSkinned mesh = null;
	
	public int target = 0;
	public float strength = 1.0f;
	
	private void Init()
	{
		mesh.SetNumTargets(1,0);
	}

	private void Update()
	{
		mesh.SetTarget(target, true, 0, strength, 0);
	}
}
