/*
 * Copies the diffuse texture asset through a screen-material blit into a runtime texture. It then
 * gives each listed skinned mesh an inherited copy of its first-surface material, with the albedo
 * slot pointing at that texture. Init runs the blit before UpdateRenderers, so the texture exists
 * before any material uses it.
 */
using Unigine;

[Component(PropertyGuid = "292f98717cee898f12408d7495d1a6feda245a82")]
public class Morph_Controller : Component
{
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
	
	public ObjectMeshSkinned[] meshRenderers;
	public Node[] skinnedObjects;
	
	public Material morphMaterial;
	
	Character_Settings characterSettings;
	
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
	
	void Init()
	{
		characterSettings = GetComponent<Character_Settings>(node);
		
		if(morphMaterial != null)
		{
			blitMaterialDiffuse = morphMaterial.Inherit();
			blitMaterialNormal = morphMaterial.Inherit();
			blitMaterialSpecular = morphMaterial.Inherit();
			blitMaterialOcclusion = morphMaterial.Inherit();
			blitMaterialSkin = morphMaterial.Inherit();
		}
		
		if(textureDiffuse != null)
		{
			Texture diffuseRaw = new Texture();
			diffuseRaw.Load(textureDiffuse.Path, 0);
			
			// The target takes the width, height and format of the loaded image's mip 0, so it
			// matches the source size.
			renderTexDiffuse = new Texture();
			renderTexDiffuse.Create2D(diffuseRaw.GetWidth(0), diffuseRaw.GetHeight(0), 
				diffuseRaw.FormatFlags, 512);
				
			// The target is enabled only around RenderScreenMaterial so the blit writes into
			// renderTexDiffuse, then disabled and unbound.
			RenderTarget renderTarget = new RenderTarget();
			renderTarget.BindColorTexture(0, renderTexDiffuse);
			renderTarget.Enable();
			
			Render.RenderScreenMaterial("BlitDiffuse", "blit", diffuseRaw);
			
			renderTarget.Disable();
			renderTarget.UnbindColorTextures();
		}
		
		UpdateRenderers();
	}
	
	void Update()
	{
	}
	
	void UpdateRenderers()
	{
		// Each entry gets an inherited material rather than its shared one, which is then set back
		// on surface 0.
		for(int i = 0;i < meshRenderers.Length;i++)
		{
			Material renderMaterial = meshRenderers[i].GetMaterialInherit(0);
			
			if(textureDiffuse != null && renderTexDiffuse != null)
			{
				renderMaterial.SetTexture(renderMaterial.FindTexture("albedo"), renderTexDiffuse);
			}
			
			meshRenderers[i].SetMaterial(renderMaterial, 0);
		}
	}
}
