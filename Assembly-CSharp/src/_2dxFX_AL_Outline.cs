/*
 * Replaces the material of a sprite or UI Image on this object with one using the outline shader,
 * then pushes the inspector values into it on each Update. OnEnable chooses the material:
 * ForceMaterial if assigned (its shader is overwritten), otherwise a new per-component instance
 * held in tempMaterial. Update uses ShaderChange to switch between the two when ForceMaterial is
 * set or cleared later. While ActiveChange is true, Update writes alpha, colour and outline
 * spread, and for sprites also shadow, render queue, z-write and blend settings. OnDisable, and
 * OnDestroy in edit mode only, put back a material built from the "UI/Default" shader.
 */
using UnityEngine;

//===============================
// AL 2dxFX Code
//===============================

[System.Serializable]
[ExecuteInEditMode]
[AddComponentMenu("2DxFX/Advanced Lightning/Outline")]
public class _2dxFX_AL_Outline : MonoBehaviour 
{
	/// <summary>
	/// When false, Update stops writing any material properties; OnEnable sets it back to true
	/// whenever no ForceMaterial is assigned.
	/// </summary>
	[HideInInspector]
	public bool ActiveChange = true;

	/// <summary>
	/// The shader of whatever material is assigned here is replaced in place, so the asset itself
	/// changes, not a copy.
	/// </summary>
	[HideInInspector]
	public Material ForceMaterial;

	/// <summary>
	/// Read only when both _2DxFX.ActiveShadow and AddShadow are true; it picks between render
	/// queue 2450 with z-write on and 3000 with z-write off.
	/// </summary>
	[HideInInspector]
	public bool ReceivedShadow;

	[HideInInspector]
	public bool AddShadow = true;

	private string shader = "2DxFX/Standard/Outline";
	
	/// <summary>
	/// The shader receives 1 - _Alpha, so the default 1 sends 0 and 0.25 sends 0.75.
	/// </summary>
	[Range(0, 1)][HideInInspector]
	public float _Alpha = 1.0f;

	[HideInInspector]
	public Color _ColorX = new Color(1f, 1f, 1f, 1.0f);

	[HideInInspector]
	[Range(0, 0.02f)]
	public float _OutLineSpread = 0.007f;

	/// <summary>
	/// Values 0 to 8 each select a preset in Update; any other value writes no blend properties, so
	/// the material keeps its earlier ones.
	/// </summary>
	[HideInInspector]
	public int BlendMode;

	/// <summary>
	/// 1 means ForceMaterial has been applied by Update, 0 means it has not; Start resets it to 0
	/// so the first Update applies any ForceMaterial.
	/// </summary>
	[HideInInspector]
	public int ShaderChange;

	/// <summary>
	/// Material instance owned by this component; every path destroys the old one before creating
	/// or dropping it.
	/// </summary>
	private Material tempMaterial;

	/// <summary>
	/// Created once in OnEnable and restored onto the renderer or Image when the component is
	/// disabled or destroyed.
	/// </summary>
	private Material defaultMaterial;

	private UnityEngine.UI.Image CanvasImage;

	void Awake ()
	{
	  if (this.gameObject.GetComponent<UnityEngine.UI.Image>() != null)
	  CanvasImage = this.gameObject.GetComponent<UnityEngine.UI.Image>();
	}

	void Start () 
	{
	     ShaderChange = 0;
	}

	public void CallUpdate ()
	{
	Update();
	}
	
	void Update ()
	{	
		// Re-caches the Image if the cached reference is missing, because the Image branches below
		// dereference CanvasImage directly.
		if (this.gameObject.GetComponent<UnityEngine.UI.Image>() != null)
		{
			if (CanvasImage == null)
				CanvasImage = this.gameObject.GetComponent<UnityEngine.UI.Image>();
		}

		// Force Material
		if ((ShaderChange == 0) && (ForceMaterial != null))
		{
			// Setting the flag first makes this block run once per assignment; the old instance is
			// destroyed because the renderer stops using it.
			ShaderChange = 1;

			if (tempMaterial != null)
				DestroyImmediate(tempMaterial);

			if (this.gameObject.GetComponent<SpriteRenderer>() != null)
			{
				this.gameObject.GetComponent<Renderer>().sharedMaterial = ForceMaterial;
			}
			else if (this.gameObject.GetComponent<UnityEngine.UI.Image>() != null)
			{
				CanvasImage.material = ForceMaterial;
			}

			ForceMaterial.hideFlags = HideFlags.None;
			ForceMaterial.shader = Shader.Find(shader);
		}

		// To Instance
		if ((ForceMaterial == null) && (ShaderChange == 1))
		{
			// Runs when ForceMaterial was applied and has since been cleared: a new instance
			// replaces it and the flag returns to 0, so this block and the one above alternate.
			if (tempMaterial != null)
				DestroyImmediate(tempMaterial);

			tempMaterial = new Material(Shader.Find(shader));
			tempMaterial.hideFlags = HideFlags.None;

			if (this.gameObject.GetComponent<SpriteRenderer>() != null)
			{
				this.gameObject.GetComponent<Renderer>().sharedMaterial = tempMaterial;
			}
			else if (this.gameObject.GetComponent<UnityEngine.UI.Image>() != null)
			{
				CanvasImage.material = tempMaterial;
			}

			ShaderChange = 0;
		}

		if (ActiveChange)
		{
			// Sprite
			if (this.gameObject.GetComponent<SpriteRenderer>() != null)
			{
				// sharedMaterial here is whichever of tempMaterial or ForceMaterial was last
				// assigned above or in OnEnable.
				this.gameObject.GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha", 1.0f - _Alpha);

				// Shadow
				if ((_2DxFX.ActiveShadow) && (AddShadow))
				{
					this.gameObject.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

					if (ReceivedShadow)
					{
						this.gameObject.GetComponent<Renderer>().receiveShadows = true;
						// In Unity 2450 is the AlphaTest queue and 3000 the Transparent queue;
						// receiving shadows moves the sprite into the earlier queue with depth
						// writes on.
						this.gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = 2450;
						this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_ZWrite", 1);
					}
					else
					{
						this.gameObject.GetComponent<Renderer>().receiveShadows = false;
						this.gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = 3000;
						this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_ZWrite", 0);
					}
				}
				else
				{
					this.gameObject.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
					this.gameObject.GetComponent<Renderer>().receiveShadows = false;
					this.gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = 3000;
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_ZWrite", 0);
				}

				// Blend Mode
				if (BlendMode == 0)
				{
					// Each preset writes _BlendMode, _SrcBlend and _DstBlend; the checks are
					// separate ifs, so exactly one runs for 0 to 8 and none otherwise.
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendMode", 0);
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 1);
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 10);
				}

				if (BlendMode == 1)
				{
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendMode", 0);
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 1);
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 1);
				}

				if (BlendMode == 2)
				{
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendMode", 2);
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 1);
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 2);
				}

				if (BlendMode == 3)
				{
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendMode", 4);
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 1);
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 1);
				}

				if (BlendMode == 4)
				{
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendMode", 2);
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 1);
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 1);
				}

				if (BlendMode == 5)
				{
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendMode", 4);
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 10);
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 10);
				}

				if (BlendMode == 6)
				{
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendMode", 0);
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 2);
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 10);
				}

				if (BlendMode == 7)
				{
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendMode", 0);
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 4);
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 1);
				}

				if (BlendMode == 8)
				{
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendMode", 2);
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 7);
					this.gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 2);
				}

				// Change Property
				this.gameObject.GetComponent<Renderer>().sharedMaterial.SetColor("_Color", _ColorX);
				// Sprites take the colour as _Color while the Image path below uses _OLineColor.
				this.gameObject.GetComponent<Renderer>().sharedMaterial.SetFloat("_OutLineSpread", _OutLineSpread);
			}
			// UI Image
			else if (this.gameObject.GetComponent<UnityEngine.UI.Image>() != null)
			{
				// Change Property
				CanvasImage.material.SetFloat("_Alpha", 1.0f - _Alpha);
				// The Image path writes only alpha, colour and spread; shadow, queue, z-write and
				// blend settings are left as the material has them.
				CanvasImage.material.SetColor("_OLineColor", _ColorX);
				CanvasImage.material.SetFloat("_OutLineSpread", _OutLineSpread);
			}
		}
	}
	
    void OnDestroy()
	{
		if (this.gameObject.GetComponent<UnityEngine.UI.Image>() != null)
		{
			if (CanvasImage == null)
				CanvasImage = this.gameObject.GetComponent<UnityEngine.UI.Image>();
		}

		// Only in the editor outside play mode: the instance is freed and the default restored so
		// the object does not keep a destroyed material.
		if ((Application.isPlaying == false) && (Application.isEditor == true))
		{
			if (tempMaterial != null)
				DestroyImmediate(tempMaterial);

			// defaultMaterial is null if OnEnable never ran, and nothing is restored when the
			// object itself is inactive.
			if (this.gameObject.activeSelf && defaultMaterial != null)
			{
				// Default Setting
				if (this.gameObject.GetComponent<SpriteRenderer>() != null)
				{
					this.gameObject.GetComponent<Renderer>().sharedMaterial = defaultMaterial;
					this.gameObject.GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
				}
				else if (this.gameObject.GetComponent<UnityEngine.UI.Image>() != null)
				{
					CanvasImage.material = defaultMaterial;
					CanvasImage.material.hideFlags = HideFlags.None;
				}
			}
		}
	}



	void OnDisable()
	{
		if (this.gameObject.GetComponent<UnityEngine.UI.Image>() != null)
		{
			if (CanvasImage == null)
				CanvasImage = this.gameObject.GetComponent<UnityEngine.UI.Image>();
		}

		// Unlike OnDestroy this also runs in play mode, and it does not destroy tempMaterial;
		// OnEnable destroys it before creating the next one.
		if (this.gameObject.activeSelf && defaultMaterial != null)
		{
			// To Default
			if (this.gameObject.GetComponent<SpriteRenderer>() != null)
			{
				this.gameObject.GetComponent<Renderer>().sharedMaterial = defaultMaterial;
				this.gameObject.GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
			}
			else if (this.gameObject.GetComponent<UnityEngine.UI.Image>() != null)
			{
				CanvasImage.material = defaultMaterial;
				CanvasImage.material.hideFlags = HideFlags.None;
			}
		}
	}
			

	void OnEnable()
	{
		if (this.gameObject.GetComponent<UnityEngine.UI.Image>() != null)
		{
			if (CanvasImage == null)
				CanvasImage = this.gameObject.GetComponent<UnityEngine.UI.Image>();
		}

		// Kept across disable and enable cycles, so only the first enable creates it.
		if (defaultMaterial == null)
			defaultMaterial = new Material(Shader.Find("UI/Default"));

		if (ForceMaterial == null)
		{
			// Forced on so the next Update writes the inspector values into the newly created
			// instance.
			ActiveChange = true;

			// To Instance
			if (tempMaterial != null)
				DestroyImmediate(tempMaterial);
			// A new instance is made on every enable, with the previous one destroyed first.
			tempMaterial = new Material(Shader.Find(shader));
			tempMaterial.hideFlags = HideFlags.None;

			if (this.gameObject.GetComponent<SpriteRenderer>() != null)
			{
				this.gameObject.GetComponent<Renderer>().sharedMaterial = tempMaterial;
			}
			else if (this.gameObject.GetComponent<UnityEngine.UI.Image>() != null)
			{
				CanvasImage.material = tempMaterial;
			}
		}
		else
		{
			// Force Material
			ForceMaterial.shader = Shader.Find(shader);
			// OnEnable applies ForceMaterial without touching ShaderChange; since Start resets it
			// to 0, the first Update applies the same material again and sets the flag to 1.
			ForceMaterial.hideFlags = HideFlags.None;

			if (this.gameObject.GetComponent<SpriteRenderer>() != null)
			{
				this.gameObject.GetComponent<Renderer>().sharedMaterial = ForceMaterial;
			}
			else if (this.gameObject.GetComponent<UnityEngine.UI.Image>() != null)
			{
				CanvasImage.material = ForceMaterial;
			}
		}
	}

}
