/*
 * A Rectangle whose mesh UVs can be swapped to show a different sprite frame.
 */
using UnityEngine;

public class AnimatedRectangle : Rectangle
{
    public AnimatedRectangle()
    {
    }

    public void updateTextures(SpriteData sprite)
    {
        m.uv = sprite.t;
    }

    public void updateTextures(Vector2[] t)
    {
        m.uv = t;
    }
}
