/*
 * Builds fifty waves evenly spaced between two heights and draws them over a tinted ocean
 * background. A bottle is hidden among the waves, and it can be tapped while the sky fortress
 * quest is active and not completed. Render stores the camera zoom that processInput later reads,
 * so taps are only checked once a render has stored a zoom above 1. Update moves every wave.
 */
using UnityEngine;

public class OceanSystem {
    //global constants
    readonly int waveNo;
    readonly float oceanYMax;
    readonly float oceanYMin;

    //variables
    int bottleWave;
    /// <summary>
    /// Set only inside render when the loop reaches bottleWave, so it stays 0 until the first
    /// render and processInput ignores taps until then.
    /// </summary>
    float cameraZoom;

    //objects
    OceanWave[] waves;

    public OceanSystem()
    {
        oceanYMax = 1200 * Global.INTERFACE_SCALE_RATIO;
        oceanYMin = 100 * Global.INTERFACE_SCALE_RATIO;
        waveNo = 50;
        // Integer division, so 50/3 gives wave 16 as the one that hides the bottle.
        bottleWave = waveNo/3;

        // Even spacing: with a scale ratio of 1, (1200 - 100) / 49 is about 22.45, so wave 0 sits
        // at 100 and wave 49 at 1200.
        float range = (oceanYMax - oceanYMin)/(waveNo - 1);
        waves = new OceanWave[waveNo];
        for (int i=0; i < waveNo; i++) {
            waves[i] = new OceanWave(oceanYMin + range * i);
        }
    }

    public void render()
    {
        //blend with ocean background
        OpenGLUtils.blendModeModulate(0.47f,0.51f,0.6f,1.0f);
        OpenGLUtils.push();
        OpenGLUtils.translate(400 * Global.INTERFACE_SCALE_RATIO, 700 * Global.INTERFACE_SCALE_RATIO, 0);
        OpenGLUtils.scale(Global.window_campaign.mapSectionScale*2f, Global.window_campaign.mapSectionScale*2f, 1);      
        Global.graphics.renderObject("white_texture");
        OpenGLUtils.pop();
        OpenGLUtils.blendModeReplace();

        // Drawn from the last index down, so a bottle drawn just before wave 16 is covered by wave
        // 16 and every lower-index wave.
        for (int i=waves.Length-1; i >= 0; i--) {
            if (i == bottleWave)
            {
                cameraZoom = Global.window_campaign.getCameraZoom();
                if (cameraZoom >= 1f && Global.window_campaign.isQuestActive(QuestSystem.Quests.QUEST_SKY_FORTRESS) && !Global.window_campaign.isQuestCompleted(QuestSystem.Quests.QUEST_SKY_FORTRESS))
                {
                    // Zoom 1 to 1.5 is mapped onto opacity 0 to 1, so the bottle fades in as the
                    // camera zooms closer.
                    float bottleOpacity = Utilities.map(cameraZoom,1f,1.5f,0f,1f);
                    OpenGLUtils.blendModeModulate(1f,1f,1f,bottleOpacity);    
                    OpenGLUtils.push();
                    OpenGLUtils.translate(waves[i].getPos().x - 100 * Global.INTERFACE_SCALE_RATIO, waves[i].getPos().y + 25 * Global.INTERFACE_SCALE_RATIO, 0);
                    OpenGLUtils.scale(20f * Global.INTERFACE_SCALE_RATIO, 20f * Global.INTERFACE_SCALE_RATIO, 1);
                    OpenGLUtils.rotate(30f,0f,0f,1f);
                    Global.graphics.renderObject("campaign_bottle");
                    OpenGLUtils.pop();
                    OpenGLUtils.blendModeReplace();
                }
            }

            waves[i].render();
        }
    }

    public void processInput()
    {
        if (cameraZoom > 1f && !Global.input_processed) {
            //bottle
            if (Global.singleTap || Global.doubleTap)
            {
                if (Global.window_campaign.isQuestActive(QuestSystem.Quests.QUEST_SKY_FORTRESS) && !Global.window_campaign.isQuestCompleted(QuestSystem.Quests.QUEST_SKY_FORTRESS))
                {
                    // Hit centre: subtracting the negative y offset moves it 20 scaled units up
                    // and 100 to the left of the wave.
                    Vector2 pos = waves[bottleWave].getPos() - new Vector2(100 * Global.INTERFACE_SCALE_RATIO, -20 *  Global.INTERFACE_SCALE_RATIO);
                    Vector2 translate = Global.window_campaign.getCameraTranslate();           
                    // Moves the cursor into map space: offset from screen centre, divided by zoom,
                    // then shifted by the camera translation.
                    float inputX = (Global.cursorX - (Global.SCREEN_WIDTH / 2f)) * (1 / cameraZoom) - translate.x;
                    float inputY = (Global.cursorY - (Global.SCREEN_HEIGHT / 2f)) * (1 / cameraZoom) - translate.y;
                    // Box half-size is 15 scaled units times zoom on each axis.
                    if (inputX > pos.x - 15 * Global.INTERFACE_SCALE_RATIO * cameraZoom && inputX < pos.x + 15 * Global.INTERFACE_SCALE_RATIO * cameraZoom){
                        if (inputY > pos.y - 15 * Global.INTERFACE_SCALE_RATIO * cameraZoom && inputY < pos.y + 15 * Global.INTERFACE_SCALE_RATIO * cameraZoom){
                            Global.window_campaign.activateStoryEvent("QuestEvent_Bottle");
                            Global.bFoundBottle = true;
                            Global.bottleProfile = Global.gamePrefs.prevSelProfile;
                            // Marks the tap as used so other handlers skip it.
                            Global.input_processed = true;
                        }
                    }
                }
            }
        }
    }

    public void update()
    {
        for (int i=0; i < waves.Length; i++) {
            waves[i].update();
        }
    }
}
