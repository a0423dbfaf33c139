using Unigine;

[Component(PropertyGuid = "292f98717cee898f12408d7495d1a6feda245a82")]
public class Morph_Controller : Component
{
	[ParameterAsset(Filter = ".texture")] public AssetLink textureDiffuse;
	[ParameterAsset(Filter = ".texture")] public AssetLink textureNormal;
	[ParameterAsset(Filter = ".texture")] public AssetLink textureShade;
	[ParameterAsset(Filter = ".texture")] public AssetLink textureOcclusion;
	[ParameterAsset(Filter = ".texture")] public AssetLink textureSkin;
	public ObjectMeshSkinned[] meshRenderers;
	public Node[] skinnedObjects;
	
	public Material morphMaterial;
	Material blitMaterialDiffuse;
	Material blitMaterialNormal;
	Material blitMaterialSpecular;
	Material blitMaterialOcclusion;
	Material blitMaterialSkin;
	Texture renderTexDiffuse;
	Texture renderTexNormal;
	Texture renderTexSpecular;
	Texture renderTexOcclusion;
	Texture renderTexSkin;
	Texture renderTexTemp;

	Character_Settings characterSettings;
	
	void Init()
	{
		characterSettings = GetComponent<Character_Settings>(node);
		
		// Each channel gets its own child of morphMaterial, so the channels can be changed
		// separately without touching the parent.
		if(morphMaterial != null)
		{
			blitMaterialDiffuse = morphMaterial.Inherit();
			blitMaterialNormal = morphMaterial.Inherit();
			blitMaterialSpecular = morphMaterial.Inherit();
			blitMaterialOcclusion = morphMaterial.Inherit();
			blitMaterialSkin = morphMaterial.Inherit();
		}

		if (textureDiffuse != null) //initialize facial texture material
		{
			Texture originaltex = new Texture();
			originaltex.Load(textureDiffuse.Path);

			renderTexDiffuse = new Texture();
			// The render texture copies the source's size and format, so the blit draws pixel for
			// pixel.
			renderTexDiffuse.Create2D(originaltex.GetWidth(), originaltex.GetHeight(), originaltex.FormatFlags, 512);

			RenderTarget rendertarget = new RenderTarget();
			// The texture is bound only for the duration of the blit, and is then disabled and
			// unbound so later rendering doesn't draw into it.
			rendertarget.BindColorTexture(0, renderTexDiffuse);
			rendertarget.Enable();
			Render.RenderScreenMaterial("BlitDiffuse", "blit", originaltex);
			rendertarget.Disable();
			rendertarget.UnbindColorTextures();
		}

		UpdateRenderers();
	}
	
	void Update()
	{

	}
	
	#region Additional Functions
	
	void UpdateRenderers()
	{
		for (int i = 0; i < meshRenderers.Length; i++)
		{
			// GetMaterialInherit gives a per-mesh child material, so changing the albedo doesn't
			// affect other meshes that share the base material.
			Material mat = meshRenderers[i].GetMaterialInherit(0);

			if(textureDiffuse != null && renderTexDiffuse != null)
				mat.SetTexture(mat.FindTexture("albedo"), renderTexDiffuse);
			
			meshRenderers[i].SetMaterial(mat, 0);
		}
	}
	
	#endregion
}
