using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// Owns every texture sheet of the game and the sprites cut from them. Everything is loaded once,
/// in the constructor, from the sheet lists of Global.windowTextureSheets (FileController
/// .initTextureSheets) and the sprite data of each sheet. Sprites are drawn by name as a -1..1 quad
/// under the current GL modelview with Global.defaultMaterial: callers translate and scale first.
///
/// Each listed path is a texture resource; the part after the last '/' is the sheet name, and the
/// sprite data of the sheet is the text resource data/sprite_data/&lt;sheet name&gt;. Its first line is
/// the texture size `w h` and every other line is `name x y w h`, one sprite, in pixels from the top
/// left. The numbers are those of the high quality sheet; the medium and low quality textures are
/// half and a quarter of its size, so the pixel sizes are scaled down the same way as the
/// animation data. The texture of the sheet named background is the background texture.
///
/// A name that no sheet lists is drawn as a blank quad with a blank texture, and so is an animation
/// frame that no sheet lists (these need Global.animationData and Global.effectsAnimationData to be
/// loaded before the manager is created).
/// </summary>
public class GraphicsManager
{
    // name of the placeholder sheet used for missing art
    public const string BLANK_SHEET = "blank";

    // name of the sheet whose texture fills the screen behind the game
    public const string BACKGROUND_SHEET = "background";

    // size of a placeholder animation frame, in high quality pixels
    private const float BLANK_SPRITE_SIZE = 128.0f;

    // sheet name -> sheet
    public Dictionary<string, TextureSheet> texture_sheets;

    // sprite name -> sprite drawn by renderObject
    public Dictionary<string, GraphicsObject> graphicsObjects;

    // sprite name -> sprite used by the animations
    public Dictionary<string, SpriteData> animObjects;

    public Texture backgroundTexture;

    // drawn in place of a sprite that no sheet lists
    private GraphicsObject blankObject;

    // missing sprites already reported, so each is logged once
    private HashSet<string> missingObjects;

    // pixel sizes of the sprite data are those of the high quality sheets
    private float qualityScale;

    public GraphicsManager()
    {
        texture_sheets = new Dictionary<string, TextureSheet>();
        graphicsObjects = new Dictionary<string, GraphicsObject>();
        animObjects = new Dictionary<string, SpriteData>();
        missingObjects = new HashSet<string>();

        qualityScale = 1.0f;
        if (Global.GRAPHICS_QUALITY == GameController.TextureDetail.MEDIUM_QUALITY)
        {
            qualityScale = 0.5f;
        }
        else if (Global.GRAPHICS_QUALITY == GameController.TextureDetail.LOW_QUALITY)
        {
            qualityScale = 0.25f;
        }

        TextureSheet blankSheet = new TextureSheet(BLANK_SHEET, null, BLANK_SPRITE_SIZE * qualityScale, BLANK_SPRITE_SIZE * qualityScale);
        texture_sheets.Add(BLANK_SHEET, blankSheet);
        blankObject = new GraphicsObject(BLANK_SHEET, blankSheet, getFullUVs(), 1.0f);

        if (Global.windowTextureSheets == null)
        {
            Utilities.LogError("GRAPHICS: no sheet lists loaded, every sprite is drawn blank");
        }
        else
        {
            foreach (KeyValuePair<GameController.GameRes, List<string>> res in Global.windowTextureSheets)
            {
                foreach (string path in res.Value)
                {
                    loadSheet(path);
                }
            }
        }

        if (texture_sheets.ContainsKey(BACKGROUND_SHEET))
        {
            backgroundTexture = texture_sheets[BACKGROUND_SHEET].textureID;
        }

        addMissingAnimationFrames();

        Utilities.Log("GRAPHICS: " + (texture_sheets.Count - 1) + " sheets, " + graphicsObjects.Count + " sprites");
    }

    /// <summary>
    /// Draws the named sprite as a -1..1 quad under the current GL modelview.
    /// </summary>
    public void renderObject(string name)
    {
        getObject(name).render();
    }

    /// <summary>
    /// The named sprite, or the blank placeholder when no sheet lists it.
    /// </summary>
    public GraphicsObject getObject(string name)
    {
        GraphicsObject obj;
        if (name != null && graphicsObjects.TryGetValue(name, out obj))
        {
            return obj;
        }

        reportMissing(name);
        return blankObject;
    }

    public bool containsObject(string name)
    {
        return name != null && graphicsObjects.ContainsKey(name);
    }

    /// <summary>
    /// Width over height of the named sprite, or 0 when no sheet lists it.
    /// </summary>
    public float getTextureAspectRatio(string name)
    {
        if (containsObject(name))
        {
            return graphicsObjects[name].aspectRatio;
        }

        reportMissing(name);
        return 0.0f;
    }

    private void reportMissing(string name)
    {
        string key = name ?? "(null)";
        if (missingObjects.Add(key))
        {
            Utilities.Log("GRAPHICS: no sprite " + key + ", drawn blank");
        }
    }

    private Texture loadTexture(string path)
    {
        Texture texture = Resources.Load(path, typeof(Texture)) as Texture;
        if (texture == null)
        {
            Utilities.LogError("GRAPHICS: texture " + path + " not found");
        }
        return texture;
    }

    /// <summary>
    /// Loads one sheet's texture and the sprites of its sprite data. A sheet listed by several
    /// sections is loaded once.
    /// </summary>
    private void loadSheet(string path)
    {
        string sheetName = path.Substring(path.LastIndexOf('/') + 1);
        if (texture_sheets.ContainsKey(sheetName))
        {
            return;
        }

        try
        {
            Utilities.Log("READING SPRITE SHEET " + sheetName);

            TextAsset txtAsset = (TextAsset)Resources.Load("data/sprite_data/" + sheetName, typeof(TextAsset));
            StringReader reader = new StringReader(txtAsset.text);

            // first line is the size of the high quality texture
            string line = reader.ReadLine();
            string[] tokens = line.Trim().Split(' ');
            Vector2 sheetSize = new Vector2(parse(tokens[0]), parse(tokens[1]));

            TextureSheet sheet = new TextureSheet(sheetName, loadTexture(path), sheetSize.x * qualityScale, sheetSize.y * qualityScale);
            texture_sheets.Add(sheetName, sheet);

            // then one sprite per line up to a blank line or the end
            line = reader.ReadLine();
            while (line != null && line.Trim() != string.Empty)
            {
                tokens = line.Trim().Split(' ');
                if (tokens.Length != 5)
                {
                    Utilities.LogError("Incorrect number of tokens found!");
                    throw (new IOException(line));
                }

                addSprite(sheet, sheetSize, tokens[0], parse(tokens[1]), parse(tokens[2]), parse(tokens[3]), parse(tokens[4]));
                line = reader.ReadLine();
            }
        }
        catch (System.Exception e)
        {
            Utilities.LogError("SPRITE SHEET READ ERROR! " + sheetName + " " + e.Message);
        }
    }

    /// <summary>
    /// Adds the sprite at x, y (top left corner) of size w x h, in pixels of a sheet of sheetSize.
    /// </summary>
    private void addSprite(TextureSheet sheet, Vector2 sheetSize, string name, float x, float y, float w, float h)
    {
        if (graphicsObjects.ContainsKey(name))
        {
            Utilities.LogError("GRAPHICS: sprite " + name + " listed twice, the first one is kept");
            return;
        }

        // uv origin is the bottom left of the texture
        float left = x / sheetSize.x;
        float right = (x + w) / sheetSize.x;
        float top = 1.0f - y / sheetSize.y;
        float bottom = 1.0f - (y + h) / sheetSize.y;

        // top left, bottom left, bottom right, top right, as the Rectangle corners
        Vector2[] t = new Vector2[] { new Vector2(left, top), new Vector2(left, bottom), new Vector2(right, bottom), new Vector2(right, top) };

        graphicsObjects.Add(name, new GraphicsObject(sheet.name, sheet, t, h > 0.0f ? w / h : 0.0f));
        animObjects.Add(name, new SpriteData(name, sheet.name, t, new Vector2(w / sheetSize.x, h / sheetSize.y), new Vector2(sheet.width, sheet.height)));
    }

    /// <summary>
    /// Every animation frame that no sheet lists gets the blank sprite, so that the animations of
    /// missing art play as blank quads.
    /// </summary>
    private void addMissingAnimationFrames()
    {
        List<AnimationData> sets = new List<AnimationData>();
        if (Global.animationData != null)
        {
            foreach (AnimationData data in Global.animationData)
            {
                sets.Add(data);
            }
        }
        if (Global.effectsAnimationData != null)
        {
            sets.AddRange(Global.effectsAnimationData);
        }

        int missing = 0;
        foreach (AnimationData data in sets)
        {
            if (data == null)
            {
                continue;
            }

            for (int i = 0; i < 2; i++)
            {
                foreach (AnimData anim in data.getAnimData(i == 1).Values)
                {
                    foreach (string frame in anim.animation_sprites)
                    {
                        if (!animObjects.ContainsKey(frame))
                        {
                            animObjects.Add(frame, new SpriteData(frame, BLANK_SHEET, getFullUVs(), new Vector2(1.0f, 1.0f), new Vector2(texture_sheets[BLANK_SHEET].width, texture_sheets[BLANK_SHEET].height)));
                            missing++;
                        }
                    }
                }
            }
        }

        if (missing > 0)
        {
            Utilities.Log("GRAPHICS: " + missing + " animation frames have no sprite, drawn blank");
        }
    }

    private static Vector2[] getFullUVs()
    {
        return new Vector2[] { new Vector2(0, 1), new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1) };
    }

    private static float parse(string token)
    {
        return float.Parse(token, CultureInfo.InvariantCulture);
    }
}

/// <summary>
/// One texture of the game and its size in pixels at the current quality.
/// </summary>
public class TextureSheet
{
    public string name;
    public Texture textureID;
    public float width;
    public float height;

    public TextureSheet(string _name, Texture _textureID, float _width, float _height)
    {
        name = _name;
        textureID = _textureID;
        width = _width;
        height = _height;
    }
}

/// <summary>
/// A sprite: a -1..1 quad whose uvs pick its region of a sheet.
/// </summary>
public class GraphicsObject : Rectangle
{
    public string sheetName;

    // width over height, in pixels
    public float aspectRatio;

    private TextureSheet sheet;

    public GraphicsObject(string _sheetName, TextureSheet _sheet, Vector2[] _uvs, float _aspectRatio)
    {
        sheetName = _sheetName;
        sheet = _sheet;
        aspectRatio = _aspectRatio;
        m.uv = _uvs;
    }

    public Mesh getMesh()
    {
        return m;
    }

    /// <summary>
    /// Draws the sprite under the current GL modelview with Global.defaultMaterial, keeping its
    /// shader and colour (the blend mode).
    /// </summary>
    public void render()
    {
        Global.defaultMaterial.SetTexture("_MainTex", sheet.textureID);
        Global.defaultMaterial.SetPass(0);
        draw();
    }
}
