/*
 * Describes one tutorial step: images, an optional message box, hint band or instruction text,
 * square interaction areas stored as Vector3 (x, y center, z half-size), and an integer end type
 * that decides what completes the step. TutorialSystem polls checkSlideEnd on input frames and
 * calls render each draw, and it reads back the flags set by the argument-less setters to carry
 * the touched area from one slide to the next. checkSlideEnd reads and writes the shared Global
 * input state, in several paths marking input as processed or clearing the continuous-touch flag.
 * A nonzero activation time delays the slide's appearance, and activeTime limits how long the
 * timed end types keep it up.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialSlide {
    
    // --------- worldspace areas -------->

    public TutorialSlide(TutorialHintBand _hintBand, float _activationTime, float _activeTime)
    {
        // Hint-band slide: end type 10 makes it purely timed, and its image and area lists are
        // empty, so render draws only the band.
        hintBand = _hintBand;
        images = new List<TutorialImage>();
        messageBox = null;
        interactionAreas = new List<Vector3>();
        slideEndType = 10;
        activationTimer = _activationTime;
        activeTime = _activeTime;
        bPauseGame = false;
        tutText = null;
        battleEvent = WindowGame.BattleEvent.EVENT_NONE;
    }
    
    /// <summary>
    /// Constructors that take no activeTime set it to 0, so timed end types 4, 5 and 10 finish on
    /// their first check. Constructors without a message box or hint band leave those fields null,
    /// and render skips them.
    /// </summary>
    public TutorialSlide(List<TutorialImage> _images, TutorialMessageBox _messageBox, List<Vector3> _interactionAreas, int _slideEndType, float _activationTime, float _activeTime, bool _bPauseGame)
    {
        images = _images;
        messageBox = _messageBox;
        interactionAreas = _interactionAreas;
        slideEndType = _slideEndType;
        activationTimer = _activationTime;
        activeTime = _activeTime;
        bPauseGame = _bPauseGame;
        tutText = null;
        battleEvent = WindowGame.BattleEvent.EVENT_NONE;
    }

    public TutorialSlide(List<TutorialImage> _images, TutorialMessageBox _messageBox, List<Vector3> _interactionAreas, int _slideEndType, float _activationTime, bool _bPauseGame)
    {
        images = _images;
        messageBox = _messageBox;
        interactionAreas = _interactionAreas;
        slideEndType = _slideEndType;
        activationTimer = _activationTime;
        // activeTime 0 means a type-4 slide ends the first time the time switch is reached.
        this.activeTime = 0;
        bPauseGame = _bPauseGame;
        tutText = null;
        battleEvent = WindowGame.BattleEvent.EVENT_NONE;
    }
    
    public TutorialSlide(List<TutorialImage> _images, TutorialMessageBox _messageBox, List<Vector3> _interactionAreas, int _slideEndType)
    {
        images = _images;
        messageBox = _messageBox;
        interactionAreas = _interactionAreas;
        slideEndType = _slideEndType;
        activationTimer = 0.0f;
        activeTime = 0;
        bPauseGame = false;
        tutText = null;
        battleEvent = WindowGame.BattleEvent.EVENT_NONE;
    }
    
    /// <summary>
    /// Only the hint-band constructor sets hintBand, and this one also leaves messageBox at null.
    /// </summary>
    public TutorialSlide(List<TutorialImage> _images, List<Vector3> _interactionAreas, int _slideEndType, float _activationTime, float _activeTime, bool _bPauseGame)
    {
        images = _images;
        interactionAreas = _interactionAreas;
        slideEndType = _slideEndType;
        activationTimer = _activationTime;
        activeTime = _activeTime;
        bPauseGame = _bPauseGame;
        tutText = null;
        battleEvent = WindowGame.BattleEvent.EVENT_NONE;
    }

    public TutorialSlide(List<TutorialImage> _images, List<Vector3> _interactionAreas, int _slideEndType, float _activationTime, bool _bPauseGame)
    {
        images = _images;
        interactionAreas = _interactionAreas;
        slideEndType = _slideEndType;
        activationTimer = _activationTime;
        activeTime = 0;
        bPauseGame = _bPauseGame;
        tutText = null;
        battleEvent = WindowGame.BattleEvent.EVENT_NONE;
    }
    
    public TutorialSlide(List<TutorialImage> _images, List<Vector3> _interactionAreas, int _slideEndType)
    {
        images = _images;
        interactionAreas = _interactionAreas;
        slideEndType = _slideEndType;
        activationTimer = 0.0f;
        activeTime = 0;
        bPauseGame = false;
        tutText = null;
        battleEvent = WindowGame.BattleEvent.EVENT_NONE;
    }

    // show tutorial screen in menu
    public TutorialSlide(List<TutorialImage> _images, List<Vector3> _interactionAreas, int _slideEndType, float _activationTime, bool _bPauseGame, string textEvent, Vector2 _textPos)
    {
        images = _images;
        interactionAreas = _interactionAreas;
        slideEndType = _slideEndType;
        activationTimer = _activationTime;
        activeTime = 0;
        bPauseGame = _bPauseGame;

        // The text position is scaled by the interface ratio here, in the same way the camera
        // location is scaled in setCameraMovement.
        textPos = new Vector2(_textPos.x, _textPos.y);
        textPos *= Global.INTERFACE_SCALE_RATIO;

        // If the event isn't found, tutText stays null, textLines is never set, and render skips
        // the text block.
        tutText = Global.campaignText.getEvent(textEvent);

        if (tutText != null)
            textLines = tutText.getDescription();

        battleEvent = WindowGame.BattleEvent.EVENT_NONE;
    }

    public void setCameraMovement(Vector2 location, float zoom)
    {
        // Only the location is scaled; the zoom value is passed on unchanged.
        bMoveCamera = true;
        camLocation = location * Global.INTERFACE_SCALE_RATIO;
        camZoom = zoom;
    }

    public bool getMoveCamera()
    {
        return bMoveCamera;
    }

    public void moveCamera()
    {
        // Requires Global.window_skills to be set; TutorialSystem calls this only for slides that
        // were given a camera movement.
        Global.window_skills.moveCamera(camLocation, camZoom);
    }

    public void disableSkillsCamera()
    {
        bDisableSkillsCamera = true;
    }

    public bool getSkillsCameraState()
    {
        return bDisableSkillsCamera;
    }

    public void saveAreaBlock()
    {
        bBlockArea = true;
    }

    public bool getBlockAreaFlag()
    {
        return bBlockArea;
    }

    public void eventBasedProgress()
    {
        bEventBasedProgress = true;
    }

    public bool getEventBasedProgress()
    {
        return bEventBasedProgress;
    }

    public void baseOnAreaBlock()
    {
        bUseAreaBlock = true;
    }

    public void baseOnPrevious()
    {
        bBasedOnPrevious = true;
    }

    public void useEventLocation()
    {
        bUseEventLocation = true;
    }

    public bool getUseEventLocation()
    {
        return bUseEventLocation;
    }

    public bool getBasedOnPrevious()
    {
        return bBasedOnPrevious;
    }

    public void linkToSkillTree()
    {
        bLinkToSkillTree = true;
    }

    public bool getLinkToSkillTree()
    {
        return bLinkToSkillTree;
    }

    public int getSlideEndType()
    {
        return slideEndType;
    }

    public void setInteractionAreas(List<Vector3> areas)
    {
        // Replaces the list reference; TutorialSystem passes freshly built lists here for slides
        // that are based on the previous touch or use a swipe area.
        interactionAreas = areas;
    }

    /// <summary>
    /// The event fires only when the slide ends through an interactive message box closing, or
    /// through a single tap with end type 0.
    /// </summary>
    public void addGameEvent(WindowGame.BattleEvent type)
    {
        battleEvent = type;
    }

    public void savePosition()
    {
        bSavePosition = true;
    }

    public bool savePositionState()
    {
        return bSavePosition;
    }

    public void notifyAI()
    {
        bNotifyAI = true;
    }

    public bool getNotifyAIState()
    {
        return bNotifyAI;
    }

    public void tacticalSwipeArea()
    {
        bTacticalSwipeArea = true;
    }

    public bool getTacticalSwipeArea()
    {
        return bTacticalSwipeArea;
    }

    /// <summary>
    /// Offsets every image, and moves the message box by y only; x does not affect it.
    /// </summary>
    public void setImageOffset(float x, float y)
    {
        for (int a = 0; a < images.Count; a++)
        {
            images[a].setOffset(x, y);
        }

        if (messageBox != null)
        {
            // setLocation rebuilds the window at the shifted position without rescaling it.
            messageBox.setLocation(messageBox.getLocation() + new Vector2(0, y));
        }
    }
    
    /// <summary>
    /// This overload moves only the images and leaves the message box where it is.
    /// </summary>
    public void setImageOffset(float x, float y, bool _specialAlignment)
    {
        for (int a = 0; a < images.Count; a++)
        {
            images[a].setOffset(x, y, _specialAlignment);
        }
    }

    // returns true when timer runs out or player interaction completes slide
    public bool checkSlideEnd()
    {
       
        // Type 10 is purely timed. With activeTime 2 and a frame delta of 0.5, the first four
        // calls return false (2 to 1.5, 1, 0.5, 0) and the fifth returns true.
        if (slideEndType == 10)
        {
            if (activeTime <= 0)
            {
                return true;
            }
            else
            {
                activeTime -= Global.FPStimeDelta;
                return false;
            }
        }
        
        // For type -1, no switch case below matches, so the only way such a slide ends is the
        // interactive message box closing.
        if (slideEndType == -1)
        {
            Global.continuousTouch = false;
        }
        
        // An interactive box consumes its input through update; once its window is no longer
        // alive, the slide ends, firing its battle event first.
        if (messageBox != null)
        {
            if (messageBox.interactiveWindow())
            {
                if (!messageBox.update())
                {
                    // event activation at the end
                    if (battleEvent != WindowGame.BattleEvent.EVENT_NONE)
                    {
                        Global.window_game.activateGameEvent(battleEvent);
                    }
                    return true;
                }
            }
        }
       
        // interaction clicks        
        if (!Global.input_processed || Global.continuousTouch)
        {
            // The area test runs only when the current input hasn't been consumed yet or a
            // continuous touch is in progress.
            bool touchCardBounds = false;
            for (int a = 0; a < interactionAreas.Count; a++)
            {
                Vector3 refLoc = interactionAreas[a];
                // Each area is a square around its center: (300, 200, 50) covers x 250 to 350 and
                // y 150 to 250.
                Vector2 bottomLeft = new Vector2(refLoc.x - refLoc.z, refLoc.y - refLoc.z);
                Vector2 upperRight = new Vector2(refLoc.x + refLoc.z, refLoc.y + refLoc.z);

                if (Global.cursorX >= bottomLeft.x && Global.cursorX <= upperRight.x &&
                   Global.cursorY >= bottomLeft.y && Global.cursorY <= upperRight.y)
                {
                    // The blocked-area test depends only on the cursor, so a touch inside the
                    // blocked area is rejected by every area it falls in and never counts as
                    // inside.
                    if (bUseAreaBlock)
                    {
                        Vector3 blockedArea = Global.currentChapter.getTutorialSystem().blockedArea;
                        if (Global.cursorX >= blockedArea.x - blockedArea.z && Global.cursorX <= blockedArea.x + blockedArea.z &&
                          Global.cursorY >= blockedArea.y - blockedArea.z && Global.cursorY <= blockedArea.y + blockedArea.z)
                        {
                            continue;
                        }
                    }
                    touchCardBounds = true;
                    break;
                }
            }

            // A touch outside all areas is consumed and the slide stays up. Returning here also
            // skips the time-based switch below for that frame.
            if (!touchCardBounds)
            {
                Global.input_processed = true;
                Global.continuousTouch = false;
                return false;
            }

            // standard ending configs
            switch (slideEndType)
            {
                // Type 0 needs a single tap inside an area, and it is the only tap type that fires
                // the battle event.
                case 0:
                    if (Global.singleTap)
                    {
                        // event activation at the end
                        if (battleEvent != WindowGame.BattleEvent.EVENT_NONE)
                        {
                            Global.window_game.activateGameEvent(battleEvent);
                        }
                        return true;
                    }
                    break;
                    
                // Type 1 accepts only a double tap; types 2 and 3 both accept either kind of tap.
                case 1:
                    if (Global.doubleTap)
                    {
                        return true;
                    }
                    break;
                    
                case 2:
                    if (Global.singleTap || Global.doubleTap)
                    {
                        return true;
                    }
                    break;
                
                case 3:
                    if (Global.singleTap || Global.doubleTap)
                    {
                        return true;
                    }
                    break;
                
                // Type 5 ends at once on any unconsumed touch inside an area, consuming it;
                // otherwise its timer below ends it.
                case 5:
                    Global.input_processed = true;
                    return true;
                
                // Type 6 also accepts an ongoing continuous touch, in addition to either kind of
                // tap.
                case 6:
                    if (Global.singleTap || Global.doubleTap || Global.continuousTouch)
                    {
                        return true;
                    }
                    break;
                // Type 9 is like type 2, but it also consumes the input.
                case 9:
                    if (Global.singleTap || Global.doubleTap)
                    {
                        Global.input_processed = true;
                        return true;
                    }
                    break;
                case 11: // continual touch to resolve, z slide to cards on continue (not normal cards)
                    if (Global.continuousTouch)
                    {
                        return true;
                    }
                    break;
                
                default:
                    break;
            }
            
        }

        // time-based configs
        switch (slideEndType)
        {
            // Types 4 and 5 count activeTime down by the frame delta and end once it reaches zero
            // or below.
            case 4:
                if (activeTime <= 0)
                {
                    return true;
                }
                activeTime -= Global.FPStimeDelta;
                break;
            case 5:
                if (activeTime <= 0)
                {
                    return true;
                }
                activeTime -= Global.FPStimeDelta;
                break;
                
            // Type 7 ends after 0.5 s of accumulated dragging. dragTime is not reset when a drag
            // stops, so separate drags add up. With a delta of 0.125, the fifth dragging frame
            // sees 0.5 and ends the slide. Input is marked processed on every frame.
            case 7:
                if (Global.dragging)
                {
                    if (dragTime >= 0.5f)
                    {
                        dragTime = 0.0f;
                        return true;
                    }
                    dragTime += Global.FPStimeDelta;
                }
                Global.input_processed = true;
                break;
                
            // Type 8 works the same way as type 7, but it times zooming with zoomTime.
            case 8:
                if (Global.zooming)
                {
                    if (zoomTime >= 0.5f)
                    {
                        zoomTime = 0.0f;
                        return true;
                    }
                    zoomTime += Global.FPStimeDelta;
                }
                Global.input_processed = true;
                break;
                
            default:
                break;
        }
        
        return false;
    }

    public void render()
    {
        // images
        for (int a = 0; a < images.Count; a++)
        {
            TutorialImage image = images[a];
            
            // With an area block, an image is hidden only when its location's x and y exactly
            // equal the blocked area's, so both must come from the same values.
            if (bUseAreaBlock)
            {
                Vector3 blockedArea = Global.currentChapter.getTutorialSystem().blockedArea;
                if (image.getLocation().x == blockedArea.x && image.getLocation().y == blockedArea.y)
                {
                    continue;
                }
                else
                {
                    images[a].render();
                }
            }
            else if (bTacticalSwipeArea)
            {
                // With a swipe area, only images on the same row (equal y) as the previously
                // touched area are drawn.
                Vector3 prevTouch = Global.currentChapter.getTutorialSystem().prevSlideTouch;
                if (image.getLocation().y == prevTouch.y)
                {
                    images[a].render();
                }
            }
            else
            {
                images[a].render();
            }
        }

        // message box
        if (messageBox != null)
        {
            messageBox.render();
        }

        // tutorial hint band
        if (hintBand != null)
        {
            hintBand.render();
        }

        // tutorial instruction strings
        if (tutText != null)
        {
            // Each line is printed one small-font height lower: with textPos.y 400 and ratio 1,
            // lines go at 400, 380 and 360. print's y counts up from the bottom, so subtracting
            // moves each line down the screen.
            for (int a = 0; a < textLines.Count; a++)
            {
                TextController.instance.setFont(TextController.FontType.MEDIUM_FONT);

                TextController.instance.centerAlignment();

                TextController.instance.print(textPos.x, textPos.y - a * TextController.instance.getFontSize(), textLines[a]);

                // Properties are reset after every line, which is why the font and alignment are
                // set again on each pass.
                TextController.instance.resetProperties();
            }
        }
    }

    public bool getPauseGame()
    {
        return bPauseGame;
    }
    
    public float getActivationTimer()
    {
        return activationTimer;
    }

    public List<Vector3> getInteractionAreas()
    {
        return interactionAreas;
    }
        
    // PRIVATE VARS
    List<TutorialImage> images;
    /// <summary>
    /// Each entry is a square area: x and y are its center and z is its half side length.
    /// </summary>
    List<Vector3> interactionAreas;
    TutorialMessageBox messageBox; // optional goal message box
    TutorialHintBand hintBand;
    
    bool bPauseGame;

    Vector2 textPos;
    ChapterTextContainer tutText;
    List<string> textLines;
    
    WindowGame.BattleEvent battleEvent;
    /// <summary>
    /// Selects the ending rule in checkSlideEnd: 0 to 3, 6, 9 and 11 are tap or touch types, 4 and
    /// 10 are timed, 5 is a tap or the timer, 7 is dragging, 8 is zooming, and -1 ends only through
    /// the message box.
    /// </summary>
    int slideEndType;
    float activationTimer;
    float activeTime;
    bool bBasedOnPrevious;
    bool bBlockArea;
    bool bUseAreaBlock;
    bool bLinkToSkillTree;
    bool bEventBasedProgress;
    bool bUseEventLocation;
    bool bSavePosition;
    bool bTacticalSwipeArea;
    bool bMoveCamera;
    Vector2 camLocation;
    float camZoom;
    bool bDisableSkillsCamera;

    // swipe/zoom aux variables
    float dragTime;
    /// <summary>
    /// Both accumulate frame time toward the 0.5 s threshold, and they are reset only when that
    /// threshold is reached.
    /// </summary>
    float zoomTime;
    // AI
    bool bNotifyAI;
}
