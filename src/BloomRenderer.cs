using UnityEngine;

[RequireComponent(typeof(Camera))]
public class BloomRenderer : MonoBehaviour
{
	public int textureSize = 256; /// Internal texture size. Higher value allows for smother bloom.
	public BloomRenderMethod method = BloomRenderMethod.Full; /// Render method.
	public bool reduceShaderLOD = true; /// Reduce shader level of details (helps on anti-aliasing).
	[HideInInspector] public Shader bloomShader; /// Bloom shader.
	public Color filterColor = Color.white; /// Color mask.
	public Color cutoffColor = Color.black; /// Cutoff color. Color that will be substracted from all other colors.
	private Color prevFilterColor;
	private Color prevCutoffColor;
	private RenderTexture renderTexture, tempTexture, horizontalPassTexture;
	public RenderTexture bloomTexture;
	public RenderTexture bloomTexture2;
	private bool initialized;
	private int previousLOD;
	
	public Material blurMaterial;
	
	RenderLayers bloomLayer;
	
	public static BloomRenderer instance;


	int m_nLOD;

	void Awake()
	{
		// Stores the global LOD at startup so OnDestroy can restore it, and OnDisable before any
		// render. This LOD is shared by every shader.
		previousLOD = m_nLOD = Shader.globalMaximumLOD;
	}
	
	void Start()
	{
		instance = this;
		
		// Create material
		if (blurMaterial)
		{
			// Copy material so the asset is not modified
			blurMaterial = new Material(blurMaterial);
		}
		else
		{
			blurMaterial = new Material(bloomShader);
		}


		// Create temporary textures
		renderTexture = new RenderTexture(textureSize, textureSize, 16, RenderTextureFormat.ARGB32);
		renderTexture.useMipMap = false;
		renderTexture.Create();

		int tempTextureSize = textureSize / 2;
		tempTexture = new RenderTexture(tempTextureSize, tempTextureSize, 0, RenderTextureFormat.ARGB32);
		tempTexture.useMipMap = false;
		tempTexture.Create();

		bloomTexture = new RenderTexture(tempTextureSize, tempTextureSize, 0, RenderTextureFormat.ARGB32);
		bloomTexture.useMipMap = false;
		bloomTexture.Create();
		
		bloomTexture2 = new RenderTexture(tempTextureSize/4, tempTextureSize/4, 0, RenderTextureFormat.ARGB32);
		bloomTexture2.useMipMap = false;
		bloomTexture2.Create();

		// This is a 1-pixel-wide strip, half the height of the temp texture (64 for size 256),
		// bound as _MergeTex.
		horizontalPassTexture = new RenderTexture(1, tempTextureSize/2, 0, RenderTextureFormat.ARGB32);
		horizontalPassTexture.useMipMap = false;
		horizontalPassTexture.Create();

		// Prepare material
		blurMaterial.SetTexture("_MergeTex", horizontalPassTexture);
		blurMaterial.SetTexture("_MergeTex2", bloomTexture2);

		blurMaterial.SetColor("_Color", filterColor);
		blurMaterial.SetColor("_ColorSubstract", cutoffColor);
		prevFilterColor = filterColor;
		prevCutoffColor = cutoffColor;

		// Images
		//
		// renderTexture
		// for "scene" or "scene without alpha" render (in OnPreRender function)
		//
		// tempTexture
		// for temporary results
		//
		// bloomTexture
		// this is our bloom power texture

		// Assign render target
		camera.aspect = Camera.main.aspect;
		// This camera draws into renderTexture and is blurred in OnPostRender.
		camera.targetTexture = renderTexture;
		
		
		// Get render layers from parent
		bloomLayer = transform.parent.gameObject.GetComponent<RenderLayers>();
		if (bloomLayer)
		{
			bloomLayer.bloomMaterial.mainTexture = bloomTexture;
			bloomLayer.renderBloom = false;
		}
	}



	void OnDestroy()
	{
		Shader.globalMaximumLOD = m_nLOD;

		// The textures and the material copy made in Start go with the renderer.
		if (renderTexture != null)
		{
			Destroy(renderTexture);
			Destroy(tempTexture);
			Destroy(bloomTexture);
			Destroy(bloomTexture2);
			Destroy(horizontalPassTexture);
			Destroy(blurMaterial);
		}
	}

	// Called before camera rendering
	void OnPreRender()
	{
		if (camera.fieldOfView != Camera.main.fieldOfView)
		{
			camera.fieldOfView = Camera.main.fieldOfView;
		}

		// For older devices
		if (reduceShaderLOD)
		{
			// The LOD is lowered only for this camera's render. OnPostRender and OnDisable put the
			// saved value back.
			previousLOD = Shader.globalMaximumLOD;
			Shader.globalMaximumLOD = 50;
		}

		// If any property is updated, update material
		if (prevFilterColor != filterColor)
		{
			prevFilterColor = filterColor;
			blurMaterial.SetColor("_Color", filterColor);
		}

		// If any property is updated, update material
		if (prevCutoffColor != cutoffColor)
		{
			prevCutoffColor = cutoffColor;
			blurMaterial.SetColor("_ColorSubstract", cutoffColor);
		}
	}

	// Called after camera was disabled
	void OnDisable()
	{
		// Restore LOD
		if (reduceShaderLOD)
		{
			Shader.globalMaximumLOD = previousLOD;
		}
	}

	// Called after camera rendering
	void OnPostRender()
	{
		// Restore LOD
		if (reduceShaderLOD)
		{
			Shader.globalMaximumLOD = previousLOD;
		}

		// Perform blitting
		if (initialized)
		{
			switch (method)
			{
				case BloomRenderMethod.Ext2:
				// Horizontal blur
				Graphics.Blit(renderTexture, tempTexture, blurMaterial, 0);
				Graphics.Blit(tempTexture, bloomTexture, blurMaterial, 1);
				
				// Horizontal blur -- render to horizontalPassTexture
				Graphics.Blit(renderTexture, horizontalPassTexture, blurMaterial, 0);
				
				// Pass 4 merges in the _MergeTex inputs set in Start. It renders into tempTexture,
				// since a blit cannot read and write one texture, and the result is copied back.
				Graphics.Blit(bloomTexture, tempTexture, blurMaterial, 4);
				Graphics.Blit(tempTexture, bloomTexture);
				break;
			
				case BloomRenderMethod.Fast:
				// Render all to bloom texture
				Graphics.Blit(renderTexture, bloomTexture, blurMaterial, 2);
				break;

				case BloomRenderMethod.Old:
				// Render with pass 3
				Graphics.Blit(renderTexture, bloomTexture, blurMaterial, 3);
				break;

				case BloomRenderMethod.Full:
				// Horizontal blur
				Graphics.Blit(renderTexture, tempTexture, blurMaterial, 0);

				// Vertical blur
				Graphics.Blit(tempTexture, bloomTexture, blurMaterial, 1);
				break;

				case BloomRenderMethod.Ext:
				// Horizontal blur
				Graphics.Blit(renderTexture, tempTexture, blurMaterial, 0);

				// Vertical blur
				Graphics.Blit(tempTexture, bloomTexture, blurMaterial, 1);
				break;

				case BloomRenderMethod.Off:
				// No Operation
				break;
			}
		}

		if (bloomLayer)
		{
			// The layer shows bloom for every method except Off.
			if (method == BloomRenderMethod.Off)
			{
				bloomLayer.renderBloom = false;
			}
			else
			{
				bloomLayer.renderBloom = true;
			}
		}

		initialized = true;
	}
}
