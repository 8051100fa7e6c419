using UnityEngine;

/// <summary>
/// A quad from -1 to 1 that callers place and size through the GL modelview (translate, then scale
/// by the half size). Corners run top left, bottom left, bottom right, top right, so uv 0 and 3 are
/// the top edge and uv 1 and 2 the bottom edge. It starts showing the whole texture.
/// </summary>
public class Rectangle
{
    protected Mesh m;

    public Rectangle()
    {
        m = new Mesh();
        m.vertices = new Vector3[] { new Vector3(-1, 1, 0), new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(1, 1, 0) };
        m.uv = new Vector2[] { new Vector2(0, 1), new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1) };
        m.triangles = new int[] { 0, 3, 2, 0, 2, 1 };
    }

    /// <summary>
    /// The current uv corners. This is a copy: edit it and hand it back through updateTextures.
    /// </summary>
    public Vector2[] uvs
    {
        get { return (Vector2[])m.uv.Clone(); }
    }

    /// <summary>
    /// Draws the quad under the current GL modelview. The caller has already set the texture on
    /// Global.defaultMaterial and called SetPass.
    /// </summary>
    public void draw()
    {
        Graphics.DrawMeshNow(m, GL.modelview);
    }
}
