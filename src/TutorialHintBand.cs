/*
 * Draws a 70%-alpha black strip centered horizontally at 100 scaled units up, then prints the
 * first line of its TextContainer's description in centered white medium text at the same point.
 * Nothing is drawn while the battle menu window is the active window and its menu is open.
 */
using UnityEngine;

public class TutorialHintBand {
    private TextContainer text;

    public TutorialHintBand(TextContainer _text)
    {
        text = _text;
    }

    public void render()
    {
        if (Global.game_window == GameController.GameWindows.BATTLE_MENU && Global.window_game != null)
        {
            if (Global.window_game.menuOpen())
            {
                return;
            }
        }
        OpenGLUtils.blendModeModulate(0, 0, 0, 0.7f);
        OpenGLUtils.push();
        OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, 100.0f * Global.INTERFACE_SCALE_RATIO, 0.0f);
        OpenGLUtils.scale(500 * Global.INTERFACE_SCALE_RATIO, 25 * Global.INTERFACE_SCALE_RATIO, 1f);
        Global.graphics.renderObject("white_texture");
        OpenGLUtils.pop();
        TextController.instance.setFont(TextController.FontType.MEDIUM_FONT);
        TextController.instance.enableCustomColor(1.0f, 1.0f, 1.0f, 1.0f);
        TextController.instance.centerAlignment();
        // Only the first description line is shown, so the description must contain at least one
        // entry.
        TextController.instance.print(Global.SCREEN_HALF_WIDTH, 100.0f * Global.INTERFACE_SCALE_RATIO, text.getDescription()[0]);
        // Returns the shared TextController to its defaults, so these font, color and alignment
        // settings don't affect later prints.
        TextController.instance.resetProperties();
        OpenGLUtils.blendModeReplace();
    }
}
