/*
 * Pans and zooms the campaign map. processInput reads the shared global touch state. Taps on fixed
 * menu areas become window changes, other taps go to the chapter buttons, and drags, pinch scaling
 * and double taps become camera motion. update then moves the camera, either easing toward a
 * target set by moveTo or coasting on drag momentum. activate pushes a transform built from the
 * current translation and zoom for the map to be drawn under, and deactivate must follow it to pop
 * that transform.
 */
using UnityEngine;
using System.Collections.Generic;
using Echo17.EndGame;

public class CampaignCamera{
    Vector2 cameraTranslate;
    float cameraZoom;
    Vector2 dragSpeed;
    float prevX, prevY;
    List<ButtonLevel> chapters;

    /// <summary>
    /// While this is set, update eases cameraTranslate and cameraZoom toward interpLocation and
    /// interpZoom, and drag momentum is ignored until it clears.
    /// </summary>
    bool bInterp;
    Vector2 interpLocation;
    float interpZoom;

    //disables input for a short time since it could be the same input that activated the chapter
    float minCameraTimer;

    public CampaignCamera(List<ButtonLevel> l){
        chapters = l;
        cameraTranslate = new Vector2();
        cameraZoom = 1;
        dragSpeed = new Vector2(0,0);
        interpLocation = new Vector2();
        bInterp = false;
    }

    public float getZoom(){
        return cameraZoom;
    }
    public Vector2 getTranslate(){
        return cameraTranslate;
    }
    public void moveTo(Vector2 newLocation){
        moveTo(newLocation, cameraZoom);
    }
    /// <summary>
    /// Starts an eased move that lasts until update gets close enough. The 0.5 s timer keeps zoom
    /// and drag input from cancelling the move straight away.
    /// </summary>
    public void moveTo(Vector2 newLocation, float zoom){
        minCameraTimer = 0.5f;
        bInterp = true;

        //cap zoom
        interpZoom = Utilities.constrain(zoom, 0.5f, 1.5f);

        // The target is clamped so the view stays on a map of 2000 by 1872 reference units, and
        // the translation is the negated map position. With ratio 1, zoom 1 and an 800×450 area, x
        // lies in −1600…−400 and y in −1694…−353. Zooming in widens the range because the visible
        // half-size shrinks by 1/zoom.
        interpLocation.x = Utilities.constrain(newLocation.x, -2000 * Global.INTERFACE_SCALE_RATIO + (1 / interpZoom) * Global.SCREEN_HALF_WIDTH, (1 / interpZoom) * -Global.SCREEN_HALF_WIDTH);
        interpLocation.y = Utilities.constrain(newLocation.y, -1872 * Global.INTERFACE_SCALE_RATIO + (1 / interpZoom) * (Global.SCREEN_HALF_HEIGHT - 47 * Global.INTERFACE_SCALE_RATIO), (1 / interpZoom) * -Global.SCREEN_HALF_HEIGHT - 128 * Global.INTERFACE_SCALE_RATIO);
    }
    public void processInput(){ 
        if(!Global.input_processed){
            if(Global.singleTap || Global.doubleTap){
                Debug.Log("cursor at " + Global.cursorX + " / " + Global.cursorY);
                // Hit areas are in 800×450 reference coordinates scaled by the interface ratio,
                // and the first match wins. Most matches mark input as processed so the chapters
                // don't also react.
                if(Global.cursorX >= 0 && Global.cursorX < 60 * Global.INTERFACE_SCALE_RATIO &&
                    Global.cursorY > 400 * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 450 * Global.INTERFACE_SCALE_RATIO){
                    AudioController.instance.QueueEvent(new AudioEvent("UI_CM_Back", AUDIOEVENTACTION.Play));
                    Global.player.updateProfileData();
                    GameController.instance.signalWindowChange(GameController.GameWindows.CAMPAIGN_MENU, GameController.GameWindows.MAIN_MENU);
                    Global.input_processed = true;
                    return;
                }
                else if(Global.cursorX >= 20 && Global.cursorX < 120 * Global.INTERFACE_SCALE_RATIO && 
                    Global.cursorY >= 20 && Global.cursorY < 120 * Global.INTERFACE_SCALE_RATIO){
                    AudioController.instance.QueueEvent(new AudioEvent("UI_CM_SkillsMenu", AUDIOEVENTACTION.Play));
                    Global.window_skills.triggerTutorial(-1);
                    GameController.instance.signalWindowChange(GameController.GameWindows.CAMPAIGN_MENU, GameController.GameWindows.SKILLS_MENU);
                    Global.input_processed = true;
                    return;
                }
                else if(Global.cursorX >= 720 * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 780 * Global.INTERFACE_SCALE_RATIO && 
                    Global.cursorY >= 20 * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 80 * Global.INTERFACE_SCALE_RATIO){
                    Global.window_campaign.enableForumsWindow();
                    Global.input_processed = true;
                    return;
                }
                else if(Global.cursorX >= 300 * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 500 * Global.INTERFACE_SCALE_RATIO &&
                    Global.cursorY > 400 * Global.INTERFACE_SCALE_RATIO){
                    if(Global.window_campaign.questsAvailable()){
                        Global.window_campaign.triggerQuestsWindow();
                    }
                    Global.input_processed = true;
                    return;
                }
                else if(Global.cursorX >= 300 * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 500 * Global.INTERFACE_SCALE_RATIO &&
                    Global.cursorY >= 25 * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 75 * Global.INTERFACE_SCALE_RATIO){
                    Debug.Log("Unlock button");
                    // A purchase starts only when the level unlock isn't validated and no store
                    // request is running. Otherwise the tap is left unprocessed and goes on to the
                    // checks below.
                    if(!Global.levelUnlockValidated && !Global.window_campaign.IsCommunicatingWithAppStore()){
                        Global.window_campaign.triggerUnlockScreen(null);
                        Global.window_campaign.purchaseGame();
                        return;
                    }
                    else{
                        Debug.Log("ALready unlocked/unlocking");
                    }
                }
                else if(Global.cursorX >= 700 * Global.INTERFACE_SCALE_RATIO && Global.cursorX < Global.SCREEN_WIDTH &&
                    Global.cursorY >= 400 * Global.INTERFACE_SCALE_RATIO && Global.cursorY < Global.SCREEN_HEIGHT){
                    if(Global.DEBUG_VERSION){
                        Global.player.cheat();
                    }
                }
            }

            // Double taps above the bottom menu strip (y under 400 reference units) recentre the
            // map on the tapped point, but only while no chapter is open.
            if(Global.doubleTap && Global.cursorY < 400 * Global.INTERFACE_SCALE_RATIO){
                if(Global.currentChapter == null){
                    //get point that the player double tapped to focus that point
                    float cursorX = (Global.cursorX - Global.SCREEN_WIDTH/2) * (1/cameraZoom) - cameraTranslate.x;
                    float cursorY = ((Global.cursorY - Global.SCREEN_HEIGHT/2) * (1/cameraZoom)) - cameraTranslate.y;
                    moveTo(new Vector2(-cursorX, -cursorY));
                }
            }

            // Only chapters that are UNLOCKED or later receive input.
            for(int i = 0; i < chapters.Count;i ++){
                if(chapters[i].getState() >= ButtonLevel.LevelState.UNLOCKED){
                    chapters[i].processInput(cameraTranslate.x, cameraTranslate.y, cameraZoom);
                }
            }
        }

        // This runs even when input was already processed, so pinch scaling applies every frame,
        // and zoom is held to 0.5–1.5.
        cameraZoom += Global.scaleFactor;
        cameraZoom = Utilities.constrain(cameraZoom, 0.5f, 1.5f);

        // A pinch or a drag cancels an eased move, but only once the timer set by moveTo has run
        // out.
        if(Global.zooming){
            if(bInterp && minCameraTimer <= 0){
                bInterp = false;
            }
        }

        if(Global.dragging){
            if(bInterp && minCameraTimer <= 0){
                bInterp = false;
            }

            // Drag speed is the cursor delta since the previous frame, and update applies and
            // decays it.
            dragSpeed.x = (Global.cursorX - Global.prevCursorX);
            dragSpeed.y = (Global.cursorY - Global.prevCursorY);
        }
    }
    public void resetCamera(){
        cameraTranslate.x = 0;
        cameraTranslate.y = 0;
        cameraZoom = 1;
    }
    public void update(){
        if(minCameraTimer > 0){
            minCameraTimer -= Time.deltaTime;
        }

        if(bInterp){
            float moveDistance = (cameraTranslate-interpLocation).magnitude;
            float zoomDistance = Mathf.Abs(interpZoom - cameraZoom);

            // Easing stops once within 1 unit of the target position and 0.01 of the target zoom.
            if(moveDistance <= 1 && zoomDistance <= 0.01f){
                bInterp = false;
            }
            else{
                // The step is 3% of the remaining distance, at least 0.3 units, along the unit
                // direction. For example, 100 units away moves 3 and 5 units away moves 0.3.
                // Movement is per frame and is not scaled by deltaTime.
                float distProp = 0.03f * moveDistance;
                distProp = distProp > 0.3f ? distProp : 0.3f;

                Vector2 dir = interpLocation - cameraTranslate;
                dir.Normalize();

                cameraTranslate.x += dir.x * distProp;
                cameraTranslate.y += dir.y * distProp;

                // Zoom closes a fraction of the gap equal to 5% of the gap, at least 1%. For
                // example, going from 1 toward 1.5, the gap of 0.5 gives a fraction of 0.025 and a
                // step of 0.0125.
                float zoomProp = 0.05f * zoomDistance;
                zoomProp = zoomProp > 0.01f ? zoomProp : 0.01f;

                float zoom = interpZoom - cameraZoom;

                cameraZoom += zoom * zoomProp;
            }
        }
        else if(dragSpeed.magnitude != 0){
            // Coasting applies half the cursor delta, divided by zoom so the map tracks the finger
            // at any zoom. The speed decays 5% per frame until it drops below 1 reference unit and
            // is zeroed.
            cameraTranslate.x += dragSpeed.x * 0.5f * (1/cameraZoom);
            cameraTranslate.y += dragSpeed.y * 0.5f * (1/cameraZoom);

            dragSpeed *= 0.95f;

            if(dragSpeed.magnitude <= 1 * Global.INTERFACE_SCALE_RATIO){
                dragSpeed = Vector2.zero;
            }
        }
    }

    public void activate(){
        // The translation is re-clamped with the same bounds as moveTo, since drags and zoom
        // changes can push it out of range.
        cameraTranslate.x = Utilities.constrain(cameraTranslate.x, -2000 * Global.INTERFACE_SCALE_RATIO + (1 / cameraZoom) * Global.SCREEN_HALF_WIDTH, (1 / cameraZoom) * -Global.SCREEN_HALF_WIDTH);
        cameraTranslate.y = Utilities.constrain(cameraTranslate.y, -1872 * Global.INTERFACE_SCALE_RATIO + (1 / cameraZoom) * (Global.SCREEN_HALF_HEIGHT - 47 * Global.INTERFACE_SCALE_RATIO), (1 / cameraZoom) * -Global.SCREEN_HALF_HEIGHT - 128 * Global.INTERFACE_SCALE_RATIO);
        OpenGLUtils.push();
        // The first two translations add up to the screen centre, so a map point p is drawn at
        // centre + zoom × (p + translation). The double-tap math in processInput inverts this.
        OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH + cameraTranslate.x, Global.SCREEN_HALF_HEIGHT + cameraTranslate.y, 0f);
        OpenGLUtils.translate(-cameraTranslate.x, -cameraTranslate.y, 0f);
        OpenGLUtils.scale(cameraZoom, cameraZoom, 1f);
        OpenGLUtils.translate(cameraTranslate.x, cameraTranslate.y, 0f);
        
    }
    /// <summary>
    /// Pops the matrix pushed by activate, so each activate needs exactly one deactivate.
    /// </summary>
    public void deactivate(){
        OpenGLUtils.pop();
    }
}
