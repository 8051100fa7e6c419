/*
 * Runs a list of TutorialSlides in order. nextSlide advances the index and starts a countdown from
 * the slide's activation time; process runs that countdown, holding while Global.PAUSE_GAME is
 * set, then makes the slide current and applies any carry-over from the previously touched area.
 * processInput asks the current slide whether it has ended, records which interaction area held
 * the cursor, and either advances or, for event-based slides, just clears the current slide. The
 * expected per-frame calls are process, processInput and render, with getCurrentSlide and
 * getPauseGame available to callers.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialSystem {
    
    // --------- worldspace areas -------->

    public TutorialSystem()
    {
        slides = new List<TutorialSlide>();
        
        // -1 means no slide is selected; nextSlide increments it to 0 for the first slide.
        slideNo = -1;
        currentSlide = null;
        bSlidePending = false;
        // A system with no slides counts as finished.
        bFinished = true;
        
    }

    /// <summary>
    /// Starts the first slide's countdown immediately through init.
    /// </summary>
    public TutorialSystem(List<TutorialSlide> inputSlides)
    {
        init(inputSlides);
    }

    public void init(List<TutorialSlide> inputSlides)
    {
        init(inputSlides, false);
    }

    public void init(List<TutorialSlide> inputSlides, bool bWait)
    {
        slides = inputSlides;
        bSlidePending = false;
        
        slideNo = -1;
        
        // An empty list leaves the system finished, with no current slide.
        if (slides.Count > 0)
        {
            bFinished = false;
            // With bWait set, the index stays at -1 until a later nextSlide or activateSlide call
            // starts the first slide.
            if (!bWait)
            {
                nextSlide();
            }
        }
        else
        {
            currentSlide = null;
            bFinished = true;
            slideNo = -1;
        }
    }

    public void processInput()
    {
        // While a slide's countdown is pending, currentSlide is null, so no input is checked.
        if (!bFinished && !bSlidePending && currentSlide != null)
        {
            if (currentSlide.checkSlideEnd())
            {
                // save location
                if (currentSlide.savePositionState() || currentSlide.getBlockAreaFlag())
                {
                    // check which pair of bounding areas the input is in
                    List<Vector3> areas = currentSlide.getInteractionAreas();
                    // Finds the area under the cursor with the same square test the slide uses. If
                    // no area contains the cursor, for example when a timer ended the slide,
                    // prevSlideTouch and blockedArea keep their old values.
                    for (int a = 0; a < areas.Count; a++)
                    {
                        Vector3 refLoc = areas[a];
                        Vector2 bottomLeft = new Vector2(refLoc.x - refLoc.z, refLoc.y - refLoc.z);
                        Vector2 upperRight = new Vector2(refLoc.x + refLoc.z, refLoc.y + refLoc.z);

                        if (Global.cursorX >= bottomLeft.x && Global.cursorX <= upperRight.x &&
                           Global.cursorY >= bottomLeft.y && Global.cursorY <= upperRight.y)
                        {
                            prevSlideTouch = refLoc;
                            // signal player input to AI

                            if (currentSlide.getNotifyAIState())
                            {
                                // The lane is derived from the area's y: with y 350, a card height
                                // of 50 and a cell height of 100, the value is (350 - 50) / 100 =
                                // 3.
                                Global.window_game.getAI().tutLane = (int)(refLoc.y - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT;
                            }

                            if (currentSlide.getBlockAreaFlag())
                            {
                                blockedArea = refLoc;
                            }
                            break;
                        }
                    }
                }

                // An event-based slide only clears currentSlide: slideNo stays, the system isn't
                // finished, and nothing progresses until outside code calls nextSlide or
                // activateSlide.
                if (!currentSlide.getEventBasedProgress())
                {
                    if (currentSlide.getLinkToSkillTree())
                    {
                        Global.window_skills.tutorialScript();
                    }
                   
                    // sliding - forward
                    nextSlide();
                }
                else
                {
                    currentSlide = null;
                }
            }
        }
    }

    public void process()
    {
        if (bSlidePending)
        {
            if (slideTimer <= 0.0f)
            {
                slideTimer = 0.0f;
                bSlidePending = false;
                // The countdown is over, so the pending slide becomes current.
                currentSlide = slides[slideNo];

                // The slide's only area becomes the previously touched one, and its images are
                // shifted by that area's x and y.
                if (currentSlide.getBasedOnPrevious())
                {
                    List<Vector3> tempList = new List<Vector3>();
                    tempList.Add(prevSlideTouch);
                    currentSlide.setInteractionAreas(tempList);
                    currentSlide.setImageOffset(prevSlideTouch.x, prevSlideTouch.y);
                }

                // create a new set of interactable areas defined over the sliding card and next card
                if (currentSlide.getTacticalSwipeArea())
                {
                    List<Vector3> tempList = new List<Vector3>();
                    tempList.Add(prevSlideTouch);
                    // Second area is the touched square shifted right by one full width (x + 2z),
                    // covering the neighbouring card. For (300,200,50) it is (400,200,50).
                    tempList.Add(new Vector3(prevSlideTouch.x + 2.0f * prevSlideTouch.z, prevSlideTouch.y, prevSlideTouch.z));
                    currentSlide.setInteractionAreas(tempList);
                }

                if (currentSlide.getMoveCamera())
                {
                    currentSlide.moveCamera();
                }

                if (Global.window_game != null)
                {
                    Global.window_game.closeHelpSystem();
                }
            }
            else if (!Global.PAUSE_GAME)
            {
                // The countdown is frozen while the game is paused.
                slideTimer -= Global.FPStimeDelta;
            }
        }
    }

    public void render()
    {
        if (currentSlide != null)
        {
            currentSlide.render();
        }
    }

    /// <summary>
    /// Setting the index to n - 1 lets nextSlide land on n: for n = 3 the index becomes 2, and
    /// nextSlide makes slide 3 pending. If n is at or past the end, the tutorial finishes instead.
    /// </summary>
    public void activateSlide(int n)
    {
        // the new slide will be activated on the next nextSlide call
        slideNo = n - 1;

        // activate that slide
        nextSlide();

    }
    
    public void nextSlide()
    {
        slideNo++;
        currentSlide = null;
        // Running past the last slide finishes the tutorial and resets the index.
        if (slideNo >= slides.Count)
        {
            slideNo = -1;
            bFinished = true;
        }
        else
        {
            slideTimer = slides[slideNo].getActivationTimer();
            bSlidePending = true;
        }
    }
    
    public bool getPauseGame()
    {
        if (currentSlide != null)
        {
            return currentSlide.getPauseGame();
        }
        return false;
    }

    public TutorialSlide getCurrentSlide()
    {
        return currentSlide;
    }

    public int getCurrentSlideNo()
    {
        return slideNo;
    }

    public bool slidePending()
    {
        // Returns false once the timer reaches zero, even though process may not yet have made the
        // slide current.
        if (bSlidePending && slideTimer > 0.0f)
        {
            return true;
        }
        return false;
    }

    public float getTimeUntilNextSlide()
    {
        if (slideTimer > 0)
        {
            return slideTimer;
        }
        return 0.0f;
    }

    public List<TutorialSlide> getSlides()
    {
        return slides;
    }

    public bool getDisableSkillsCamera()
    {
        if (currentSlide != null)
        {
            return currentSlide.getSkillsCameraState();
        }
        return false;
    }

    // PRIVATE VARS  
    bool bFinished;       // end of tutorial
    bool bSlidePending;   // slide display countdown active
    int slideNo;
    TutorialSlide currentSlide;
    List<TutorialSlide> slides;
    // holds information about tactical areas to enable AI awareness
    public Vector3 prevSlideTouch;
    /// <summary>
    /// Both are public and are set in processInput. TutorialSlide.render reads them through the
    /// chapter's tutorial system to filter images, and process uses prevSlideTouch to build
    /// carried-over areas.
    /// </summary>
    public Vector3 blockedArea;
    // --------- worldspace areas -------->
    float slideTimer;
}
