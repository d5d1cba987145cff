/*
 * Puts an advanced-lighting pixel material onto the object's SpriteRenderer or UI Image and writes
 * the inspector values into that material. OnEnable picks the material to use: either the assigned
 * ForceMaterial, with its shader replaced, or a newly built temporary one. It also keeps a
 * "Sprites/Default" material to restore when the component is disabled, or destroyed in the
 * editor. Update uses ShaderChange to switch between the two material sources, and ActiveChange
 * decides whether alpha, offset, shadow, render queue and blend values are written. Every branch
 * checks SpriteRenderer before Image, so an object that has both is handled as a sprite.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[ExecuteInEditMode]
[AddComponentMenu("2DxFX/Advanced Lightning/Pixel")]
public class _2dxFX_AL_Pixel : MonoBehaviour {
    [HideInInspector]
    public Material ForceMaterial;
    [HideInInspector]
    public bool ReceivedShadow;
    [HideInInspector]
    public int BlendMode = 0, ShaderChange = 0;
    [HideInInspector]
    public bool ActiveChange = true;
    [HideInInspector]
    public bool AddShadow = true;
    [HideInInspector]
    [Range(0.0f, 1.0f)]
    public float _Alpha = 1.0f;
    /// <summary>
    /// Passed unchanged to the shader's "_Offset". The range attribute only limits the inspector.
    /// </summary>
    [Range(4, 128)]
    [HideInInspector]
    public float _Offset = 32;
    string shader = "Pure2DLight/Effects/AdvancedLighting";
    /// <summary>
    /// tempMaterial belongs to this component and is destroyed before each replacement.
    /// defaultMaterial is built once in OnEnable and then reused.
    /// </summary>
    Material tempMaterial, defaultMaterial;
    Image CanvasImage;

    /// <summary>
    /// Update, OnEnable, OnDisable and OnDestroy repeat this lookup, so an Image added after Awake
    /// is still picked up.
    /// </summary>
    void Awake() {
        if (gameObject.GetComponent<Image>() != null)
            CanvasImage = gameObject.GetComponent<Image>();
    }

    void Start() {
        // Start runs after OnEnable, so resetting to 0 makes the first Update apply ForceMaterial
        // even if a serialized value of 1 was loaded.
        ShaderChange = 0;
    }

    /// <summary>
    /// Lets other code run the Update logic at once instead of waiting for the next frame.
    /// </summary>
    public void CallUpdate() {
        Update();
    }

    void Update() {
        if (gameObject.GetComponent<Image>() != null) {
            if (CanvasImage == null) {
                CanvasImage = gameObject.GetComponent<Image>();
            }
        }

        // Changes from 0 to 1. The forced material is assigned once, and then value writes stop
        // because ActiveChange becomes false.
        if (ShaderChange == 0 && ForceMaterial != null) {
            ShaderChange = 1;

            if (tempMaterial != null) {
                // DestroyImmediate is used because the component also runs in edit mode, where
                // Destroy cannot be called.
                DestroyImmediate(tempMaterial);
            }

            if (gameObject.GetComponent<SpriteRenderer>() != null) {
                gameObject.GetComponent<Renderer>().sharedMaterial = ForceMaterial;
            } else if (gameObject.GetComponent<Image>() != null) {
                CanvasImage.material = ForceMaterial;
            }

            ForceMaterial.hideFlags = HideFlags.None;
            ForceMaterial.shader = Shader.Find(shader);
            ActiveChange = false;
        }

        // Changes from 1 to 0 after ForceMaterial is cleared. A new temporary material replaces
        // it, and value writes resume on the same frame.
        if (ForceMaterial == null && ShaderChange == 1) {
            if (tempMaterial != null) {
                DestroyImmediate(tempMaterial);
            }

            tempMaterial = new Material(Shader.Find(shader));
            tempMaterial.hideFlags = HideFlags.None;

            if (gameObject.GetComponent<SpriteRenderer>() != null) {
                gameObject.GetComponent<Renderer>().sharedMaterial = tempMaterial;
            } else if (gameObject.GetComponent<Image>() != null) {
                CanvasImage.material = tempMaterial;
            }

            ActiveChange = true;
            ShaderChange = 0;
        }

        if (ActiveChange) {
            if (gameObject.GetComponent<SpriteRenderer>() != null) {
                // The material receives 1 - _Alpha, so _Alpha 1.0 sends 0 and 0.25 sends 0.75; the
                // Image branch below sends the same inverted value.
                gameObject.GetComponent<Renderer>().sharedMaterial.SetFloat("_Alpha", 1 - _Alpha);
                gameObject.GetComponent<Renderer>().sharedMaterial.SetFloat("_Offset", _Offset);

                // Shadow casting is on only when the static _2DxFX.ActiveShadow flag and this
                // component's AddShadow are both true.
                if (_2DxFX.ActiveShadow && AddShadow) {
                    gameObject.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

                    if (ReceivedShadow) {
                        gameObject.GetComponent<Renderer>().receiveShadows = true;
                        // Receiving shadows puts the material in queue 2450 with _StencilComp 1.
                        // In every other case it gets 3000 and 0.
                        gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = 2450;
                        gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_StencilComp", 1);
                    } else {
                        gameObject.GetComponent<Renderer>().receiveShadows = false;
                        gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = 3000;
                        gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_StencilComp", 0);
                    }
                } else {
                    gameObject.GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                    gameObject.GetComponent<Renderer>().receiveShadows = false;
                    gameObject.GetComponent<Renderer>().sharedMaterial.renderQueue = 3000;
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_StencilComp", 0);
                }

                // The integers go straight into the shader's blend properties. For example,
                // BlendMode 1 writes _BlendOp 0, _SrcBlend 1 and _DstBlend 1.
                if (BlendMode == 0) {
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", 0);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 1);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 10);
                }
                if (BlendMode == 1) {
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", 0);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 1);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 1);
                }
                if (BlendMode == 2) {
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", 2);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 1);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 2);
                }
                if (BlendMode == 3) {
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", 4);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 1);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 1);
                }
                if (BlendMode == 4) {
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", 2);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 1);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 1);
                }
                if (BlendMode == 5) {
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", 4);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 10);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 10);
                }
                if (BlendMode == 6) {
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", 0);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 2);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 10);
                }
                if (BlendMode == 7) {
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", 0);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 4);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 1);
                }
                if (BlendMode == 8) {
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_BlendOp", 2);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_SrcBlend", 7);
                    gameObject.GetComponent<Renderer>().sharedMaterial.SetInt("_DstBlend", 2);
                }

                // These settings change the sprite's texture object itself, so any sprite that
                // uses the same texture is affected too.
                gameObject.GetComponent<SpriteRenderer>().sprite.texture.mipMapBias = -10;
                gameObject.GetComponent<SpriteRenderer>().sprite.texture.filterMode = FilterMode.Point;
            } else if (gameObject.GetComponent<Image>() != null) {
                CanvasImage.material.SetFloat("_Alpha", 1 - _Alpha);
                CanvasImage.material.SetFloat("_Offset", _Offset);
            }
        }
    }

    void OnDestroy() {
        if (gameObject.GetComponent<Image>() != null) {
            if (CanvasImage == null) {
                CanvasImage = gameObject.GetComponent<Image>();
            }
        }

        // Cleanup runs only in the editor outside play mode. During play, tempMaterial is not
        // destroyed here.
        if (!Application.isPlaying && Application.isEditor) {
            if (tempMaterial != null) {
                DestroyImmediate(tempMaterial);
            }

            // activeSelf still being true means only this component is going away, not the whole
            // GameObject. In that case the default sprite material is put back.
            if (gameObject.activeSelf && defaultMaterial != null) {
                if (gameObject.GetComponent<SpriteRenderer>() != null) {
                    gameObject.GetComponent<Renderer>().sharedMaterial = defaultMaterial;
                    gameObject.GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
                } else if (gameObject.GetComponent<Image>() != null) {
                    CanvasImage.material = defaultMaterial;
                    CanvasImage.material.hideFlags = HideFlags.None;
                }
            }
        }
    }

    void OnDisable() {
        if (gameObject.GetComponent<Image>() != null) {
            if (CanvasImage == null) {
                CanvasImage = gameObject.GetComponent<Image>();
            }
        }

        // Same restore as OnDestroy, but for any mode. It is skipped when the object itself is
        // being deactivated.
        if (gameObject.activeSelf && defaultMaterial != null) {
            if (gameObject.GetComponent<SpriteRenderer>() != null) {
                gameObject.GetComponent<Renderer>().sharedMaterial = defaultMaterial;
                gameObject.GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
            } else if (gameObject.GetComponent<Image>() != null) {
                CanvasImage.material = defaultMaterial;
                CanvasImage.material.hideFlags = HideFlags.None;
            }
        }
    }

    void OnEnable() {
        if (gameObject.GetComponent<Image>() != null) {
            if (CanvasImage == null) {
                CanvasImage = gameObject.GetComponent<Image>();
            }
        }

        // Created only on the first enable and kept across later enable/disable cycles.
        if (defaultMaterial == null)
            defaultMaterial = new Material(Shader.Find("Sprites/Default"));

        // With no forced material, ActiveChange is set to true so the next Update writes all
        // values into the newly built temporary material.
        if (ForceMaterial == null) {
            ActiveChange = true;
            if (tempMaterial != null) {
                DestroyImmediate(tempMaterial);
            }
            tempMaterial = new Material(Shader.Find(shader));
            tempMaterial.hideFlags = HideFlags.None;

            if (gameObject.GetComponent<SpriteRenderer>() != null) {
                gameObject.GetComponent<Renderer>().sharedMaterial = tempMaterial;
            } else if (gameObject.GetComponent<Image>() != null) {
                CanvasImage.material = tempMaterial;
            }
        } else {
            // The forced material's shader is overwritten here. ActiveChange is left unchanged, so
            // whether values are written depends on its current state.
            ForceMaterial.shader = Shader.Find(shader);
            ForceMaterial.hideFlags = HideFlags.None;

            if (gameObject.GetComponent<SpriteRenderer>() != null) {
                gameObject.GetComponent<Renderer>().sharedMaterial = ForceMaterial;
            } else if (gameObject.GetComponent<Image>() != null) {
                CanvasImage.material = ForceMaterial;
            }
        }
    }
}
