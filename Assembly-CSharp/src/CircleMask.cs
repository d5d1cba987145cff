/*
 * Draws a mask mesh that covers the view, multiplied over the scene, and keeps it lined up with
 * the player's facing direction. OnEnable makes sure a MeshRenderer and MeshFilter exist, sets up
 * the materials and the shader, and builds the first mesh through refresh. Setters for range,
 * width and type only raise the changed flag. Update then rebuilds the mesh at most once per
 * frame. Each frame Update also rotates the mask for the two view types, and it keeps the NORMAL
 * mask unrotated. The rotation field carries the current angle from one frame to the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CircleMask : MonoBehaviour
{
    /// <summary>
    /// Chooses which mesh layout refresh builds and whether Update rotates the mask.
    /// </summary>
    public enum Type
    {
        NORMAL = 0,
        LIMTED_VIEW,
        FAN_SHAPED_VIEW,
    }

    /// <summary>
    /// Base cell sizes for the NORMAL grid: width sizes every column, height sizes the outer rows,
    /// and heightDiff sizes the middle row and also grows or shrinks the outer rows.
    /// </summary>
    private const float width = 560f;
    private const float height = 338f;
    private const float heightDiff = 343f;
    private const string MULTIPLY_SHADER_NAME = "Sprite2D/MultiplyDepth10";

    /// <summary>
    /// Default 0.15 gives dist = 0.65 in refresh.
    /// </summary>
    private float mRange = 0.15f;
    [SerializeField]
    public Texture2D maskTexture;
    [SerializeField]
    public Texture2D maskPartTexture;
    [SerializeField]
    public Texture2D maskPartMainTexture;
    [SerializeField]
    public Material material;
    [SerializeField]
    public Material quadMaterial;

    private Mesh mMesh;
    private MeshRenderer mMeshRenderer;

    public GameObject quad;
    public FanShaped fanShaped;

    private Type mType;

    /// <summary>
    /// Dirty flag raised by the setters and cleared by Update after one rebuild, so several setter
    /// calls in a frame cost a single refresh.
    /// </summary>
    private bool changed;

    public AnimationClip flickerAnimation;

    private bool transitionDoing;
    private Type transitionType;
    private float transitionTime = -1f;

    public float range
    {
        get { return mRange; }
        set
        {
            // Changes smaller than 0.001 are ignored so that tiny adjustments do not trigger a
            // rebuild; the value is also pushed to fanShaped so its own refresh uses the same
            // range.
            if (Mathf.Abs(mRange - value) < .001f) return;
            mRange = value;
            fanShaped.mRange = mRange;
            changed = true;
        }
    }

    public float mWidth
    {
        get { return mRange; }
        set
        {
            if (Mathf.Abs(mRange - value) < .001f) return;
            // Only fanShaped takes this value, but raising changed makes the next refresh call
            // fanShaped.refresh when the fan view is active.
            fanShaped.mWidthRange = value;
            changed = true;
        }
    }

    public Type type
    {
        get { return mType; }
        set
        {
            if (mType == value) return;

            mType = value;
            changed = true;
            if (mType == CircleMask.Type.LIMTED_VIEW)
            {
                // applyNow snaps straight to the facing angle instead of lerping from whatever
                // angle was left over; this reads Scene_Game's player, so that must exist.
                updateRotateView(mType, true);
            }
            else if (mType == CircleMask.Type.NORMAL)
            {
                transform.localRotation = Quaternion.identity;
            }
        }
    }

    public bool showQuad
    {
        set
        {
            // Comparing against UnityEngine.Object null also catches a quad that has been
            // destroyed but is still referenced.
            if (quad != null && quad != (UnityEngine.Object)null)
            {
                quad.SetActive(value);
            }
        }
    }

    public bool showFanShaped
    {
        set
        {
            if (fanShaped != null && fanShaped != (UnityEngine.Object)null)
            {
                // The old active state is read first so that OnInactive runs only on an
                // active-to-inactive change.
                bool actived = Utility.IsActive(fanShaped);
                Utility.SetActive(fanShaped, value);
                if (actived && !value) fanShaped.OnInactive();
            }
        }
    }

    public void Awake()
    {
    }

    // Use this for initialization
    void OnEnable()
    {
        mMeshRenderer = GetComponent<MeshRenderer>();
        if (mMeshRenderer == null)
        {
            mMeshRenderer = gameObject.AddComponent<MeshRenderer>();
        }
        MeshFilter filter = GetComponent<MeshFilter>();
        if (filter == null)
        {
            filter = gameObject.AddComponent<MeshFilter>();
        }
        quad.GetComponent<Renderer>().sharedMaterial = quadMaterial;
        mMesh = new Mesh();
        filter.sharedMesh = mMesh;
        // These writes change the shared material asset, so every renderer that uses it is
        // affected.
        mMeshRenderer.sharedMaterial = material;
        mMeshRenderer.sharedMaterial.mainTexture = maskTexture;
        mMeshRenderer.sharedMaterial.color = Color.white;
        mMeshRenderer.sharedMaterial.shader = Shader.Find(MULTIPLY_SHADER_NAME);

        // Builds the mesh at once so the first frame shows the mask without waiting for changed.
        refresh();
    }

    protected virtual void refresh()
    {
        // The renderer is hidden at range 0, but the mesh is still rebuilt; only a negative range
        // skips the rebuild.
        GetComponent<Renderer>().enabled = mRange > 0;
        if (mRange < 0)
            return;
        // Guards calls made before OnEnable has created the mesh.
        if (mMesh == null)
            return;
        List<Vector3> verts = new List<Vector3>();
        List<Vector2> uvs = new List<Vector2>();
        List<int> indices = new List<int>();
        List<Color> colors = new List<Color>();
        int k = 0;
        if (mType == Type.NORMAL)
        {
            // Main and Extend direction
            float dist = mRange + 0.5f;
            // Example with range 0.15, so dist 0.65: widths are 756, 364, 756 (total 1876) and
            // heights are 458.05, 222.95, 458.05; a larger range widens the centre cell and
            // narrows the outer ones.
            float[] widths = new float[] { width + width * (1 - dist), width * dist, width + width * (1 - dist) };
            float[] heights = new float[] { height + heightDiff * (1 - dist), heightDiff * dist, height + heightDiff * (1 - dist) };
            float maniY = 0f;
            float extend = 0f;

            // Lays out nine quads row by row upward and left to right; k counts quads, so k*4 is
            // the first vertex of the current quad.
            for (int row = 0; row < 3; row++)
            {
                extend = 0f;
                float mainDiff = heights[row];
                for (int col = 0; col < 3; col++)
                {
                    float extDiff = widths[col];
                    verts.Add(new Vector3(extend, maniY, 0f));
                    verts.Add(new Vector3(extend + extDiff, maniY, 0f));
                    verts.Add(new Vector3(extend + extDiff, maniY + mainDiff, 0f));
                    verts.Add(new Vector3(extend, maniY + mainDiff, 0f));

                    // Each quad is split into two triangles that share vertices 0 and 2.
                    indices.AddRange(new int[] { k * 4 + 2, k * 4 + 1, k * 4 });
                    indices.AddRange(new int[] { k * 4 + 3, k * 4 + 2, k * 4 });
                    colors.AddRange(new Color[] { Color.white, Color.white, Color.white, Color.white });

                    float w1 = 0f;
                    float w2 = 0f;
                    float h1 = 0f;
                    float h2 = 0f;
                    // Column 0 and row 0 keep both coordinates at 0, so those cells stretch a
                    // single edge line of the texture; the centre cell samples u 0.15–0.85 and v
                    // 0.1–0.9.
                    if (col == 1)
                    {
                        w1 = 0.15f;
                        w2 = 0.85f;
                    }
                    else if (col == 2)
                    {
                        w1 = 0.85f;
                        w2 = 1.0f;
                    }
                    if (row == 1)
                    {
                        h1 = 0.1f;
                        h2 = 1.0f - h1;
                    }
                    else if (row == 2)
                    {
                        h1 = 0.9f;
                        h2 = 1.0f;
                    }
                    uvs.Add(new Vector2(w1, h1));
                    uvs.Add(new Vector2(w2, h1));
                    uvs.Add(new Vector2(w2, h2));
                    uvs.Add(new Vector2(w1, h2));

                    k++;
                    extend += extDiff;
                }
                maniY += mainDiff;
            }

            // After the loops, extend holds one row's total width and maniY the total height;
            // subtracting half of each centres the grid on the origin, for example x shifts by 938
            // for the 1876 total.
            for (int u = 0; u < verts.Count; u++)
            {
                Vector3 v = verts[u];
                v.x -= extend / 2f;
                v.y -= maniY / 2f;
                verts[u] = v;
            }

            // Using .material gives this renderer its own copy instead of changing the shared
            // asset.
            mMeshRenderer.material.mainTexture = maskTexture;
        }
        else if (mType == Type.LIMTED_VIEW)
        {
            // A single 2048 by 2048 quad, centred and mapped to the whole texture.
            float texWidth = 2048f;
            float texHeight = 2048f;
            verts.Add(new Vector3(0f, 0f, 0f));
            verts.Add(new Vector3(texWidth, 0f, 0f));
            verts.Add(new Vector3(texWidth, texHeight, 0f));
            verts.Add(new Vector3(0f, texHeight, 0f));

            indices.AddRange(new int[] { k * 4 + 2, k * 4 + 1, k * 4 });
            indices.AddRange(new int[] { k * 4 + 3, k * 4 + 2, k * 4 });

            uvs.Add(new Vector2(0.0f, 0.0f));
            uvs.Add(new Vector2(1.0f, 0.0f));
            uvs.Add(new Vector2(1.0f, 1.0f));
            uvs.Add(new Vector2(0.0f, 1.0f));

            colors.AddRange(new Color[] { Color.white, Color.white, Color.white, Color.white });

            for (int u = 0; u < verts.Count; u++)
            {
                Vector3 v = verts[u];
                v.x -= texWidth / 2f;
                v.y -= texHeight / 2f;
                verts[u] = v;
            }

            // Loaded only when the inspector field is empty, and cached in the field; if the load
            // fails, the field stays null.
            if (maskPartTexture == null) maskPartTexture = Resources.Load("Common/Art/HorrorMask/mask_noeffect_01_2048", typeof(Texture2D)) as Texture2D;
            mMeshRenderer.material.mainTexture = maskPartTexture;
        }
        else if (mType == Type.FAN_SHAPED_VIEW)
        {
            // The same grid method with square 700 cells on both axes; at dist 0.65 each axis is
            // 945, 455, 945.
            normalViewRender(700f, 700f, mRange + 0.5f, ref verts, ref indices, ref uvs, ref colors);

            if (maskPartMainTexture == null) maskPartMainTexture = Resources.Load("Common/Art/HorrorMask/mask_noeffect_02_2048", typeof(Texture2D)) as Texture2D;
            mMeshRenderer.material.mainTexture = maskPartMainTexture;
            if (Utility.IsActive(fanShaped))
                fanShaped.refresh();
        }

        // Clearing first keeps the old triangle indices from pointing past a smaller new vertex
        // array, as when switching from 36 vertices to 4.
        mMesh.Clear();
        mMesh.vertices = verts.ToArray();
        mMesh.uv = uvs.ToArray();
        mMesh.colors = colors.ToArray();
        mMesh.SetTriangles(indices.ToArray(), 0);
        mMesh.RecalculateBounds();
    }

    /// <summary>
    /// Appends to the caller's lists and starts k at 0, so the lists must be empty on entry; the
    /// centring loop also shifts any vertices that were already in verts.
    /// </summary>
    protected void normalViewRender(float width, float height, float dist, ref List<Vector3> verts, ref List<int> indices, ref List<Vector2> uvs, ref List<Color> colors)
    {
        float[] widths, heights;

        widths = new float[] { width + width * (1 - dist), width * dist, width + width * (1 - dist) };
        heights = new float[] { height + height * (1 - dist), height * dist, height + height * (1 - dist) };
        float extend = 0f;
        float maniX = 0f;
        int k = 0;
        // The layout and UV bands match the NORMAL branch of refresh, except that one size serves
        // both axes.
        for (int row = 0; row < 3; row++)
        {
            extend = 0f;
            float mainDiff = heights[row];
            for (int col = 0; col < 3; col++)
            {
                float extDiff = widths[col];
                verts.Add(new Vector3(extend, maniX, 0f));
                verts.Add(new Vector3(extend + extDiff, maniX, 0f));
                verts.Add(new Vector3(extend + extDiff, maniX + mainDiff, 0f));
                verts.Add(new Vector3(extend, maniX + mainDiff, 0f));

                indices.AddRange(new int[] { k * 4 + 2, k * 4 + 1, k * 4 });
                indices.AddRange(new int[] { k * 4 + 3, k * 4 + 2, k * 4 });

                float w1 = 0f;
                float w2 = 0f;
                float h1 = 0f;
                float h2 = 0f;
                if (col == 1)
                {
                    w1 = 0.15f;
                    w2 = 0.85f;
                }
                else if (col == 2)
                {
                    w1 = 0.85f;
                    w2 = 1.0f;
                }
                if (row == 1)
                {
                    h1 = 0.1f;
                    h2 = 1.0f - h1;
                }
                else if (row == 2)
                {
                    h1 = 0.9f;
                    h2 = 1.0f;
                }
                uvs.Add(new Vector2(w1, h1));
                uvs.Add(new Vector2(w2, h1));
                uvs.Add(new Vector2(w2, h2));
                uvs.Add(new Vector2(w1, h2));

                colors.AddRange(new Color[] { Color.white, Color.white, Color.white, Color.white });

                k++;
                extend += extDiff;
            }
            maniX += mainDiff;
        }

        for (int i = 0; i < verts.Count; i++)
        {
            Vector3 v = verts[i];
            v.x -= extend / 2f;
            v.y -= maniX / 2f;
            verts[i] = v;
        }
    }

    /// <summary>
    /// Plays an Animator state by name, so quad needs an Animator with that state; note that
    /// flicker2 plays _03 and flicker3 plays _02.
    /// </summary>
    public void flicker()
    {
        Animator animator = quad.GetComponent<Animator>();
        animator.Play("CircleMask_Flicker");
    }
    public void flicker2()
    {
        Animator animator = quad.GetComponent<Animator>();
        animator.Play("CircleMask_Flicker_03");
    }

    public void flicker3()
    {
        Animator animator = quad.GetComponent<Animator>();
        animator.Play("CircleMask_Flicker_02");
    }

    // Update is called once per frame
    public void Update()
    {
        // Rotation runs every frame, whether or not anything changed.
        if (mType == Type.LIMTED_VIEW || mType == Type.FAN_SHAPED_VIEW)
            updateRotateView(mType);
        else
            transform.localRotation = Quaternion.identity;
        // Rebuilds at most once per frame, however many setters ran.
        if (changed)
        {
            refresh();
            changed = false;
        }
    }

    /// <summary>
    /// Current mask angle in degrees, kept between frames as the starting point for the lerp.
    /// </summary>
    private float rotation;
    private void updateRotateView(Type type, bool applyNow = false)
    {
        // The 0.5 thresholds pick one main direction; x is tested first, so diagonal input
        // resolves to left or right.
        MyPlayerUnit player = Scene_Game.Get().player;
        Vector2 dir = player.gameDirection;
        float tmpRotation = 0;

        if (dir.x > .5f)
        {
            // Turning to face right: an angle of 350 becomes 10, so the lerp toward 90 covers 80
            // degrees rather than 260.
            if (rotation >= 270) rotation = 360 - rotation;
            tmpRotation = 90;
        }
        else if (dir.x < -.5f)
        {
            // Turning to face left: an angle of 0 becomes 360, so it turns 90 degrees down to 270
            // instead of sweeping up through 180.
            if (rotation <= 0) rotation = 360;
            tmpRotation = 270;
        }
        else if (dir.y < -.5f) tmpRotation = 180;
        else if (rotation > 180) tmpRotation = 360;
        else tmpRotation = 0;

        if (applyNow)
            rotation = tmpRotation;
        if (type == Type.LIMTED_VIEW)
        {
            // The factor deltaTime*10 closes about a sixth of the gap per frame at 60 fps; at 10
            // fps or below, Lerp clamps t to 1 and the mask snaps.
            rotation = Mathf.Lerp(rotation, tmpRotation, Time.deltaTime * 10);
            transform.localRotation = Quaternion.AngleAxis(rotation, Vector3.forward);
        }
        else if (type == Type.FAN_SHAPED_VIEW)
        {
            // The fan view snaps to the angle and passes it to fanShaped; this transform is not
            // rotated.
            rotation = tmpRotation;
            fanShaped.Rotate(rotation);
        }
    }
}
