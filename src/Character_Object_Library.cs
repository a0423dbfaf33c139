using Unigine;

[Component(PropertyGuid = "a87532f778b3cd6e50d911ddc6943e47109e5f61")]
public class Character_Object_Library : Component
{
	/// <summary>
	/// Generic colours offered during character customisation.
	/// </summary>
	public vec4[] Custom_Color_Presets;		// Generic color presets

	// Part selector preview objects

	// Female
	public Node[] Female_Complexion_Objects;

	public Node[] Female_Makeup_Objects;

	public Node[] Female_Hair_Objects;

	public Node[] Female_Underwear_Bottom_Objects;

	public Node[] Female_Kimono_Outer_Objects;

	// Male
	// Skin Color Preview Objects
	public Node[] Male_Complexion_Objects;

	// Head Textures
	public Node[] Male_Makeup_Objects;

	// Hair Color Preview Objects
	public Node[] Male_Hair_Objects;

	// Trousers
	public Node[] Male_Underwear_Bottom_Objects;

	// Kimono
	public Node[] Male_Kimono_Outer_Objects;

	/// <summary>
	/// Iris colours are kept separate from the generic presets.
	/// </summary>
	public vec4[] Iris_Color_Presets;		// Eye Iris color presets
	public Node[] Eye_Objects;				// Reference/preview objects for eyes
}
