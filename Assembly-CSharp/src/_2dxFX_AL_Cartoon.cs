/*
 * Swaps a sprite's or UI Image's material for one using the advanced-lightning shader and pushes
 * this component's settings into it on every Update, which also runs in the editor. OnEnable
 * installs either the user-supplied ForceMaterial or a private tempMaterial, and Update switches
 * between the two when ForceMaterial is set or cleared, using ShaderChange as a latch. Update then
 * writes alpha, colour level, edge size and, on sprites, shadow, render-queue and blend settings
 * into that material. OnDisable, and OnDestroy in the editor outside play mode, put a separate
 * default material back.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[ExecuteInEditMode]
[AddComponentMenu("2DxFX/Advanced Lightning/Cartoon")]
public class _2dxFX_AL_Cartoon : MonoBehaviour {

	[HideInInspector]
	public Material ForceMaterial = null;
	[HideInInspector]
	public bool ReceivedShadow = false;

	[HideInInspector]
	public int BlendMode = 0;

	[HideInInspector]
	public bool ActiveChange = true;
	[HideInInspector]
	public bool AddShadow = true;

	[HideInInspector]
	public int ShaderChange = 0;

	/// <summary>
	/// Owned by this component and rebuilt from the shader whenever no ForceMaterial is set; every
	/// replacement destroys the previous copy first.
	/// </summary>
	private Material tempMaterial = null;
	/// <summary>
	/// Created on the first OnEnable from a different shader and restored onto the renderer or
	/// Image when the effect is turned off.
	/// </summary>
	private Material defaultMaterial = null;
	private string shader = "2DxFX/Light/Advanced_Lightning";

	private Image CanvasImage;
	[Range(0.0f, 1.0f)]
	[HideInInspector]
	public float _Alpha = 1.0f;
	[Range(0.0f, 6.0f)]
	[HideInInspector]
	public float _ColorLevel = 6.0f;
	[Range(0.0f, 1.0f)]
	[HideInInspector]
	public float _EdgeSize = 0.08f;



	private void Awake()
	{
		if( gameObject.GetComponent<Image>() != null )
		{
			CanvasImage = gameObject.GetComponent<Image>() as Image;
		}

	}

	void Start () 
	{
		// Resetting the latch lets the first Update re-apply a ForceMaterial that was set before
		// play started.
		ShaderChange = 0;
	}

	/// <summary>
	/// Runs the same refresh as Update on demand, so the material reflects changed fields without
	/// waiting for the next frame.
	/// </summary>
	public void CallUpdate()
	{
		Update();
	}

	void Update () 
	{
		if( gameObject.GetComponent<Image>() != null )
		{
			if(CanvasImage == null)
			{
				CanvasImage = gameObject.GetComponent<Image>() as Image;
			}
		}

		// ShaderChange 0 means the private material is in use; installing ForceMaterial flips it
		// to 1, so this block runs once per switch rather than every frame.
		if((ShaderChange == 0) && (ForceMaterial != null))
		{
			ShaderChange = 1;
			if(tempMaterial != null) DestroyImmediate(tempMaterial);

			if(gameObject.GetComponent<SpriteRenderer>() != null)
			{
				GetComponent<Renderer>().sharedMaterial = ForceMaterial;
			}
			else if(gameObject.GetComponent<Image>() != null)
			{
				CanvasImage.material = ForceMaterial;
			}

			ForceMaterial.hideFlags = HideFlags.None;
			ForceMaterial.shader = Shader.Find(shader);
		}

		// If ForceMaterial is cleared after being installed, a fresh private material replaces it
		// and the latch returns to 0.
		if((ForceMaterial == null) && (ShaderChange == 1))
		{
			if(tempMaterial != null) DestroyImmediate(tempMaterial);

			tempMaterial = new Material(Shader.Find(shader));
			tempMaterial.hideFlags = HideFlags.None;

			if(gameObject.GetComponent<SpriteRenderer>() != null)
			{
				GetComponent<Renderer>().sharedMaterial = tempMaterial;
			}
			else if(gameObject.GetComponent<Image>() != null)
			{
				CanvasImage.material = tempMaterial;
			}

			ShaderChange = 0;
		}

		if(ActiveChange)
		{
			// A SpriteRenderer takes precedence over an Image when both are present, and writes go
			// to sharedMaterial, so every object sharing that material is affected.
			if(gameObject.GetComponent<SpriteRenderer>() != null)
			{
				// The shader receives the inverted value: _Alpha 1.0 sends 0.0, and _Alpha 0.25
				// sends 0.75.
				GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha", 1.0f - _Alpha);

				// Shadows are cast only when both the static _2DxFX.ActiveShadow flag and this
				// component's AddShadow are true.
				if((_2DxFX.ActiveShadow) && (AddShadow))
				{
					GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

					if(ReceivedShadow)
					{
						GetComponent<Renderer>().receiveShadows = true;
						// Receiving shadows moves the material to Unity's AlphaTest queue value
						// 2450 and enables the GUI Z-test; otherwise it sits in the Transparent
						// queue value 3000.
						GetComponent<Renderer>().sharedMaterial.renderQueue = 2450;
						GetComponent<Renderer>().sharedMaterial.SetInt("unity_GUIZTestMode", 1);
					}
					else
					{
						GetComponent<Renderer>().receiveShadows = false;
						GetComponent<Renderer>().sharedMaterial.renderQueue = 3000;
						GetComponent<Renderer>().sharedMaterial.SetInt("unity_GUIZTestMode", 0);
					}
				}
				else
				{
					GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
					GetComponent<Renderer>().receiveShadows = false;
					GetComponent<Renderer>().sharedMaterial.renderQueue = 3000;
					GetComponent<Renderer>().sharedMaterial.SetInt("unity_GUIZTestMode", 0);
				}

				// Each BlendMode from 0 to 8 writes a fixed triple to _SrcBlend, _DstBlend and
				// _ZWrite; any other value leaves the previous triple in the material.
				if(BlendMode == 0)
				{
					GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 0);
					GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 1);
					GetComponent<Renderer>().sharedMaterial.SetInt("_ZWrite", 10);
				}
				else if(BlendMode == 1)
				{
					GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 0);
					GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 1);
					GetComponent<Renderer>().sharedMaterial.SetInt("_ZWrite", 1);
				}
				else if(BlendMode == 2)
				{
					GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 2);
					GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 1);
					GetComponent<Renderer>().sharedMaterial.SetInt("_ZWrite", 2);
				}
				else if(BlendMode == 3)
				{
					GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 4);
					GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 1);
					GetComponent<Renderer>().sharedMaterial.SetInt("_ZWrite", 1);
				}
				else if(BlendMode == 4)
				{
					GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 2);
					GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 1);
					GetComponent<Renderer>().sharedMaterial.SetInt("_ZWrite", 1);
				}
				else if(BlendMode == 5)
				{
					GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 4);
					GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 10);
					GetComponent<Renderer>().sharedMaterial.SetInt("_ZWrite", 10);
				}
				else if(BlendMode == 6)
				{
					GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 0);
					GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 2);
					GetComponent<Renderer>().sharedMaterial.SetInt("_ZWrite", 10);
				}
				else if(BlendMode == 7)
				{
					GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 0);
					GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 4);
					GetComponent<Renderer>().sharedMaterial.SetInt("_ZWrite", 1);
				}
				else if(BlendMode == 8)
				{
					GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 2);
					GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 7);
					GetComponent<Renderer>().sharedMaterial.SetInt("_ZWrite", 2);
				}

				GetComponent<Renderer>().sharedMaterial.SetFloat("_ColorLevel", _ColorLevel);
				GetComponent<Renderer>().sharedMaterial.SetFloat("_EdgeSize", _EdgeSize);
			}
			else if(gameObject.GetComponent<Image>() != null)
			{
				// In this branch the object has an Image but no SpriteRenderer, so the value is
				// set on the Image's material.
				CanvasImage.material.SetInt("unity_GUIZTestMode", 0);

				// The Image path gets the same inverted alpha, colour level and edge size but no
				// shadow, queue or blend settings.
				CanvasImage.material.SetFloat("_Alpha", 1.0f - _Alpha);
				CanvasImage.material.SetFloat("_ColorLevel", _ColorLevel);
				CanvasImage.material.SetFloat("_EdgeSize", _EdgeSize);
			}
		}
	}

	/// <summary>
	/// Refreshes CanvasImage first because the restore below may need it even if Update never ran.
	/// </summary>
	void OnDestroy()
	{
		if( gameObject.GetComponent<Image>() != null )
		{
			if(CanvasImage == null)
			{
				CanvasImage = gameObject.GetComponent<Image>() as Image;
			}
		}

		// Cleanup happens only in the editor outside play mode, where materials made with new
		// Material would otherwise linger in the scene.
		if((Application.isPlaying == false) && (Application.isEditor == true))
		{
			if(tempMaterial != null) DestroyImmediate(tempMaterial);

			// activeSelf is false when the whole GameObject is deactivated, in which case the
			// current material is left in place.
			if(gameObject.activeSelf && defaultMaterial != null)
			{
				if(gameObject.GetComponent<SpriteRenderer>() != null)
				{
					GetComponent<Renderer>().sharedMaterial = defaultMaterial;
					GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
				}
				else if( gameObject.GetComponent<Image>() != null )
				{
					CanvasImage.material = defaultMaterial;
					CanvasImage.material.hideFlags = HideFlags.None;
				}
			}
		}
	}

	/// <summary>
	/// Turning the component off restores the default material, so the object stops showing the
	/// effect.
	/// </summary>
	void OnDisable()
	{
	    if( gameObject.GetComponent<Image>() != null )
		{
			if(CanvasImage == null)
			{
				CanvasImage = gameObject.GetComponent<Image>() as Image;
			}
		}

		if(gameObject.activeSelf && defaultMaterial != null)
		{
			if(gameObject.GetComponent<SpriteRenderer>() != null)
			{
				GetComponent<Renderer>().sharedMaterial = defaultMaterial;
				GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
			}
			else if( gameObject.GetComponent<Image>() != null )
			{
				CanvasImage.material = defaultMaterial;
				CanvasImage.material.hideFlags = HideFlags.None;
			}
		}

	}

	/// <summary>
	/// Runs before Update, so it decides which material the first refresh will write into.
	/// </summary>
	void OnEnable()
	{
    	if( gameObject.GetComponent<Image>() != null )
	    {
			if(CanvasImage == null)
			{
				CanvasImage = gameObject.GetComponent<Image>() as Image;
			}
	    }

		// Built at most once per instance; later enables reuse it.
		if(defaultMaterial == null)
		{
			defaultMaterial = new Material (Shader.Find("2DxFX/Standard/Add/Diffuse Gradient"));
		}

		// Without ForceMaterial, ActiveChange is forced on and a new private material replaces any
		// earlier one.
		if(ForceMaterial == null)
		{
			ActiveChange = true;
			if(tempMaterial != null) DestroyImmediate(tempMaterial);
			tempMaterial = new Material(Shader.Find(shader));
			tempMaterial.hideFlags = HideFlags.None;

			if(gameObject.GetComponent<SpriteRenderer>() != null)
			{
				GetComponent<Renderer>().sharedMaterial = tempMaterial;
			}
			else if( gameObject.GetComponent<Image>() != null )
			{
				CanvasImage.material = tempMaterial;
			}
		}
		else
		{
			// A supplied material has its shader replaced, so its original shader is not kept.
			ForceMaterial.shader = Shader.Find (shader);
			ForceMaterial.hideFlags = HideFlags.None;

			if(gameObject.GetComponent<SpriteRenderer>() != null)
			{
				GetComponent<Renderer>().sharedMaterial = ForceMaterial;
			}
			else if( gameObject.GetComponent<Image>() != null )
			{
				CanvasImage.material = ForceMaterial;
			}
		}
	}
}
