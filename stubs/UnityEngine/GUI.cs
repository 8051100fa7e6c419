// Stand-in for Unity's API (UnityEngine), written for this project from the game's call sites.
// It is not Unity: GUI.Label records the labels of the frame instead of drawing text.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        MiddleCenter
    }

    /// <summary>Text colour of one state of a style.</summary>
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    /// <summary>A text style: name, font size, alignment and colour.</summary>
    public class GUIStyle
    {
        public GUIStyle()
        {
            normal = new GUIStyleState();
        }

        public GUIStyle(string name, int fontSize, Color textColor) : this()
        {
            this.name = name;
            this.fontSize = fontSize;
            normal.textColor = textColor;
        }

        public string name { get; set; } = "";
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public GUIStyleState normal { get; set; }
    }

    /// <summary>A set of named styles.</summary>
    public class GUISkin : Object
    {
        /// <summary>The styles of this skin; the host fills it (Unity builds it in the editor).</summary>
        public List<GUIStyle> customStyles = new List<GUIStyle>();

        /// <summary>The style of this name, or null (with an error logged) when the skin has none.</summary>
        public GUIStyle GetStyle(string styleName)
        {
            foreach (GUIStyle s in customStyles)
            {
                if (s != null && s.name == styleName)
                    return s;
            }
            Debug.LogWarning("Unable to find style '" + styleName + "' in skin '" + name + "'");
            return null;
        }
    }

    /// <summary>One label drawn by GUI.Label (stand-in record, not Unity API).</summary>
    public struct GUILabelRecord
    {
        public Rect position;
        public string text;
        public string styleName;
        public int fontSize;
        public Color color;
        public TextAnchor alignment;
        public Matrix4x4 matrix;

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>Immediate GUI: labels are recorded per frame instead of drawn.</summary>
    public static class GUI
    {
        private static List<GUILabelRecord> frameLabels = new List<GUILabelRecord>();
        private static List<GUILabelRecord> lastFrameLabels = new List<GUILabelRecord>();

        public static GUISkin skin { get; set; }

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        /// <summary>Records the label with its rect (GUI space: origin top left), text and style.</summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
            GUILabelRecord r = new GUILabelRecord();
            r.position = position;
            r.text = text;
            r.matrix = matrix;
            if (style != null)
            {
                r.styleName = style.name;
                r.fontSize = style.fontSize;
                r.color = style.normal.textColor;
                r.alignment = style.alignment;
            }
            frameLabels.Add(r);
        }

        /// <summary>Stand-in hook (not Unity API): starts recording a new GUI frame.</summary>
        public static void BeginFrame()
        {
            frameLabels = new List<GUILabelRecord>();
        }

        /// <summary>Stand-in hook (not Unity API): ends the frame; its labels become the last frame's.</summary>
        public static void EndFrame()
        {
            lastFrameLabels = frameLabels;
            frameLabels = new List<GUILabelRecord>();
        }

        /// <summary>Stand-in hook (not Unity API): the labels of the last finished GUI frame.</summary>
        public static List<GUILabelRecord> LastFrameLabels()
        {
            return new List<GUILabelRecord>(lastFrameLabels);
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>Game Center is Apple's; there is none here, so the call is only logged.</summary>
    public class GameCenterPlatform
    {
        public static void ShowDefaultAchievementCompletionBanner(bool value)
        {
            Debug.Log("GameCenterPlatform.ShowDefaultAchievementCompletionBanner(" + value + ")");
        }
    }
}
