//2DxFX Standard Shader Lighting

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives a hologram shader material on this object's SpriteRenderer or, failing that, its UI
/// Image, in edit mode as well as play mode. OnEnable either makes a per-instance material from the
/// shader or points ForceMaterial at the shader, then assigns it. While ActiveChange is set, Update
/// pushes alpha, distortion and a running time value each frame; for sprites it also pushes shadow,
/// depth-write, render-queue and blend settings. ShaderChange tracks which of the two materials is
/// live, so setting or clearing ForceMaterial at runtime is picked up. OnDisable, and OnDestroy in
/// the editor outside play mode, swap in a default-shader material made in OnEnable.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("2DxFX/Advanced Lightning/Hologram2")]
[System.Serializable]
public class _2dxFX_AL_Hologram2 : MonoBehaviour 
{

    /// <summary>
    /// When set, this material is given the hologram shader and used in place of a per-instance
    /// material; Update then writes its properties on it directly, so every other user of the same
    /// material sees those changes.
    /// </summary>
    [HideInInspector] public Material ForceMaterial;
    
    /// <summary>
    /// Read only for sprites with shadows on: true selects queue 2450 with depth write, false
    /// selects queue 3000 without it.
    /// </summary>
    [HideInInspector] public bool ReceivedShadow = false;
    
    /// <summary>
    /// Gates every per-frame property write in Update; OnEnable turns it back on whenever no
    /// ForceMaterial is set.
    /// </summary>
    [HideInInspector] public bool ActiveChange = true;
    
    /// <summary>
    /// Shadows are applied only when this and the global _2DxFX.ActiveShadow flag are both true.
    /// </summary>
    [HideInInspector] public bool AddShadow = true;
    
    /// <summary>
    /// Values 0 to 8 each select a fixed _Blend/_Cull/_Comp triple in Update; any other value
    /// writes none, so the material keeps its previous settings.
    /// </summary>
    [HideInInspector] public int BlendMode = 0;
    
    /// <summary>
    /// Sent to the shader inverted, as 1 - _Alpha, so 1 here reaches the shader as 0.
    /// </summary>
    [Range(0, 1.0f)]
    [HideInInspector] public float _Alpha = 1f;
    
    /// <summary>
    /// Accumulated time scaled by Speed, reset to 0 once it exceeds 100; the shader receives 1 +
    /// _TimeX.
    /// </summary>
    [HideInInspector] private float _TimeX;
    
    [Range(0, 4.0f)]
    [HideInInspector] public float Distortion = 1f;
    
    [Range(0, 3.0f)]
    [HideInInspector] public float Speed = 1f;
    
    /// <summary>
    /// 1 means ForceMaterial has been applied, 0 means the per-instance material is in use. For
    /// example, setting ForceMaterial while this is 0 applies it and sets 1; clearing ForceMaterial
    /// later makes a fresh per-instance material and sets 0 again.
    /// </summary>
    [HideInInspector] public int ShaderChange = 0;
    
    private string shader="_2DxFX/AdvLighting/Hologram2";
    /// <summary>
    /// Owned by this component and destroyed before every replacement, so only one per-instance
    /// material exists at a time.
    /// </summary>
    private Material tempMaterial;
    /// <summary>
    /// Made once in OnEnable and kept across disable/enable; it is what OnDisable and OnDestroy
    /// restore.
    /// </summary>
    private Material defaultMaterial;
    private Image CanvasImage;
    
    // Use this for initialization
    void Awake()
    {
        if (gameObject.GetComponent<Image>())
        {
            CanvasImage = gameObject.GetComponent<Image>();  
        }
    }
    
    /// <summary>
    /// Start runs after the first OnEnable, so resetting to 0 makes the first Update re-apply
    /// ForceMaterial if one is set.
    /// </summary>
    void Start () 
    {
        
        ShaderChange = 0;
        
    }
    
    /// <summary>
    /// Runs the same per-frame pass on demand, outside the normal frame loop.
    /// </summary>
    public void CallUpdate()
    {
        Update();
    }
    
	// Update is called once per frame
	void Update ()
    {
        
        // Refreshes the cache in case Awake ran before an Image was present.
        if (gameObject.GetComponent<Image>())
        {
            if (CanvasImage == null)
            {
                CanvasImage = gameObject.GetComponent<Image>();
            }
        }
        
        // Switches to the forced material, discarding the per-instance one it replaces.
        if ((ShaderChange == 0) && (ForceMaterial != null))
        {
            ShaderChange = 1;
            
            if (tempMaterial != null)
            {
                DestroyImmediate(tempMaterial);
            }
            
            // A SpriteRenderer takes precedence over an Image whenever both are present; this
            // order repeats throughout.
            if (gameObject.GetComponent<SpriteRenderer>())
            {
                GetComponent<Renderer>().sharedMaterial = ForceMaterial;
            }
            else if (gameObject.GetComponent<Image>())
            {
                CanvasImage.material = ForceMaterial;
            }
            
            ForceMaterial.hideFlags = HideFlags.None;
            ForceMaterial.shader = Shader.Find(shader);
        }
        
        // ForceMaterial was cleared after being applied, so a fresh per-instance material takes
        // its place.
        if ((ForceMaterial == null) && (ShaderChange == 1))
        {
            if (tempMaterial != null)
            {
                DestroyImmediate(tempMaterial);
            }
            
            tempMaterial = new Material(Shader.Find(shader));
            tempMaterial.hideFlags = HideFlags.None;
            
            if (gameObject.GetComponent<SpriteRenderer>())
            {
                GetComponent<Renderer>().sharedMaterial = tempMaterial;
            }
            else if (gameObject.GetComponent<Image>())
            {
                CanvasImage.material = tempMaterial;
            }
            
            ShaderChange = 0;
        }
        
        if (ActiveChange)
        {
            if (gameObject.GetComponent<SpriteRenderer>())
            {
                GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha", 1-_Alpha);
                
                // With shadows on, the renderer casts them; receiving them additionally moves the
                // material to queue 2450 with depth write. Otherwise it stays at queue 3000
                // without depth write.
                if (_2DxFX.ActiveShadow && AddShadow)
                {
                    GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                    if (ReceivedShadow)
                    {
                        GetComponent<Renderer>().receiveShadows = true;
                        GetComponent<Renderer>().sharedMaterial.renderQueue = 2450;
                        GetComponent<Renderer>().sharedMaterial.SetInt("_ZWrite", 1);
                    }
                    else
                    {
                        GetComponent<Renderer>().receiveShadows = false;
                        GetComponent<Renderer>().sharedMaterial.renderQueue = 3000;
                        GetComponent<Renderer>().sharedMaterial.SetInt("_ZWrite", 0);
                    }
                }
                else
                {
                    GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                    GetComponent<Renderer>().receiveShadows = false;
                    GetComponent<Renderer>().sharedMaterial.renderQueue = 3000;
                    GetComponent<Renderer>().sharedMaterial.SetInt("_ZWrite", 0);
                }
                
                // Each mode writes one fixed triple; for example, BlendMode 3 sends _Blend 4,
                // _Cull 1, _Comp 1. The numbers are handed to the shader unchanged.
                if (BlendMode == 0)
                {
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Blend", 0);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Cull", 1);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Comp", 10);
                    
                }
                else if (BlendMode == 1)
                {
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Blend", 0);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Cull", 1);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Comp", 1);
                    
                }
                else if (BlendMode == 2)
                {
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Blend", 2);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Cull", 1);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Comp", 2);
                    
                }
                else if (BlendMode == 3)
                {
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Blend", 4);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Cull", 1);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Comp", 1);
                    
                }
                else if (BlendMode == 4)
                {
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Blend", 2);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Cull", 1);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Comp", 1);
                    
                }
                else if  (BlendMode == 5)
                {
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Blend", 4);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Cull", 10);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Comp", 10);
                    
                }
                else if  (BlendMode == 6)
                {
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Blend", 0);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Cull", 2);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Comp", 10);
                    
                }
                else if  (BlendMode == 7)
                {
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Blend", 0);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Cull", 4);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Comp", 1);
                    
                }
                else if  (BlendMode == 8)
                {
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Blend", 2);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Cull", 7);
                    GetComponent<Renderer>().sharedMaterial.SetInt("_Comp", 2);
                    
                }
                
                // At Speed 1 and 60 frames per second, each frame adds about 0.0167, so the value
                // wraps after roughly 100 seconds; Speed 0 freezes it.
                _TimeX += Time.deltaTime * Speed;
                if (_TimeX > 100)
                {
                    _TimeX = 0;
                }
                
                GetComponent<Renderer>().sharedMaterial.SetFloat("_Distortion", Distortion);
                GetComponent<Renderer>().sharedMaterial.SetFloat("_TimeX", 1f + _TimeX);
            }
            else if (gameObject.GetComponent<Image>())
            {
                // The UI path sets only alpha, distortion and time; shadow, queue and blend
                // settings apply to sprites alone.
                CanvasImage.material.SetFloat("_Alpha", 1-_Alpha);
                _TimeX += Time.deltaTime * Speed;
                if (_TimeX > 100)
                {
                    _TimeX = 0;
                }
                
                CanvasImage.material.SetFloat("_Distortion", Distortion);
                CanvasImage.material.SetFloat("_TimeX", 1f + _TimeX);
            }
        }
	}
    
    /// <summary>
    /// In play mode this does nothing; only in the editor outside play mode does it destroy the
    /// per-instance material and restore the default one.
    /// </summary>
    void OnDestroy()
    {
        
        if (gameObject.GetComponent<Image>())
        {
            if (CanvasImage == null)
            {
                CanvasImage = gameObject.GetComponent<Image>();
            }
        }
        
        if ((Application.isPlaying == false) && (Application.isEditor == true))
        {
            
            if (tempMaterial != null)
            {
                DestroyImmediate(tempMaterial);
            }
            
            // The default material is restored only if the object is still active and OnEnable has
            // created the default.
            if (gameObject.activeSelf && defaultMaterial != null)
            {
                if (gameObject.GetComponent<SpriteRenderer>())
                {
                    GetComponent<Renderer>().sharedMaterial = defaultMaterial;
                    GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
                }
                else if (gameObject.GetComponent<Image>())
                {
                    CanvasImage.material = defaultMaterial;
                    CanvasImage.material.hideFlags = HideFlags.None;
                }
            }
            
        }
    }
    
    /// <summary>
    /// Restores the default material but keeps tempMaterial; the next OnEnable destroys it and
    /// makes a new one.
    /// </summary>
    void OnDisable()
    {
        
        if (gameObject.GetComponent<Image>())
        {
            if (CanvasImage == null)
            {
                CanvasImage = gameObject.GetComponent<Image>();
            }
        }
        
        if (gameObject.activeSelf && defaultMaterial != null)
        {
            if (gameObject.GetComponent<SpriteRenderer>())
            {
                GetComponent<Renderer>().sharedMaterial = defaultMaterial;
                GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
            }
            else if (gameObject.GetComponent<Image>())
            {
                CanvasImage.material = defaultMaterial;
                CanvasImage.material.hideFlags = HideFlags.None;
            }
        }
    }
    /// <summary>
    /// Runs before Start and on every re-enable: it ensures the default material exists, then
    /// assigns the hologram material. ShaderChange is left as it is here.
    /// </summary>
    void OnEnable()
    {
        if (gameObject.GetComponent<Image>())
        {
            if (CanvasImage == null)
            {
                CanvasImage = gameObject.GetComponent<Image>();
            }
        }
        
        if (defaultMaterial == null)
        {
            // Created only on the first enable, so repeated enables do not allocate new default
            // materials.
            defaultMaterial = new Material(Shader.Find("_2DxFX/Default"));
        }
        
        // With no forced material, a new per-instance material replaces any old one, and
        // ActiveChange is forced back on.
        if (ForceMaterial == null)
        {
            ActiveChange = true;
            if (tempMaterial != null)
            {
                DestroyImmediate(tempMaterial);
            }
            tempMaterial = new Material(Shader.Find(shader));
            tempMaterial.hideFlags = HideFlags.None;
            
            if (gameObject.GetComponent<SpriteRenderer>())
            {
                GetComponent<Renderer>().sharedMaterial = tempMaterial;
            }
            else if (gameObject.GetComponent<Image>())
            {
                CanvasImage.material = tempMaterial;
            }
        }
        else
        {
            // The forced material is retargeted to the hologram shader before assignment, which
            // overrides whatever shader it had.
            ForceMaterial.shader = Shader.Find(shader);
            ForceMaterial.hideFlags = HideFlags.None;
            
            if (gameObject.GetComponent<SpriteRenderer>())
            {
                GetComponent<Renderer>().sharedMaterial = ForceMaterial;
            }
            else if (gameObject.GetComponent<Image>())
            {
                CanvasImage.material = ForceMaterial;
            }
        }
    }
}
