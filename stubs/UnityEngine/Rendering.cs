// Stand-in for Unity's rendering classes: textures, sprites, materials, shaders, renderers, meshes and cameras hold what is set on them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	public enum BlendMode { Zero, One, DstColor, SrcColor, OneMinusDstColor, SrcAlpha, OneMinusSrcColor, DstAlpha, OneMinusDstAlpha, SrcAlphaSaturate, OneMinusSrcAlpha }
	public enum BlendOp { Add, Subtract, ReverseSubtract, Min, Max }
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
	public enum SpriteMeshType { FullRect, Tight }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public float mipMapBias { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;
		/// <summary>
		/// Centred on zero whatever the pivot, unlike Unity, whose sprite bounds shift with the
		/// pivot.
		/// </summary>
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f)); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			if (name == null) return null;
			if (!_shaders.TryGetValue(name, out Shader s)) _shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> _props = new Dictionary<string, object>();
		// A blank material (a material asset that is not there, or a renderer's default one).
		internal Material() { }
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) { shader = source.shader; renderQueue = source.renderQueue; name = source.name; foreach (var kv in source._props) _props[kv.Key] = kv.Value; }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = -1;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		T Get<T>(string n) { return _props.TryGetValue(n, out object v) && v is T t ? t : default(T); }
		public void SetFloat(string name, float value) { _props[name] = value; }
		public void SetInt(string name, int value) { _props[name] = (float)value; }
		public void SetColor(string name, Color value) { _props[name] = value; }
		public void SetTexture(string name, Texture value) { _props[name] = value; }
		public float GetFloat(string name) { return Get<float>(name); }
		public Color GetColor(string name) { return _props.ContainsKey(name) ? Get<Color>(name) : Color.white; }
		public Texture GetTexture(string name) { return Get<Texture>(name); }
	}

	public class Renderer : Component
	{
		// Like Unity, a renderer starts with a default material.
		Material[] _materials = { new Material { name = "Default-Material" } };
		public bool enabled { get; set; } = true;
		public bool receiveShadows { get; set; }
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public Material sharedMaterial { get { return _materials.Length > 0 ? _materials[0] : null; } set { if (_materials.Length == 0) _materials = new Material[1]; _materials[0] = value; } }
		public Material[] sharedMaterials { get { return (Material[])_materials.Clone(); } set { _materials = (Material[])value.Clone(); } }
		// Like Unity, the first use of material makes this renderer its own copy.
		public Material material
		{
			get
			{
				if (sharedMaterial != null && !_own) { sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" }; _own = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; _own = true; }
		}
		public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
		bool _own;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public bool updateWhenOffscreen { get; set; } public Mesh sharedMesh { get; set; } }

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
		public int subMeshCount { get; set; } = 1;
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
		public void MarkDynamic() { }
		public void RecalculateBounds() { }
		/// <summary>
		/// The submesh index is ignored in this stub, unlike Unity, which sets only that submesh's
		/// triangles.
		/// </summary>
		public void SetTriangles(int[] triangles, int submesh) { this.triangles = triangles; }
	}
	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
	}

	public sealed class Camera : Behaviour
	{
		/// <summary>
		/// This stub gives any camera found, unlike Unity, which wants an enabled camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		// Orthographic mapping: the screen's centre is the camera's position, its height 2 * orthographicSize world units.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2f * orthographicSize / Screen.height;
			return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), transform.forward); }
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Emit(int count) { }
	}

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
		public bool overrideSorting { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
	}
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
	}
	public sealed class CanvasRenderer : Component { }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public sealed class Font : Object
	{
		/// <summary>
		/// Always true in this stub; Unity checks the font's glyphs.
		/// </summary>
		public bool HasCharacter(char c) { return true; }
	}
}
