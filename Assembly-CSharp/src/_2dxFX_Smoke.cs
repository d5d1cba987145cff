/*
 * Drives a smoke shader on either a SpriteRenderer or a UI Image on the same object, using either
 * a user-supplied ForceMaterial or a material it builds itself from the shader name. OnEnable
 * installs the material and attaches a repeat-wrapped noise texture loaded from Resources, and
 * Start attaches that texture again and resets ShaderChange. Each Update switches materials when
 * ForceMaterial no longer matches ShaderChange. While ActiveChange is true, it then copies the
 * public fields into the material's properties. OnDisable, and OnDestroy in the editor outside
 * play mode, put a default material back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[AddComponentMenu("2DxFX/Standard/Smoke")]
[Serializable]
public class _2dxFX_Smoke : MonoBehaviour
{
	/// <summary>
	/// Caches the Image so later methods can reach its material; it stays null on objects without
	/// an Image.
	/// </summary>
	private void Awake()
	{
		if(this.GetComponent<Image>()!=null)
		{
			this.CanvasImage = this.GetComponent<Image>();
		}
	}
	private void Start()
	{
		// Start runs after OnEnable, so the noise texture goes onto whichever material OnEnable
		// installed.
		this.__MainTex2 = (Resources.Load("_2dxFX_Smoke/_SmokeNoise") as Texture2D);

		if(this.GetComponent<Image>()!=null)
		{
			this.CanvasImage.material.SetTexture("_MainTex2",this.__MainTex2);
		}

		if(this.GetComponent<SpriteRenderer>()!=null)
		{
			this.GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex2",this.__MainTex2);
		}

		// Resetting to 0 makes the first Update reapply ForceMaterial when one is set, even though
		// OnEnable already assigned it.
		this.ShaderChange = 0;
	}

	/// <summary>
	/// Runs the same refresh as the frame loop, for callers outside it.
	/// </summary>
	public void CallUpdate()
	{
		this.Update ();
	}

	private void Update()
	{
		// Re-fetches the Image when the cached reference is null, so the branches below do not
		// dereference null.
		if(this.GetComponent<Image>()!=null)
		{
			if(this.CanvasImage==null)
			{
				this.CanvasImage = this.GetComponent<Image>();
			}
		}

		// ShaderChange is 0 while the self-made material is in use and 1 while ForceMaterial is.
		// Setting ForceMaterial switches to it once, and its shader is replaced by the one named
		// in shader.
		if(this.ShaderChange==0 && this.ForceMaterial!=null)
		{
			ShaderChange = 1;
			if(this.tempMaterial!=null)
			{
				// The self-made material is destroyed before it is dropped, so it does not linger
				// after ForceMaterial takes over.
				DestroyImmediate(this.tempMaterial);
			}
			if(this.GetComponent<SpriteRenderer>()!=null)
			{
				this.GetComponent<Renderer>().sharedMaterial = this.ForceMaterial;
			}
			else if(this.GetComponent<Image>()!=null)
			{
				this.CanvasImage.material = this.ForceMaterial;
			}
			this.ForceMaterial.hideFlags  = HideFlags.None;
			this.ForceMaterial.shader = Shader.Find (this.shader);
		}

		// Clearing ForceMaterial while in state 1 builds a fresh material from the shader name and
		// returns to state 0.
		if(this.ForceMaterial==null && this.ShaderChange==1)
		{
			if(this.tempMaterial!=null)
			{
				DestroyImmediate(this.tempMaterial);
			}
			this.tempMaterial  = new Material (Shader.Find (this.shader));
			this.tempMaterial.hideFlags  = HideFlags.None;
			if(this.GetComponent<SpriteRenderer>()!=null)
			{
				this.GetComponent<Renderer>().sharedMaterial = this.tempMaterial;
			}
			else if(this.GetComponent<Image>()!=null)
			{
				this.CanvasImage.material = this.tempMaterial;
			}
			this.ShaderChange = 0;
		}

		// While ActiveChange is false, the material keeps whatever properties it last received.
		if(this.ActiveChange)
		{
			if(this.GetComponent<SpriteRenderer>()!=null)
			{
				// The shader receives the inverse of _Alpha: the default _Alpha of 1 sends 0, and
				// 0.25 sends 0.75.
				this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha",1.0f-this._Alpha);
				// _Value1 feeds _Spread and _Value3 feeds _Speed, so the field names differ from
				// the shader property names.
				this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Spread",_Value1);
				// An exact 1 is replaced with 0.995 and written back to the field itself, so the
				// stored value changes too. Values below 1 pass through unchanged.
				if(this._Value2==1)
				{
					_Value2 = 0.995f;
				}
				this.GetComponent<Renderer>().sharedMaterial.SetFloat(Module1.po<string>(2282588661u),_Value2);
				this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Speed",_Value3);
				this.GetComponent<Renderer>().sharedMaterial.SetFloat("_Value4",this._Value4);
				this.GetComponent<Renderer>().sharedMaterial.SetColor("_Color1",this._Color1);
				this.GetComponent<Renderer>().sharedMaterial.SetColor("_Color2",this._Color2);
			}
			else if(this.GetComponent<Image>()!=null)
			{
				// Writes through the Image's material instead of the renderer's shared material.
				this.CanvasImage.material.SetFloat("_Alpha",1.0f-this._Alpha);
				this.CanvasImage.material.SetFloat("_Spread",_Value1);
				if(this._Value2==1)
				{
					_Value2 = 0.995f;
				}
				this.CanvasImage.material.SetFloat(Module1.ps<string>(678452817u),_Value2);
				this.CanvasImage.material.SetFloat("_Speed",_Value3);
				this.CanvasImage.material.SetFloat("_Value4",this._Value4);
				this.CanvasImage.material.SetColor("_Color1",this._Color1);
				this.CanvasImage.material.SetColor("_Color2",this._Color2);
			}
		}
	}

	private void OnDestroy()
	{
		if(this.GetComponent<Image>()!=null)
		{
			if(this.CanvasImage==null)
			{
				this.CanvasImage = this.GetComponent<Image>();
			}
		}
		// The self-made material is destroyed and the default restored only in the editor outside
		// play mode.
		if(!Application.isPlaying && Application.isEditor)
		{
			if(this.tempMaterial!=null)
			{
				DestroyImmediate(this.tempMaterial);
			}
			// The default is restored only while the object's own active flag is still set.
			if(this.gameObject.activeSelf && this.defaultMaterial!=null)
			{
				if(this.GetComponent<SpriteRenderer>()!=null)
				{
					this.GetComponent<Renderer>().sharedMaterial = this.defaultMaterial;
					this.GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
				}
				else if(this.GetComponent<Image>()!=null)
				{
					this.CanvasImage.material = this.defaultMaterial;
					this.CanvasImage.material.hideFlags = HideFlags.None;
				}
			}
		}
	}
	private void OnDisable()
	{
		if(this.GetComponent<Image>()!=null)
		{
			if(this.CanvasImage==null)
			{
				this.CanvasImage = this.GetComponent<Image>();
			}
		}
		// The restore runs only when the object's own active flag is still set, so deactivating
		// the object itself skips it.
		if(this.gameObject.activeSelf && this.defaultMaterial!=null)
		{
			if(this.GetComponent<SpriteRenderer>()!=null)
			{
				this.GetComponent<Renderer>().sharedMaterial = this.defaultMaterial;
				this.GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
			}
			else if(this.GetComponent<Image>()!=null)
			{
				this.CanvasImage.material = this.defaultMaterial;
				this.CanvasImage.material.hideFlags = HideFlags.None;
			}
		}
	}
	private void OnEnable()
	{
		if(this.GetComponent<Image>()!=null)
		{
			if(this.CanvasImage==null)
			{
				this.CanvasImage = this.GetComponent<Image>();
			}
		}
		// The default material is created once and kept across disable and enable cycles.
		if(this.defaultMaterial==null)
		{
			this.defaultMaterial = new Material(Shader.Find(Module1.po<string>(2416197233u)));
		}

		// Without ForceMaterial, a new material built from the shader name replaces any earlier
		// one, and ActiveChange is switched on so Update starts pushing values.
		if(this.ForceMaterial==null)
		{
			this.ActiveChange = true;
			if(this.tempMaterial!=null)
			{
				DestroyImmediate(this.tempMaterial);
			}
			this.tempMaterial  = new Material (Shader.Find (this.shader));
			this.tempMaterial.hideFlags = HideFlags.None;
			if(this.GetComponent<SpriteRenderer>()!=null)
			{
				this.GetComponent<Renderer>().sharedMaterial = this.tempMaterial;
			}
			else if(this.GetComponent<Image>()!=null)
			{
				this.CanvasImage.material = this.tempMaterial;
			}
			this.__MainTex2 = (Resources.Load("_2dxFX_Smoke/_SmokeNoise") as Texture2D);
		}
		else
		{
			// The shader is changed on the referenced material itself, not on a new instance.
			this.ForceMaterial.shader = Shader.Find (this.shader);
			this.ForceMaterial.hideFlags = HideFlags.None;
			if(this.GetComponent<SpriteRenderer>()!=null)
			{
				this.GetComponent<Renderer>().sharedMaterial = this.ForceMaterial;
			}
			else if(this.GetComponent<Image>()!=null)
			{
				this.CanvasImage.material = this.ForceMaterial;
			}
			this.__MainTex2 = (Resources.Load(Module1.ps<string>(2806872325u)) as Texture2D);
		}

		// A resource that fails to load leaves the field null, and the texture step is skipped.
		if(this.__MainTex2)
		{
			// Repeat wrapping makes the noise tile when it is sampled outside the 0 to 1 UV range.
			this.__MainTex2.wrapMode = TextureWrapMode.Repeat;
			if(this.GetComponent<SpriteRenderer>()!=null)
			{
				this.GetComponent<Renderer>().sharedMaterial.SetTexture(Module1.pr<string>(19979658u),this.__MainTex2);
			}
			else if(this.GetComponent<Image>()!=null)
			{
				this.CanvasImage.material.SetTexture(Module1.pq<string>(2547039170u),this.__MainTex2);
			}
		}
	}
	/// <summary>
	/// Shader name passed to Shader.Find by OnEnable and Update.
	/// </summary>
	private string shader = Module1.ps<string>(3896340825u);
	[Range(0f, 1f)]
	[HideInInspector]
	public float _Alpha = 1f;
	[Range(64f, 256f)]
	[HideInInspector]
	public float _Value1 = 64f;
	[Range(0f, 1f)]
	[HideInInspector]
	public float _Value2 = 1f;
	[Range(0f, 1f)]
	[HideInInspector]
	public float _Value3 = 1f;
	[HideInInspector]
	public Color _Color1 = new Color(1f, 0f, 1f, 1f);
	[HideInInspector]
	public Color _Color2 = new Color(1f, 1f, 1f, 1f);
	/// <summary>
	/// Optional material that replaces the self-made one. Update watches it through ShaderChange.
	/// </summary>
	[HideInInspector]
	public Material ForceMaterial;
	private Material tempMaterial;
	[HideInInspector]
	public Texture2D __MainTex2;
	private Material defaultMaterial;
	private Image CanvasImage;
	[HideInInspector]
	public float _Value4;
	[HideInInspector]
	public bool ActiveChange = true;
	[HideInInspector]
	public bool _AutoScrollX;
	[Range(0f, 10f)]
	[HideInInspector]
	public float _AutoScrollSpeedX;
	[HideInInspector]
	public bool _AutoScrollY;
	[Range(0f, 10f)]
	[HideInInspector]
	public float _AutoScrollSpeedY;
	[HideInInspector]
	private float _AutoScrollCountX;
	[HideInInspector]
	private float _AutoScrollCountY;
	/// <summary>
	/// 0 means the self-made material is installed and 1 means ForceMaterial is. Start resets it to
	/// 0.
	/// </summary>
	[HideInInspector]
	public int ShaderChange;
}
