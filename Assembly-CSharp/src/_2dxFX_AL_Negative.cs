/*
 * Swaps the material of a SpriteRenderer or UI Image for one using the negative shader, then
 * pushes this component's settings into that material. OnEnable either builds a temporary material
 * or retargets ForceMaterial to the shader. Update, also reachable through CallUpdate, switches
 * between those two materials as ForceMaterial is assigned or cleared. While ActiveChange is set,
 * Update also writes alpha, negative amount, shadow, render queue and blend state. OnDisable, and
 * OnDestroy in the editor outside play mode, put a Sprites/Default material back. SpriteRenderer
 * is checked before Image everywhere, so a SpriteRenderer wins when both exist.
 */
using UnityEngine;


using UnityEngine.UI;

/// <summary>
/// 2DxFX AL Negative
/// </summary>

[AddComponentMenu("2DxFX/Advanced Lightning/Negative")]

[ExecuteInEditMode]
[System.Serializable]

public class _2dxFX_AL_Negative : MonoBehaviour
{
	/// <summary>
	/// When true, Update writes the property values below into the material on each call; Update
	/// clears it once ForceMaterial is applied, so a forced material keeps its own values.
	/// </summary>
	[HideInInspector]
	public bool ActiveChange = true;

	/// <summary>
	/// Material supplied from outside; when set it is used instead of tempMaterial, and its shader
	/// is replaced with the negative shader.
	/// </summary>
	[HideInInspector]
	public Material ForceMaterial;
	[HideInInspector]
	public bool ReceivedShadow;
	[HideInInspector]
	public bool AddShadow = true;
	/// <summary>
	/// Values 0 to 8 each select a blend op and factor pair in Update; any other value leaves the
	/// material's previous blend settings untouched.
	/// </summary>
	[HideInInspector]
	public int BlendMode;
	/// <summary>
	/// Update uses this to track the material source: 1 once ForceMaterial has been applied, 0
	/// while the temporary material is in use.
	/// </summary>
	[HideInInspector]
	public int ShaderChange;

	string shader = "Hidden/_2DxFX_Advanced_Lightning_Negative";

	/// <summary>
	/// Created by this component whenever no ForceMaterial is used; it is destroyed before each
	/// replacement, so at most one exists at a time.
	/// </summary>
	Material tempMaterial;

	/// <summary>
	/// Sprites/Default material built once in OnEnable and handed back to the renderer or Image
	/// when the effect is disabled or destroyed.
	/// </summary>
	Material defaultMaterial;


	UnityEngine.UI.Image CanvasImage;


	/// <summary>
	/// Passed to the shader inverted as 1 - _Alpha, so 1 means fully visible to the user but sends
	/// 0.
	/// </summary>
	[Range(0.0f, 1.0f)]
	[HideInInspector]
	public float _Alpha = 1.0f;

	/// <summary>
	/// Sent to the shader under the property name _BumpAmt.
	/// </summary>
	[HideInInspector]
	[Range(0.0f, 1.0f)]
	public float Negative = 1.0f;



	// INICIO
	void Awake ()
	{
		if (gameObject.GetComponent<UnityEngine.UI.Image> () != null) {

			CanvasImage = gameObject.GetComponent<UnityEngine.UI.Image> ();
		}
	}

	void Start ()
	{
		// Resetting to 0 lets Update's first check apply a ForceMaterial that was assigned before
		// play.
		ShaderChange = 0;
	}


	// ANIMATE
	public void CallUpdate ()
	{
		Update ();
	}


	void Update ()
	{
		if (gameObject.GetComponent<UnityEngine.UI.Image> () != null) {

			if (CanvasImage == null)
				CanvasImage = gameObject.GetComponent<UnityEngine.UI.Image> ();
		}


		// ForceMaterial has just been assigned: drop the temporary material, put the forced one on
		// the renderer or Image, and stop overwriting its properties.
		if ((ShaderChange == 0) && (ForceMaterial != null)) {

			ShaderChange = 1;

			if (tempMaterial != null)
				DestroyImmediate (tempMaterial);

			if (gameObject.GetComponent<SpriteRenderer> () != null)
				GetComponent<Renderer> ().sharedMaterial = ForceMaterial;
			else if (gameObject.GetComponent<UnityEngine.UI.Image> () != null)
				CanvasImage.material = ForceMaterial;

			ForceMaterial.hideFlags = HideFlags.None;
			ForceMaterial.shader = Shader.Find (shader);

			ActiveChange = false;
		}


		// ForceMaterial was cleared after being applied: rebuild a temporary material and resume
		// property writes.
		if ((ForceMaterial == null) && (ShaderChange == 1)) {

			if (tempMaterial != null)
				DestroyImmediate (tempMaterial);

			tempMaterial = new Material (Shader.Find (shader));
			tempMaterial.hideFlags = HideFlags.None;

			if (gameObject.GetComponent<SpriteRenderer> () != null)
				GetComponent<Renderer> ().sharedMaterial = tempMaterial;
			else if (gameObject.GetComponent<UnityEngine.UI.Image> () != null)
				CanvasImage.material = tempMaterial;

			ActiveChange = true;
			ShaderChange = 0;
		}


		if (ActiveChange) {

			if (gameObject.GetComponent<SpriteRenderer> () != null) {

				// Example: _Alpha 0.25 sends 0.75 to the shader.
				GetComponent<Renderer> ().sharedMaterial.SetFloat ("_Alpha", 1.0f - _Alpha);

				// Shadows are cast only when both the global _2DxFX.ActiveShadow switch and this
				// component's AddShadow are on.
				if ((_2DxFX.ActiveShadow) && (AddShadow)) {

					GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;

					// Receiving shadows uses queue 2450, Unity's alpha-test queue, with depth
					// writes on; otherwise queue 3000, the transparent queue, with depth writes
					// off.
					if (ReceivedShadow) {

						GetComponent<Renderer> ().receiveShadows = true;
						GetComponent<Renderer> ().sharedMaterial.renderQueue = 2450;
						GetComponent<Renderer> ().sharedMaterial.SetInt ("_ZWrite", 1);
					} else {

						GetComponent<Renderer> ().receiveShadows = false;
						GetComponent<Renderer> ().sharedMaterial.renderQueue = 3000;
						GetComponent<Renderer> ().sharedMaterial.SetInt ("_ZWrite", 0);
					}
				} else {

					GetComponent<Renderer> ().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
					GetComponent<Renderer> ().receiveShadows = false;
					GetComponent<Renderer> ().sharedMaterial.renderQueue = 3000;
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_ZWrite", 0);
				}


				// Each mode writes the BlendOp and BlendMode enum values as integers for the
				// shader to read; for example, mode 1 gives Add with One and One, which is plain
				// additive blending.
				if (BlendMode == 0) {

					GetComponent<Renderer> ().sharedMaterial.SetInt ("_BlendOp", (int)UnityEngine.Rendering.BlendOp.Add);
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_sfactor", (int)UnityEngine.Rendering.BlendMode.One);
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_dfactor", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
				}

				if (BlendMode == 1) {

					GetComponent<Renderer> ().sharedMaterial.SetInt ("_BlendOp", (int)UnityEngine.Rendering.BlendOp.Add);
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_sfactor", (int)UnityEngine.Rendering.BlendMode.One);
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_dfactor", (int)UnityEngine.Rendering.BlendMode.One);
				}

				if (BlendMode == 2) {

					GetComponent<Renderer> ().sharedMaterial.SetInt ("_BlendOp", (int)UnityEngine.Rendering.BlendOp.ReverseSubtract);
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_sfactor", (int)UnityEngine.Rendering.BlendMode.One);
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_dfactor", (int)UnityEngine.Rendering.BlendMode.DstColor);
				}

				if (BlendMode == 3) {

					GetComponent<Renderer> ().sharedMaterial.SetInt ("_BlendOp", (int)UnityEngine.Rendering.BlendOp.Max);
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_sfactor", (int)UnityEngine.Rendering.BlendMode.One);
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_dfactor", (int)UnityEngine.Rendering.BlendMode.One);
				}

				if (BlendMode == 4) {

					GetComponent<Renderer> ().sharedMaterial.SetInt ("_BlendOp", (int)UnityEngine.Rendering.BlendOp.ReverseSubtract);
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_sfactor", (int)UnityEngine.Rendering.BlendMode.One);
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_dfactor", (int)UnityEngine.Rendering.BlendMode.One);
				}

				if (BlendMode == 5) {

					GetComponent<Renderer> ().sharedMaterial.SetInt ("_BlendOp", (int)UnityEngine.Rendering.BlendOp.Max);
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_sfactor", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_dfactor", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
				}

				if (BlendMode == 6) {

					GetComponent<Renderer> ().sharedMaterial.SetInt ("_BlendOp", (int)UnityEngine.Rendering.BlendOp.Add);
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_sfactor", (int)UnityEngine.Rendering.BlendMode.DstColor);
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_dfactor", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
				}

				if (BlendMode == 7) {

					GetComponent<Renderer> ().sharedMaterial.SetInt ("_BlendOp", (int)UnityEngine.Rendering.BlendOp.Add);
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_sfactor", (int)UnityEngine.Rendering.BlendMode.OneMinusDstColor);
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_dfactor", (int)UnityEngine.Rendering.BlendMode.One);
				}

				if (BlendMode == 8) {

					GetComponent<Renderer> ().sharedMaterial.SetInt ("_BlendOp", (int)UnityEngine.Rendering.BlendOp.ReverseSubtract);
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_sfactor", (int)UnityEngine.Rendering.BlendMode.DstAlpha);
					GetComponent<Renderer> ().sharedMaterial.SetInt ("_dfactor", (int)UnityEngine.Rendering.BlendMode.DstColor);
				}

				GetComponent<Renderer> ().sharedMaterial.SetFloat ("_BumpAmt", Negative);
			}
			else if (gameObject.GetComponent<UnityEngine.UI.Image> () != null) {

				// The UI Image path sets only alpha and negative amount; shadow, render queue and
				// blend settings are applied to sprites alone.
				CanvasImage.material.SetFloat ("_Alpha", 1.0f - _Alpha);
				CanvasImage.material.SetFloat ("_BumpAmt", Negative);
			}
		}
	}

	void OnDestroy ()
	{
		if (gameObject.GetComponent<UnityEngine.UI.Image> () != null) {

			if (CanvasImage == null)
				CanvasImage = gameObject.GetComponent<UnityEngine.UI.Image> ();
		}

		// Runs only in the editor outside play mode, where the temporary material would otherwise
		// be left behind on the object.
		if ((Application.isPlaying == false) && (Application.isEditor == true)) {

			if (tempMaterial != null)
				DestroyImmediate (tempMaterial);

			// Restores the default only while the GameObject's own active flag is set.
			if (gameObject.activeSelf && defaultMaterial != null) {

				if (gameObject.GetComponent<SpriteRenderer> () != null) {

					GetComponent<Renderer> ().sharedMaterial = defaultMaterial;
					GetComponent<Renderer> ().sharedMaterial.hideFlags = HideFlags.None;
				}
				else if (gameObject.GetComponent<UnityEngine.UI.Image> () != null) {

					CanvasImage.material = defaultMaterial;
					CanvasImage.material.hideFlags = HideFlags.None;
				}
			}
		}
	}

	void OnDisable ()
	{
		if (gameObject.GetComponent<UnityEngine.UI.Image> () != null) {

			if (CanvasImage == null)
				CanvasImage = gameObject.GetComponent<UnityEngine.UI.Image> ();
		}

		// When the GameObject itself is being deactivated, activeSelf is false and the current
		// material stays in place.
		if (gameObject.activeSelf && defaultMaterial != null) {

			if (gameObject.GetComponent<SpriteRenderer> () != null) {

				GetComponent<Renderer> ().sharedMaterial = defaultMaterial;
				GetComponent<Renderer> ().sharedMaterial.hideFlags = HideFlags.None;
			}
			else if (gameObject.GetComponent<UnityEngine.UI.Image> () != null) {

				CanvasImage.material = defaultMaterial;
				CanvasImage.material.hideFlags = HideFlags.None;
			}
		}
	}

	void OnEnable ()
	{
		if (gameObject.GetComponent<UnityEngine.UI.Image> () != null) {

			if (CanvasImage == null)
				CanvasImage = gameObject.GetComponent<UnityEngine.UI.Image> ();
		}

		// Built once and kept across disable and enable cycles.
		if (defaultMaterial == null)
			defaultMaterial = new Material (Shader.Find ("Sprites/Default"));

		// With no forced material, a fresh temporary material is created and ActiveChange is
		// turned on so Update fills in its properties.
		if (ForceMaterial == null) {

			ActiveChange = true;

			if (tempMaterial != null)
				DestroyImmediate (tempMaterial);
			tempMaterial = new Material (Shader.Find (shader));
			tempMaterial.hideFlags = HideFlags.None;

			if (gameObject.GetComponent<SpriteRenderer> () != null)
				GetComponent<Renderer> ().sharedMaterial = tempMaterial;
			else if (gameObject.GetComponent<UnityEngine.UI.Image> () != null)
				CanvasImage.material = tempMaterial;
		}
		else {

			// Changes the shader on the supplied material object itself rather than on a copy.
			ForceMaterial.shader = Shader.Find (shader);
			ForceMaterial.hideFlags = HideFlags.None;

			if (gameObject.GetComponent<SpriteRenderer> () != null)
				GetComponent<Renderer> ().sharedMaterial = ForceMaterial;
			else if (gameObject.GetComponent<UnityEngine.UI.Image> () != null)
				CanvasImage.material = ForceMaterial;
		}
	}
}
