/*
 * Builds the scripted tutorial that runs for a given level number, or for the skills menu, and
 * hands it to a fresh tutorial controller. For the chosen case it creates the on-screen pieces
 * (message boxes, arrow, circle and overlay images, hint bands), groups them into one list per
 * slide together with a list of scaled camera vectors, and wraps each group in a TutorialSlide.
 * The slides are then added to a list in the order they are meant to play and passed to
 * TutorialSystem.init. Every call first replaces tutorialController and resets the static
 * WindowGame.extraPower, so nothing from a previous level carries over. Some cases also read
 * global player state (archer level tries, campaign challenge levels, the dynamic upgrading flag)
 * and the gameType member to decide whether any slides are built and which ones.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class ButtonLevel {
    /// <summary>
    /// Sets up the tutorial for one level. The switch picks the case by level number; values with
    /// no case fall to default, which builds slides only under a versus-mode condition. A case that
    /// never reaches tutorialController.init leaves the new controller without any slides handed to
    /// it by this method. Callers that read tutorialController right after this call get the new
    /// instance, never the one from an earlier level.
    /// </summary>
    public void initTutorialSystem(int level) {
        // Made unconditionally before the switch, so every path, including ones that build
        // nothing, ends with a new controller rather than the previous level's one.
        tutorialController = new TutorialSystem();
        // Reset to zero on every call. Only cases 0 and 2 assign a different value below (5 and
        // 2), so every other level, and the skills menu, starts with 0.
        WindowGame.extraPower = 0.0f;
        // Each case builds its pieces in local variables and ends with a single init call. Objects
        // that are created but never added to the slide list passed to init have no effect on what
        // plays.
        switch(level) {
            // Builds nothing: the controller from the line above stays as it is, with no init
            // call.
            case -1:
                break;
            // skills menu
            case 100:
                // Skills menu tutorial. Each message box takes its text from Global.tutorialText
                // by key and a raw position that is not multiplied by INTERFACE_SCALE_RATIO here,
                // unlike the camera vectors further down. Most boxes pass true as the third
                // argument; slides 2, 3 and 12 use the two-argument form.
                TutorialMessageBox slide0Skills = new TutorialMessageBox(Global.tutorialText.getText("tut_skills_slide0"), new Vector2(400,240),true);
                TutorialMessageBox slide1Skills = new TutorialMessageBox(Global.tutorialText.getText("tut_skills_slide1"), new Vector2(400,240),true);
                // These two boxes leave out the boolean argument and so take whatever the
                // two-argument constructor does; both sit at (130,320), lower on the screen than
                // the centred boxes above.
                TutorialMessageBox slide2Skills = new TutorialMessageBox(Global.tutorialText.getText("tut_skills_slide2"), new Vector2(130,320));
                TutorialMessageBox slide3Skills = new TutorialMessageBox(Global.tutorialText.getText("tut_skills_slide3"), new Vector2(130,320));
                TutorialMessageBox slide4Skills = new TutorialMessageBox(Global.tutorialText.getText("tut_skills_slide4"), new Vector2(130,120),true);
                TutorialMessageBox slide5Skills = new TutorialMessageBox(Global.tutorialText.getText("tut_skills_slide5"), new Vector2(100,300),true);
                TutorialMessageBox slide6Skills = new TutorialMessageBox(Global.tutorialText.getText("tut_skills_slide6"), new Vector2(700,225),true);
                TutorialMessageBox slide7Skills = new TutorialMessageBox(Global.tutorialText.getText("tut_skills_slide7"), new Vector2(100,225),true);
                TutorialMessageBox slide8Skills = new TutorialMessageBox(Global.tutorialText.getText("tut_skills_slide8"), new Vector2(400,220),true);
                // Arrow images take a sprite key, a position, a rotation in degrees (90 here), a
                // size and a flag. This arrow is placed in the list of the slide built as slide10,
                // not beside the message box with the same index.
                TutorialImage image0Skills = new TutorialImage("tut_arrow", new Vector2(130,380), 90, new Vector2(30,30),true);
                TutorialMessageBox slide9Skills = new TutorialMessageBox(Global.tutorialText.getText("tut_skills_slide9"), new Vector2(150,220),true);
                // image1Skills and image2Skills share the same sprite, position, rotation and size
                // but are two separate objects, so each of the two slides that shows this arrow
                // holds its own instance.
                TutorialImage image1Skills = new TutorialImage("tut_arrow", new Vector2(600,380), 90, new Vector2(30,30),true);
                TutorialMessageBox slide10Skills = new TutorialMessageBox(Global.tutorialText.getText("tut_skills_slide10"), new Vector2(600,190),true);
                TutorialImage image2Skills = new TutorialImage("tut_arrow", new Vector2(600,380), 90, new Vector2(30,30),true);
                TutorialMessageBox slide11Skills = new TutorialMessageBox(Global.tutorialText.getText("tut_skills_slide11"), new Vector2(600,220),true);
                // Circle images use rotation 0. This one at (400,225) lines up with
                // calibrateCameraSlide14 (400,225,40), and image4Skills at (260,55) lines up with
                // calibrateCameraSlide15 (260,55,25); moving a circle means moving the matching
                // camera vector too.
                TutorialImage image3Skills = new TutorialImage("tut_circle", new Vector2(400,225), 0, new Vector2(50,50),true);
                TutorialMessageBox slide12Skills = new TutorialMessageBox(Global.tutorialText.getText("tut_skills_slide12"), new Vector2(200,225));
                TutorialImage image4Skills = new TutorialImage("tut_circle", new Vector2(260,55), 0, new Vector2(50,50),true);
                TutorialImage image5Skills = new TutorialImage("tut_arrow",new Vector2(50,380), 120,new Vector2(30,30),true);
                TutorialMessageBox slide13Skills = new TutorialMessageBox(Global.tutorialText.getText("tut_skills_slide13"), new Vector2(200,225),true);
                // One image list per slide, numbered by slide rather than by image. Most stay
                // empty and are still passed, as empty lists and not null, to the TutorialSlide
                // constructors below.
                List<TutorialImage> glowWinButtonsSlide0Skills = new List<TutorialImage>();
                List<TutorialImage> chosenGlyphSlide1Skills = new List<TutorialImage>();
                List<TutorialImage> circlesSlide2Skills = new List<TutorialImage>();
                List<TutorialImage> circlesSlide3Skills = new List<TutorialImage>();
                List<TutorialImage> circlesSlide4Skills = new List<TutorialImage>();
                List<TutorialImage> circlesSlide5Skills = new List<TutorialImage>();
                List<TutorialImage> circleSlide6Skills = new List<TutorialImage>();
                List<TutorialImage> circlesSlide7Skills = new List<TutorialImage>();
                List<TutorialImage> circlesSlide8Skills = new List<TutorialImage>();
                List<TutorialImage> circlesSlide9Skills = new List<TutorialImage>();
                List<TutorialImage> circlesSlide10Skills = new List<TutorialImage>();
                // Image and message indices do not match slide indices here: image0Skills goes to
                // slide 10's list, image1Skills to slide 11's, image2Skills to slide 12's,
                // image3Skills to 14, image4Skills to 15 and image5Skills to 16.
                circlesSlide10Skills.Add(image0Skills);
                List<TutorialImage> circlesSlide11Skills = new List<TutorialImage>();
                circlesSlide11Skills.Add(image1Skills);
                List<TutorialImage> circlesSlide12Skills = new List<TutorialImage>();
                circlesSlide12Skills.Add(image2Skills);
                List<TutorialImage> circlesSlide13Skills = new List<TutorialImage>();
                List<TutorialImage> circlesSlide14Skills = new List<TutorialImage>();
                circlesSlide14Skills.Add(image3Skills);
                List<TutorialImage> circlesSlide15Skills = new List<TutorialImage>();
                circlesSlide15Skills.Add(image4Skills);
                List<TutorialImage> circlesSlide16Skills = new List<TutorialImage>();
                circlesSlide16Skills.Add(image5Skills);
                // Each slide gets a list of camera vectors. All three components are multiplied by
                // the scalar INTERFACE_SCALE_RATIO, so with a ratio of 2 the vector (400,240,120)
                // becomes (800,480,240); the third component scales together with x and y.
                List<Vector3> calibrateCameraSlide0 = new List<Vector3>();
                calibrateCameraSlide0.Add(new Vector3(400,240,120)*Global.INTERFACE_SCALE_RATIO);
                List<Vector3> calibrateCameraSlide1 = new List<Vector3>();
                calibrateCameraSlide1.Add(new Vector3(400,240,120)*Global.INTERFACE_SCALE_RATIO);
                List<Vector3> calibrateCameraSlide2 = new List<Vector3>();
                // Slides 2 and 3 use the same x and y as slides 0 and 1 but a third component of
                // 400 instead of 120.
                calibrateCameraSlide2.Add(new Vector3(400,240,400)*Global.INTERFACE_SCALE_RATIO);
                List<Vector3> calibrateCameraSlide3 = new List<Vector3>();
                calibrateCameraSlide3.Add(new Vector3(400,240,400)*Global.INTERFACE_SCALE_RATIO);
                List<Vector3> calibrateCameraSlide4 = new List<Vector3>();
                calibrateCameraSlide4.Add(new Vector3(130,120,120)*Global.INTERFACE_SCALE_RATIO);
                List<Vector3> calibrateCameraSlide5 = new List<Vector3>();
                calibrateCameraSlide5.Add(new Vector3(650,300,100)*Global.INTERFACE_SCALE_RATIO);
                List<Vector3> calibrateCameraSlide6 = new List<Vector3>();
                calibrateCameraSlide6.Add(new Vector3(650,170,100)*Global.INTERFACE_SCALE_RATIO);
                List<Vector3> calibrateCameraSlide7 = new List<Vector3>();
                calibrateCameraSlide7.Add(new Vector3(130,240,100)*Global.INTERFACE_SCALE_RATIO);
                List<Vector3> calibrateCameraSlide8 = new List<Vector3>();
                calibrateCameraSlide8.Add(new Vector3(400,240,120)*Global.INTERFACE_SCALE_RATIO);
                List<Vector3> calibrateCameraSlide9 = new List<Vector3>();
                calibrateCameraSlide9.Add(new Vector3(400,250,120)*Global.INTERFACE_SCALE_RATIO);
                List<Vector3> calibrateCameraSlide10 = new List<Vector3>();
                calibrateCameraSlide10.Add(new Vector3(150,250,120)*Global.INTERFACE_SCALE_RATIO);
                List<Vector3> calibrateCameraSlide11 = new List<Vector3>();
                calibrateCameraSlide11.Add(new Vector3(500,250,120)*Global.INTERFACE_SCALE_RATIO);
                List<Vector3> calibrateCameraSlide12 = new List<Vector3>();
                calibrateCameraSlide12.Add(new Vector3(500,250,120)*Global.INTERFACE_SCALE_RATIO);
                List<Vector3> calibrateCameraSlide13 = new List<Vector3>();
                calibrateCameraSlide13.Add(new Vector3(500,250,120)*Global.INTERFACE_SCALE_RATIO);
                List<Vector3> calibrateCameraSlide14 = new List<Vector3>();
                // Slides 14 and 15 use much smaller third components (40 and 25) than the earlier
                // slides, and their x and y match the circles added to circlesSlide14Skills and
                // circlesSlide15Skills.
                calibrateCameraSlide14.Add(new Vector3(400,225,40) * Global.INTERFACE_SCALE_RATIO);
                List<Vector3> calibrateCameraSlide15 = new List<Vector3>();
                calibrateCameraSlide15.Add(new Vector3(260,55,25) * Global.INTERFACE_SCALE_RATIO);
                // Left empty on purpose of the code as written: slide 16 gets no camera vector,
                // only its image list and message box.
                List<Vector3> calibrateCameraSlide16 = new List<Vector3>();
                // The constructor takes the image list, the message box, the camera list, an
                // integer, a number and a flag; across this case the fourth argument is mostly 9,
                // with 7 and 8 on slides 2 and 3 and 0 on slides 14 and 15.
                TutorialSlide slide0 = new TutorialSlide(glowWinButtonsSlide0Skills, slide0Skills, calibrateCameraSlide0,9,0,false);
                // disableSkillsCamera is called on every slide of this case except slides 2 and 3.
                slide0.disableSkillsCamera();
                TutorialSlide slide1 = new TutorialSlide(chosenGlyphSlide1Skills, slide1Skills, calibrateCameraSlide1, 9,0, false);
                slide1.disableSkillsCamera();
                TutorialSlide slide2 = new TutorialSlide(circlesSlide2Skills, slide2Skills, calibrateCameraSlide2, 7,0, false);
                // Slides 3 and 4 pass 0.5f as the fifth argument, slides 6 and 7 pass 0.1f, slide
                // 16 passes 1 and the rest pass 0.
                TutorialSlide slide3 = new TutorialSlide(circlesSlide3Skills, slide3Skills, calibrateCameraSlide3, 8,0.5f, false);
                TutorialSlide slide4 = new TutorialSlide(circlesSlide4Skills, slide4Skills, calibrateCameraSlide4, 9, 0.5f, false);
                slide4.disableSkillsCamera();
                TutorialSlide slide5 = new TutorialSlide(circlesSlide5Skills, slide5Skills, calibrateCameraSlide5, 9, 0, false);
                slide5.disableSkillsCamera();
                // setCameraMovement takes a 2D offset and a number. Slides 5, 6 and 7 use 1.3f
                // with different offsets, and slide 9 below uses (-45,-40) with 2f. The offsets
                // are plain numbers, not multiplied by INTERFACE_SCALE_RATIO as the camera list
                // vectors are.
                slide5.setCameraMovement(new Vector2(0, -250), 1.3f);
                TutorialSlide slide6 = new TutorialSlide(circleSlide6Skills, slide6Skills, calibrateCameraSlide6, 9, 0.1f, false);
                slide6.disableSkillsCamera();
                slide6.setCameraMovement(new Vector2(-200, -115), 1.3f);
                TutorialSlide slide7 = new TutorialSlide(circlesSlide7Skills, slide7Skills, calibrateCameraSlide7, 9, 0.1f, false);
                slide7.disableSkillsCamera(); 
                slide7.setCameraMovement(new Vector2(200, -120), 1.3f);
                TutorialSlide slide8 = new TutorialSlide(circlesSlide8Skills, calibrateCameraSlide8, 9, 0, false);
                slide8.disableSkillsCamera();
                // From here the message box names run one behind the slide names: slide9 shows
                // slide8Skills, slide10 shows slide9Skills, slide11 shows slide10Skills and
                // slide12 shows slide11Skills. Go by these arguments, not the names, when changing
                // a slide's text.
                TutorialSlide slide9 = new TutorialSlide(circlesSlide9Skills, slide8Skills, calibrateCameraSlide9, 9, 0, false);
                slide9.disableSkillsCamera();
                slide9.setCameraMovement(new Vector2(-45,-40), 2f);
                TutorialSlide slide10 = new TutorialSlide(circlesSlide10Skills, slide9Skills, calibrateCameraSlide10, 9, 0, false);
                slide10.disableSkillsCamera();
                TutorialSlide slide11 = new TutorialSlide(circlesSlide11Skills, slide10Skills, calibrateCameraSlide11, 9, 0, false);
                slide11.disableSkillsCamera();
                TutorialSlide slide12 = new TutorialSlide(circlesSlide12Skills, slide11Skills, calibrateCameraSlide12, 9, 0, false);
                slide12.disableSkillsCamera();
                TutorialSlide slide13 = new TutorialSlide(circlesSlide13Skills, calibrateCameraSlide13, 9, 0, false);
                slide13.disableSkillsCamera();
                // Slide 14 passes 0 for both numeric arguments and shows slide12Skills.
                // linkToSkillTree is called only on this slide in the whole method.
                TutorialSlide slide14 = new TutorialSlide(circlesSlide14Skills,slide12Skills, calibrateCameraSlide14, 0, 0,false);
                slide14.disableSkillsCamera();
                slide14.linkToSkillTree();
                // Uses the constructor form without a message box, so only the circle from
                // circlesSlide15Skills is shown. eventBasedProgress is set here and on several
                // slides in the battle cases below.
                TutorialSlide slide15 = new TutorialSlide(circlesSlide15Skills, calibrateCameraSlide15, 0, 0,false);
                slide15.disableSkillsCamera();
                slide15.eventBasedProgress();
                // The last slide shows slide13Skills with the tilted arrow from
                // circlesSlide16Skills, and passes 9 and 1 as its numeric arguments.
                TutorialSlide slide16 = new TutorialSlide(circlesSlide16Skills, slide13Skills, calibrateCameraSlide16, 9, 1, false);
                slide16.disableSkillsCamera();
                // The order of the Add calls is the order handed to init. Slide variables that are
                // built above but not added do not take part in this tutorial.
                List<TutorialSlide> skillsMenuTutorialSlides = new List<TutorialSlide>();
                skillsMenuTutorialSlides.Add(slide0);
                skillsMenuTutorialSlides.Add(slide1);
                skillsMenuTutorialSlides.Add(slide2);
                skillsMenuTutorialSlides.Add(slide3);
                skillsMenuTutorialSlides.Add(slide4);
                skillsMenuTutorialSlides.Add(slide5);
                skillsMenuTutorialSlides.Add(slide6);
                skillsMenuTutorialSlides.Add(slide7);
                skillsMenuTutorialSlides.Add(slide9);
                skillsMenuTutorialSlides.Add(slide10);
                skillsMenuTutorialSlides.Add(slide11);
                skillsMenuTutorialSlides.Add(slide12);
                skillsMenuTutorialSlides.Add(slide14);
                skillsMenuTutorialSlides.Add(slide15);
                skillsMenuTutorialSlides.Add(slide16);
                // Hands the fifteen slides to the new controller; break follows so no later case
                // runs.
                tutorialController.init(skillsMenuTutorialSlides);
            break;
            // first battle in tutorial (lvl1)  *** Reavers ***
            case 0:
                // Only this case and case 2 change extraPower from the zero set at the top of the
                // method.
                WindowGame.extraPower = 5f;
                // Circle, arrow and message box share the row y = 238.5. The arrow at x = 150 is
                // rotated 180 degrees, and the circle's (40,238.5) matches the camera vector in
                // glowWinButtons2Slide1Raviors.
                TutorialImage turrIndicatorRaviors = new TutorialImage("tut_circle", new Vector2(40, 238.5f), 0, new Vector2(50,50),true);
                TutorialImage turrIndicatorArrowRaviors = new TutorialImage("tut_arrow", new Vector2(150, 238.5f), 180, new Vector2(40,40));
                TutorialMessageBox turrMessageBoxRaviors = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl1_slide0"), new Vector2(330, 238.5f));

                // 270+20 gives y = 290, the same point as the camera vector (250,290,40) in
                // animateReaversPathSlide2Raviors; the circle's 70 by 70 size is larger than the
                // 50 by 50 circles used elsewhere in this case.
                TutorialImage turrIndicatorBossRaviors = new TutorialImage("tut_circle", new Vector2(250, 270+20), 0, new Vector2(70, 70),true);
                TutorialImage turrIndicatorArrowBossRaviors = new TutorialImage("tut_arrow", new Vector2(110, 385), 135, new Vector2(40, 40));
                TutorialMessageBox turrMessageBoxBossRaviors = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl1_slide2"), new Vector2(240, 250));

                // 104-16.5f gives 87.5. The four circles at y 87.5, 162.5, 312.5 and 387.5 are
                // exactly the four camera vectors in enableScrollSlide4Raviors; the middle row
                // 237.5 is not in this set.
                TutorialImage fingerImageRaviors = new TutorialImage("tut_circle", new Vector2(40, 104-16.5f), 0, new Vector2(40, 40),true);
                TutorialImage fingerImageRaviors1 = new TutorialImage("tut_circle", new Vector2(40, 162.5f), 0, new Vector2(40, 40),true);
                TutorialImage fingerImageRaviors2 = new TutorialImage("tut_circle", new Vector2(40, 312.5f), 0, new Vector2(40, 40),true);
                TutorialImage fingerImageRaviors3 = new TutorialImage("tut_circle", new Vector2(40, 387.5f), 0, new Vector2(40, 40),true);

                // Arrow with rotation 0 at x 550, on the same row as the message box at x 340;
                // both go to the slide built from circlesSlide2Raviors, together with the four
                // circles above.
                TutorialImage arrowImageRaviors = new TutorialImage("tut_arrow", new Vector2(550, 237.5f), 0, new Vector2(40, 40));
                TutorialMessageBox towerMessageBoxRaviors = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl1_slide3"), new Vector2(340, 237.5f));
                
                TutorialImage arrowBossIndicatorRaviors = new TutorialImage("tut_circle", new Vector2(250, 170), 0, new Vector2(70, 70),true);
                // A hint band takes only text, no position; it is used with the three-argument
                // TutorialSlide constructor rather than an image list.
                TutorialHintBand slowModeRaviors = new TutorialHintBand(Global.tutorialText.getText("tut_lvl1_slide5"));

                // These two images and the message box all use y = 0, and the circle sits at x =
                // 0; they are placed together in circlesSlide5Raviors and shown with
                // slowModeMessageBoxRaviors.
                TutorialImage arrowBossIndicatorRaviors1 = new TutorialImage("tut_circle", new Vector2(0, 0), 0, new Vector2(50, 50),true);
                TutorialImage arrowBossIndicatorRaviors2 = new TutorialImage("tut_arrow", new Vector2(100, 0), 180, new Vector2(40, 40));
                TutorialMessageBox slowModeMessageBoxRaviors = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl1_slide6"), new Vector2(320, 0));

                // Two overlay images, both centred at x 400, at y 100 and 365, with sizes
                // (500,100) and (500,90). Neither passes the trailing flag that most circles pass.
                TutorialImage image4Raviors = new TutorialImage("tut_overlay", new Vector2(400, 100), 0, new Vector2(500, 100));
                TutorialImage image5Raviors = new TutorialImage("tut_overlay", new Vector2(400, 365), 0, new Vector2(500, 90));
                TutorialMessageBox slide4Raviors = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl1_slide7"), new Vector2(250, 80));

                TutorialHintBand avltBandRaviors = new TutorialHintBand(Global.tutorialText.getText("tut_lvl1_slide8"));

                // Circle at (625,435) matches the camera vector in
                // touchBossTotStartSlide11Raviors; the arrow beside it is rotated 50 degrees.
                TutorialImage turrIndicatorBossRaviors1 = new TutorialImage("tut_circle", new Vector2(625, 435), 0, new Vector2(50, 50),true);
                TutorialImage turrIndicatorArrowBossRaviors1 = new TutorialImage("tut_arrow", new Vector2(570, 370), 50, new Vector2(40, 40));
                TutorialMessageBox turrMessageBoxBossRaviors1 = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl1_slide9"), new Vector2(510, 240));

                TutorialHintBand avltBandRaviors1 = new TutorialHintBand(Global.tutorialText.getText("tut_lvl1_slide10"));
                TutorialHintBand avltBandRaviors2 = new TutorialHintBand(Global.tutorialText.getText("tut_lvl1_slide11"));

                // Circle at (260,50) matches the camera vector (260,50,30) in
                // killBossInOneHitSlide12Raviors; its arrow is smaller than the others here (25 by
                // 25).
                TutorialImage image16Raviors = new TutorialImage("tut_circle", new Vector2(260, 50), 0, new Vector2(50, 50),true);
                TutorialImage image17Raviors = new TutorialImage("tut_arrow", new Vector2(330, 50), 180, new Vector2(25, 25));
                TutorialMessageBox slide16Raviors = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl1_slide12"), new Vector2(480, 150));

                // Each list groups the images for one slide; the numbers in the list names do not
                // always match the slide variable that uses them.
                List<TutorialImage> glowWinButtonsSlide0Raviors = new List<TutorialImage>();
                glowWinButtonsSlide0Raviors.Add(turrIndicatorRaviors);
                glowWinButtonsSlide0Raviors.Add(turrIndicatorArrowRaviors);

                List<TutorialImage> chosenGlyphSlide1Raviors = new List<TutorialImage>();
                chosenGlyphSlide1Raviors.Add(turrIndicatorBossRaviors);

                List<TutorialImage> arrowSlide2Raviors = new List<TutorialImage>();
                arrowSlide2Raviors.Add(turrIndicatorArrowBossRaviors);

                // Five images in one slide: the four circles and the arrow at (550,237.5).
                List<TutorialImage> circlesSlide2Raviors = new List<TutorialImage>();
                circlesSlide2Raviors.Add(fingerImageRaviors);
                circlesSlide2Raviors.Add(fingerImageRaviors1);
                circlesSlide2Raviors.Add(fingerImageRaviors2);
                circlesSlide2Raviors.Add(fingerImageRaviors3);
                circlesSlide2Raviors.Add(arrowImageRaviors);

                List<TutorialImage> circlesSlide3Raviors = new List<TutorialImage>();
                circlesSlide3Raviors.Add(arrowBossIndicatorRaviors);

                // circlesSlide4Raviors, and circlesSlide9Raviors below, are built empty and not
                // passed to any slide in this case.
                List<TutorialImage> circlesSlide4Raviors = new List<TutorialImage>();

                List<TutorialImage> circlesSlide5Raviors = new List<TutorialImage>();
                circlesSlide5Raviors.Add(arrowBossIndicatorRaviors1);
                circlesSlide5Raviors.Add(arrowBossIndicatorRaviors2);

                List<TutorialImage> circlesSlide6Raviors = new List<TutorialImage>();

                List<TutorialImage> circlesSlide8Raviors = new List<TutorialImage>();
                circlesSlide8Raviors.Add(image4Raviors);
                circlesSlide8Raviors.Add(image5Raviors);

                List<TutorialImage> circlesSlide9Raviors = new List<TutorialImage>();

                List<TutorialImage> circlesSlide10Raviors = new List<TutorialImage>();
                circlesSlide10Raviors.Add(turrIndicatorBossRaviors1);
                circlesSlide10Raviors.Add(turrIndicatorArrowBossRaviors1);

                List<TutorialImage> circlesSlide12Raviors = new List<TutorialImage>();
                circlesSlide12Raviors.Add(image16Raviors);
                circlesSlide12Raviors.Add(image17Raviors);

                // Camera vectors use the same scaling as the skills menu case: x and y match an
                // image on the same slide, and the third component (25 to 120 in this case) is
                // scaled along with them.
                List<Vector3> glowWinButtons2Slide1Raviors = new List<Vector3>();
                glowWinButtons2Slide1Raviors.Add(new Vector3(40, 238.5f, 35) * Global.INTERFACE_SCALE_RATIO);

                List<Vector3> animateReaversPathSlide2Raviors = new List<Vector3>();
                animateReaversPathSlide2Raviors.Add(new Vector3(250, 290, 40) * Global.INTERFACE_SCALE_RATIO);

                // Empty camera lists are passed as they are, so those slides get no camera vector.
                List<Vector3> scrollMapHintSlide3Raviors = new List<Vector3>();

                List<Vector3> enableScrollSlide4Raviors = new List<Vector3>();
                enableScrollSlide4Raviors.Add(new Vector3(40, 87.5f, 35) * Global.INTERFACE_SCALE_RATIO);
                enableScrollSlide4Raviors.Add(new Vector3(40, 162.5f, 35) * Global.INTERFACE_SCALE_RATIO);
                enableScrollSlide4Raviors.Add(new Vector3(40, 312.5f, 35) * Global.INTERFACE_SCALE_RATIO);
                enableScrollSlide4Raviors.Add(new Vector3(40, 387.5f, 35) * Global.INTERFACE_SCALE_RATIO);

                List<Vector3> animateTroopPathbossMadSlide5Raviors = new List<Vector3>();
                animateTroopPathbossMadSlide5Raviors.Add(new Vector3(250, 170, 40) * Global.INTERFACE_SCALE_RATIO);

                List<Vector3> killReaverSlide6Raviors = new List<Vector3>();
                killReaverSlide6Raviors.Add(new Vector3(400, 150, 120) * Global.INTERFACE_SCALE_RATIO);

                List<Vector3> panAreaBlockingInicatorSlide7Raviors = new List<Vector3>();

                List<Vector3> slowModeSlide8Raviors = new List<Vector3>();
                slowModeSlide8Raviors.Add(new Vector3(40, 25, 25) * Global.INTERFACE_SCALE_RATIO);

                // Eight points along the row y = 237.5, stepping by 80 in x from 120 to 680 (120,
                // 200, … 680), each with third component 37.5.
                List<Vector3> slowModeIndicatorSlide9Raviors = new List<Vector3>();
                slowModeIndicatorSlide9Raviors.Add(new Vector3(120, 237.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                slowModeIndicatorSlide9Raviors.Add(new Vector3(200, 237.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                slowModeIndicatorSlide9Raviors.Add(new Vector3(280, 237.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                slowModeIndicatorSlide9Raviors.Add(new Vector3(360, 237.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                slowModeIndicatorSlide9Raviors.Add(new Vector3(440, 237.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                slowModeIndicatorSlide9Raviors.Add(new Vector3(520, 237.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                slowModeIndicatorSlide9Raviors.Add(new Vector3(600, 237.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                slowModeIndicatorSlide9Raviors.Add(new Vector3(680, 237.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);

                List<Vector3> progressTowerBarSlide10Raviors = new List<Vector3>();

                List<Vector3> touchBossTotStartSlide11Raviors = new List<Vector3>();
                touchBossTotStartSlide11Raviors.Add(new Vector3(625, 435, 25) * Global.INTERFACE_SCALE_RATIO);

                List<Vector3> killBossInOneHitSlide12Raviors = new List<Vector3>();
                killBossInOneHitSlide12Raviors.Add(new Vector3(260, 50, 30) * Global.INTERFACE_SCALE_RATIO);


                // First slide: image list, message box, camera list, then 2, 0, true. Most slides
                // in this case use 2 and 0 for the two numeric arguments.
                TutorialSlide glowTurretSlide0Raviors = new TutorialSlide(glowWinButtonsSlide0Raviors, turrMessageBoxRaviors, glowWinButtons2Slide1Raviors, 2, 0, true);
                // Constructor form without a message box, showing only the boss circle at
                // (250,290).
                TutorialSlide animateReaversPathSlide1Raviors = new TutorialSlide(chosenGlyphSlide1Raviors, animateReaversPathSlide2Raviors, 2, 0, true);
                // The only seven-argument constructor call in this method: an extra 5 appears
                // before the final false, and the camera list passed here is the empty
                // scrollMapHintSlide3Raviors.
                TutorialSlide enableLooktooutSlide2Raviors = new TutorialSlide(arrowSlide2Raviors, turrMessageBoxBossRaviors, scrollMapHintSlide3Raviors, 4, 0, 5, false);
                TutorialSlide enableSlowModeSlide3Raviors = new TutorialSlide(circlesSlide2Raviors, towerMessageBoxRaviors, enableScrollSlide4Raviors, 2, 0, true);
                // savePosition and notifyAI are called on this slide, which is the fourth entry in
                // the list passed to init.
                enableSlowModeSlide3Raviors.savePosition();
                enableSlowModeSlide3Raviors.notifyAI();
                TutorialSlide showSlowModeSlide4Raviors = new TutorialSlide(circlesSlide3Raviors, animateTroopPathbossMadSlide5Raviors, 2, 0, true);
                // Hint band slide with numeric arguments 0 and 5; eventBasedProgress is set on it.
                TutorialSlide waitTillKillReaverSlide5Raviors = new TutorialSlide(slowModeRaviors, 0, 5);
                waitTillKillReaverSlide5Raviors.eventBasedProgress();
                TutorialSlide showTowerIndicatorSlide6Raviors = new TutorialSlide(circlesSlide5Raviors, slowModeMessageBoxRaviors, panAreaBlockingInicatorSlide7Raviors, 6, 0, true);
                // baseOnPrevious is set on this slide, which follows the hint band slide in the
                // list. Keep the list order in mind when moving either slide, since the name
                // refers to a position in the sequence.
                showTowerIndicatorSlide6Raviors.baseOnPrevious();
                TutorialSlide savedPositionSlide7Raviors = new TutorialSlide(circlesSlide6Raviors, slowModeSlide8Raviors, 2, 0, true);
                TutorialSlide showSlowModeText1Slide8Raviors = new TutorialSlide(circlesSlide8Raviors, slide4Raviors, slowModeIndicatorSlide9Raviors, 2, 0, true);
                // Hint band slides take the band and two numbers: (1,5) here, then (10,7) and
                // (8,7) below; only the (8,7) slide also gets eventBasedProgress.
                TutorialSlide avltModeSlide9Raviors = new TutorialSlide(avltBandRaviors, 1, 5);
                // The only slide in this case whose fifth argument is 2 rather than 0.
                TutorialSlide showAutoEnabledText2Slide10Raviors = new TutorialSlide(circlesSlide10Raviors, turrMessageBoxBossRaviors1, touchBossTotStartSlide11Raviors, 2, 2, true);
                TutorialSlide showAutoEnabledText3Slide11Raviors = new TutorialSlide(avltBandRaviors1, 10, 7);
                TutorialSlide turretSlide12Raviors = new TutorialSlide(avltBandRaviors2, 8, 7);
                turretSlide12Raviors.eventBasedProgress();
                TutorialSlide towerSlide13Raviors = new TutorialSlide(circlesSlide12Raviors, slide16Raviors, killBossInOneHitSlide12Raviors, 2, 0, true);
                // Thirteen slides in play order. savedPositionSlide7Raviors is built above but its
                // variable is not added here.
                List<TutorialSlide> ReaversTutorialSlides = new List<TutorialSlide>();
                ReaversTutorialSlides.Add(glowTurretSlide0Raviors);
                ReaversTutorialSlides.Add(animateReaversPathSlide1Raviors);
                ReaversTutorialSlides.Add(enableLooktooutSlide2Raviors);
                ReaversTutorialSlides.Add(enableSlowModeSlide3Raviors);
                ReaversTutorialSlides.Add(showSlowModeSlide4Raviors);
                ReaversTutorialSlides.Add(waitTillKillReaverSlide5Raviors);
                ReaversTutorialSlides.Add(showTowerIndicatorSlide6Raviors);
                ReaversTutorialSlides.Add(showSlowModeText1Slide8Raviors);
                ReaversTutorialSlides.Add(avltModeSlide9Raviors);
                ReaversTutorialSlides.Add(showAutoEnabledText2Slide10Raviors);
                ReaversTutorialSlides.Add(showAutoEnabledText3Slide11Raviors);
                ReaversTutorialSlides.Add(turretSlide12Raviors);
                ReaversTutorialSlides.Add(towerSlide13Raviors);
                // Hands the Reavers sequence to the controller.
                tutorialController.init(ReaversTutorialSlides);
                break;
            // second battle in tutorial (lvl2)
            case 1:
                // Which slides the second level gets depends on Global.archerLevelTries: 0 builds
                // the five-slide introduction, 4 builds the single overlay slide below, and any
                // other value builds nothing and calls no init.
                if (Global.archerLevelTries == 0) {
                    // Both opening message boxes sit at the screen point (400,225) with the flag
                    // true; message1Archer is paired with two arrows at x 150 and 650.
                    TutorialMessageBox message0Archer = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl2_slide0"), new Vector2(400, 225), true);
                    TutorialMessageBox message1Archer = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl2_slide1"), new Vector2(400, 225), true);
                    // Arrows pointing outward from the centre: rotation 180 on the left one at x
                    // 150, 0 on the right one at x 650.
                    TutorialImage image0Archer = new TutorialImage("tut_arrow", new Vector2(150, 225), 180, new Vector2(50, 50), true);
                    TutorialImage image1Archer = new TutorialImage("tut_arrow", new Vector2(650, 225), 0, new Vector2(50, 50), true);
                    TutorialMessageBox message2Archer = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl2_slide2"), new Vector2(400, 225), true);
                    // Negative rotation (-140) is passed as is; image4Archer below uses the same
                    // angle with a false flag.
                    TutorialImage image2Archer = new TutorialImage("tut_arrow", new Vector2(200, 100), -140, new Vector2(50, 50), true);
                    // Explicit false here, while the other boxes in this case pass true.
                    TutorialMessageBox message3Archer = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl2_slide3"), new Vector2(350, 230), false);
                    TutorialImage image3Archer = new TutorialImage("tut_circle", new Vector2(40, 30), 0, new Vector2(50, 50), true);
                    TutorialImage image4Archer = new TutorialImage("tut_arrow", new Vector2(120, 100), -140, new Vector2(50, 50), false);
                    TutorialHintBand bandSlide4Archer = new TutorialHintBand(Global.tutorialText.getText("tut_lvl2_slide4"));
                    // emptySlide0Archer and emptySlide4Archer stay empty; only the first is passed
                    // to a slide.
                    List<TutorialImage> emptySlide0Archer = new List<TutorialImage>();
                    List<TutorialImage> glowWinButtonsSlide1Archer = new List<TutorialImage>();
                    glowWinButtonsSlide1Archer.Add(image0Archer);
                    glowWinButtonsSlide1Archer.Add(image1Archer);
                    List<TutorialImage> chosenResultSlide2Archer = new List<TutorialImage>();
                    chosenResultSlide2Archer.Add(image2Archer);
                    List<TutorialImage> scaleEnemiesSlide3Archer = new List<TutorialImage>();
                    scaleEnemiesSlide3Archer.Add(image3Archer);
                    scaleEnemiesSlide3Archer.Add(image4Archer);
                    List<TutorialImage> emptySlide4Archer = new List<TutorialImage>();

                    List<Vector3> cameraSlide0Archer = new List<Vector3>();
                    List<Vector3> cameraSlide1Archer = new List<Vector3>();
                    List<Vector3> cameraSlide2Archer = new List<Vector3>();
                    List<Vector3> cameraSlide3Archer = new List<Vector3>();
                    // The only non-empty camera list in this first set, (40,25,25) scaled, the
                    // same vector used by slowModeSlide8Raviors in case 0.
                    cameraSlide3Archer.Add(new Vector3(40, 25, 25) * Global.INTERFACE_SCALE_RATIO);

                    TutorialSlide slide0Archer = new TutorialSlide(emptySlide0Archer, message0Archer, cameraSlide0Archer, 2, 0, true);
                    TutorialSlide slide1Archer = new TutorialSlide(glowWinButtonsSlide1Archer, message1Archer, cameraSlide1Archer, 2, 0, true);
                    TutorialSlide slide2Archer = new TutorialSlide(chosenResultSlide2Archer, message2Archer, cameraSlide2Archer, 2, 0, true);
                    // Fourth argument 11 on this slide, while the three before it pass 2.
                    TutorialSlide slide3Archer = new TutorialSlide(scaleEnemiesSlide3Archer, message3Archer, cameraSlide3Archer, 11, 0, true);
                    // Hint band slide with arguments 2 and 8, placed last in the list.
                    TutorialSlide slide4Archer = new TutorialSlide(bandSlide4Archer, 2, 8);

                    List<TutorialSlide> archerTutorialSlides = new List<TutorialSlide>();
                    archerTutorialSlides.Add(slide0Archer);
                    archerTutorialSlides.Add(slide1Archer);
                    archerTutorialSlides.Add(slide2Archer);
                    archerTutorialSlides.Add(slide3Archer);
                    archerTutorialSlides.Add(slide4Archer);

                    // Only reached when the tries count is 0.
                    tutorialController.init(archerTutorialSlides);
                }
                // Separate if rather than else; since 0 and 4 cannot both hold, at most one of the
                // two blocks runs per call.
                if (Global.archerLevelTries == 4) {
                    // Three overlays centred at x 400, one each at y 50, 237.5 and 410, all 500
                    // wide with heights 75, 37.5 and 70.
                    TutorialImage overlay0Archer = new TutorialImage("tut_overlay", new Vector2(400, 50), 0, new Vector2(500, 75));
                    TutorialImage overlay1Archer = new TutorialImage("tut_overlay", new Vector2(400, 237.5f), 0, new Vector2(500, 37.5f));
                    TutorialImage overlay2Archer = new TutorialImage("tut_overlay", new Vector2(400, 410), 0, new Vector2(500, 70));
                    TutorialMessageBox message5Archer = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl2_slide5"), new Vector2(500, 225));
                    List<TutorialImage> showOverlaysArcher = new List<TutorialImage>();
                    showOverlaysArcher.Add(overlay0Archer);
                    showOverlaysArcher.Add(overlay1Archer);
                    showOverlaysArcher.Add(overlay2Archer);
                    List<Vector3> cameraSlide5Archer = new List<Vector3>();
                    // Sixteen points in two rows, y 162.5 and 312.5, each row stepping by 80 in x
                    // from 120 to 680 with third component 37.5.
                    cameraSlide5Archer.Add(new Vector3(120, 162.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                    cameraSlide5Archer.Add(new Vector3(200, 162.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                    cameraSlide5Archer.Add(new Vector3(280, 162.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                    cameraSlide5Archer.Add(new Vector3(360, 162.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                    cameraSlide5Archer.Add(new Vector3(440, 162.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                    cameraSlide5Archer.Add(new Vector3(520, 162.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                    cameraSlide5Archer.Add(new Vector3(600, 162.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                    cameraSlide5Archer.Add(new Vector3(680, 162.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                    cameraSlide5Archer.Add(new Vector3(120, 312.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                    cameraSlide5Archer.Add(new Vector3(200, 312.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                    cameraSlide5Archer.Add(new Vector3(280, 312.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                    cameraSlide5Archer.Add(new Vector3(360, 312.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                    cameraSlide5Archer.Add(new Vector3(440, 312.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                    cameraSlide5Archer.Add(new Vector3(520, 312.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                    cameraSlide5Archer.Add(new Vector3(600, 312.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                    cameraSlide5Archer.Add(new Vector3(680, 312.5f, 37.5f) * Global.INTERFACE_SCALE_RATIO);
                    TutorialSlide slide5Archer = new TutorialSlide(showOverlaysArcher, message5Archer, cameraSlide5Archer, 2, 0, true);

                    List<TutorialSlide> archerTutorialSlides2 = new List<TutorialSlide>();
                    archerTutorialSlides2.Add(slide5Archer);

                    // The only init call in this method that passes a second argument (true).
                    tutorialController.init(archerTutorialSlides2, true);
                }
            break;
            // Tutorial 3 (tactical)
            case 2:
                // Third tutorial level runs with extraPower 2.
                WindowGame.extraPower = 2f;
                // Five circles at x 40, rows stepping by 75 in y: 87.5, 162.5, 237.5, 312.5,
                // 387.5. The same five points appear in camera0Tactical and camera3Tactical.
                TutorialImage circle0Tactical = new TutorialImage("tut_circle", new Vector2(40, 87.5f), 0, new Vector2(40, 40), true);
                TutorialImage circle1Tactical = new TutorialImage("tut_circle", new Vector2(40, 162.5f), 0, new Vector2(40, 40), true);
                TutorialImage circle2Tactical = new TutorialImage("tut_circle", new Vector2(40, 237.5f), 0, new Vector2(40, 40), true);
                TutorialImage circle3Tactical = new TutorialImage("tut_circle", new Vector2(40, 312.5f), 0, new Vector2(40, 40), true);
                TutorialImage circle4Tactical = new TutorialImage("tut_circle", new Vector2(40, 387.5f), 0, new Vector2(40, 40), true);
                TutorialMessageBox message0Tactical = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl3_slide0"), new Vector2(250, 237.5f));
                TutorialImage bossCircleTactical = new TutorialImage("tut_circle", new Vector2(250, 290), 0, new Vector2(70, 70), true);
                // Edge circle and arrow on row 312.5 near the right side; neither passes the
                // trailing flag. They go into images2Tactical with message1Tactical.
                TutorialImage edgeCircleTactical = new TutorialImage("tut_circle", new Vector2(760, 312.5f), 0, new Vector2(50, 50));
                TutorialImage edgeArrowTactical = new TutorialImage("tut_arrow", new Vector2(675, 312.5f), 0, new Vector2(30, 30));
                TutorialMessageBox message1Tactical = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl3_slide1"), new Vector2(500, 312.5f), true);
                // Second set of circles at the same five points as circle0 to circle4, created as
                // separate objects for the slide built from images3Tactical.
                TutorialImage circle5Tactical = new TutorialImage("tut_circle", new Vector2(40, 87.5f), 0, new Vector2(40, 40), true);
                TutorialImage circle6Tactical = new TutorialImage("tut_circle", new Vector2(40, 162.5f), 0, new Vector2(40, 40), true);
                TutorialImage circle7Tactical = new TutorialImage("tut_circle", new Vector2(40, 237.5f), 0, new Vector2(40, 40), true);
                TutorialImage circle8Tactical = new TutorialImage("tut_circle", new Vector2(40, 312.5f), 0, new Vector2(40, 40), true);
                TutorialImage circle9Tactical = new TutorialImage("tut_circle", new Vector2(40, 387.5f), 0, new Vector2(40, 40), true);
                TutorialMessageBox message2Tactical = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl3_slide2"), new Vector2(400, 240));
                TutorialImage bossCircle2Tactical = new TutorialImage("tut_circle", new Vector2(250, 170), 0, new Vector2(70, 70), true);
                TutorialMessageBox message3Tactical = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl3_slide3"), new Vector2(400, 225), true);
                // Five arrows at x 80, one per row of circles, rotation 0, all placed on the slide
                // that calls tacticalSwipeArea.
                TutorialImage arrow0Tactical = new TutorialImage("tut_arrow", new Vector2(80, 87.5f), 0, new Vector2(30, 30), true);
                TutorialImage arrow1Tactical = new TutorialImage("tut_arrow", new Vector2(80, 162.5f), 0, new Vector2(30, 30), true);
                TutorialImage arrow2Tactical = new TutorialImage("tut_arrow", new Vector2(80, 237.5f), 0, new Vector2(30, 30), true);
                TutorialImage arrow3Tactical = new TutorialImage("tut_arrow", new Vector2(80, 312.5f), 0, new Vector2(30, 30), true);
                TutorialImage arrow4Tactical = new TutorialImage("tut_arrow", new Vector2(80, 387.5f), 0, new Vector2(30, 30), true);
                TutorialMessageBox message4Tactical = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl3_slide4"), new Vector2(400, 225));
                TutorialMessageBox message5Tactical = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl3_slide5"), new Vector2(410, 100), true);
                TutorialMessageBox message6Tactical = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl3_slide6"), new Vector2(200, 190), true);
                TutorialMessageBox message7Tactical = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl3_slide7"), new Vector2(200, 190), true);
                TutorialImage circle10Tactical = new TutorialImage("tut_circle", new Vector2(180, 80), 0, new Vector2(50, 50), true);
                TutorialMessageBox message8Tactical = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl3_slide8"), new Vector2(410, 100), true);
                TutorialMessageBox message9Tactical = new TutorialMessageBox(Global.tutorialText.getText("tut_lvl3_slide9"), new Vector2(200, 190), true);

                // Lists 5, 7, 8, 9 and 11 stay empty; those slides show only their message box.
                List<TutorialImage> images0Tactical = new List<TutorialImage>();
                images0Tactical.Add(circle0Tactical);
                images0Tactical.Add(circle1Tactical);
                images0Tactical.Add(circle2Tactical);
                images0Tactical.Add(circle3Tactical);
                images0Tactical.Add(circle4Tactical);
                List<TutorialImage> images1Tactical = new List<TutorialImage>();
                images1Tactical.Add(bossCircleTactical);
                List<TutorialImage> images2Tactical = new List<TutorialImage>();
                images2Tactical.Add(edgeCircleTactical);
                images2Tactical.Add(edgeArrowTactical);
                List<TutorialImage> images3Tactical = new List<TutorialImage>();
                images3Tactical.Add(circle5Tactical);
                images3Tactical.Add(circle6Tactical);
                images3Tactical.Add(circle7Tactical);
                images3Tactical.Add(circle8Tactical);
                images3Tactical.Add(circle9Tactical);
                List<TutorialImage> images4Tactical = new List<TutorialImage>();
                images4Tactical.Add(bossCircle2Tactical);
                List<TutorialImage> images5Tactical = new List<TutorialImage>();
                List<TutorialImage> images6Tactical = new List<TutorialImage>();
                images6Tactical.Add(arrow0Tactical);
                images6Tactical.Add(arrow1Tactical);
                images6Tactical.Add(arrow2Tactical);
                images6Tactical.Add(arrow3Tactical);
                images6Tactical.Add(arrow4Tactical);
                List<TutorialImage> images7Tactical = new List<TutorialImage>();
                List<TutorialImage> images8Tactical = new List<TutorialImage>();
                List<TutorialImage> images9Tactical = new List<TutorialImage>();
                List<TutorialImage> images10Tactical = new List<TutorialImage>();
                images10Tactical.Add(circle10Tactical);
                List<TutorialImage> images11Tactical = new List<TutorialImage>();

                // Vectors line up with circle0 to circle4: for example (40,87.5,35) is the first
                // circle's position with third component 35, then scaled.
                List<Vector3> camera0Tactical = new List<Vector3>();
                camera0Tactical.Add(new Vector3(40, 87.5f, 35) * Global.INTERFACE_SCALE_RATIO);
                camera0Tactical.Add(new Vector3(40, 162.5f, 35) * Global.INTERFACE_SCALE_RATIO);
                camera0Tactical.Add(new Vector3(40, 237.5f, 35) * Global.INTERFACE_SCALE_RATIO);
                camera0Tactical.Add(new Vector3(40, 312.5f, 35) * Global.INTERFACE_SCALE_RATIO);
                camera0Tactical.Add(new Vector3(40, 387.5f, 35) * Global.INTERFACE_SCALE_RATIO);
                List<Vector3> camera1Tactical = new List<Vector3>();
                camera1Tactical.Add(new Vector3(250, 290, 40) * Global.INTERFACE_SCALE_RATIO);
                List<Vector3> camera2Tactical = new List<Vector3>();
                // The third component 120 is larger than the 35 and 40 used for the circle and
                // boss points in this case.
                camera2Tactical.Add(new Vector3(500, 312.5f, 120) * Global.INTERFACE_SCALE_RATIO);
                List<Vector3> camera3Tactical = new List<Vector3>();
                camera3Tactical.Add(new Vector3(40, 87.5f, 35) * Global.INTERFACE_SCALE_RATIO);
                camera3Tactical.Add(new Vector3(40, 162.5f, 35) * Global.INTERFACE_SCALE_RATIO);
                camera3Tactical.Add(new Vector3(40, 237.5f, 35) * Global.INTERFACE_SCALE_RATIO);
                camera3Tactical.Add(new Vector3(40, 312.5f, 35) * Global.INTERFACE_SCALE_RATIO);
                camera3Tactical.Add(new Vector3(40, 387.5f, 35) * Global.INTERFACE_SCALE_RATIO);
                List<Vector3> camera4Tactical = new List<Vector3>();
                camera4Tactical.Add(new Vector3(250, 170, 40) * Global.INTERFACE_SCALE_RATIO);
                List<Vector3> camera5Tactical = new List<Vector3>();
                // Slides 5 to 11 all get empty camera lists.
                List<Vector3> camera6Tactical = new List<Vector3>();
                List<Vector3> camera7Tactical = new List<Vector3>();
                List<Vector3> camera8Tactical = new List<Vector3>();
                List<Vector3> camera9Tactical = new List<Vector3>();
                List<Vector3> camera10Tactical = new List<Vector3>();
                List<Vector3> camera11Tactical = new List<Vector3>();

                // saveAreaBlock is set on the first slide; baseOnAreaBlock is set later on
                // slide3Tactical, which comes after it in the list passed to init.
                TutorialSlide slide0Tactical = new TutorialSlide(images0Tactical, message0Tactical, camera0Tactical, 2, 0, true);
                slide0Tactical.saveAreaBlock();
                // Constructor form without a message box, showing only the boss circle at
                // (250,290), with eventBasedProgress.
                TutorialSlide slide1Tactical = new TutorialSlide(images1Tactical, camera1Tactical, 2, 0, true);
                slide1Tactical.eventBasedProgress();
                // Built with false as the last argument; slide2Tactical is not among the slides
                // added to the list below.
                TutorialSlide slide2Tactical = new TutorialSlide(images2Tactical, message1Tactical, camera2Tactical, 2, 0, false);
                TutorialSlide slide3Tactical = new TutorialSlide(images3Tactical, message2Tactical, camera3Tactical, 2, 0, true);
                // baseOnAreaBlock and savePosition are both set on this slide, the third entry in
                // the list.
                slide3Tactical.baseOnAreaBlock();
                slide3Tactical.savePosition();
                TutorialSlide slide4Tactical = new TutorialSlide(images4Tactical, camera4Tactical, 2, 0, true);
                slide4Tactical.eventBasedProgress();
                TutorialSlide slide5Tactical = new TutorialSlide(images5Tactical, message3Tactical, camera5Tactical, 2, 0, true);
                // The only slide in this method whose fourth argument is -1.
                TutorialSlide slide6Tactical = new TutorialSlide(images6Tactical, message4Tactical, camera6Tactical, -1, 0, true);
                // tacticalSwipeArea is called only on this slide, which also shows the five arrows
                // and progresses by event.
                slide6Tactical.tacticalSwipeArea();
                slide6Tactical.eventBasedProgress();
                TutorialSlide slide7Tactical = new TutorialSlide(images7Tactical, message5Tactical, camera7Tactical, 2, 0, true);
                TutorialSlide slide8Tactical = new TutorialSlide(images8Tactical, message6Tactical, camera8Tactical, 2, 0, true);
                TutorialSlide slide9Tactical = new TutorialSlide(images9Tactical, message7Tactical, camera9Tactical, 2, 0, true);
                TutorialSlide slide10Tactical = new TutorialSlide(images10Tactical, message8Tactical, camera10Tactical, 2, 0, true);
                TutorialSlide slide11Tactical = new TutorialSlide(images11Tactical, message9Tactical, camera11Tactical, 2, 0, true);

                // Eleven slides in play order, starting with slide0Tactical and slide1Tactical and
                // then slide3Tactical.
                List<TutorialSlide> tacticalTutorialSlides = new List<TutorialSlide>();
                tacticalTutorialSlides.Add(slide0Tactical);
                tacticalTutorialSlides.Add(slide1Tactical);
                tacticalTutorialSlides.Add(slide3Tactical);
                tacticalTutorialSlides.Add(slide4Tactical);
                tacticalTutorialSlides.Add(slide5Tactical);
                tacticalTutorialSlides.Add(slide6Tactical);
                tacticalTutorialSlides.Add(slide7Tactical);
                tacticalTutorialSlides.Add(slide8Tactical);
                tacticalTutorialSlides.Add(slide9Tactical);
                tacticalTutorialSlides.Add(slide10Tactical);
                tacticalTutorialSlides.Add(slide11Tactical);

                // Hands the tactical sequence to the controller.
                tutorialController.init(tacticalTutorialSlides);
            break;
            // Like -1, builds nothing and makes no init call.
            case 43:
            break;
            // Battle-Events
            case 58:
                // Battle event messages all sit at (400,225) with the flag true; text comes from
                // keys under the BattleEvent prefix.
                TutorialMessageBox slideBattleEvent0 = new TutorialMessageBox(Global.tutorialText.getText("BattleEvent_FinalBattle"), new Vector2(400, 225), true);
                TutorialMessageBox slideBattleEvent1 = new TutorialMessageBox(Global.tutorialText.getText("BattleEvent_WarriorsBackup"), new Vector2(400, 225), true);
                TutorialMessageBox slideBattleEvent2 = new TutorialMessageBox(Global.tutorialText.getText("BattleEvent_WizardsBackup"), new Vector2(400, 225), true);
                TutorialMessageBox slideBattleEvent3 = new TutorialMessageBox(Global.tutorialText.getText("BattleEvent_TacticsBackup"), new Vector2(400, 225), true);

                // Every image list and camera list in this case is empty, so each event slide
                // shows only its message box.
                List<TutorialImage> imagesBattleEvent0 = new List<TutorialImage>();
                List<TutorialImage> imagesBattleEvent1 = new List<TutorialImage>();
                List<TutorialImage> imagesBattleEvent2 = new List<TutorialImage>();
                List<TutorialImage> imagesBattleEvent3 = new List<TutorialImage>();

                List<Vector3> cameraPositionsEvent0 = new List<Vector3>();
                List<Vector3> cameraPositionsEvent1 = new List<Vector3>();
                List<Vector3> cameraPositionsEvent2 = new List<Vector3>();
                List<Vector3> cameraPositionsEvent3 = new List<Vector3>();

                // The fifth argument is 0 for the first slide and 40, 70 and 80 for the event
                // slides.
                TutorialSlide slideEvent0 = new TutorialSlide(imagesBattleEvent0, slideBattleEvent0, cameraPositionsEvent0, 0, 0, true);
                TutorialSlide slideEvent1 = new TutorialSlide(imagesBattleEvent1, slideBattleEvent1, cameraPositionsEvent1, 0, 40, true);
                // Each gated slide carries one WindowGame.BattleEvent through addGameEvent:
                // engineer, lightning storm or cavalry charge.
                slideEvent1.addGameEvent(WindowGame.BattleEvent.ENGINEER_EVENT);
                TutorialSlide slideEvent2 = new TutorialSlide(imagesBattleEvent2, slideBattleEvent2, cameraPositionsEvent2, 0, 70, true);
                slideEvent2.addGameEvent(WindowGame.BattleEvent.LIGHTNING_STORM_EVENT);
                TutorialSlide slideEvent3 = new TutorialSlide(imagesBattleEvent3, slideBattleEvent3, cameraPositionsEvent3, 0, 80, true);
                slideEvent3.addGameEvent(WindowGame.BattleEvent.CAVALRY_CHARGE_EVENT);
                
                List<TutorialSlide> battleEventTutorialSlides = new List<TutorialSlide>();
                // The first slide is added unconditionally, so the list passed to init holds at
                // least one slide.
                battleEventTutorialSlides.Add(slideEvent0);
                // Each of the other three slides is added only if the player's level for the
                // matching campaign challenge is 2 or more. For example, with W at 3, M at 1 and K
                // at 2, the list becomes slideEvent0, slideEvent1, slideEvent3.
                if (Global.player.getCampaignLevel(Player.CampaignLevels.W_CLAN_CHALLENGE) >= 2) {
                    battleEventTutorialSlides.Add(slideEvent1);
                }
                if (Global.player.getCampaignLevel(Player.CampaignLevels.M_CLAN_CHALLENGE) >= 2) {
                    battleEventTutorialSlides.Add(slideEvent2);
                }
                if (Global.player.getCampaignLevel(Player.CampaignLevels.K_CLAN_CHALLENGE) >= 2) {
                    battleEventTutorialSlides.Add(slideEvent3);
                }

                // Hands the one to four event slides, in the order added, to the controller.
                tutorialController.init(battleEventTutorialSlides);
            break;
            // versus fastmode - check if game type is right vs. - Mode
            default:
                // Any level number without a case of its own comes here. A slide is built only
                // when the player's dynamic upgrading value is exactly 1 and gameType is VERSUS;
                // otherwise no init call is made.
                if (Global.player.getDynamicTutUpgrading() == 1 && gameType == WindowGame.GameMode.VERSUS) {
                    TutorialHintBand fastMode = new TutorialHintBand(Global.tutorialText.getText("tut_lvl4_slide0"));
                    // Single hint band slide with arguments 10 and 10, the only slide in its list.
                    TutorialSlide fastModeSlide = new TutorialSlide(fastMode, 10, 10);
                    List<TutorialSlide> fastModeTutorialSlides = new List<TutorialSlide>();
                    fastModeTutorialSlides.Add(fastModeSlide);
                    tutorialController.init(fastModeTutorialSlides);
                }
            break;
        }
    }
}
