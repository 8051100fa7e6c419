/*
 * Queues text draw requests during the frame and draws them in OnGUI with styles from the assigned
 * GUISkin. Font, color, alignment, rotation and scale are held as current properties that print
 * copies into each TextLabel, so callers set properties, call print, then call resetProperties.
 * Start registers the single instance and builds the per-font style-name, size and default-color
 * tables that print and OnGUI read. Queued labels stay in the list and are redrawn on every OnGUI
 * call until reset empties it.
 */
using System.Collections.Generic;
using UnityEngine;

// enables text labels to be passed to the controller & rendered with the correct font

public class TextController : MonoBehaviour
{
    // ############# PUBLIC DECLARATIONS ################
    public enum FontType { DEBUG_FONT, SMALL_FONT, MEDIUM_FONT, LARGE_FONT, HEADER_FONT, MENU_FONT };

    #region Singleton
    private static TextController sReference;
    /// <summary>
    /// Finds the scene instance on first use and caches it; when none exists it logs an error and
    /// returns null.
    /// </summary>
    public static TextController instance
    {
        get
        {
            if (sReference == null)
                sReference = FindObjectOfType(typeof(TextController)) as TextController;
            if (sReference == null)
                Utilities.LogError("Error! TextController could not be found!");

            return sReference;
        }
    }

    /// <summary>
    /// Clears the cached reference on quit, so a later instance lookup searches the scene again.
    /// </summary>
    public void OnApplicationQuit()
    {
        sReference = null;
    }

    /// <summary>
    /// Returns false when a different instance is already registered; Start then stops early, so
    /// this duplicate never builds its tables or label list.
    /// </summary>
    private bool initSingleton()
    {
        // ENSURE THERE IS ONLY ONE INSTANCE OF THIS CLASS
        if (sReference != null && sReference != this)
        {
            Utilities.LogError("Error! TextController already exists!");
            return false;
        }

        sReference = this;
        return true;
    }
    #endregion

    // inspector access
    public GUISkin fontSkin;

    // for font scaling
    private float scaleModifier = 1.0f;

    // prepare text labels for rendering - x & y correspond to the bottom-left corner of the text box/label to be rendered
    public void print(float x, float y, string text)
    {
        // print's y counts up from the bottom, while GUI coordinates grow downward, so y is
        // flipped: with SCREEN_HEIGHT 768 and y 100 the stored y is 668. The color is the custom
        // one if enabled, otherwise the current font's default. All current properties are copied
        // into the label here, so changing them afterwards doesn't alter labels already queued.
        labels.Add(new TextLabel(new Vector2(x, Global.SCREEN_HEIGHT - y), currentFont, (bCustomColor ? customColor : defaultColors[currentFont]),
            bCenterAlignment, rotAngle, scaleModifier, text));
    }

    // ------------------------------------------------------

    // GENERAL RENDERING UTILITIES

    public void reset()
    {
        // Nothing else in this class removes labels, so without this call they are drawn again on
        // every OnGUI pass.
        labels.Clear();
    }

    // CUSTOM COLOR
    public void enableCustomColor(float r, float g, float b, float a)
    {
        bCustomColor = true;
        customColor = new Color(r, g, b, a);
    }
    
    // CUSTOM scale
	public void enableCustomScale(float _scale)
    {
		// The scale persists for every later print until resetScale or resetProperties sets it
		// back to 1.
		scaleModifier = _scale;
	}

    public void disableCustomColor()
    {
        bCustomColor = false;
    }

    // RESET
    public void resetProperties()
    {
        // Restores the defaults: no custom color, small font, left alignment, no rotation and
        // scale 1. The tutorial classes call this after each print so their settings don't carry
        // over to other callers.
        disableCustomColor();
        setFont(FontType.SMALL_FONT);
        leftAlignment();
        resetRotation();
        resetScale();
    }

    // ------------------------------------------------------

    // FONT

    public void setFont(FontType type)
    {
        currentFont = type;
    }

    // ALIGNMENT

    public void centerAlignment()
    {
        bCenterAlignment = true;
    }

    public void leftAlignment()
    {
        bCenterAlignment = false;
    }
    
    // ROTATION

    public void setRotation(float angle)
    {
        rotAngle = angle;
    }

    public void resetRotation()
    {
        rotAngle = 0.0f;
    }

    // SCALE

    public void resetScale()
    {
        scaleModifier = 1.0f;
    }

    public int getFontSize()
    {
        // Uses the small font's table size whatever font is current: 20 with an interface ratio of
        // 1.5 gives 30, truncated to int.
        return (int)(fontSize[FontType.SMALL_FONT] * Global.INTERFACE_SCALE_RATIO);
    }

    // ------------------------------------------------------

    public Vector2 getEnclosingBox(string s)
    {
        // Rough size estimate: each character is taken as half the small font size wide, plus one
        // extra character of padding, and the height is also half the font size. For "abc" at
        // ratio 1: width (3+1)*20*0.5 = 40, height 10.
        return new Vector2((s.Length + 1) * fontSize[FontType.SMALL_FONT] * 0.5f * Global.INTERFACE_SCALE_RATIO, fontSize[FontType.SMALL_FONT] * 0.5f * Global.INTERFACE_SCALE_RATIO);
    }
    
    // PRIVATE DECLARATIONS
	float rotAngle;
    // dict of string styles associated with each font
    Dictionary<FontType, string> styleNames;
    /// <summary>
    /// Only getFontSize and getEnclosingBox read these sizes; OnGUI takes the size from the skin
    /// style instead.
    /// </summary>
    Dictionary<FontType, int> fontSize;
    // store default font colors
    Dictionary<FontType, Color> defaultColors;
    // currently used font
    FontType currentFont;
    // current rendering color
    bool bCustomColor;
    Color customColor;
    // center align font
    bool bCenterAlignment;

    /// <summary>
    /// Created in Start; print and reset use it, so they depend on Start having run on this
    /// instance.
    /// </summary>
    List<TextLabel> labels;

    // Use this for initialization
    void Start()
    {
        // A duplicate instance returns here and leaves all tables unset.
        if (!initSingleton())
            return;

        currentFont = FontType.SMALL_FONT;

        // ------------------------------------------------------

        // init font style names
        styleNames = new Dictionary<FontType, string>();
        // These strings must match style names in fontSkin, because both Start and OnGUI look
        // styles up by them.
        styleNames.Add(FontType.DEBUG_FONT, "debugFont");
        styleNames.Add(FontType.SMALL_FONT, "smallFont");
        styleNames.Add(FontType.MEDIUM_FONT, "mediumFont");
        styleNames.Add(FontType.LARGE_FONT, "largeFont");
        styleNames.Add(FontType.HEADER_FONT, "headerFont");
        styleNames.Add(FontType.MENU_FONT, "menuFont");

        fontSize = new Dictionary<FontType, int>();
        fontSize.Add(FontType.DEBUG_FONT, 20);
        fontSize.Add(FontType.SMALL_FONT, 20);
        fontSize.Add(FontType.MEDIUM_FONT, 24);
        fontSize.Add(FontType.LARGE_FONT, 24);
        fontSize.Add(FontType.HEADER_FONT, 45);
        fontSize.Add(FontType.MENU_FONT, 80);

        defaultColors = new Dictionary<FontType, Color>();

        // save default font colors
        foreach (FontType type in System.Enum.GetValues(typeof(FontType)))
        {
            // Records each style's original text color before OnGUI overwrites it per label, so
            // the color can be restored after every draw. Every enum value needs an entry in
            // styleNames or this indexer throws.
            defaultColors.Add(type, fontSkin.GetStyle(styleNames[type]).normal.textColor);
        }

        // ------------------------------------------------------

        // reset current rendering properties
        bCustomColor = false;
        bCenterAlignment = false;

        // ------------------------------------------------------

        labels = new List<TextLabel>();

    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnGUI()
    {
        // Set on every OnGUI call so the style lookups below resolve against fontSkin.
        GUI.skin = fontSkin;

        foreach (TextLabel label in labels)
        {
            GUIStyle style = GUI.skin.GetStyle(styleNames[label.renderFont]);

            // A label whose style lookup yields null is logged and skipped, and the remaining
            // labels are still drawn.
            if (style == null)
            {
                Utilities.LogError("Font style " + styleNames[label.renderFont] + "not found!");
                continue;
            }

            if (label.labelText == null)
                continue;

            // The box is measured with the style's own size, taking each character as one full
            // font size wide: "Hi" at size 24 and scale 1 gives 48 by 24.
            Vector2 boundingBox = new Vector2(label.labelText.Length * style.fontSize * label.scaleModifier, style.fontSize * label.scaleModifier);
            
            // The style object belongs to the skin and is shared by all labels of that font, so
            // its color is set here and restored after the draw.
            style.normal.textColor = label.renderColor;
            
            // rotation
            Matrix4x4 provMatrix = Matrix4x4.identity;
            // The matrix is built as translate to a pivot, optional rotation, scale, then
            // translate back. The pivot is (offset + pos - half box), so rotation and scaling
            // happen around that point and it stays fixed. With zero offsets, pos (100,200) and
            // box (48,24), the pivot is (76,188); at total scale 2 the point (100,200) moves to
            // (124,212).
            provMatrix *= Matrix4x4.TRS(new Vector3(Global.SCREEN_LEFT_OFFSET + label.pos.x - boundingBox.x * 0.5f, 
                                                    Global.SCREEN_BASE_OFFSET + label.pos.y - boundingBox.y * 0.5f, 0), Quaternion.identity, Vector3.one);
            // Rotation is in degrees about the screen's z axis and is skipped when zero.
            if (label.rotAngle != 0.0f)
            {
				provMatrix *= Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, label.rotAngle), Vector3.one);
            }
            // The total scale is the global interface ratio times the label's own modifier; z
            // stays 1.
            provMatrix *= Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Global.INTERFACE_SCALE_RATIO * label.scaleModifier, 
                                                                        Global.INTERFACE_SCALE_RATIO * label.scaleModifier, 1.0f));
            // adjust offset due to above scaling to fit unit scale
            provMatrix *= Matrix4x4.TRS(new Vector3(-(Global.SCREEN_LEFT_OFFSET + label.pos.x - boundingBox.x * 0.5f), 
                                                    -(Global.SCREEN_BASE_OFFSET + label.pos.y - boundingBox.y * 0.5f), 0), Quaternion.identity, Vector3.one);
            GUI.matrix = provMatrix;
            // Centered labels use a rect centered on pos, whose top-left corner is the matrix
            // pivot; left-aligned labels start the rect at pos.
            if (label.bCenterAlignment)
            {
                style.alignment = TextAnchor.MiddleCenter;
                GUI.Label(new Rect(Global.SCREEN_LEFT_OFFSET + label.pos.x - boundingBox.x * 0.5f, Global.SCREEN_BASE_OFFSET + label.pos.y - boundingBox.y * 0.5f, 
                    boundingBox.x, boundingBox.y), label.labelText, style);
            }
            else
            {
                style.alignment = TextAnchor.UpperLeft;
                GUI.Label(new Rect(Global.SCREEN_LEFT_OFFSET + label.pos.x, Global.SCREEN_BASE_OFFSET + label.pos.y, boundingBox.x, boundingBox.y), label.labelText, style);
            }
            // Restores the shared style's default color and resets the matrix, so the next label
            // and any other GUI drawing start clean.
            style.normal.textColor = defaultColors[label.renderFont];
            GUI.matrix = Matrix4x4.identity;
        }
    }
}
