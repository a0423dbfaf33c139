using Unigine;

/// <summary>
/// References to the textures and material used for morphing skinned meshes.
/// </summary>
[Component(PropertyGuid = "292f98717cee898f12408d7495d1a6feda245a82")]
public class Morph_Controller : Component
{
    /// <summary>
    /// The filter limits the editor picker to texture assets.
    /// </summary>
    [ParameterAsset(Filter = ".texture")]
    public AssetLink textureDiffuse;
    [ParameterAsset(Filter = ".texture")]
    public AssetLink textureNormal;
    [ParameterAsset(Filter = ".texture")]
    public AssetLink textureShade;
    [ParameterAsset(Filter = ".texture")]
    public AssetLink textureOcclusion;
    [ParameterAsset(Filter = ".texture")]
    public AssetLink textureSkin;
    
    /// <summary>
    /// Mesh renderers and skinned object nodes are stored in separate arrays.
    /// </summary>
    public ObjectMeshSkinned[] meshRenderers;
    public Node[] skinnedObjects;
    public Material morphMaterial;
}
