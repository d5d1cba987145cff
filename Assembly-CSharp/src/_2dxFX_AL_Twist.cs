/*
 * Drives a twist-distortion sprite shader on either a SpriteRenderer or a UI Image on the same
 * GameObject. OnEnable installs a material, which is either a caller-supplied ForceMaterial or a
 * fresh material built from the shader path, and it also prepares a "Sprites/Default" fallback.
 * Each Update re-checks whether ForceMaterial has been set or cleared, swaps materials to match,
 * and then pushes alpha, distortion, centre, shadow and blend settings into the material.
 * OnDisable and editor-time OnDestroy put the fallback material back on the renderer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
[AddComponentMenu("2DxFX/Advanced Lightning/Twist")]
[ExecuteInEditMode]
public class _2dxFX_AL_Twist : MonoBehaviour
{

    [HideInInspector]

    public Material ForceMaterial;
    [HideInInspector]
    public bool ReceivedShadow;
    /// <summary>
    /// Index 0 to 8 choosing which fixed _BlendOp/_SrcMode/_DstMode triple Update writes; any other
    /// value leaves whatever the material already held.
    /// </summary>
    [HideInInspector]
    public int BlendMode;
    [HideInInspector]
    public int ShaderChange;
    /// <summary>
    /// Material created by this component when no ForceMaterial is given; it is destroyed before
    /// each replacement so repeated enables do not pile up materials.
    /// </summary>
    Material tempMaterial;
    /// <summary>
    /// "Sprites/Default" material created once in OnEnable and restored onto the renderer when the
    /// component is disabled or removed in the editor.
    /// </summary>
    Material defaultMaterial;
    /// <summary>
    /// Cached Image; it is re-fetched in each callback when it is null but an Image exists.
    /// </summary>
    Image CanvasImage;
    [Range(0, 1)]
    [HideInInspector]
    public float _Alpha = 1.0f;
    [HideInInspector]
	public bool ActiveChange = true;
    [HideInInspector]
    public bool AddShadow = true;
	
    /// <summary>
    /// Path passed to Shader.Find; Shader.Find returns null if the shader is not available, so the
    /// materials built from it depend on this exact string.
    /// </summary>
    string shader = "2D_fx_FreeVersion/HitEffects/2DxFXShader_Twist_AdvancedLightning/2DxFXShader_Twist_AdvancedLightning_Alpha_NoLimit";
    [Range(-1, 1)]
    [HideInInspector]
    public float Distortion = 1.6f;
    [Range(-1, 2)]
    [HideInInspector]
    public float _PosX = 0.5f;
    [Range(-1, 2)]
    [HideInInspector]
    public float _PosY = 0.5f;
    [HideInInspector]
    public Color _ColorX = new Color(1, 1, 1, 1);

    void Awake()
    {
        if (gameObject.GetComponent<Image>() != null)
        {
            CanvasImage = gameObject.GetComponent<Image>();
        }
    }
    // Use this for initialization
    void Start()
    {
        // Resetting to 0 makes the first Update re-apply ForceMaterial even if a serialized value
        // of 1 was saved.
        ShaderChange = 0;
    }
    /// <summary>
    /// Runs the same material-sync pass as Update, for callers that need it outside the frame loop.
    /// </summary>
    public void CallUpdate()
    {
        Update();
    }
    void Update()
    {
        if (gameObject.GetComponent<Image>() != null)
        {
            if (CanvasImage == null)
            {
                CanvasImage = gameObject.GetComponent<Image>();
            }
        }

        // ForceMaterial was newly assigned: the temporary material is dropped and ForceMaterial
        // takes its place, with its shader switched to the twist shader.
        if (ShaderChange == 0 && ForceMaterial != null)
        {
            ShaderChange = 1;
            if (tempMaterial != null)
            {
                // DestroyImmediate is used because the component also runs in edit mode, where
                // Unity does not allow Destroy.
                DestroyImmediate(tempMaterial);
            }
            // SpriteRenderer is checked first, so an object that has both a sprite and an Image
            // only gets the sprite path; GetComponent<Renderer> then returns that same
            // SpriteRenderer.
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                gameObject.GetComponent<Renderer>().sharedMaterial = ForceMaterial;
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                CanvasImage.material = ForceMaterial;
            }
            ForceMaterial.hideFlags = HideFlags.None;
            ForceMaterial.shader = Shader.Find(shader);
        }

        // ForceMaterial was cleared after being applied, so a new temporary material is built and
        // the flag goes back to 0, ready to detect the next assignment.
        if (ForceMaterial == null && ShaderChange == 1)
        {
            if (tempMaterial != null)
            {
                DestroyImmediate(tempMaterial);
            }
            tempMaterial = new Material(Shader.Find(shader));
            tempMaterial.hideFlags = HideFlags.None;
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                gameObject.GetComponent<Renderer>().sharedMaterial = tempMaterial;
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                CanvasImage.material = tempMaterial;
            }
            ShaderChange = 0;
        }

        // ActiveChange gates all per-frame property writes; OnEnable forces it to true when no
        // ForceMaterial is present.
        if (ActiveChange)
        {
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                // This writes to sharedMaterial, so the values reach every renderer using the same
                // material, not just this one.
                gameObject.GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha", 1.0f - _Alpha);

                // Shadows need both the static _2DxFX.ActiveShadow switch and this component's
                // AddShadow; if either is off, the else branch turns casting and receiving off and
                // writes the ReceivedShadow=false queue and _Z values.
                if (_2DxFX.ActiveShadow && AddShadow)
                {
                    gameObject.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                    if (ReceivedShadow)
                    {
                        gameObject.GetComponent<Renderer>().receiveShadows = true;
                        // Receiving shadows moves the material to queue 2450 and sets _Z to 1; the
                        // non-receiving cases use 3000 and 0, so the two settings always change
                        // together.
                        gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = 2450;
                        gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_Z", 1);
                    }
                    else
                    {
                        gameObject.GetComponent<Renderer>().receiveShadows = false;
                        gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = 3000;
                        gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_Z", 0);
                    }
                }
                else
                {
                    gameObject.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                    gameObject.GetComponent<Renderer>().receiveShadows = false;
                    gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = 3000;
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_Z", 0);
                }

                // The conditions are independent ifs rather than else-ifs, but BlendMode has a
                // single value, so at most one triple is written per frame.
                if (BlendMode == 0)
                {
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", 0);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcMode", 1);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstMode", 10);
                }
                if (BlendMode == 1)
                {
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", 0);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcMode", 1);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstMode", 1);
                }
                if (BlendMode == 2)
                {
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", 2);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcMode", 1);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstMode", 2);
                }
                if (BlendMode == 3)
                {
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", 4);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcMode", 1);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstMode", 1);
                }
                if (BlendMode == 4)
                {
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", 2);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcMode", 1);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstMode", 1);
                }
                if (BlendMode == 5)
                {
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", 4);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcMode", 10);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstMode", 10);
                }
                if (BlendMode == 6)
                {
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", 0);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcMode", 2);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstMode", 10);
                }
                if (BlendMode == 7)
                {
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", 0);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcMode", 4);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstMode", 1);
                }
                if (BlendMode == 8)
                {
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", 2);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcMode", 7);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstMode", 2);
                }

                gameObject.GetComponent<Renderer>().sharedMaterial.SetFloat("_Distortion", Distortion);
                gameObject.GetComponent<Renderer>().sharedMaterial.SetFloat("_PosX", _PosX);
                gameObject.GetComponent<Renderer>().sharedMaterial.SetFloat("_PosY", _PosY);
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                // The UI Image path only updates alpha, distortion and centre; shadow, render
                // queue and blend settings are applied only to sprites.
                CanvasImage.material.SetFloat("_Alpha", 1.0f - _Alpha);
                CanvasImage.material.SetFloat("_Distortion", Distortion);
                CanvasImage.material.SetFloat("_PosX", _PosX);
                CanvasImage.material.SetFloat("_PosY", _PosY);
            }
        }
    }
    /// <summary>
    /// Restoration happens only in the editor outside play mode, so removing the component while
    /// editing leaves the sprite on the default material instead of the deleted temporary one.
    /// </summary>
    void OnDestroy()
    {
        if (gameObject.GetComponent<Image>() != null)
        {
            if (CanvasImage == null)
            {
                CanvasImage = gameObject.GetComponent<Image>();
            }
        }
        if (!Application.isPlaying && Application.isEditor)
        {
            if (tempMaterial != null)
            {
                DestroyImmediate(tempMaterial);
            }
            // activeSelf is false when the whole GameObject is being deactivated, and in that case
            // the current material is left in place.
            if (gameObject.activeSelf && defaultMaterial != null)
            {
                if (gameObject.GetComponent<SpriteRenderer>() != null)
                {
                    gameObject.GetComponent<Renderer>().sharedMaterial = defaultMaterial;
                    gameObject.GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
                }
                else if (gameObject.GetComponent<Image>() != null)
                {
                    CanvasImage.material = defaultMaterial;
                    CanvasImage.material.hideFlags = HideFlags.None;
                }
            }
        }
    }
    /// <summary>
    /// Runs whenever the component or its object is disabled, but it swaps back to the default
    /// material only when the object itself is still active, meaning just this component was turned
    /// off.
    /// </summary>
    void OnDisable()
    {
        if (gameObject.GetComponent<Image>() != null)
        {
            if (CanvasImage == null)
            {
                CanvasImage = gameObject.GetComponent<Image>();
            }
        }
        if (gameObject.activeSelf && defaultMaterial != null)
        {
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                gameObject.GetComponent<Renderer>().sharedMaterial = defaultMaterial;
                gameObject.GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                CanvasImage.material = defaultMaterial;
                CanvasImage.material.hideFlags = HideFlags.None;
            }
        }
    }
    void OnEnable()
    {
        if (gameObject.GetComponent<Image>() != null)
        {
            if (CanvasImage == null)
            {
                CanvasImage = gameObject.GetComponent<Image>();
            }
        }
        // The fallback is created only once and then kept across later enable and disable cycles.
        if (defaultMaterial == null)
        {
            defaultMaterial = new Material(Shader.Find("Sprites/Default"));
        }
        // Without a ForceMaterial, each enable replaces any earlier temporary material with a
        // fresh one, which resets shader properties to the shader's defaults until Update writes
        // them again.
        if (ForceMaterial == null)
        {
            ActiveChange = true;
            if (tempMaterial != null)
            {
                DestroyImmediate(tempMaterial);
            }
            tempMaterial = new Material(Shader.Find(shader));
            tempMaterial.hideFlags = HideFlags.None;
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                gameObject.GetComponent<Renderer>().sharedMaterial = tempMaterial;
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                CanvasImage.material = tempMaterial;
            }
        }
        else
        {
            // Even an existing ForceMaterial has its shader overwritten here, the same way Update
            // does when ForceMaterial is first detected.
            ForceMaterial.shader = Shader.Find(shader);
            ForceMaterial.hideFlags = HideFlags.None;
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                gameObject.GetComponent<Renderer>().sharedMaterial = ForceMaterial;
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                CanvasImage.material = ForceMaterial;
            }
        }
    }
}
