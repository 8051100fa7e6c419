/*
 * Sets up the main camera once at startup. It fits a 16:9 play area inside the device screen,
 * letterboxes the camera viewport around it, and publishes the sizes and scale factors as globals
 * that the rest of the game reads. Battle grid sizes, unit speeds and the graphics quality level
 * all derive from the fitted width. It then creates a silent audio listener, and after every
 * render of this camera it hands drawing to the game controller.
 */
using UnityEngine;

public class CameraInit : MonoBehaviour
{
    private GameObject audioListener;

    private void Awake()
    {
        Global.gameCamera = GetComponent<Camera>();
        // The longer side is taken as the width, so portrait and landscape screens give the same
        // layout, and height is width × 9/16.
        Global.SCREEN_WIDTH = Screen.width > Screen.height ? Screen.width : Screen.height;
        Global.SCREEN_HEIGHT = Global.SCREEN_WIDTH * 0.5625f;

        //get height to limit
        int minDimension = Screen.width < Screen.height ? Screen.width : Screen.height;

        // On screens wider than 16:9 the height would overflow, so it is capped to the short side
        // and the width is rebuilt from it. For example, 2560×1080 gives 1080 high and about 1920
        // wide, leaving a 320 px bar on each side.
        if (Global.SCREEN_HEIGHT > minDimension)
        {
            Global.SCREEN_HEIGHT = minDimension;
            Global.SCREEN_WIDTH = Global.SCREEN_HEIGHT * 1.7778f;
        }

        Global.SCREEN_HALF_WIDTH = Global.SCREEN_WIDTH * 0.5f;
        Global.SCREEN_HALF_HEIGHT = Global.SCREEN_HEIGHT * 0.5f;

        Global.SCREEN_LEFT_OFFSET = (Screen.width - Global.SCREEN_WIDTH) * 0.5f;
        Global.SCREEN_BASE_OFFSET = (Screen.height - Global.SCREEN_HEIGHT) * 0.5f;

        // The viewport rect is in normalized units, so pixel offsets become fractions of the
        // screen. For example, 2048×1536 gives a 1152-high area, y = 192/1536 = 0.125 and height
        // 0.75.
        Rect viewPort = Global.gameCamera.rect;
        viewPort.x = Global.SCREEN_LEFT_OFFSET / Screen.width;
        viewPort.y = Global.SCREEN_BASE_OFFSET / Screen.height;
        viewPort.width = 1 - (Global.SCREEN_LEFT_OFFSET / Screen.width * 2);
        viewPort.height = 1 - (Global.SCREEN_BASE_OFFSET / Screen.height * 2);
        Global.gameCamera.rect = viewPort;
        Global.gameCamera.orthographicSize = (Global.SCREEN_HEIGHT * 0.5f);

        // Each cell is one tenth of the fitted width. The scale ratio below makes 80 px cells,
        // that is an 800 px wide area, the 1.0 reference for every layout number.
        Global.BATTLE_CELL_WIDTH = (int)(Global.SCREEN_WIDTH / 10f);
        Global.BATTLE_CELL_HALF_WIDTH = (int)(Global.BATTLE_CELL_WIDTH * 0.5f);
        Global.BATTLE_CELL_QUARTER_WIDTH = (int)(Global.BATTLE_CELL_WIDTH * 0.25f);
        Global.BATTLE_CELL_HEIGHT = (int)(Global.BATTLE_CELL_WIDTH * 0.9375f);
        Global.BATTLE_CELL_HALF_HEIGHT = (int)(Global.BATTLE_CELL_HEIGHT * 0.5f);
        Global.BATTLE_CARD_HEIGHT = (int)(Global.BATTLE_CELL_WIDTH * 0.625f);
        Global.BATTLE_CARD_HALF_HEIGHT = (int)(Global.BATTLE_CARD_HEIGHT * 0.5f);
        Global.BATTLE_MENU_HEIGHT = (int)(Global.BATTLE_CELL_WIDTH * 0.3125f);
        Global.BATTLE_UNIT_SIZE = (int)(Global.BATTLE_CELL_WIDTH * 1.1f);
        Global.BATTLE_UNIT_HALF_SIZE = Global.BATTLE_UNIT_SIZE / 2;

        // A unit size of 80 or less means cells of 73 px or narrower, a fitted width under about
        // 740 px. For example, 480×320 gives 48 px cells and 52 px units.
        if (Global.BATTLE_UNIT_SIZE <= 80 && Global.GRAPHICS_QUALITY == GameController.TextureDetail.HIGH_QUALITY)
        {
            Global.GRAPHICS_QUALITY = GameController.TextureDetail.MEDIUM_QUALITY;
        }

        Global.FULLSCREEN_SCALE = Global.SCREEN_WIDTH * 0.5f;
        Global.INTERFACE_SCALE_RATIO = Global.BATTLE_CELL_WIDTH / 80f;

        Unit.INFANTRY_SPEED = 25f * Global.INTERFACE_SCALE_RATIO;
        Unit.ARCHER_SPEED = 12.5f * Global.INTERFACE_SCALE_RATIO;
        Unit.CAVALRY_SPEED = 40f * Global.INTERFACE_SCALE_RATIO;

        GameController.deviceDetails();
        GameController.setGraphicsDetails();
        Utilities.Log("Device Resolution: " + Screen.width + " x " + Screen.height);
        Utilities.Log("Set game resolution to: " + Global.SCREEN_WIDTH + " x " + Global.SCREEN_HEIGHT);
        Utilities.Log("Set graphics detail to: " + Global.GRAPHICS_QUALITY);

        initAudioListener();
    }

    private void Start()
    {

    }

    void Update()
    {

    }

    private void OnPostRender()
    {
        GameController.instance.renderGame();
    }

    /// <summary>
    /// The listener sits at the screen centre, pushed back on z by half the screen height, and
    /// global volume starts at zero.
    /// </summary>
    void initAudioListener()
    {
        GameObject audioGO = new GameObject();
        audioListener = audioGO;
        audioListener.name = "Audio Listener";
        audioListener.AddComponent(typeof(AudioListener));
        audioListener.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, Screen.height / 2);
        Utilities.Log("AUDIOLISTENER position: " + audioListener.transform.position);
        AudioListener.volume = 0.0f;
    }

    void OnDrawGizmos()
    {
        if (AudioController.instance != null)
        {
            if (AudioController.instance.m_debugSceneViewObjects && audioListener != null)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(audioListener.transform.position, 15);
            }
        }
    }
}
