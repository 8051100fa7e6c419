/*
 * A read-only record of one text draw request. TextController.print fills it with the position
 * already flipped into GUI coordinates, the font, color, alignment flag, rotation in degrees and
 * scale, and OnGUI reads these values back through the getters when drawing.
 */
using UnityEngine;


// encapsulates text labels to be rendered at a specific screen position

public class TextLabel
{
    // PRIVATE DECLARATIONS
    Vector2 m_pos;
    string m_labelText;
    TextController.FontType m_renderFont;
    Color m_renderColor;
    bool m_bCenterAlignment;
	float m_rotAngle;
    float m_scaleModifier;

    // PUBLIC
    public Vector2 pos { get { return m_pos; } }
    public string labelText { get { return m_labelText; } }
    public TextController.FontType renderFont { get { return m_renderFont; } }
    public Color renderColor { get { return m_renderColor; } }
    public bool bCenterAlignment { get { return m_bCenterAlignment; } }
    public float rotAngle { get { return m_rotAngle; } }
    public float scaleModifier { get { return m_scaleModifier; } }
    
    // CONSTRUCTOR

    public TextLabel(Vector2 _pos, TextController.FontType _renderFont, Color _renderColor, bool _bCenterAlignment, float _rotAngle, float _scaleModifier, string _labelText)
    {
        m_pos = _pos;
        m_labelText = _labelText;
        m_renderFont = _renderFont;
        m_renderColor = _renderColor;
        m_bCenterAlignment = _bCenterAlignment;
		m_rotAngle = _rotAngle;
        m_scaleModifier = _scaleModifier;
    }
}
