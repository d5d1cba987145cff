/*
 * Describes a texture split into equal cells, keeping each cell's UV size and the number of
 * columns so that grid positions can be turned into cell indices.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceGridImage {
    public Texture2D texture;
    public int cellWidth;
    public int cellHeight;
    public float cellU;
    public float cellV;
    public int xCount;

    public ResourceGridImage(Texture2D tex, int cellWidth, int cellHeight) {
        this.texture = tex;
        this.cellWidth = cellWidth;
        this.cellHeight = cellHeight;
        this.cellU = (float)cellWidth / (float)tex.width;
        this.cellV = (float)cellHeight / (float)tex.height;
        // Integer division drops any partial column at the right edge.
        this.xCount = tex.width / this.cellWidth;
    }

    /// <summary>
    /// Turns "column,row" text, both 1-based, into a 0-based row-major index. Example: with xCount
    /// 4, "2,3" gives 1 + 2*4 = 9.
    /// </summary>
    public int parse(string text) {
        string[] tokens = text.Trim().Split(new char[] {','});
        return int.Parse( tokens[0] ) - 1 + ( int.Parse( tokens[1] ) - 1 ) * xCount;
    }
}
