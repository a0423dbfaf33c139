using Unigine;

/// <summary>
/// Selectable assets split by gender.
/// </summary>
[Component(PropertyGuid = "a87532f778b3cd6e50d911ddc6943e47109e5f61")]
public class Character_Object_Library : Component
{
	public vec4[] Custom_Color_Presets;

	public Node[] Female_Complexion_Objects;
	public Node[] Female_Makeup_Objects;
	public Node[] Female_Hair_Objects;
	
	public Node[] Female_Underwear_Bottom_Objects;

	public Node[] Female_Kimono_Outer_Objects;
	
	public Node[] Male_Complexion_Objects;
	public Node[] Male_Makeup_Objects;
	public Node[] Male_Hair_Objects;
	
	public Node[] Male_Underwear_Bottom_Objects;
	
	public Node[] Male_Kimono_Outer_Objects;

	public vec4[] Iris_Color_Presets;
	public Node[] Eye_Objects;
}
