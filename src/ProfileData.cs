using UnityEngine;

/**
* The ProfileData is one of the four save slots shown as flags in the main menu's profile window. It
* keeps the save file name and contents (FileData), knows whether they must be written on the next
* save, and draws and handles its flag. The flags stand at x = 160, 320, 480 and 640, y = 200.
*/
public class ProfileData
{
    public static int selectedProfile = 0;     // Index in Global.profileData of the selected profile, -1 for none

    public const float FLAG_SPACING = 160f;    // Distance between two flags
    public const float FLAG_Y = 200f;          // Height of the flags
    public const float FLAG_SCALE = 120f;      // Scale the flags are drawn with
    public const float FLAG_ROTATION = -12f;   // Angle the flags are drawn with
    public const float FLAG_HALF_WIDTH = 70f;  // Touch area around a flag
    public const float FLAG_HALF_HEIGHT = 120f;

    // CONSTRUCTOR
    public ProfileData(string _fileName)
    {
        fileName = _fileName;
        content = new FileData();
        bModified = false;
        alpha = 0f;
        alphaGain = 1f;
    }

    // INPUT

    /**
    * Handles a tap on this profile's flag. The tapped profile becomes the selected one and is kept in
    * the prefs for the next start. While the main menu is in delete mode (Clear), the tapped profile is
    * wiped back to a new game first. Returns true when the tap was on this flag.
    */
    public bool processInput()
    {
        if (Global.input_processed || !(Global.singleTap || Global.doubleTap))
            return false;

        Vector2 pos = getFlagPosition();
        if (Global.cursorX < (pos.x - FLAG_HALF_WIDTH) * Global.INTERFACE_SCALE_RATIO || Global.cursorX >= (pos.x + FLAG_HALF_WIDTH) * Global.INTERFACE_SCALE_RATIO ||
            Global.cursorY < (pos.y - FLAG_HALF_HEIGHT) * Global.INTERFACE_SCALE_RATIO || Global.cursorY >= (pos.y + FLAG_HALF_HEIGHT) * Global.INTERFACE_SCALE_RATIO)
            return false;

        int index = Global.profileData.IndexOf(this);

        if (Global.window_mainMenu != null && Global.window_mainMenu.bProfileDelete)
        {
            clear();
            Global.window_mainMenu.bProfileDelete = false;
        }

        selectedProfile = index;
        Global.gamePrefs.prevSelProfile = index;
        resetAlpha();

        Global.input_processed = true;
        return true;
    }

    /**
    * Wipes this profile back to a new game. A player built from it is dropped, so its old data is not
    * written back over the wiped profile.
    */
    public void clear()
    {
        Utilities.Log("CLEARING PROFILE " + fileName);
        content = new FileData();
        bModified = true;
        if (Global.player != null && Global.player.getProfile() == this)
            Global.player = null;
    }

    // RENDERING

    /**
    * Restarts the highlight pulse of the selected flag from dark.
    */
    public void resetAlpha()
    {
        alpha = 0f;
        alphaGain = 1f;
    }

    /**
    * Returns the name of the flag image of this profile: the faction's flag for a profile in use, the
    * bare flag background for an empty one.
    */
    public string getFlagName()
    {
        if (content.newGame == 1)
            return "flag_background";
        if (content.faction == (int)Player.Factions.NINJA_CATS)
            return "flag_ninja";
        return "flag_samurai";
    }

    /**
    * Draws the highlight of the selected flag (red while the menu is in delete mode) and the profile's
    * details above its flag: the experience level of a profile in use.
    */
    public void render()
    {
        Vector2 pos = getFlagPosition();
        int index = Global.profileData.IndexOf(this);
        bool bDelete = Global.window_mainMenu != null && Global.window_mainMenu.bProfileDelete;

        if (index == selectedProfile)
        {
            // The highlight pulses between dark and lit, one second each way
            alpha = Utilities.constrain(alpha + alphaGain * Time.deltaTime, 0f, 1f);
            if (alpha <= 0f || alpha >= 1f)
                alphaGain *= -1f;

            if (bDelete)
                OpenGLUtils.blendModeAdditive(0.4f, 0f, 0f, alpha);
            else
                OpenGLUtils.blendModeAdditive(0.25f, 0.25f, 0.15f, alpha);

            OpenGLUtils.push();
            OpenGLUtils.translate(pos.x * Global.INTERFACE_SCALE_RATIO, pos.y * Global.INTERFACE_SCALE_RATIO, 0f);
            OpenGLUtils.scale(FLAG_SCALE * Global.INTERFACE_SCALE_RATIO, FLAG_SCALE * Global.INTERFACE_SCALE_RATIO, 1f);
            OpenGLUtils.rotate(FLAG_ROTATION, 0f, 0f, 1f);
            Global.graphics.renderObject("flag_background");
            Global.graphics.renderObject(getFlagName());
            OpenGLUtils.pop();
            OpenGLUtils.blendModeReplace();
        }

        if (content.newGame != 1)
        {
            TextController.instance.setFont(TextController.FontType.LARGE_FONT);
            TextController.instance.centerAlignment();
            TextController.instance.print(pos.x * Global.INTERFACE_SCALE_RATIO, (pos.y + FLAG_HALF_HEIGHT + 10f) * Global.INTERFACE_SCALE_RATIO, Global.miscText["level"] + " " + content.experienceLevel);
            TextController.instance.resetProperties();
        }
    }

    private Vector2 getFlagPosition()
    {
        int index = Global.profileData.IndexOf(this);
        return new Vector2(FLAG_SPACING * (index + 1), FLAG_Y);
    }

    public string fileName;     // Name of the save file in the app storage
    public bool bModified;      // Set when the contents have to be written on the next save
    public FileData content;    // Contents of the save file

    private float alpha;
    private float alphaGain;
}
