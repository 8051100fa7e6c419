/*
 * Wraps Unity's immediate-mode GL matrix stack and a shared material in static calls styled after
 * fixed-function OpenGL. Each call goes through a lazily created single instance. translate,
 * rotate and scale post-multiply GL.modelview, so calls between push and pop compose in the
 * object's local space, and pop restores the earlier matrix. The blend calls swap the shader on
 * Global.defaultMaterial and set its _Color, and that setting stays in force for whatever is drawn
 * next.
 */
using UnityEngine;

public class OpenGLUtils
{
    //
    // Singleton instance
    //

    private static OpenGLUtils sReference;


    //
    // Properties
    //

    public readonly Vector3 default_translation = new Vector3(0, 0, 0);
    public readonly Vector3 default_scale = new Vector3(1, 1, 1);
    public readonly Quaternion default_rotation = Quaternion.identity;


    public OpenGLUtils()
    {
        // A second construction only logs an error, and the first instance stays the reference.
        if (OpenGLUtils.sReference != null)
        {
            Utilities.LogError("More than one instance of OpenGLUtils!");
            return;
        }

        OpenGLUtils.sReference = this;
    }

    public static OpenGLUtils instance
    {
        get
        {
            // Constructing an instance registers it in sReference, so the getter just reads the
            // field again.
            if (OpenGLUtils.sReference == null)
            {
                new OpenGLUtils();
            }

            if (OpenGLUtils.sReference == null)
            {
                Utilities.LogError("ERROR! OpenGLUtils could not be created!");
            }

            return OpenGLUtils.sReference;
        }
    }

    public static void push()
    {
        if (OpenGLUtils.instance != null)
        {
            OpenGLUtils.instance.pushInternal();
        }
    }

    public static void pop()
    {
        if (OpenGLUtils.instance != null)
        {
            OpenGLUtils.instance.popInternal();
        }
    }

    public static void translate(float x, float y, float z)
    {
        if (OpenGLUtils.instance != null)
        {
            Vector3 pos = new Vector3(x, y, z);
            // Right-multiplying means the transform called last in code acts first on the
            // vertices, so in Particle.draw the rotation is applied before the scale and the
            // translation.
            GL.modelview = GL.modelview *
                Matrix4x4.TRS(
                    pos,
                    OpenGLUtils.instance.default_rotation,
                    OpenGLUtils.instance.default_scale);
        }
    }

    public static void rotate(float angle, float x, float y, float z)
    {
        if (OpenGLUtils.instance != null)
        {
            Vector3 axis = new Vector3(x, y, z);
            GL.modelview = GL.modelview *
                Matrix4x4.TRS(
                    OpenGLUtils.instance.default_translation,
                    Quaternion.AngleAxis(angle, axis),
                    OpenGLUtils.instance.default_scale);
        }
    }

    public static void scale(float x, float y, float z)
    {
        if (OpenGLUtils.instance != null)
        {
            Vector3 scale = new Vector3(x, y, z);
            GL.modelview = GL.modelview *
                Matrix4x4.TRS(
                    OpenGLUtils.instance.default_translation,
                    OpenGLUtils.instance.default_rotation,
                    scale);
        }
    }

    public static void blendModeReplace()
    {
        if (OpenGLUtils.instance != null)
        {
            // Replace is the modulate shader with opaque white, which returns the tint to neutral.
            Global.defaultMaterial.shader = GameController.instance.modulateShader;
            Global.defaultMaterial.SetColor("_Color", new Color(1, 1, 1, 1));
        }
    }

    public static void blendModeModulate(float r, float g, float b, float a)
    {
        if (OpenGLUtils.instance != null)
        {
            Global.defaultMaterial.shader = GameController.instance.modulateShader;
            Global.defaultMaterial.SetColor("_Color", new Color(r, g, b, a));
        }
    }

    public static void blendModeAdditive(float r, float g, float b, float a)
    {
        if (OpenGLUtils.instance != null)
        {
            // Only this mode uses the additive shader, and r, g, b and a become its tint.
            Global.defaultMaterial.shader = GameController.instance.additiveShader;
            Global.defaultMaterial.SetColor("_Color", new Color(r, g, b, a));
        }
    }


    //
    // Methods
    //

    private void pushInternal()
    {
        // Every push needs a matching pop, or later draws inherit the pushed transform.
        GL.PushMatrix();
    }

    private void popInternal()
    {
        GL.PopMatrix();
    }
}
