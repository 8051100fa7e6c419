using UnityEngine;

/**
* The GameController starts the game, loads its content, turns the touches of each frame into the
* input flags of Global, switches between the game windows and renders the current one
*/
public class GameController : MonoBehaviour
{
    public enum GameWindows { MAIN_MENU, CAMPAIGN_MENU, SKILLS_MENU, BATTLE_MENU };
    public enum TextureDetail { LOW_QUALITY, MEDIUM_QUALITY, HIGH_QUALITY };
    public enum GameRes { MAIN_MENU, CAMPAIGN, SKILLS, BATTLE, COMMON };

    public static GameController instance;

    // inspector access
    public Shader modulateShader;
    public Shader additiveShader;

    // A long press raises continuousTouch once after this many seconds without moving
    private const float CONTINUOUS_TOUCH_TIME = 0.6f;

    private bool bWindowChange;
    private GameWindows nextWindow;
    private bool bStarted;

    private float touchTime;
    private bool bTouchMoved;
    private float pinchDistance;

    private void Awake()
    {
        instance = this;
        if (modulateShader == null)
            modulateShader = Shader.Find("Custom/Modulate");
        if (additiveShader == null)
            additiveShader = Shader.Find("Custom/Additive");
    }

    /**
    * Content is loaded in Start, after CameraInit.Awake has set the screen geometry that the loaders use
    */
    private void Start()
    {
        Global.gamePrefs = new PrefsData();
        new FileController().initPlayerData();

        FileController.initMiscText();
        FileController.initCampaignText();
        FileController.initTutorialsText();
        FileController.initAbilitiesText();
        FileController.initQuestsText();
        FileController.initCreditsText();
        FileController.initHelpText();
        FileController.initTextureSheets();

        Global.defaultMaterial = new Material(modulateShader);
        Global.defaultMesh = createQuad();
        FileController.initAnimData();
        Global.graphics = new GraphicsManager();
        Global.effects = new ParticleSystem();

        Global.window_mainMenu = new WindowMainMenu();
        Global.window_mainMenu.initWindow();
        Global.game_window = GameWindows.MAIN_MENU;
        bStarted = true;
        Utilities.Log("GAME STARTED");
    }

    /**
    * Builds the -1..1 quad that every sprite is drawn with
    */
    public static Mesh createQuad()
    {
        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[] { new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(1, 1, 0), new Vector3(-1, 1, 0) };
        mesh.uv = new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
        mesh.triangles = new int[] { 0, 2, 1, 0, 3, 2 };
        return mesh;
    }

    private void Update()
    {
        Global.FPStimeDelta = Time.deltaTime;
        processTouches();
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused && bStarted)
            FileController.saveGame();
    }

    private void OnApplicationQuit()
    {
        if (bStarted)
            FileController.saveGame();
    }

    // DEVICE METHODS

    public static void deviceDetails()
    {
        Utilities.Log("Device: " + Screen.width + " x " + Screen.height + (Application.isEditor ? " (editor)" : ""));
    }

    /**
    * Very small battle cells cannot show even the medium textures, so they fall back to the low quality sheets
    */
    public static void setGraphicsDetails()
    {
        if (Global.BATTLE_UNIT_SIZE <= 40)
            Global.GRAPHICS_QUALITY = TextureDetail.LOW_QUALITY;
    }

    // INPUT METHODS

    /**
    * Turns this frame's touches into the input flags read by the windows. The cursor is in game pixels,
    * origin at the bottom left of the 16:9 game area
    */
    private void processTouches()
    {
        Global.singleTap = false;
        Global.doubleTap = false;
        Global.release = false;
        Global.dragging = false;
        Global.zooming = false;
        Global.scaleFactor = 0f;
        Global.prevCursorX = Global.cursorX;
        Global.prevCursorY = Global.cursorY;

        if (Input.touchCount >= 2) {
            Touch a = Input.GetTouch(0);
            Touch b = Input.GetTouch(1);
            float distance = (a.position - b.position).magnitude;
            if (pinchDistance > 0f) {
                Global.zooming = true;
                Global.scaleFactor = (distance - pinchDistance) / Global.SCREEN_HALF_WIDTH;
            }
            pinchDistance = distance;
            bTouchMoved = true;
        } else if (Input.touchCount == 1) {
            pinchDistance = 0f;
            Touch touch = Input.GetTouch(0);
            Global.cursorX = touch.position.x - Global.SCREEN_LEFT_OFFSET;
            Global.cursorY = touch.position.y - Global.SCREEN_BASE_OFFSET;

            switch (touch.phase) {
                case TouchPhase.Began:
                    touchTime = 0f;
                    bTouchMoved = false;
                    Global.initialCursorX = Global.cursorX;
                    Global.initialCursorY = Global.cursorY;
                    Global.prevCursorX = Global.cursorX;
                    Global.prevCursorY = Global.cursorY;
                    if (touch.tapCount >= 2)
                        Global.doubleTap = true;
                    else
                        Global.singleTap = true;
                    break;
                case TouchPhase.Moved:
                    bTouchMoved = true;
                    Global.dragging = true;
                    break;
                case TouchPhase.Stationary:
                    touchTime += Time.deltaTime;
                    if (!bTouchMoved && touchTime - Time.deltaTime < CONTINUOUS_TOUCH_TIME && touchTime >= CONTINUOUS_TOUCH_TIME)
                        Global.continuousTouch = true;
                    break;
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    Global.release = true;
                    break;
            }
        } else {
            pinchDistance = 0f;
        }

        Global.input_processed = !(Global.singleTap || Global.doubleTap || Global.release || Global.dragging || Global.zooming || Global.continuousTouch);
    }

    // WINDOW METHODS

    /**
    * The change happens at the start of the next rendered frame, so the caller keeps running after it
    */
    public void signalWindowChange(GameWindows from, GameWindows to)
    {
        Utilities.Log("WINDOW CHANGE " + from + " -> " + to);
        bWindowChange = true;
        nextWindow = to;
    }

    private void changeWindow()
    {
        bWindowChange = false;

        switch (Global.game_window) {
            case GameWindows.MAIN_MENU: Global.window_mainMenu.closeWindow(); break;
            case GameWindows.CAMPAIGN_MENU: Global.window_campaign.closeWindow(); break;
            case GameWindows.SKILLS_MENU: Global.window_skills.closeWindow(); break;
            case GameWindows.BATTLE_MENU: Global.window_game.closeWindow(); break;
        }

        switch (nextWindow) {
            case GameWindows.MAIN_MENU: Global.window_mainMenu.initWindow(); break;
            case GameWindows.CAMPAIGN_MENU: Global.window_campaign.initWindow(); break;
            case GameWindows.SKILLS_MENU: Global.window_skills.initWindow(); break;
            case GameWindows.BATTLE_MENU:
                Global.window_game = new WindowGame();
                Global.window_game.initWindow();
                break;
        }

        Global.game_window = nextWindow;
        Global.input_processed = true;
    }

    // RENDER METHODS

    /**
    * Called by the main camera after each frame: switches window if one was signalled, then renders the
    * current window in game pixels (0..SCREEN_WIDTH x 0..SCREEN_HEIGHT, origin bottom left). Each window's
    * render also processes its input
    */
    public void renderGame()
    {
        if (!bStarted)
            return;

        if (bWindowChange)
            changeWindow();

        TextController.instance.reset();

        GL.PushMatrix();
        GL.LoadIdentity();

        switch (Global.game_window) {
            case GameWindows.MAIN_MENU: Global.window_mainMenu.render(); break;
            case GameWindows.CAMPAIGN_MENU: Global.window_campaign.render(); break;
            case GameWindows.SKILLS_MENU: Global.window_skills.render(); break;
            case GameWindows.BATTLE_MENU: Global.window_game.render(); break;
        }

        GL.PopMatrix();
    }

    /**
    * Called by the background camera: fills the screen behind the 16:9 game area
    */
    public void renderBackground()
    {
        if (!bStarted)
            return;

        GL.PushMatrix();
        GL.LoadIdentity();
        Global.defaultMaterial.SetTexture("_MainTex", Global.graphics.backgroundTexture);
        Global.defaultMaterial.SetPass(0);
        OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_HEIGHT, 0f);
        OpenGLUtils.scale(Screen.width * 0.5f, Screen.height * 0.5f, 1f);
        Graphics.DrawMeshNow(Global.defaultMesh, GL.modelview);
        GL.PopMatrix();
    }

    /**
    * Draws a line of the given width and colour from start to end in game pixels
    */
    public void drawLine(Vector2 start, Vector2 end, int width, float r, float g, float b, float a)
    {
        Vector2 delta = end - start;
        float angle = Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg;

        OpenGLUtils.push();
        OpenGLUtils.translate((start.x + end.x) * 0.5f, (start.y + end.y) * 0.5f, 0f);
        OpenGLUtils.rotate(angle, 0f, 0f, 1f);
        OpenGLUtils.scale(delta.magnitude * 0.5f, width * 0.5f, 1f);
        OpenGLUtils.blendModeModulate(r, g, b, a);
        Global.graphics.renderObject("white_texture");
        OpenGLUtils.blendModeReplace();
        OpenGLUtils.pop();
    }
}
