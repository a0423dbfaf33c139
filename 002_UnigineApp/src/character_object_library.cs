using System.Collections.Immutable;
using Unigine;

using Unigine;

/// <summary>
/// Holds the assignable objects and color presets a character creator offers, split by gender.
/// </summary>
[Component(PropertyGuid = "a87532f778b3cd6e50d911ddc6943e47109e5f61")]
public class Character_Object_Library : Component
{
    //Assignable Presets for Widgets
    public vec4[] Custom_Color_Presets;

    //Assignable Nodes for object library
    public Node[] Female_Complexion_Objects;
    public Node[] Female_Makeup_Objects;
    public Node[] Female_Hair_Objects;
	public Node[] Female_Underwear_Bottom_Objects;
	public Node[] Female_Kimono_Outer_Objects;

	/// <summary>
	/// Male lists mirror the female ones slot for slot.
	/// </summary>
	public Node[] Male_Complexion_Objects;
    public Node[] Male_Makeup_Objects;
    public Node[] Male_Hair_Objects;
	public Node[] Male_Underwear_Bottom_Objects;
	public Node[] Male_Kimono_Outer_Objects;

	/// <summary>
	/// Iris presets and eye objects are shared by both genders.
	/// </summary>
	public vec4[] Iris_Color_Presets;
    public Node[] Eye_Objects;
}
