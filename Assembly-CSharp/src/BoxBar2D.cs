/*
 * Builds a two-part bar mesh: a fixed border quad and an inner fill quad whose width follows a
 * 0-to-1 value. Awake creates any missing renderer and filter and an eight-vertex mesh with two
 * submeshes. setValue later moves only the fill's right edge, and the color property recolors the
 * fill's four vertices.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class BoxBar2D : MonoBehaviour {

	private Mesh mMesh;

	/// <summary>
	/// Starts at 1 to match the full-width fill Awake builds, so a first setValue(1) is skipped.
	/// </summary>
	float currentValue = 1;

	private Color mColor = Color.red;
	public Color color
	{
		get { return mColor; }
		set
		{
			if (mColor == value) return;
			mColor = value;
			// Before Awake assigns a mesh, only mColor is stored, and Awake then uses it for the
			// fill vertices.
			MeshFilter meshFilter = GetComponent<MeshFilter>();
			if (meshFilter == null) return;
			if (meshFilter.sharedMesh == null) return;
			// Colors follow vertex order: the four border corners stay white and the four fill
			// corners take the new color.
			List<Color> colors = new List<Color>();
			colors.AddRange(new Color[] { Color.white, Color.white, Color.white, Color.white });
			colors.AddRange(new Color[] { mColor, mColor, mColor, mColor });
			meshFilter.sharedMesh.colors = colors.ToArray();
		}
	}

	private void Awake()
	{
		MeshFilter meshFilter = GetComponent<MeshFilter>();

		MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
		if (meshRenderer == null)
		{
			GameObject goBack = this.gameObject;
			meshRenderer = goBack.AddComponent<MeshRenderer>();

			// Both material slots get the same loaded material, one per submesh.
			Material matBorder = Resources.Load("Materials/BoxBar2DBorder", typeof(Material)) as Material; //边框Material
			Material matFore = matBorder;   //绘制内容Material
			meshRenderer.GetComponent<Renderer>().materials = new Material[] { matBorder, matFore };
		}

		if (meshFilter == null)
		{
			GameObject goBack = gameObject;
			meshFilter = goBack.AddComponent<MeshFilter>();
		}
		// A new Mesh is made on every Awake, including in edit mode.
		mMesh = new Mesh();
		meshFilter.sharedMesh = mMesh;
		meshFilter.sharedMesh.subMeshCount = 2;

		Vector3 size = new Vector3(40f, 8, 1);
		List<Vector3> points = new List<Vector3>();
		// 边框绘制顺序 带lableXX 0
		points.Add(new Vector3(-0.5f * size.x, -0.5f * size.y, 0)); // -> lableBL 0
		points.Add(new Vector3(0.5f * size.x, -0.5f * size.y, 0)); // -> lableBR 1
		points.Add(new Vector3(0.5f * size.x, 0.5f * size.y, 0)); // -> lableTR 2
		points.Add(new Vector3(-0.5f * size.x, 0.5f * size.y, 0)); // -> lableTL 3

		// 值绘制顺序 带numXX 4
		size -= Vector3.one * 1.5f;
		// The fill is inset to 38.5 by 6.5 and placed at z = -1, off the border's plane; its right
		// edge starts at full width, as for value 1.
		points.Add(new Vector3(-0.5f * size.x, -0.5f * size.y, -1)); // -> numBL 4
		points.Add(new Vector3((-0.5f + 1) * size.x, -0.5f * size.y, -1)); // -> numBR 5
		points.Add(new Vector3((-0.5f + 1) * size.x, 0.5f * size.y, -1)); // -> numTR 6
		points.Add(new Vector3(-0.5f * size.x, 0.5f * size.y, -1)); // -> numTL 7
		mMesh.vertices = points.ToArray();

		List<Color> colors = new List<Color>();
		colors.AddRange(new Color[] { Color.white, Color.white, Color.white, Color.white });
		colors.AddRange(new Color[] { mColor, mColor, mColor, mColor });
		mMesh.colors = colors.ToArray();

		List<int> triangles = new List<int>();

		// 边框绘制
		triangles.Add(2); triangles.Add(1); triangles.Add(0);
		triangles.Add(3); triangles.Add(2); triangles.Add(0);

		meshFilter.sharedMesh.SetTriangles(triangles.ToArray(), /*sub*/0);
		triangles.Clear();

		// 值绘制
		triangles.Add(6); triangles.Add(5); triangles.Add(4);
		triangles.Add(7); triangles.Add(6); triangles.Add(4);

		mMesh.SetTriangles(triangles.ToArray(), /*sub*/1);

		this.transform.localPosition = new Vector3(0, 44, 0);
	}

	public void setValue(float value)
	{
		// mMesh is only set in Awake, so calls before it are ignored.
		if (mMesh == null)
		{
			return;
		}

		// Changes under 0.01 are dropped, so tiny moves do not rebuild the vertex array.
		if (Mathf.Abs(currentValue - value) < 0.01f)
		{
			return;
		}
		currentValue = value;

		// 值绘制顺序
		Vector3 size = new Vector3(40f, 8, 1);
		List<Vector3> points = new List<Vector3>();
		points.Add(new Vector3(-0.5f * size.x, -0.5f * size.y, 0)); // -> lableBL 0
		points.Add(new Vector3(0.5f * size.x, -0.5f * size.y, 0)); // -> lableBR 1
		points.Add(new Vector3(0.5f * size.x, 0.5f * size.y, 0)); // -> lableTR 2
		points.Add(new Vector3(-0.5f * size.x, 0.5f * size.y, 0)); // -> lableTL 3

		size -= Vector3.one * 1.5f;
		points.Add(new Vector3(-0.5f * size.x, -0.5f * size.y, -1)); // -> numBL 4
		// Only vertices 5 and 6 depend on value: x = (-0.5 + value) * 38.5, so 0.5 gives x = 0
		// (fill spans -19.25 to 0) and 1 gives 19.25.
		points.Add(new Vector3((-0.5f + value) * size.x, -0.5f * size.y, -1)); // -> numBR 5
		points.Add(new Vector3((-0.5f + value) * size.x, 0.5f * size.y, -1)); // -> numTR 6
		points.Add(new Vector3(-0.5f * size.x, 0.5f * size.y, -1)); // -> numTL 7

		// Only vertices are replaced; Awake's triangles and colors still fit because count and
		// order are unchanged.
		mMesh.vertices = points.ToArray();
	}
}
