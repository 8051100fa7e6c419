using System.Collections.Generic;
using UnityEngine;

/**
* The GenericWindow builds the popup windows of the game (messages, tutorials, results, menus, help,
* skill descriptions). A window is built between startConstruction and endConstruction: its parts
* (background fade, top bar, side lines, header), its size in tiles or from a text, and its position.
* Text frames and buttons are added after endConstruction, in fractions of the window: (0, 0) is the
* bottom left corner and (1, 1) the top right one. processInput returns the label of the button tapped.
* Sizes are in interface units (an 800x450 design) times Global.INTERFACE_SCALE_RATIO; getPosition is
* the window's centre and getWindowSize its half width and half height, in pixels.
*/
public class GenericWindow
{
    // SIZES IN INTERFACE UNITS
    public const float BASE_WIDTH = 180f;          // Width of a window without tiles
    public const float BASE_HEIGHT = 110f;         // Height of a window without tiles
    public const float TILE_WIDTH = 120f;          // Width each x tile adds
    public const float TILE_HEIGHT = 80f;          // Height each y tile adds
    public const float TOP_BAR_HEIGHT = 12f;
    public const float SIDE_LINE_WIDTH = 4f;
    public const float HEADER_HEIGHT = 40f;        // Room the header takes at the top of the window
    public const float TEXT_MARGIN = 20f;          // Space between the window edge and its text
    public const float TEXT_OFFSET = 15f;          // Extra indent of a frame with enableTextOffset
    public const float LINE_HEIGHT = 20f;          // Height of a line of frame text
    public const float BUTTON_SPACE = 50f;         // Room kept for the buttons at the bottom of a frame
    public const float BUTTON_HALF_WIDTH = 60f;    // Touch area of a button
    public const float BUTTON_HALF_HEIGHT = 22f;
    public const float BUTTON_SCALE = 60f;         // Scale of the button image
    public const float CLOSE_BUTTON_Y = 30f;       // Height of the close button's centre above the bottom

    /**
    * A named area of the window that shows the lines of a TextContainer.
    */
    private class TextFrame
    {
        public Vector2 min;         // Bottom left corner, in fractions of the window
        public Vector2 max;         // Top right corner, in fractions of the window
        public TextContainer text;
        public Vector3 color = new Vector3(0f, 0f, 0f);
        public bool bOffset;
    }

    /**
    * A button, found by its label.
    */
    private class WindowButton
    {
        public string label;
        public Vector2 relPos;      // Centre, in fractions of the window
        public bool bClose;         // Closing buttons end the window when tapped
    }

    // CONSTRUCTOR
    public GenericWindow()
    {
        startConstruction();
    }

    // CONSTRUCTION

    /**
    * Starts building the window from scratch: no parts, no tiles, no frames and no buttons.
    */
    public void startConstruction()
    {
        bConstructing = true;
        bAlive = true;
        bBackgroundFade = false;
        bTopBar = false;
        bSideLines = false;
        bHeader = false;
        bSecondaryHeader = false;
        bOnlyText = false;
        secondaryHeaderY = 0f;
        xTiles = 0;
        yTiles = 0;
        widthText = null;
        heightText = null;
        bCentered = false;
        position = new Vector2(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_HEIGHT);
        size = Vector2.zero;
        headerText = null;
        secondaryHeaderText = null;
        backgroundImage = null;
        textOffsetX = 0f;
        frames = new Dictionary<string, TextFrame>();
        frameOrder = new List<string>();
        buttons = new List<WindowButton>();
    }

    /**
    * Works out the window's size from its tiles or texts and places it.
    */
    public void endConstruction()
    {
        float ratio = Global.INTERFACE_SCALE_RATIO;

        float width;
        if (widthText != null)
            width = widthText.getMaximumWidth() + 2f * (TEXT_MARGIN + TEXT_OFFSET) * ratio + xTiles * TILE_WIDTH * ratio;
        else
            width = (BASE_WIDTH + xTiles * TILE_WIDTH) * ratio;
        width = System.Math.Max(width, BASE_WIDTH * ratio);

        float height;
        if (heightText != null)
        {
            int lines = wrapText(heightText, width - 2f * (TEXT_MARGIN + TEXT_OFFSET) * ratio).Count;
            height = (lines * LINE_HEIGHT + 2f * TEXT_MARGIN + TOP_BAR_HEIGHT + BUTTON_SPACE + yTiles * TILE_HEIGHT) * ratio;
            if (bHeader)
                height += HEADER_HEIGHT * ratio;
        }
        else
            height = (BASE_HEIGHT + yTiles * TILE_HEIGHT) * ratio;
        height = System.Math.Max(height, BASE_HEIGHT * ratio);

        size = new Vector2(width * 0.5f, height * 0.5f);

        if (bCentered)
            position = new Vector2(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_HEIGHT);

        bConstructing = false;
    }

    public void enableBackgroundFade()
    {
        bBackgroundFade = true;
    }

    public void enableTopBar()
    {
        bTopBar = true;
    }

    public void enableSideLines()
    {
        bSideLines = true;
    }

    public void enableHeader()
    {
        bHeader = true;
    }

    /**
    * Shows a second header at a height given in fractions of the window.
    */
    public void enableSecondaryHeader(float yFraction)
    {
        bSecondaryHeader = true;
        secondaryHeaderY = yFraction;
    }

    /**
    * Draws only the window's texts, without its background, bars and buttons.
    */
    public void renderOnlyText()
    {
        bOnlyText = true;
    }

    public void addXTiles(int tiles)
    {
        xTiles += tiles;
    }

    public void addYTiles(int tiles)
    {
        yTiles += tiles;
    }

    public void incrementYTiles(int tiles)
    {
        yTiles += tiles;
    }

    /**
    * Makes the window as wide as the longest line of the text.
    */
    public void setWidthBasedOnText(TextContainer text)
    {
        widthText = text;
    }

    /**
    * Makes the window as high as the lines of the text need.
    */
    public void setHeightBasedOnText(TextContainer text)
    {
        heightText = text;
    }

    public void setPositionCenter()
    {
        bCentered = true;
        position = new Vector2(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_HEIGHT);
    }

    /**
    * Places the window's centre at a point in pixels.
    */
    public void setPosition(Vector2 location)
    {
        bCentered = false;
        position = location;
    }

    /**
    * Moves a built window's centre to a point in pixels.
    */
    public void adjustPosition(Vector2 location)
    {
        position = location;
    }

    public Vector2 getPosition()
    {
        return position;
    }

    /**
    * Returns the half width and half height of the window in pixels.
    */
    public Vector2 getWindowSize()
    {
        return size;
    }

    public void setBackgroundImage(string image)
    {
        backgroundImage = image;
    }

    public void linkHeaderText(string text)
    {
        headerText = text;
    }

    public void linkSecondaryHeaderText(string text)
    {
        secondaryHeaderText = text;
    }

    // TEXT FRAMES

    /**
    * Adds a text frame between two corners given in fractions of the window.
    */
    public void addTextFrame(string name, Vector2 min, Vector2 max)
    {
        TextFrame frame = new TextFrame();
        frame.min = min;
        frame.max = max;
        if (!frames.ContainsKey(name))
            frameOrder.Add(name);
        frames[name] = frame;
    }

    /**
    * Adds a text frame over the whole window, inside its margins, below the top bar and the header.
    * With bButtonSpace the bottom of the window is left free for buttons.
    */
    public void addFullWindowTextFrame(string name, bool bButtonSpace)
    {
        float ratio = Global.INTERFACE_SCALE_RATIO;
        float width = size.x * 2f;
        float height = size.y * 2f;
        if (width <= 0f || height <= 0f)
        {
            addTextFrame(name, Vector2.zero, Vector2.one);
            return;
        }

        float top = TOP_BAR_HEIGHT + TEXT_MARGIN;
        if (bHeader)
            top += HEADER_HEIGHT;
        float bottom = bButtonSpace ? BUTTON_SPACE : TEXT_MARGIN;

        Vector2 min = new Vector2(TEXT_MARGIN * ratio / width, System.Math.Min(bottom * ratio / height, 0.5f));
        Vector2 max = new Vector2(1f - TEXT_MARGIN * ratio / width, System.Math.Max(1f - top * ratio / height, 0.5f));
        addTextFrame(name, min, max);
    }

    /**
    * Indents the text of a frame a little further from the window's edge.
    */
    public void enableTextOffset(string name)
    {
        TextFrame frame = getFrame(name);
        if (frame != null)
            frame.bOffset = true;
    }

    public void linkText(string name, TextContainer text)
    {
        TextFrame frame = getFrame(name);
        if (frame != null)
            frame.text = text;
    }

    /**
    * Sets the colour (r, g, b from 0 to 1) of a frame's text. The text is black otherwise.
    */
    public void setTextBoxColor(string name, Vector3 color)
    {
        TextFrame frame = getFrame(name);
        if (frame != null)
            frame.color = color;
    }

    /**
    * Moves all the window's texts sideways by some pixels, for windows drawn under a translation
    * (texts are not moved by the drawing transform).
    */
    public void offsetText(float x)
    {
        textOffsetX = x;
    }

    private TextFrame getFrame(string name)
    {
        TextFrame frame;
        if (!frames.TryGetValue(name, out frame))
        {
            Utilities.LogError("GenericWindow: text frame " + name + " not found!");
            return null;
        }
        return frame;
    }

    // BUTTONS

    /**
    * Adds a button whose centre is given in fractions of the window. processInput returns its label
    * when it is tapped.
    */
    public void addButton(string label, Vector2 relPos)
    {
        WindowButton button = new WindowButton();
        button.label = label;
        button.relPos = relPos;
        button.bClose = false;
        buttons.Add(button);
    }

    /**
    * Adds a button at the bottom centre that closes the window when tapped.
    */
    public void addCloseButton(string label)
    {
        WindowButton button = new WindowButton();
        button.label = label;
        float height = size.y * 2f;
        button.relPos = new Vector2(0.5f, height > 0f ? CLOSE_BUTTON_Y * Global.INTERFACE_SCALE_RATIO / height : 0.1f);
        button.bClose = true;
        buttons.Add(button);
    }

    public void removeButton(string label)
    {
        for (int i = 0; i < buttons.Count; i++)
        {
            if (buttons[i].label == label)
            {
                buttons.RemoveAt(i);
                return;
            }
        }
    }

    private Vector2 getButtonPosition(WindowButton button)
    {
        return new Vector2(position.x - size.x + button.relPos.x * size.x * 2f, position.y - size.y + button.relPos.y * size.y * 2f);
    }

    // INPUT

    /**
    * Checks this frame's tap against the buttons. Returns the label of the tapped button and consumes
    * the tap, or null. A closing button also ends the window.
    */
    public string processInput()
    {
        if (!bAlive || bConstructing)
            return null;
        if (Global.input_processed || !(Global.singleTap || Global.doubleTap))
            return null;

        for (int i = 0; i < buttons.Count; i++)
        {
            WindowButton button = buttons[i];
            Vector2 pos = getButtonPosition(button);
            if (Global.cursorX >= pos.x - BUTTON_HALF_WIDTH * Global.INTERFACE_SCALE_RATIO && Global.cursorX <= pos.x + BUTTON_HALF_WIDTH * Global.INTERFACE_SCALE_RATIO &&
                Global.cursorY >= pos.y - BUTTON_HALF_HEIGHT * Global.INTERFACE_SCALE_RATIO && Global.cursorY <= pos.y + BUTTON_HALF_HEIGHT * Global.INTERFACE_SCALE_RATIO)
            {
                Global.input_processed = true;
                if (button.bClose)
                    bAlive = false;
                return button.label;
            }
        }
        return null;
    }

    /**
    * False once a closing button has been tapped.
    */
    public bool isAlive()
    {
        return bAlive;
    }

    // RENDERING

    public void render()
    {
        if (!bAlive)
            return;

        float ratio = Global.INTERFACE_SCALE_RATIO;

        if (!bOnlyText)
        {
            if (bBackgroundFade)
                renderRectangle(new Vector2(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_HEIGHT), new Vector2(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_HEIGHT), 0f, 0f, 0f, 0.5f);

            // Body
            renderRectangle(position, size, 0.93f, 0.87f, 0.72f, 1f);

            if (backgroundImage != null)
            {
                OpenGLUtils.push();
                OpenGLUtils.translate(position.x, position.y, 0f);
                OpenGLUtils.scale(size.x - TEXT_MARGIN * ratio, size.y - TEXT_MARGIN * ratio, 1f);
                Global.graphics.renderObject(backgroundImage);
                OpenGLUtils.pop();
            }

            if (bSideLines)
            {
                renderRectangle(new Vector2(position.x - size.x + SIDE_LINE_WIDTH * ratio, position.y), new Vector2(SIDE_LINE_WIDTH * 0.5f * ratio, size.y), 0.35f, 0.2f, 0.1f, 1f);
                renderRectangle(new Vector2(position.x + size.x - SIDE_LINE_WIDTH * ratio, position.y), new Vector2(SIDE_LINE_WIDTH * 0.5f * ratio, size.y), 0.35f, 0.2f, 0.1f, 1f);
            }

            if (bTopBar)
                renderRectangle(new Vector2(position.x, position.y + size.y - TOP_BAR_HEIGHT * 0.5f * ratio), new Vector2(size.x, TOP_BAR_HEIGHT * 0.5f * ratio), 0.35f, 0.2f, 0.1f, 1f);

            for (int i = 0; i < buttons.Count; i++)
            {
                Vector2 pos = getButtonPosition(buttons[i]);
                OpenGLUtils.push();
                OpenGLUtils.translate(pos.x, pos.y, 0f);
                OpenGLUtils.scale(BUTTON_SCALE * ratio, BUTTON_SCALE * ratio, 1f);
                Global.graphics.renderObject("window_button_small");
                OpenGLUtils.pop();
            }
        }

        // Texts
        if (bHeader && headerText != null)
        {
            TextController.instance.setFont(TextController.FontType.HEADER_FONT);
            TextController.instance.centerAlignment();
            TextController.instance.print(position.x + textOffsetX, position.y + size.y - (TOP_BAR_HEIGHT + HEADER_HEIGHT * 0.5f) * ratio, headerText);
            TextController.instance.resetProperties();
        }

        if (bSecondaryHeader && secondaryHeaderText != null)
        {
            TextController.instance.setFont(TextController.FontType.LARGE_FONT);
            TextController.instance.centerAlignment();
            TextController.instance.print(position.x + textOffsetX, position.y - size.y + secondaryHeaderY * size.y * 2f, secondaryHeaderText);
            TextController.instance.resetProperties();
        }

        for (int i = 0; i < frameOrder.Count; i++)
        {
            renderFrame(frames[frameOrder[i]]);
        }

        if (!bOnlyText)
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                Vector2 pos = getButtonPosition(buttons[i]);
                TextController.instance.setFont(TextController.FontType.LARGE_FONT);
                TextController.instance.centerAlignment();
                TextController.instance.print(pos.x + textOffsetX, pos.y, buttons[i].label);
                TextController.instance.resetProperties();
            }
        }
    }

    /**
    * Prints the lines of a frame's text from its top left corner down, wrapped to the frame's width.
    */
    private void renderFrame(TextFrame frame)
    {
        if (frame.text == null || frame.text.getDescription() == null)
            return;

        float ratio = Global.INTERFACE_SCALE_RATIO;
        float left = position.x - size.x + frame.min.x * size.x * 2f;
        float right = position.x - size.x + frame.max.x * size.x * 2f;
        float top = position.y - size.y + frame.max.y * size.y * 2f;
        float bottom = position.y - size.y + frame.min.y * size.y * 2f;
        if (frame.bOffset)
            left += TEXT_OFFSET * ratio;

        List<string> lines = wrapText(frame.text, right - left);

        TextController.instance.setFont(TextController.FontType.SMALL_FONT);
        TextController.instance.leftAlignment();
        TextController.instance.enableCustomColor(frame.color.x, frame.color.y, frame.color.z, 1f);
        for (int i = 0; i < lines.Count; i++)
        {
            float y = top - i * LINE_HEIGHT * ratio;
            if (y - LINE_HEIGHT * ratio < bottom - 0.5f * LINE_HEIGHT * ratio)
                break;
            TextController.instance.print(left + textOffsetX, y, lines[i]);
        }
        TextController.instance.resetProperties();
    }

    /**
    * Splits the lines of a text at spaces so that none is wider than the given pixels, counting each
    * character as half the font size as TextContainer.getMaximumWidth does.
    */
    private static List<string> wrapText(TextContainer text, float width)
    {
        List<string> result = new List<string>();
        List<string> description = text.getDescription();
        if (description == null)
            return result;

        float charWidth = TextController.instance.getFontSize() * 0.5f;
        int maxChars = charWidth > 0f ? System.Math.Max(1, (int)(width / charWidth + 0.01f)) : int.MaxValue;

        for (int i = 0; i < description.Count; i++)
        {
            string line = description[i];
            while (line.Length > maxChars)
            {
                int cut = line.LastIndexOf(' ', maxChars);
                if (cut <= 0)
                    cut = maxChars;
                result.Add(line.Substring(0, cut).TrimEnd());
                line = line.Substring(cut).TrimStart();
            }
            result.Add(line);
        }
        return result;
    }

    /**
    * Draws a plain coloured rectangle: centre and half size in pixels.
    */
    private static void renderRectangle(Vector2 centre, Vector2 halfSize, float r, float g, float b, float a)
    {
        OpenGLUtils.blendModeModulate(r, g, b, a);
        OpenGLUtils.push();
        OpenGLUtils.translate(centre.x, centre.y, 0f);
        OpenGLUtils.scale(halfSize.x, halfSize.y, 1f);
        Global.graphics.renderObject("white_texture");
        OpenGLUtils.pop();
        OpenGLUtils.blendModeReplace();
    }

    // PRIVATE VARS
    private bool bConstructing;
    private bool bAlive;
    private bool bBackgroundFade;
    private bool bTopBar;
    private bool bSideLines;
    private bool bHeader;
    private bool bSecondaryHeader;
    private bool bOnlyText;
    private float secondaryHeaderY;
    private int xTiles;
    private int yTiles;
    private TextContainer widthText;
    private TextContainer heightText;
    private bool bCentered;
    private Vector2 position;       // Centre, in pixels
    private Vector2 size;           // Half width and half height, in pixels
    private string headerText;
    private string secondaryHeaderText;
    private string backgroundImage;
    private float textOffsetX;
    private Dictionary<string, TextFrame> frames;
    private List<string> frameOrder;
    private List<WindowButton> buttons;
}
