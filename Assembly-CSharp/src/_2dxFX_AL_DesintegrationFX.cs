/*
 * Keeps a sprite's or UI Image's material on a desintegration shader and copies the inspector
 * values into it while the editor or the game runs. OnEnable installs either a private material
 * built from the shader or the user's ForceMaterial. Update, also reachable through CallUpdate,
 * swaps between these two when ForceMaterial is assigned or cleared, then writes alpha, color,
 * seed, desintegration, shadow and blend settings. OnDisable and OnDestroy put back a fallback
 * material made in OnEnable. A SpriteRenderer always takes precedence over an Image when both
 * exist.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

[System.Serializable]
[AddComponentMenu("2DxFX/Advanced Lightning/DesintegrationFX")]
[ExecuteInEditMode()]
public class _2dxFX_AL_DesintegrationFX : MonoBehaviour {

    /// <summary>
    /// Shader name, passed to Shader.Find each time a material is built or ForceMaterial is
    /// retargeted.
    /// </summary>
    string shader = Module1.pq<string>(1104345600U);
    /*
     Variable parameters from the shader
     */
    [Range(0, 1f)]
    [HideInInspector]
    public float _Alpha = 1.0f;
    /// <summary>
    /// Defaults to opaque cyan; sent to the material unchanged each Update while ActiveChange is
    /// true.
    /// </summary>
    [HideInInspector]
    public Color _Color = new Color(0f, 1f, 1f, 1f);
    [Range(0, 1f)]
    [HideInInspector]
    public float Seed = 1.0f;
    /*
     Used mostly to check the Active Toggle in the inspector.
     */
    [HideInInspector]
    public bool ActiveChange = true;
    /*
    Shadow can be toggled.
    */
    [HideInInspector]
    public bool AddShadow = true;
  
	/// <summary>
	/// When set, this material is used directly and its shader is overwritten with the
	/// desintegration shader; when null, a private tempMaterial is used instead.
	/// </summary>
	[HideInInspector]
	public Material ForceMaterial;
    [HideInInspector]
    public bool ReceivedShadow = false;
    /// <summary>
    /// Only values 0 through 8 match a branch in Update; any other value leaves the blend integers
    /// already on the material as they were.
    /// </summary>
    [HideInInspector]
    public int BlendMode;
    /*
     Attemp to change from default and forced material
     */
    [HideInInspector]
    public int ShaderChange = 0;
    [Range(0, 1f)]
    [HideInInspector]
    public float Desintegration = 0.5f;
    /*
     Temporary material for default and forced materials
     */
    Material tempMaterial,defaultMaterial;
    /// <summary>
    /// Cached Image, filled lazily by Awake and the other callbacks, since only the Image branch
    /// reads it.
    /// </summary>
    Image CanvasImage;
     void Awake () {
         if (transform.gameObject.GetComponent<Image>() != null)
        {
            CanvasImage = transform.gameObject.GetComponent<Image>();
        }
    }
     /// <summary>
     /// Clearing the flag makes the next Update re-apply ForceMaterial if one is set, even though
     /// OnEnable already applied it.
     /// </summary>
     void Start () {
        ShaderChange = 0;
    }
    /*
     Get inspector update to reset update() function. Mostly used to see
     if the shadow is turned on or off when actively playing. 
     */
     	public void CallUpdate () {
		// Lets inspector code force the property and shadow sync outside the normal frame loop.
		Update ();
	}
     void Update () {
        if (gameObject.GetComponent<Image>() != null)
        {
            if (CanvasImage == null)
            {
                CanvasImage = gameObject.GetComponent<Image>();
            }
        }

        // ShaderChange records which material is installed: 1 after ForceMaterial was applied, 0
        // after a private material. The two blocks below only fire on a change of state, so
        // assigning or clearing ForceMaterial swaps materials exactly once.
        if ((ShaderChange == 0) && (ForceMaterial != null))
        {
            ShaderChange = 1;
            // The private material is no longer referenced once ForceMaterial takes over, so it is
            // destroyed here instead of lingering.
            if (tempMaterial != null)
            {
                DestroyImmediate(tempMaterial);
            }
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                GetComponent<Renderer>().sharedMaterial = ForceMaterial;
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                CanvasImage.material = ForceMaterial;
            }
            ForceMaterial.hideFlags = HideFlags.None;
            ForceMaterial.shader = Shader.Find(shader);
        }

        // ForceMaterial was cleared after being applied, so a fresh private material replaces it.
        if ((ForceMaterial == null) && (ShaderChange == 1))
        {
            if (tempMaterial != null)
            {
                DestroyImmediate(tempMaterial);
            }
            tempMaterial = new Material(Shader.Find(shader));
            tempMaterial.hideFlags = HideFlags.None;
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                GetComponent<Renderer>().sharedMaterial = tempMaterial;
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                CanvasImage.material = tempMaterial;
            }
            ShaderChange = 0;
        }

        // Every write below goes to the shared material, so any other renderer using the same
        // ForceMaterial sees these values too.
        if (ActiveChange == true)
        {
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                // The shader receives the inverse of _Alpha: for example _Alpha 0.25 is sent as
                // 0.75, and _Alpha 1 as 0.
                GetComponent<Renderer>().sharedMaterial.SetFloat(Module1.pq<string>(1139984820U), (1.0f - _Alpha));

                // Shadows need both the static _2DxFX.ActiveShadow switch and this component's
                // AddShadow; if either is false the else branch turns casting and receiving off.
                if ((_2DxFX.ActiveShadow) && (AddShadow == true))
                {
                    GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.On;
                    if (ReceivedShadow == true)
                    {
                        GetComponent<Renderer>().receiveShadows = true;
                        // Receiving shadows moves the material into the AlphaTest queue (2450);
                        // otherwise it stays in the Transparent queue (3000).
                        GetComponent<Renderer>().sharedMaterial.renderQueue = 2450;
                        GetComponent<Renderer>().sharedMaterial.SetInt(Module1.ps<string>(2166106808U), 1);
                    }
                    else
                    {
                        GetComponent<Renderer>().receiveShadows = false;
                        GetComponent<Renderer>().sharedMaterial.renderQueue = 3000;
                        GetComponent<Renderer>().sharedMaterial.SetInt(Module1.pp<string>(1018179357U), 0);
                    }
                }
                else
                {
                    GetComponent<Renderer>().shadowCastingMode = ShadowCastingMode.Off;
                    GetComponent<Renderer>().receiveShadows = false;
                    GetComponent<Renderer>().sharedMaterial.renderQueue = 3000;
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.ps<string>(2166106808U), 0);
                }

                // Each BlendMode value writes three integers to the material, for example mode 0
                // writes 0, 1 and 10. The branches are independent ifs, so exactly one runs for
                // values 0 to 8.
                if (BlendMode == 0)
                {
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.pp<string>(3835901731U), 0);
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.pq<string>(4142392844U), 1);
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.pp<string>(3806594416U), 10);
                }
                if (BlendMode == 1)
                {
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.pr<string>(363910481U), 0);
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.ps<string>(787113457U), 1);
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.ps<string>(961542901U), 1);
                }
                if (BlendMode == 2)
                {
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.ps<string>(4051946290U), 2);
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.pq<string>(4142392844U), 1);
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.pr<string>(3016388920U), 2);
                }
                if (BlendMode == 3)
                {
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.pq<string>(3230220929U), 4);
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.ps<string>(787113457U), 1);
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.ps<string>(961542901U), 1);
                }
                if (BlendMode == 4)
                {
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.pq<string>(3230220929U), 2);
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.pp<string>(3845670836U), 1);
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.po<string>(2261546913U), 1);
                }
                if (BlendMode == 5)
                {
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.ps<string>(4051946290U), 4);
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.po<string>(152725845U), 10);
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.po<string>(2261546913U), 10);
                }
                if (BlendMode == 6)
                {
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.ps<string>(4051946290U), 0);
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.po<string>(152725845U), 2);
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.pp<string>(3806594416U), 10);
                }
                if (BlendMode == 7)
                {
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.po<string>(3959150454U), 0);
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.po<string>(152725845U), 4);
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.pr<string>(3016388920U), 1);
                }
                if (BlendMode == 8)
                {
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.pr<string>(363910481U), 2);
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.pq<string>(4142392844U), 7);
                    GetComponent<Renderer>().sharedMaterial.SetInt(Module1.pr<string>(3016388920U), 2);
                }

                // These three go to the material whatever the shadow or blend choice.
                GetComponent<Renderer>().sharedMaterial.SetFloat(Module1.po<string>(3832641840U), Desintegration);
                GetComponent<Renderer>().sharedMaterial.SetColor(Module1.pq<string>(2889261501U), _Color);
                GetComponent<Renderer>().sharedMaterial.SetFloat(Module1.pq<string>(4106753624U), Seed);
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                // The Image path only syncs alpha, color, seed and desintegration; shadow, render
                // queue and blend settings are applied only in the SpriteRenderer branch.
                CanvasImage.material.SetFloat(Module1.po<string>(539351645U), (1.0f - _Alpha));
                CanvasImage.material.SetColor(Module1.po<string>(2623580986U), _Color);
                CanvasImage.material.SetFloat(Module1.pp<string>(2661499064U), Seed);
                CanvasImage.material.SetFloat(Module1.pr<string>(2816742323U), Desintegration);
            }
        }
    }
    /*
     Destroy material so that when deactivated, the canvas returns to original state.
     */
    void OnDestroy()
    {
        // Re-fetches the Image in case Awake never ran, so the restore below can reach it.
        if (gameObject.GetComponent<Image>() != null)
        {
            if (CanvasImage == null)
            {
                CanvasImage = gameObject.GetComponent<Image>();
            }
        }
        // Restoring only happens in edit mode, where the component runs through ExecuteInEditMode
        // and the scene asset would otherwise keep the effect's material.
        if ((UnityEngine.Application.isPlaying == false) && (UnityEngine.Application.isEditor == true))
        {
            if (tempMaterial != null)
            {
                DestroyImmediate(tempMaterial);
            }
            // Restoring requires defaultMaterial, which exists only after OnEnable has run at
            // least once.
            if (gameObject.activeSelf && defaultMaterial != null)
            {
                if (gameObject.GetComponent<SpriteRenderer>() != null)
                {
                    GetComponent<Renderer>().sharedMaterial = defaultMaterial;
                    GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
                }
                else if (gameObject.GetComponent<Image>() != null)
                {
                    CanvasImage.material = defaultMaterial;
                    CanvasImage.material.hideFlags = HideFlags.None;
                }
            }
        }
    }
    /*
     When turning off the canvas, the material needs to set to default to stop material overwriting it.
     */
    void OnDisable()
    {
        if (gameObject.GetComponent<Image>() != null)
        {
            if (CanvasImage == null)
            {
                CanvasImage = gameObject.GetComponent<Image>();
            }
        }
        // Swaps the fallback material in so the disabled component's material no longer drives how
        // the object looks; skipped when the GameObject itself is inactive.
        if (gameObject.activeSelf && defaultMaterial != null)
        {
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                GetComponent<Renderer>().sharedMaterial = defaultMaterial;
                GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                CanvasImage.material = defaultMaterial;
                CanvasImage.material.hideFlags = HideFlags.None;
            }
        }
    }
    /*
     In case if the canvases are re-activated, such as changing scene.
     */
    void OnEnable()
    {
        // Runs before Start on each enable, so CanvasImage may still be unset when a scene
        // reloads.
        if (gameObject.GetComponent<Image>() != null)
        {
            if (CanvasImage == null)
            {
                CanvasImage = gameObject.GetComponent<Image>();
            }
        }

        // Built once and kept for the lifetime of the component as the material OnDisable and
        // OnDestroy restore.
        if (defaultMaterial == null)
        {
            defaultMaterial = new Material(Shader.Find(Module1.pq<string>(1063654768U)));
        }

        // Without ForceMaterial, ActiveChange is turned on so Update starts writing properties,
        // and any older private material is destroyed before a new one is made.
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
                GetComponent<Renderer>().sharedMaterial = tempMaterial;
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                CanvasImage.material = tempMaterial;
            }
        }
        else
        {
            // With ForceMaterial, the user's asset is retargeted to the desintegration shader and
            // installed; ActiveChange is left as it was.
            ForceMaterial.shader = Shader.Find(shader);
            ForceMaterial.hideFlags = HideFlags.None;
            if (gameObject.GetComponent<SpriteRenderer>() != null)
            {
                GetComponent<Renderer>().sharedMaterial = ForceMaterial;
            }
            else if (gameObject.GetComponent<Image>() != null)
            {
                CanvasImage.material = ForceMaterial;
            }
        }
    }
}
