using UnityEngine; 
using System;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif



[ExecuteInEditMode]
[AddComponentMenu("2DxFX/Advanced Lightning/GoldFX")]
[System.Serializable]
public class _2dxFX_AL_GoldFX : MonoBehaviour 
{ 


	[HideInInspector]
	public Material ForceMaterial; 

	[HideInInspector]
	public bool ActiveChange = true;
	[HideInInspector]
	public bool ReceivedShadow = false;
	[HideInInspector]
	public bool AddShadow = true;
	[HideInInspector]
	public int BlendMode;
	string shader = "2DxFX/Advanced Lightning/GoldFX";
	[HideInInspector]
	public int ShaderChange;

	[Range (0, 1)] 
	[HideInInspector]
	public float _Alpha = 1f;
	[Range (0.001f, 4)] 
	[HideInInspector]
	public float Gold = 1f;



	Material tempMaterial; 
	Material defaultMaterial;
	Image CanvasImage;

	void Awake()
	{
		if (GetComponent<Image> ()) 
		{
			CanvasImage = GetComponent<Image> ();
		}

	}
			 void Start()
			{ 
						ShaderChange = 0;
				
			} 
		 

	public void CallUpdate()
	{
		Update ();

	}


			 void Update () 
			{ 
					if (GetComponent<Image>()) 
					{ 
						if (!CanvasImage) 
						{
							CanvasImage = GetComponent<Image> ();
						}
					}

					if (ShaderChange == 0 && ForceMaterial) 
					{
						ShaderChange = 1;
						if (tempMaterial) 
						{
							DestroyImmediate (tempMaterial);
						}
						if (GetComponent<SpriteRenderer> ()) 
						{
							GetComponent<Renderer> ().sharedMaterial = ForceMaterial;
						}
						else if (GetComponent<Image> ()) 
						{
							CanvasImage.material = ForceMaterial;
						}
						ForceMaterial.hideFlags = HideFlags.None;
						ForceMaterial.shader = Shader.Find (shader);
					}

					if (!ForceMaterial && ShaderChange == 1) 
					{
						if (tempMaterial) 
						{
							DestroyImmediate (tempMaterial);
						}
						tempMaterial = new Material (Shader.Find (shader));
						tempMaterial.hideFlags = HideFlags.None;
						if (GetComponent<SpriteRenderer> ()) 
						{
							GetComponent<Renderer> ().sharedMaterial = tempMaterial;
						}
						else if (GetComponent<Image> ()) 
						{
							CanvasImage.material = tempMaterial;
						}
						ShaderChange = 0;
					}

					if (ActiveChange) 
					{
						if (GetComponent<SpriteRenderer> ()) 
						{
							GetComponent<Renderer>().sharedMaterial.SetFloat ("_AlphaVal", (1f-_Alpha));

							if (_2DxFX.ActiveShadow && AddShadow) 
							{
								GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
								if (ReceivedShadow) 
								{
									GetComponent<Renderer> ().receiveShadows = true;
									GetComponent<Renderer>().sharedMaterial.renderQueue = 2450;
									GetComponent<Renderer>().sharedMaterial.SetInt ("_ZWrite", 1);
								}
								else
								{
									GetComponent<Renderer> ().receiveShadows = false;
									GetComponent<Renderer>().sharedMaterial.renderQueue = 3000;
									GetComponent<Renderer>().sharedMaterial.SetInt ("_ZWrite", 0);
								}
							}
							else
							{
								GetComponent<Renderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
								GetComponent<Renderer> ().receiveShadows = false;
								GetComponent<Renderer>().sharedMaterial.renderQueue = 3000;
								GetComponent<Renderer>().sharedMaterial.SetInt ("_ZWrite", 0);
							}

							if (BlendMode == 0) 
							{	
								GetComponent<Renderer>().sharedMaterial.SetInt ("_Op", 0); 
								GetComponent<Renderer>().sharedMaterial.SetInt ("_Src", 1);
								GetComponent<Renderer>().sharedMaterial.SetInt ("_ColorMask", 10);
							}

							if (BlendMode == 1) 
							{
								GetComponent<Renderer>().sharedMaterial.SetInt ("_Op", 0); 
								GetComponent<Renderer>().sharedMaterial.SetInt ("_Src", 1);
								GetComponent<Renderer>().sharedMaterial.SetInt ("_ColorMask", 1);
							}
							if (BlendMode == 2) 
							{
								GetComponent<Renderer>().sharedMaterial.SetInt ("_Op", 2); 
								GetComponent<Renderer>().sharedMaterial.SetInt ("_Src", 1);
								GetComponent<Renderer>().sharedMaterial.SetInt ("_ColorMask", 2);
							}

							if (BlendMode == 3) 
							{
								GetComponent<Renderer>().sharedMaterial.SetInt ("_Op", 4); 
								GetComponent<Renderer>().sharedMaterial.SetInt ("_Src", 1);
								GetComponent<Renderer>().sharedMaterial.SetInt ("_ColorMask", 1);
							}

							if (BlendMode == 4) 
							{
								GetComponent<Renderer>().sharedMaterial.SetInt ("_Op", 2); 
								GetComponent<Renderer>().sharedMaterial.SetInt ("_Src", 1);
								GetComponent<Renderer>().sharedMaterial.SetInt ("_ColorMask", 1);
							}
							if (BlendMode == 5) 
							{
								GetComponent<Renderer>().sharedMaterial.SetInt ("_Op", 4); 
								GetComponent<Renderer>().sharedMaterial.SetInt ("_Src", 10);
								GetComponent<Renderer>().sharedMaterial.SetInt ("_ColorMask", 10);
							}
							if (BlendMode == 6) 
							{
								GetComponent<Renderer>().sharedMaterial.SetInt ("_Op", 0); 
								GetComponent<Renderer>().sharedMaterial.SetInt ("_Src", 2);
								GetComponent<Renderer>().sharedMaterial.SetInt ("_ColorMask", 10);
							}

							if (BlendMode == 7) 
							{
								GetComponent<Renderer>().sharedMaterial.SetInt ("_Op", 0); 
								GetComponent<Renderer>().sharedMaterial.SetInt ("_Src", 4);
								GetComponent<Renderer>().sharedMaterial.SetInt ("_ColorMask", 1);
							}
							if (BlendMode == 8) 
							{
								GetComponent<Renderer>().sharedMaterial.SetInt ("_Op", 2);
								GetComponent<Renderer>().sharedMaterial.SetInt ("_Src", 7);
								GetComponent<Renderer>().sharedMaterial.SetInt ("_ColorMask", 2);

							}

							GetComponent<Renderer>().sharedMaterial.SetFloat ("_Brightness", Gold);
						}
						else if (GetComponent<Image> ()) 
						{
							CanvasImage.material.SetFloat ("_AlphaVal", (1f-_Alpha));
							CanvasImage.material.SetFloat ("_Brightness", Gold);
						}
					} 

			} 




		void OnDestroy()
	 	{
			if (GetComponent<Image> () && !CanvasImage) 
			{
				CanvasImage = GetComponent<Image> ();
			}

			if (!Application.isPlaying && Application.isEditor) 
			{
				if (tempMaterial) 
				{
					DestroyImmediate (tempMaterial); 
				}

				if (gameObject.activeSelf && defaultMaterial) 
				{
					if (GetComponent<SpriteRenderer> ()) 
					{
						GetComponent<Renderer>().sharedMaterial = defaultMaterial;
			 			GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
					}
					else if (GetComponent<Image> ()) 
					{
						CanvasImage.material = defaultMaterial;
		 				CanvasImage.material.hideFlags = HideFlags.None;
					}
				}
			}
	 	}
		void OnDisable()
		{
			if (GetComponent<Image> () && !CanvasImage) 
			{
				CanvasImage = GetComponent<Image> ();
			}

			if (gameObject.activeSelf && defaultMaterial) 
			{
				if (GetComponent<SpriteRenderer> ()) 
				{
					GetComponent<Renderer>().sharedMaterial = defaultMaterial;
					GetComponent<Renderer>().sharedMaterial.hideFlags = HideFlags.None;
				}
				else if (GetComponent<Image> ()) 
				{
					CanvasImage.material = defaultMaterial;
					CanvasImage.material.hideFlags = HideFlags.None;
				}
			}
		}
		void OnEnable()
		{
			if (GetComponent<Image> () && !CanvasImage) 
			{
				CanvasImage = GetComponent<Image> ();
			}

			if (!defaultMaterial) 
			{
				defaultMaterial = new Material (Shader.Find ("UI/Default"));
			}

			if (!ForceMaterial)
			{
				ActiveChange = true;
				if (tempMaterial != null)
				{
					DestroyImmediate (tempMaterial);
				}
				tempMaterial = new Material (Shader.Find (shader));
				tempMaterial.hideFlags = HideFlags.None;

				if (GetComponent<SpriteRenderer> ()) 
				{
					this.GetComponent<Renderer>().sharedMaterial=tempMaterial;
				}
				else if (GetComponent<Image> ()) 
				{
					CanvasImage.material = tempMaterial;
				}
			}
			else
			{
				ForceMaterial.shader = Shader.Find (shader);
				ForceMaterial.hideFlags = HideFlags.None;

				if (GetComponent<SpriteRenderer> ()) 
				{
					this.GetComponent<Renderer>().sharedMaterial=ForceMaterial;
				}
				else if (GetComponent<Image> ()) 
				{
					CanvasImage.material = ForceMaterial;
				}
			}
		}
}
