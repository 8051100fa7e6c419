/*
 * Provides the pan and zoom camera for the skill tree screen. processInput consumes taps on fixed
 * screen-space buttons and turns taps on the tree into world coordinates. It forwards them to the
 * skill buttons or starts a press-and-hold on the reset monument, and it records pinch-zoom and
 * drag input. update then finishes that press, steps any smooth move started by moveTo, or lets a
 * drag coast to a stop. activate must come before drawing the tree and deactivate after it,
 * because activate clamps the position and pushes the camera transform that deactivate pops.
 */
using UnityEngine;
using System.Collections.Generic;
using Echo17.EndGame;

public class SkillTreeCamera
{

    /// <summary>
    /// Last cursor delta from a drag; update applies it to the pan and decays it each frame, so the
    /// view keeps moving after the finger lifts.
    /// </summary>
    private Vector2 dragSpeed;
    private Vector2 cameraTranslate;
    /// <summary>
    /// Half-extents of the tree area in scaled pixels; both moveTo and activate clamp the position
    /// so that the visible half-screen stays inside them.
    /// </summary>
    private Vector2 cameraLimits;
    private float cameraZoom;
    private float prevX;
    private float prevY;
    private List<ButtonSkill> skills;

    /// <summary>
    /// Countdown in seconds for a press on the reset monument; above zero means a press is pending
    /// and update resolves it.
    /// </summary>
    private float selectAttempt;

    //Camera interpolation.
    private bool bInterp;
    private Vector2 interpLocation;
    private float interpZoom;

    /// <summary>
    /// Grace time after moveTo during which zooming or dragging cannot cancel the smooth move.
    /// </summary>
    private float minCameraTimer;

    public SkillTreeCamera(List<ButtonSkill> s)
    {
        skills = s;
        cameraTranslate = new Vector2();
        cameraZoom = 1f;
        dragSpeed = new Vector2();
        cameraLimits = new Vector2(400 * Global.INTERFACE_SCALE_RATIO, 320 * Global.INTERFACE_SCALE_RATIO);
        bInterp = false;
    }

    public void moveTo(Vector2 newLocation, float zoom)
    {
        minCameraTimer = 0.5f;
        bInterp = true;
        interpZoom = Utilities.constrain(zoom, 1f, 3f);
        // The allowed x range shrinks with zoom. If SCREEN_HALF_WIDTH were 400 at scale 1 with
        // zoom 2, x would be kept within -200..200. This is the same range activate enforces, so
        // the target is always reachable.
        interpLocation.x = Utilities.constrain(newLocation.x, -cameraLimits.x + (1f/interpZoom) * Global.SCREEN_HALF_WIDTH, cameraLimits.x + (1f / interpZoom) * -Global.SCREEN_HALF_WIDTH);
        // The y range has an extra 20 scaled pixels of slack at its negative end.
        interpLocation.y = Utilities.constrain(newLocation.y, -cameraLimits.y - 20f * Global.INTERFACE_SCALE_RATIO + (1f / interpZoom) * Global.SCREEN_HALF_HEIGHT, cameraLimits.y + (1f / interpZoom) * -Global.SCREEN_HALF_HEIGHT);
    }

    public bool getInterpState()
    {
        return bInterp;
    }

    public void processInput()
    {
        // Each branch that handles a tap sets input_processed and returns, so later handlers in
        // the same frame see the tap as used.
        if (!Global.input_processed)
        {
            if (Global.singleTap || Global.doubleTap)
            {
                // While the resource descriptions are open, any tap only closes them.
                if (Global.window_skills.bResourceDescriptions)
                {
                    Global.window_skills.skillDeselect();
                    Global.window_skills.bResourceDescriptions = false;
                    AudioController.instance.QueueEvent(new AudioEvent("UI_SM_CloseResourceDescriptions", AUDIOEVENTACTION.Play));
                    Global.input_processed = true;
                    return;
                }
                else
                {
                    //If we need to open any windows, we do so here. First the default away button.
                    if (Global.cursorX >= 0 &&
                        Global.cursorX < 60 * Global.INTERFACE_SCALE_RATIO &&
                        Global.cursorY > 400 * Global.INTERFACE_SCALE_RATIO &&
                        Global.cursorY < 450 * Global.INTERFACE_SCALE_RATIO)
                    {
                        // Leaving is allowed only when at least one of abilities 0, 11 or 24
                        // equals 1; otherwise a warning is shown and the screen stays open.
                        if (Global.player.getAbility(0) == 1 ||
                            Global.player.getAbility(11) == 1 ||
                            Global.player.getAbility(24) == 1)
                        {
                            AudioController.instance.QueueEvent(new AudioEvent("UI_SM_Back", AUDIOEVENTACTION.Play));
                            // The camera is reset to the origin at zoom 1 before the window
                            // changes.
                            resetCamera();
                            GameController.instance.signalWindowChange(GameController.GameWindows.SKILLS_MENU, GameController.GameWindows.CAMPAIGN_MENU);
                        }
                        else
                        {
                            Global.window_skills.triggerSkillsWarning();
                        }
                        Global.input_processed = true;
                        return;
                    }
                    else if (Global.cursorX >= 720 * Global.INTERFACE_SCALE_RATIO &&
                        Global.cursorX < 780 * Global.INTERFACE_SCALE_RATIO &&
                        Global.cursorY >= 20 * Global.INTERFACE_SCALE_RATIO &&
                        Global.cursorY < 80 * Global.INTERFACE_SCALE_RATIO)
                    {
                        AudioController.instance.QueueEvent(new AudioEvent("UI_SM_CommunityButton", AUDIOEVENTACTION.Play));
                        Global.window_skills.enableForumsWindow();

                        Global.input_processed = true;
                        return;
                    }
                    else if ((Global.cursorX >= 100f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 160f * Global.INTERFACE_SCALE_RATIO)
                        || (Global.cursorX >= 470f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 730f * Global.INTERFACE_SCALE_RATIO))
                    {
                        if (Global.cursorY > 400f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 450f * Global.INTERFACE_SCALE_RATIO)
                        {
                            AudioController.instance.QueueEvent(new AudioEvent("UI_SM_ResourceDescriptions", AUDIOEVENTACTION.Play));
                            Global.window_skills.bResourceDescriptions = true;

                            Global.input_processed = true;
                            return;
                        }
                    }
                }
            }

            // Converts the cursor to tree coordinates: its offset from the screen centre divided
            // by zoom, minus the pan. With zoom 2, the cursor 100 pixels right of centre and
            // cameraTranslate.x at 30, tX is 50 - 30 = 20. This is the inverse of the transform
            // built in activate.
            float tX = ((Global.cursorX - Global.SCREEN_WIDTH / 2f) * (1 / cameraZoom)) - cameraTranslate.x;
            float tY = ((Global.cursorY - Global.SCREEN_HEIGHT / 2f) * (1 / cameraZoom)) - cameraTranslate.y;

            //This is reset button. If you single tap on the unique monument linking up the skill tree,
            //you may reset your skill tree.
            if (tX > -40 * Global.INTERFACE_SCALE_RATIO && tX < 20 * Global.INTERFACE_SCALE_RATIO &&
                tY > -130 * Global.INTERFACE_SCALE_RATIO && tY < -70 * Global.INTERFACE_SCALE_RATIO)
            {
                // The tap only starts a 0.2-second press here; update decides whether it opens the
                // reset window.
                selectAttempt = 0.2f;
                Global.input_processed = true;
                return;
            }
            else
            {
                for (int i = 0; i < skills.Count; i++)
                {
                    skills[i].processInput(cameraTranslate.x, cameraTranslate.y, cameraZoom);
                }

                // A double tap on empty tree area above the bottom strip pans to the tapped point.
                // The point is negated because the pan is subtracted in the conversion, so a pan
                // of -tX puts that point at the screen centre.
                if (Global.doubleTap && Global.cursorY < 400 * Global.INTERFACE_SCALE_RATIO && Global.currentSkill == null)
                {
                    tX = ((Global.cursorX - Global.SCREEN_WIDTH / 2f) * (1 / cameraZoom)) - cameraTranslate.x;
                    tY = ((Global.cursorY - Global.SCREEN_HEIGHT / 2f) * (1 / cameraZoom)) - cameraTranslate.y;
                    moveTo(new Vector2(-tX, -tY), cameraZoom);
                }
            }
        }

        // This step and the drag handling run even when input was already used this frame, so
        // pinch and drag keep working over the buttons.
        cameraZoom = Utilities.constrain(cameraZoom + Global.scaleFactor, 1f, 3f);
        // Zooming or dragging cancels a smooth move only after minCameraTimer has run out.
        if (Global.zooming && bInterp && minCameraTimer <= 0)
        {
            bInterp = false;
        }
        if (Global.dragging)
        {
            if (bInterp && minCameraTimer <= 0)
            {
                bInterp = false;
            }

            // Only set while dragging, so after release the last delta is kept and coasts down in
            // update.
            dragSpeed.x = Global.cursorX - Global.prevCursorX;
            dragSpeed.y = Global.cursorY - Global.prevCursorY;

        }
    }

    public void resetDragging()
    {
        prevX = Global.cursorX;
        prevY = Global.cursorY;
    }

    public void resetCamera()
    {
        // Only position and zoom are reset; a pending smooth move or leftover drag speed is left
        // as it is.
        cameraTranslate.x = 0;
        cameraTranslate.y = 0;
        cameraZoom = 1f;
    }

    public void update()
    {
        if (minCameraTimer > 0)
        {
            minCameraTimer -= Time.deltaTime;
        }

        if(selectAttempt > 0)
        {
            selectAttempt -= Time.deltaTime;
            // Releasing before the timer runs out, or holding until it runs out, both complete the
            // press. The reset window then opens only if ability 36 equals 1.
            if (selectAttempt <= 0 || Global.release)
            {
                selectAttempt = 0;
                if (Global.player.getAbility(36) == 1)
                {
                    Global.window_skills.openResetWindow();
                }
            }
            else if (Global.zooming)
            {
                selectAttempt = 0;
            }
            else if (Global.dragging)
            {
                // A drag cancels the press once the cursor has moved more than 15 scaled pixels
                // from where the touch began.
                double d = Mathf.Sqrt((Global.cursorX - Global.initialCursorX) * (Global.cursorX - Global.initialCursorX) + (Global.cursorY - Global.initialCursorY) * (Global.cursorY - Global.initialCursorY));
                if (d > 15 * Global.INTERFACE_SCALE_RATIO)
                {
                    selectAttempt = 0;
                }
            }
        }

        //camera movement using touch
        if (bInterp)//move to certain camera location smooth
        {
            float distanceToDestination = (cameraTranslate - interpLocation).magnitude;
            float zoomDif = Mathf.Abs(interpZoom - cameraZoom);
            if (distanceToDestination <= 1 && zoomDif <= 0.05f)//if near the point, reset to default state
            {
                bInterp = false;
            }
            else
            {
                // The step is counted per frame, not per second. It is 5% of the remaining
                // distance with a floor of 0.5, so 100 units away moves 5 and 4 units away moves
                // 0.5. The stop threshold of 1 keeps the floor from overshooting far.
                float lerpSpeed = 0.05f * distanceToDestination;
                lerpSpeed = lerpSpeed > 0.5f ? lerpSpeed : 0.5f;
                Vector2 dir = interpLocation - cameraTranslate;
                dir.Normalize();
                cameraTranslate.x = cameraTranslate.x + (dir.x * lerpSpeed);
                cameraTranslate.y = cameraTranslate.y + (dir.y * lerpSpeed);
                
                // Zoom closes a share of the remaining gap equal to 5% of that gap, with a floor
                // of 3%. A gap of 1 closes 5% per frame, and a gap of 0.2 closes 3%.
                zoomDif = 0.05f * zoomDif;
                zoomDif = zoomDif > 0.03f ? zoomDif : 0.03f;
                float dZoom = interpZoom - cameraZoom;
                cameraZoom += dZoom * zoomDif;
            }
        }
        else if (dragSpeed.magnitude != 0)
        {
            // Dividing by zoom keeps panning in step with the finger at any zoom level; the 0.5
            // factor halves it.
            cameraTranslate.x += dragSpeed.x * 0.5f * (1 / cameraZoom);
            cameraTranslate.y += dragSpeed.y * 0.5f * (1 / cameraZoom);

            // Decays by 5% per frame and snaps to zero below 1 scaled pixel so the loop ends.
            dragSpeed *= 0.95f;
            if (dragSpeed.magnitude <= 1 * Global.INTERFACE_SCALE_RATIO)
            {
                dragSpeed = Vector2.zero;
            }
        }
    }

    public float getZoom()
    {
        return cameraZoom;
    }

    public void activate()
    {
        // Clamping here also pulls the view back inside the limits after zoom changes or drag
        // coasting, which do not clamp on their own.
        cameraTranslate.x = Utilities.constrain(cameraTranslate.x, -cameraLimits.x + (1f / cameraZoom) * Global.SCREEN_HALF_WIDTH, cameraLimits.x + (1f / cameraZoom) * -Global.SCREEN_HALF_WIDTH);
        cameraTranslate.y = Utilities.constrain(cameraTranslate.y, -cameraLimits.y - 20 * Global.INTERFACE_SCALE_RATIO + (1f / cameraZoom) * Global.SCREEN_HALF_HEIGHT, cameraLimits.y + (1f / cameraZoom) * -Global.SCREEN_HALF_HEIGHT);
        OpenGLUtils.push();
        // The four transforms combine to a shift to the screen centre, then scaling by zoom, then
        // a shift by the pan. A tree point p is drawn at centre + zoom * (p + cameraTranslate),
        // which matches the inverse used for tX and tY. The push here must be matched by
        // deactivate.
        OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH + cameraTranslate.x, Global.SCREEN_HALF_HEIGHT + cameraTranslate.y, 0);
        OpenGLUtils.translate(-cameraTranslate.x, -cameraTranslate.y, 0);
        OpenGLUtils.scale(cameraZoom, cameraZoom, 1);
        OpenGLUtils.translate(cameraTranslate.x, cameraTranslate.y, 0);
    }
    public void deactivate()
    {
        OpenGLUtils.pop();
    }

    public Vector2 getCameraPos()
    {
        return new Vector2(cameraTranslate.x, cameraTranslate.y);
    }
}
