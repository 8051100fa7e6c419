/*
 * Runs the game's front end: a main menu, an options screen, a profile picker and a faction picker
 * for new games, all handled by one object whose render method is called each frame. render first
 * calls processInput. That call advances the restore-purchase state machine, applies slider drags
 * and routes a tap to the handler for the current screen, and only then are the background,
 * particles, queued animations and the active screen drawn. The flags bMainMenu, bOptionsWindow,
 * bProfileWindow and bNewGameWindow select the screen; each transition clears one flag, sets
 * another and refills the MovieController with that screen's intro animations. Construction starts
 * in-app store setup, whose callbacks lead into a transaction restore and set
 * m_restorePurchaseStage, which processInput polls and the options screen reports. Leaving the
 * menu goes through initGame or signalStart into launchGame, which builds the campaign windows and
 * asks GameController to switch windows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Echo17.EndGame;

public class WindowMainMenu
{
    public const int FACEBOOK_BTN_X = 775; // facebook button X position
    public const int FACEBOOK_BTN_Y = 305; // facebook button Y position

    public const int TWITTER_BTN_X = 775;  // twitter button X position
    public const int TWITTER_BTN_Y = 365;  // twitter button Y position

    public const int SOCIAL_BTN_SCALE = 25;  // scale of Facebook and Twitter buttons

    // RESTORE IAP
    RestorePurchaseStage_e m_restorePurchaseStage;	// Restore stage
    string m_restorePurchaseStatus;					// Restore string
    /// <summary>
    /// Accumulates Time.deltaTime in processInput while a restore is active. It is zeroed when the
    /// stage becomes success or failed, so the result text stays up for about 3 seconds. It also
    /// paces the trailing dots added by UpdateRestoreMessage.
    /// </summary>
    float m_restoreTimer;							// Restore timer

    /// <summary>
    /// Puts the menu in its starting state: main menu visible, particles set up, sliders placed
    /// from saved preferences. The last step starts store setup.
    /// </summary>
    public WindowMainMenu()
    {
        // Every construction of the menu resets the global difficulty to 1.
        Global.difficulty = 1;

        // Only bMainMenu starts true. render also falls back to it if every screen flag is false.
        bMainMenu = true;
        bOptionsWindow = false;
        bProfileWindow = false;
        bNewGameWindow = false;

        movieController = new MovieController();

        menuParticles = new MenuParticleSystem();

        // Blurred leaves are drawn behind the menu and sharp leaves in front. render shows both
        // layers only while bMainMenu is set.
        menuParticles.addBackEmitter(3, 0.07f, 0f, "leaf_blurred");
        menuParticles.addFrontEmitter(0, 0.05f, 0f, "leaf");

        alphaSamurai = 0f;
        alphaNinja = 0f;
        // alphaGain is the rate of the highlight pulse in renderFactions, in alpha units per
        // second. Its sign flips each time the pulse reaches 0 or 1.
        alphaGain = 1f;

        // Places the sound handle from the saved volume by stretching 0..1 onto the 300..600
        // slider track. A volume of 0.25 gives x = 375 * INTERFACE_SCALE_RATIO. processInput maps
        // the other way while the handle is dragged.
        soundSlider.x = Utilities.map(Global.gamePrefs.soundVolume, 0f, 1f, 300f * Global.INTERFACE_SCALE_RATIO, 600f * Global.INTERFACE_SCALE_RATIO);
        soundSlider.y = 320f * Global.INTERFACE_SCALE_RATIO;

        musicSlider.x = Utilities.map(Global.gamePrefs.musicVolume, 0f, 1f, 300f * Global.INTERFACE_SCALE_RATIO, 600f * Global.INTERFACE_SCALE_RATIO);
        // The music row sits 50 units below the sound row. The hit test and renderSlider both use
        // these y values.
        musicSlider.y = 270f * Global.INTERFACE_SCALE_RATIO;

        Analytics.S_Instance().TrackScreenView("MainMenuWindow");

        // Runs last so the window flags and sliders are already set if the store setup calls back
        // at once.
        InitIAP();
    }

    /// <summary>
    /// Goes through AndroidStoreSetup with no restore request. Every path below ends in
    /// AppStoreSetup.
    /// </summary>
    private void InitIAP()
    {
        AndroidStoreSetup(false);
    }

    /// <summary>
    /// Starts the store only once per run, using Global.appStoreInitComplete. If setup already
    /// finished in an earlier menu instance, it jumps straight to the completion callback, which
    /// starts a restore.
    /// </summary>
    private void AppStoreSetup()
    {
        Utilities.Log("AppStoreSetup 1");

        if (!Global.appStoreInitComplete)
        {
            Utilities.Log("AppStoreSetup 2");

            // Both branches call Setup with the same callbacks. The only difference is that a
            // store set up in an earlier session is marked complete before Setup returns.
            if (Global.gamePrefs.bInitialStoreSetup)
            {
                Utilities.Log("AppStoreSetup 3");
                Global.appStoreInitComplete = true;
                InAppPurchaseValidator.S_Instance().Setup(OnFirstTimeIAPSetupComplete, OnFirstTimeIAPSetupFail);
            }
            else
            {
                Utilities.Log("AppStoreSetup 5");
                InAppPurchaseValidator.S_Instance().Setup(OnFirstTimeIAPSetupComplete, OnFirstTimeIAPSetupFail);
            }
        }
        else
            OnFirstTimeIAPSetupComplete();
    }

    /// <summary>
    /// The bRestore argument does not change what runs: the call always goes on to AppStoreSetup.
    /// </summary>
    private void AndroidStoreSetup(bool bRestore)
    {
        AppStoreSetup();
    }

    /// <summary>
    /// Store setup succeeded. It marks the store ready, saves the first-setup flag once, then
    /// requests a transaction restore and shows the options screen's waiting state.
    /// </summary>
    public void OnFirstTimeIAPSetupComplete()
    {
        Global.appStoreInitComplete = true;
        // Only the first successful setup in a profile's prefs writes to disk. Later calls skip
        // the save.
        if (!Global.gamePrefs.bInitialStoreSetup)
        {
            Utilities.Log("OnFirstTimeIAPSetupComplete");

            Global.gamePrefs.bInitialStoreSetup = true;
            FileController.saveGame();
        }

        // The stage must be set before RestoreTransactions, because its callbacks overwrite the
        // stage with success or failed.
        m_restorePurchaseStage = RestorePurchaseStage_e.RPS_WAITING_AUTHENTICATION;
        // OnRestoreComplete runs on success. A failure reuses OnFirstTimeIAPSetupFail, so setup
        // failures and restore failures both show the same failed state.
        InAppPurchaseValidator.S_Instance().RestoreTransactions(OnRestoreComplete, OnFirstTimeIAPSetupFail);
    }

    /// <summary>
    /// Enters the success stage with a fresh timer. processInput then checks whether the full game
    /// is owned, sets the message and returns to RPS_NONE after 3 seconds.
    /// </summary>
    public void OnRestoreComplete()
    {
        m_restoreTimer = 0f;
        m_restorePurchaseStage = RestorePurchaseStage_e.RPS_SUCCESS;
    }
    /// <summary>
    /// Shared failure handler for store setup, restore and purchase paths. processInput shows the
    /// failure text for 3 seconds before clearing the stage.
    /// </summary>
    public void OnFirstTimeIAPSetupFail()
    {
        Utilities.Log("OnFirstTimeIAPSetupFail");
        m_restorePurchaseStage = RestorePurchaseStage_e.RPS_FAILED;
        m_restoreTimer = 0f;
    }

    /// <summary>
    /// Animates the waiting text: every 1.5 seconds it appends a dot, and after three dots it
    /// resets to the store name. For example "S" becomes "S.", then "S..", then "S...", and back to
    /// "S" at the next tick.
    /// </summary>
    private void UpdateRestoreMessage()
    {
        if (m_restoreTimer > 1.5f)
        {
            // Zeroing here makes each dot wait another full 1.5 seconds, not 1.5 seconds since the
            // stage began.
            m_restoreTimer = 0f;
            if (m_restorePurchaseStatus.EndsWith("..."))
            {
                // The reset text names either the Amazon or the Google store. The generic store
                // name used in processOptionsWindowInput is not used here.
                if (Global.AMAZON_VERSION)
                    m_restorePurchaseStatus = Global.miscText["app_store"] + " " + Global.miscText["amazon_store"];
                else
                    m_restorePurchaseStatus = Global.miscText["app_store"] + " " + Global.miscText["google_store"];
            }
            else
                m_restorePurchaseStatus += ".";
        }
    }

    /// <summary>
    /// Callback for the full-unlock purchase started from the options screen. A new purchase and an
    /// already-owned one both take the restore success path, so ownership is confirmed in the same
    /// place.
    /// </summary>
    private void OnPurchaseResult(InAppPurchaseValidatorBase.InAppPurchaseResult_e result)
    {
        if (result == InAppPurchaseValidatorBase.InAppPurchaseResult_e.IAR_ALREADY_PURCHASED || result == InAppPurchaseValidatorBase.InAppPurchaseResult_e.IAR_PURCHASED)
        {
            OnRestoreComplete();
        }
        else
        {
            // Any other result, such as a cancellation or an error, goes straight to the failed
            // stage without resetting m_restoreTimer.
            m_restorePurchaseStage = RestorePurchaseStage_e.RPS_FAILED;
        }
    }
    /// <summary>
    /// Handles taps on the options screen. It returns true when the input was consumed, which stops
    /// processInput from dispatching further.
    /// </summary>
    private bool processOptionsWindowInput()
    {
        // While any restore or purchase stage is active, every options control, including Accept,
        // is blocked until the stage returns to RPS_NONE.
        if (m_restorePurchaseStage != RestorePurchaseStage_e.RPS_NONE)
            return true;

        if (Global.singleTap || Global.doubleTap)
        {
            // The restore or purchase row spans x 170..570 and y 130..170 in interface units,
            // scaled by INTERFACE_SCALE_RATIO like every hit box here.
            if (Global.cursorX >= 170f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 570f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 130f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 170f * Global.INTERFACE_SCALE_RATIO)
            {
                // An already purchased game skips the store and shows "Purchases Restored!"
                // through the success stage.
                if (Global.gamePrefs.bFullGamePurchased)
                {
                    OnRestoreComplete();
                }
                else
                {
                    m_restorePurchaseStage = RestorePurchaseStage_e.RPS_WAITING_AUTHENTICATION;
                    // The waiting text starts as the store name; UpdateRestoreMessage then adds
                    // dots to it while processInput ticks the stage.
                    if (Global.AMAZON_VERSION)
                        m_restorePurchaseStatus = Global.miscText["app_store"] + " " + Global.miscText["amazon_store"];
                    else if (Global.GOOGLE_PLAY_VERSION)
                        m_restorePurchaseStatus = Global.miscText["app_store"] + " " + Global.miscText["google_store"];
                    else
                        m_restorePurchaseStatus = Global.miscText["app_store"] + " " + Global.miscText["generic_store"];

                    InAppPurchaseValidator.S_Instance().PurchaseThing(InAppPurchaseValidator.InAppPurchaseID_e.IAP_LST_UNLOCK_FULL, OnPurchaseResult);
                }
                return true;
            }
            else if (Global.cursorX >= 585f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 645f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 170f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 200f * Global.INTERFACE_SCALE_RATIO)
            {
                AudioController.instance.QueueEvent(new AudioEvent("UI_OP_AutoSelectCards", AUDIOEVENTACTION.Play));
                Global.gamePrefs.bAutoSelectCard = !Global.gamePrefs.bAutoSelectCard;
                Global.input_processed = true;
                return true;
            }

            // A press within 25 scaled units of the sound handle starts a drag. processInput then
            // moves the handle with the cursor until Global.release.
            if (Global.cursorX >= soundSlider.x - 25f * Global.INTERFACE_SCALE_RATIO && Global.cursorX <= soundSlider.x + 25f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= soundSlider.y - 25f * Global.INTERFACE_SCALE_RATIO && Global.cursorY <= soundSlider.y + 25f * Global.INTERFACE_SCALE_RATIO)
            {
                bScrollSound = true;
            }
            // Not an else-if: if both handles were close enough to the press, both would start
            // dragging.
            if (Global.cursorX >= musicSlider.x - 25f * Global.INTERFACE_SCALE_RATIO && Global.cursorX <= musicSlider.x + 25f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= musicSlider.y - 25f * Global.INTERFACE_SCALE_RATIO && Global.cursorY <= musicSlider.y + 25f * Global.INTERFACE_SCALE_RATIO)
            {
                bScrollMusic = true;
            }
            // The Accept button reuses the bottom-centre zone of the main menu's Options button.
            // Returning to the main menu replays its intro animations.
            if (Global.cursorX >= 300f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 500f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 0f && Global.cursorY < 80f * Global.INTERFACE_SCALE_RATIO)
            {
                AudioController.instance.QueueEvent(new AudioEvent("UI_OP_Accept", AUDIOEVENTACTION.Play));
                bMainMenu = true;
                bOptionsWindow = false;
                AudioController.instance.QueueEvent(new AudioEvent("UI_MM_AnimsIn", AUDIOEVENTACTION.Play));
                initMainMenuAnims();
                Global.input_processed = true;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Handles the profile picker. Each profile gets the input first, then a pending delete
    /// confirmation, then the bottom buttons Play, Clear and Back.
    /// </summary>
    private bool processProfileWindowInput()
    {
        // The first profile whose own processInput reports a hit consumes the input. Later
        // profiles and the buttons are not tested that frame.
        for (int k = 0; k < Global.profileData.Count; k++)
        {
            if (Global.profileData[k].processInput())
            {
                AudioController.instance.QueueEvent(new AudioEvent("UI_PS_SelectProfile", AUDIOEVENTACTION.Play));
                return true;
            }
        }

        // While a delete confirmation is pending, the next unconsumed tap anywhere only cancels
        // the pending state.
        if (bProfileDelete)
        {
            if (!Global.input_processed)
            {
                if (Global.singleTap || Global.doubleTap)
                {
                    bProfileDelete = false;
                    Global.input_processed = true;
                    return true;
                }
            }
        }

        // Play and Clear require a selected profile (selectedProfile >= 0). With no selection,
        // these zones fall through to the Back test.
        if (ProfileData.selectedProfile >= 0 && Global.cursorX >= 100f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 225f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 0f && Global.cursorY < 80f * Global.INTERFACE_SCALE_RATIO)
        {
            AudioController.instance.QueueEvent(new AudioEvent("UI_PS_Play", AUDIOEVENTACTION.Play));
            // signalStart decides between the faction picker and a direct launch, based on the
            // selected profile's newGame value.
            signalStart();
            Global.input_processed = true;
            return true;
        }
        else if (ProfileData.selectedProfile >= 0 && Global.cursorX >= 325f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 475f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 0f && Global.cursorY < 80f * Global.INTERFACE_SCALE_RATIO)
        {
            // Clear only arms bProfileDelete. Nothing in this class acts on the flag except the
            // cancel step above.
            bProfileDelete = true;
            AudioController.instance.QueueEvent(new AudioEvent("UI_PS_Clear", AUDIOEVENTACTION.Play));
            Global.input_processed = true;
            return true;
        }
        else if (Global.cursorX >= 575f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 700f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 0f && Global.cursorY < 80f * Global.INTERFACE_SCALE_RATIO)
        {
            // Back returns to the main menu and replays its intro animations, the same way Accept
            // does on the options screen.
            AudioController.instance.QueueEvent(new AudioEvent("UI_PS_Back", AUDIOEVENTACTION.Play));
            bMainMenu = true;
            bProfileWindow = false;
            AudioController.instance.QueueEvent(new AudioEvent("UI_MM_AnimsIn", AUDIOEVENTACTION.Play));
            initMainMenuAnims();
            Global.input_processed = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Handles the faction picker. Touching a faction panel selects it, a second single tap or a
    /// double tap on the selected faction starts the game, and the bottom row offers Back, Skip
    /// Tutorials and Play.
    /// </summary>
    private bool processNewGameWindowInput()
    {
        // Back returns to the profile picker with bFromPlay false, so initProfileAnims queues the
        // bottom-bar glows for coming from this screen.
        if (Global.cursorX >= 575f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 700f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 0f && Global.cursorY < 80f * Global.INTERFACE_SCALE_RATIO)
        {
            Global.input_processed = true;
            bNewGameWindow = false;
            bProfileWindow = true;
            initProfileAnims(false);
            return true;
        }
        else if (Global.cursorX >= 50f * Global.INTERFACE_SCALE_RATIO && Global.cursorX <= 390f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 125f * Global.INTERFACE_SCALE_RATIO && Global.cursorY <= 350f * Global.INTERFACE_SCALE_RATIO)
        {
            if (Global.singleTap)
            {
                // A single tap on the faction that is already selected confirms it and starts the
                // game. A single tap on the other faction only switches the selection.
                if (selFaction == Player.Factions.SAMURAI_DOGS)
                {
                    initGame();
                    AudioController.instance.QueueEvent(new AudioEvent("UI_CF_SelectFaction", AUDIOEVENTACTION.Play));
                    Global.input_processed = true;
                    return true;
                }
                else
                {
                    AudioController.instance.QueueEvent(new AudioEvent("UI_CF_SelectFaction", AUDIOEVENTACTION.Play));
                    selFaction = Player.Factions.SAMURAI_DOGS;
                    Global.input_processed = true;
                    return true;
                }
            }
            else if (Global.doubleTap)
            {
                AudioController.instance.QueueEvent(new AudioEvent("UI_CF_SelectFaction", AUDIOEVENTACTION.Play));
                selFaction = Player.Factions.SAMURAI_DOGS;
                initGame();
                Global.input_processed = true;
                return true;
            }
        }

        else if (Global.cursorX >= 410f * Global.INTERFACE_SCALE_RATIO && Global.cursorX <= 750f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 125f * Global.INTERFACE_SCALE_RATIO && Global.cursorY <= 350f * Global.INTERFACE_SCALE_RATIO)
        {
            if (Global.singleTap)
            {
                if (selFaction == Player.Factions.NINJA_CATS)
                {
                    initGame();
                    AudioController.instance.QueueEvent(new AudioEvent("UI_CF_SelectFaction", AUDIOEVENTACTION.Play));
                    Global.input_processed = true;
                    return true;
                }
                else
                {
                    AudioController.instance.QueueEvent(new AudioEvent("UI_CF_SelectFaction", AUDIOEVENTACTION.Play));
                    selFaction = Player.Factions.NINJA_CATS;
                    Global.input_processed = true;
                    return true;
                }
            }
            else if (Global.doubleTap)
            {
                AudioController.instance.QueueEvent(new AudioEvent("UI_CF_SelectFaction", AUDIOEVENTACTION.Play));
                selFaction = Player.Factions.NINJA_CATS;
                initGame();
                Global.input_processed = true;
                return true;
            }
        }
        else if (Global.cursorX >= 300f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 500f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 0f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 80f * Global.INTERFACE_SCALE_RATIO)
        {
            AudioController.instance.QueueEvent(new AudioEvent("UI_CF_SkipTutorials", AUDIOEVENTACTION.Play));
            if (bSkipTutorials)
                bSkipTutorials = false;
            else
                bSkipTutorials = true;

            Global.input_processed = true;
            return true;
        }
        else if (Global.cursorX >= 100f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 225f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 0f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 80f * Global.INTERFACE_SCALE_RATIO)
        {
            initGame();
            AudioController.instance.QueueEvent(new AudioEvent("UI_CF_Play", AUDIOEVENTACTION.Play));
            Global.input_processed = true;
            return true;
        }
        // Input that hits no zone is still marked processed, but the false result lets
        // processInput set the same flag and finish.
        Global.input_processed = true;
        return false;
    }
    /// <summary>
    /// Builds the player for a new game from the selected profile, applies the chosen faction and
    /// optional tutorial skip, then hands off to launchGame.
    /// </summary>
    private void initGame()
    {
        bNewGameWindow = false;
        // ProfileData.selectedProfile must be a valid index here. The callers reach this only
        // after signalStart, which is gated on a selection.
        Global.player = new Player(Global.profileData[ProfileData.selectedProfile]);
        Global.player.setFaction(selFaction);
        // skipTutorials runs before updateProfileData and launchGame, so the chapter they read
        // already includes the skipped levels.
        if (bSkipTutorials)
            skipTutorials();

        Global.player.updateProfileData();
        launchGame();
    }
    /// <summary>
    /// Runs once per frame from render. It handles slider drags and restore-stage timing every
    /// frame, and tap handling only while Global.input_processed is false.
    /// </summary>
    private bool processInput()
    {
        // While the MovieController reports paused, no input is handled and the restore stage does
        // not advance.
        if (movieController.Paused())
            return true;

        // A release ends both slider drags and returns at once, so a release frame does no tap
        // handling and no restore timing.
        if (Global.release)
        {
            bScrollSound = false;
            bScrollMusic = false;
            return true;
        }
        if (bScrollSound)
        {
            // Clamps the cursor to the 300..600 track and converts it back to 0..1. A cursor at
            // 450 * INTERFACE_SCALE_RATIO gives a volume of 0.5. Past either end the volume pins
            // at 0 or 1.
            soundSlider.x = Utilities.constrain(Global.cursorX, 300f * Global.INTERFACE_SCALE_RATIO, 600f * Global.INTERFACE_SCALE_RATIO);
            Global.gamePrefs.soundVolume = Utilities.map(soundSlider.x, 300f * Global.INTERFACE_SCALE_RATIO, 600f * Global.INTERFACE_SCALE_RATIO, 0f, 1f);
        }
        if (bScrollMusic)
        {
            musicSlider.x = Utilities.constrain(Global.cursorX, 300f * Global.INTERFACE_SCALE_RATIO, 600f * Global.INTERFACE_SCALE_RATIO);
            Global.gamePrefs.musicVolume = Utilities.map(musicSlider.x, 300f * Global.INTERFACE_SCALE_RATIO, 600f * Global.INTERFACE_SCALE_RATIO, 0f, 1f);
        }

        // The restore state machine is ticked here rather than in the options screen, so it keeps
        // running even when another screen is visible.
        if (m_restorePurchaseStage != RestorePurchaseStage_e.RPS_NONE)
        {
            m_restoreTimer += Time.deltaTime;
            switch (m_restorePurchaseStage)
            {
                case RestorePurchaseStage_e.RPS_STORE_SETUP:
                    UpdateRestoreMessage();
                    break;
                case RestorePurchaseStage_e.RPS_WAITING_AUTHENTICATION:
                    UpdateRestoreMessage();
                    break;
                case RestorePurchaseStage_e.RPS_SUCCESS:
                    // Success needs proof of ownership, from either the saved flag or a purchase
                    // count of at least 1. Otherwise the stage still ends as "No Purchases
                    // Found!".
                    if (Global.gamePrefs.bFullGamePurchased || InAppPurchaseValidator.S_Instance().GetNumberPurchased(InAppPurchaseValidator.InAppPurchaseID_e.IAP_LST_UNLOCK_FULL) >= 1)
                    {
                        // The levelUnlockValidated guard makes the flag write and saveGame happen
                        // once per run, not on every frame of the 3-second display.
                        if (!Global.levelUnlockValidated)
                        {
                            Global.levelUnlockValidated = true;
                            Global.gamePrefs.bFullGamePurchased = true;
                            FileController.saveGame();
                        }
                        m_restorePurchaseStatus = "Purchases Restored!";
                    }
                    else
                        m_restorePurchaseStatus = "No Purchases Found!";

                    // With the timer zeroed on entry to success or failed, each result message
                    // stays visible for just over 3 seconds before the stage returns to RPS_NONE.
                    if (m_restoreTimer > 3f)
                        m_restorePurchaseStage = RestorePurchaseStage_e.RPS_NONE;
                    break;
                case RestorePurchaseStage_e.RPS_FAILED:
                    m_restorePurchaseStatus = "Purchase Restore Failed.";
                    if (m_restoreTimer > 3f)
                        m_restorePurchaseStage = RestorePurchaseStage_e.RPS_NONE;
                    break;
            }
        }

        // Taps are handled only once per frame. Every branch that acts on a tap sets
        // Global.input_processed so later checks skip it.
        if (!Global.input_processed)
        {
            if (Global.singleTap || Global.doubleTap)
            {
                // The mute toggle zone, x 750..800 and y 400..450, works on every screen and
                // matches the icon render draws at (775, 425).
                if (Global.cursorX >= 750f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 800f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 400f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 450f * Global.INTERFACE_SCALE_RATIO)
                {
                    AudioController.instance.QueueEvent(new AudioEvent("UI_OP_ToggleMute", AUDIOEVENTACTION.Play));
                    Global.gamePrefs.bMuteAudio = !Global.gamePrefs.bMuteAudio;
                    Global.input_processed = true;
                    return true;
                }

                if (bMainMenu || bOptionsWindow)
                {
                    // The Twitter button works only when Unity reports the network as reachable,
                    // on the main menu or options screen. This is the same condition
                    // RenderSocialMediaImages uses to draw it.
                    bool bIsOnline = true;
                    bIsOnline = (Application.internetReachability != NetworkReachability.NotReachable);
                    if (bIsOnline)
                    {
                        // The zone x 750..800 and y 340..390 surrounds the icon drawn at (775,
                        // 365).
                        if (Global.cursorX >= 750f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 800f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 340f * Global.INTERFACE_SCALE_RATIO && Global.cursorY < 390f * Global.INTERFACE_SCALE_RATIO)
                        {
                            Utilities.Log("twitter button press");
                            SocialNetwork.S_Instance().AuthenticateIfRequired(Analytics.SocialNetwork_e.Twitter, true);
                            Global.input_processed = true;
                            return true;
                        }
                    }
                }
            }

            // Routes to one screen handler in a fixed order: profile, options, new game, then main
            // menu. A handler returning true ends processing without the final input_processed
            // write below.
            if (bProfileWindow)
            {
                if (processProfileWindowInput())
                    return true;
            }
            else if (bOptionsWindow)
            {
                if (processOptionsWindowInput())
                    return true;
            }
            else if (bNewGameWindow)
            {
                if (processNewGameWindowInput())
                    return true;
            }
            else
            {
                // The main menu zones are tested one after another without returning, but they do
                // not overlap, so one tap triggers at most one of them.
                if (Global.singleTap || Global.doubleTap)
                {
                    if (Global.cursorX >= 100f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 225f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 0f && Global.cursorY < 80f * Global.INTERFACE_SCALE_RATIO)
                    {
                        AudioController.instance.QueueEvent(new AudioEvent("UI_MM_Play", AUDIOEVENTACTION.Play));
                        bMainMenu = false;
                        bProfileWindow = true;
                        // Reopens the picker on the profile chosen last time. The saved
                        // prevSelProfile is used as an index into Global.profileData.
                        ProfileData.selectedProfile = Global.gamePrefs.prevSelProfile;
                        Global.profileData[ProfileData.selectedProfile].resetAlpha();
                        initProfileAnims(true);
                    }
                    if (Global.cursorX >= 300f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 500f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 0f && Global.cursorY < 80f * Global.INTERFACE_SCALE_RATIO)
                    {
                        AudioController.instance.QueueEvent(new AudioEvent("UI_MM_Options", AUDIOEVENTACTION.Play));
                        bMainMenu = false;
                        bOptionsWindow = true;
                        initOptionsAnims();
                    }
                    if (Global.cursorX >= 575f * Global.INTERFACE_SCALE_RATIO && Global.cursorX < 700f * Global.INTERFACE_SCALE_RATIO && Global.cursorY >= 0f && Global.cursorY < 80f * Global.INTERFACE_SCALE_RATIO)
                    {
                        AudioController.instance.QueueEvent(new AudioEvent("UI_MM_Quit", AUDIOEVENTACTION.Play));
                        // Application.Quit has no effect in the Unity editor and on some
                        // platforms.
                        Application.Quit();
                    }
                }
            }
            Global.input_processed = true;
        }
        return false;
    }

    /// <summary>
    /// Switches from the menu into the campaign: it creates fresh campaign and skills windows,
    /// signals the window change and logs the session start and chosen faction.
    /// </summary>
    public void launchGame()
    {
        // The chapter is read before WindowCampaign exists, so the new window can be told which
        // chapter to open.
        int tmp = Global.player.getCurrentChapter();
        Global.window_campaign = new WindowCampaign();
        Global.window_campaign.setCurrentChapter(tmp);
        Global.window_skills = new WindowSkills();
        bNewGameWindow = false;
        GameController.instance.signalWindowChange(GameController.GameWindows.MAIN_MENU, GameController.GameWindows.CAMPAIGN_MENU);
        Analytics.S_Instance().StartNewSession();
        // A negative chapter is logged as 0. For example, -1 becomes 0, while chapter 4 is sent as
        // 4.
        Analytics.S_Instance().TrackEvent(Analytics.TrackingEventCategories_e.TEC_MENU, "WindowMainMenu", "launchGame", (tmp >= 0) ? tmp : 0);
        Analytics.S_Instance().TrackScreenView("SelectedFaction - " + Global.player.getFaction().ToString());
        Analytics.S_Instance().TrackEvent(Analytics.TrackingEventCategories_e.TEC_GAMEPLAY_OTHER, "SelectedFaction", Global.player.getFaction().ToString(), 0);

    }
    /// <summary>
    /// Called when Play is pressed on the profile picker. A profile whose newGame value is 1 goes
    /// to the faction picker with defaults; any other profile is loaded into a Player and launched
    /// at once.
    /// </summary>
    public void signalStart()
    {
        Global.profileData[ProfileData.selectedProfile].resetAlpha(); //reset the background gripper alpha's

        if (Global.profileData[ProfileData.selectedProfile].content.newGame == 1)
        {
            bNewGameWindow = true;
            // The picker always opens with the samurai faction selected and tutorials not skipped,
            // whatever was chosen on an earlier visit.
            selFaction = Player.Factions.SAMURAI_DOGS;
            bSkipTutorials = false;
            initNewGameAnims();
        }
        else
        {
            // A continuing profile keeps its stored faction; setFaction is not called on this
            // path.
            Global.player = new Player(Global.profileData[ProfileData.selectedProfile]);

            launchGame();
        }
        // The profile flag is cleared on both paths, so in the launch case no screen flag stays
        // set.
        bProfileWindow = false;
    }
    /// <summary>
    /// Per-frame entry point. Input is handled first so that screen changes made this frame are
    /// drawn in this same frame.
    /// </summary>
    public void render()
    {
        processInput();
        menuParticles.update();
        movieController.update();
        OpenGLUtils.push();

        // The background is drawn centred on screen and scaled by FULLSCREEN_SCALE, unlike the
        // menu widgets, which use INTERFACE_SCALE_RATIO.
        OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_HEIGHT, 0f);
        OpenGLUtils.scale(Global.FULLSCREEN_SCALE, Global.FULLSCREEN_SCALE, 1f);

        Global.graphics.renderObject("main_menu");
        OpenGLUtils.pop();

        // The back particle layer sits under the queued animations and the menu. The front layer
        // is drawn after the menu, so leaves pass over it.
        if (bMainMenu)
            menuParticles.renderBackEmitters();

        // Queued animations are drawn on every screen. The static screen is drawn only while the
        // movie is not paused, so the two do not show at once.
        movieController.render();

        if (bMainMenu)
        {
            if (!movieController.Paused())
                renderMainMenu();
        }
        else if (bOptionsWindow)
        {
            if (!movieController.Paused())
                renderOptionsWindow();
        }
        else if (bProfileWindow)
        {
            if (!movieController.Paused())
                renderProfileWindow();
        }
        else if (bNewGameWindow)
        {
            if (!movieController.Paused())
                renderNewGameWindow();
        }
        else
        {
            // Recovers a state where no screen flag is set by showing the main menu from the next
            // frame.
            bMainMenu = true;    //This should not happen
        }

        if (bMainMenu)
            menuParticles.renderFrontEmitters();

        // The mute icon is drawn on every screen, on top of everything else, at the centre of the
        // mute hit box checked in processInput.
        OpenGLUtils.push();
        OpenGLUtils.translate(775 * Global.INTERFACE_SCALE_RATIO, 425 * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO, 25 * Global.INTERFACE_SCALE_RATIO, 1);
        if (Global.gamePrefs.bMuteAudio)
            Global.graphics.renderObject("icon_mute_on");
        else
            Global.graphics.renderObject("icon_mute_off");

        OpenGLUtils.pop();
    }

    /// <summary>
    /// Draws the Twitter icon under the same conditions that processInput uses to accept taps on
    /// it: network reachable, and on the main menu or options screen.
    /// </summary>
    private void RenderSocialMediaImages()
    {
        bool bIsOnline = true;
        bIsOnline = (Application.internetReachability != NetworkReachability.NotReachable);
        if (bIsOnline)
        {
            if (bMainMenu || bOptionsWindow)
            {
                OpenGLUtils.push();
                OpenGLUtils.translate(775 * Global.INTERFACE_SCALE_RATIO, 365 * Global.INTERFACE_SCALE_RATIO, 0f);
                OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO, 25 * Global.INTERFACE_SCALE_RATIO, 1);
                Global.graphics.renderObject("twitter");
                OpenGLUtils.pop();
            }
        }
    }

    /// <summary>
    /// Writes progress as if the tutorials were finished. It sets the level values, moves the
    /// current chapter to LAST_STAND, adds two experience levels with experience reset to 0, grants
    /// one skill point and sets ability 3 to 1.
    /// </summary>
    private void skipTutorials()
    {
        Global.player.setCampaignLevel(Player.CampaignLevels.TUTORIAL1, 3);
        Global.player.setCampaignLevel(Player.CampaignLevels.TUTORIAL2, 3);
        Global.player.setCampaignLevel(Player.CampaignLevels.SKIRMISH_TUTORIAL, 3);
        Global.player.setCampaignLevel(Player.CampaignLevels.LAST_STAND, 1);
        Global.player.setCurrentChapter(Player.CampaignLevels.LAST_STAND);
        Global.player.addExperienceLevel(2);
        Global.player.setExperience(0);
        Global.player.addSkillPoints(1);
        Global.player.setAbility(3, 1);
    }

    /// <summary>
    /// Static main menu: the logo and the three labels at x 150, 400 and 650, matching the Play,
    /// Options and Quit hit zones 100..225, 300..500 and 575..700.
    /// </summary>
    private void renderMainMenu()
    {
        OpenGLUtils.push();
        OpenGLUtils.translate(400 * Global.INTERFACE_SCALE_RATIO, 275 * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(200 * Global.INTERFACE_SCALE_RATIO, 200 * Global.INTERFACE_SCALE_RATIO, 1);

        Global.graphics.renderObject("logo");
        OpenGLUtils.pop();

        TextController.instance.setFont(TextController.FontType.MENU_FONT);
        TextController.instance.centerAlignment();
        TextController.instance.print(150 * Global.INTERFACE_SCALE_RATIO, 50 * Global.INTERFACE_SCALE_RATIO, Global.miscText["play"]);
        TextController.instance.print(400 * Global.INTERFACE_SCALE_RATIO, 50 * Global.INTERFACE_SCALE_RATIO, Global.miscText["options"]);
        TextController.instance.print(650 * Global.INTERFACE_SCALE_RATIO, 50 * Global.INTERFACE_SCALE_RATIO, Global.miscText["quit"]);
        // Text properties are reset so later text drawn this frame starts from the defaults.
        TextController.instance.resetProperties();

        RenderSocialMediaImages();
    }
    /// <summary>
    /// Draws the options screen: sound and music sliders, card-mode checkbox, restore row, play
    /// time, and either the restore status or the Accept label at the bottom.
    /// </summary>
    private void renderOptionsWindow()
    {
        TextController.instance.centerAlignment();

        TextController.instance.setFont(TextController.FontType.MENU_FONT);
        TextController.instance.print(400 * Global.INTERFACE_SCALE_RATIO, 400 * Global.INTERFACE_SCALE_RATIO, Global.miscText["options"]);
        TextController.instance.resetProperties();

        TextController.instance.setFont(TextController.FontType.HEADER_FONT);
        TextController.instance.print(180 * Global.INTERFACE_SCALE_RATIO, 350 * Global.INTERFACE_SCALE_RATIO, Global.miscText["sound"]);
        TextController.instance.print(180 * Global.INTERFACE_SCALE_RATIO, 300 * Global.INTERFACE_SCALE_RATIO, Global.miscText["music"]);

        renderSlider(0);
        renderSlider(1);

        TextController.instance.print(180 * Global.INTERFACE_SCALE_RATIO, 225 * Global.INTERFACE_SCALE_RATIO, Global.miscText["card_mode"]);

        // The restore row label switches while a restore or purchase stage is active.
        if (m_restorePurchaseStage != RestorePurchaseStage_e.RPS_NONE)
            TextController.instance.print(180 * Global.INTERFACE_SCALE_RATIO, 175 * Global.INTERFACE_SCALE_RATIO, Global.miscText["restoring01"]);
        else
            TextController.instance.print(180 * Global.INTERFACE_SCALE_RATIO, 175 * Global.INTERFACE_SCALE_RATIO, Global.miscText["restoring02"]);

        // Total play time is the stored total plus the time since this session began. For 3725
        // seconds: hours = 3725 / 3600 = 1 and minutes = (3725 - 3600) / 60 = 2, shown as "1 hours
        // 02 minutes" using the localised words.
        int hours = (int)(Global.gamePrefs.overallPlayTime + Time.time - Global.gamePrefs.currentSessionTime) / 3600;
        int minutes = (int)(Global.gamePrefs.overallPlayTime + Time.time - Global.gamePrefs.currentSessionTime - hours * 3600) / 60;
        // {2:00} pads minutes to two digits; hours are not padded.
        string playtime = string.Format("{0:0} {1} {2:00} {3}", hours, Global.miscText["hours"], minutes, Global.miscText["minutes"]);

        TextController.instance.print(180 * Global.INTERFACE_SCALE_RATIO, 120 * Global.INTERFACE_SCALE_RATIO, Global.miscText["play_time"] + " ");
        TextController.instance.print(375 * Global.INTERFACE_SCALE_RATIO, 120 * Global.INTERFACE_SCALE_RATIO, playtime);

        OpenGLUtils.push();
        OpenGLUtils.translate(615 * Global.INTERFACE_SCALE_RATIO, 200 * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(30 * Global.INTERFACE_SCALE_RATIO, 30 * Global.INTERFACE_SCALE_RATIO, 1);

        if (Global.gamePrefs.bAutoSelectCard)
            Global.graphics.renderObject("checkbox_ticked");
        else
            Global.graphics.renderObject("checkbox_unticked");

        OpenGLUtils.pop();

        TextController.instance.centerAlignment();
        // During a restore, the bottom slot shows the status text in the smaller header font where
        // Accept would be. Accept cannot be tapped then anyway.
        if (m_restorePurchaseStage != RestorePurchaseStage_e.RPS_NONE)
        {
            TextController.instance.setFont(TextController.FontType.HEADER_FONT);
            TextController.instance.print(400 * Global.INTERFACE_SCALE_RATIO, 50 * Global.INTERFACE_SCALE_RATIO, m_restorePurchaseStatus);
        }
        else
        {
            TextController.instance.setFont(TextController.FontType.MENU_FONT);
            TextController.instance.print(400 * Global.INTERFACE_SCALE_RATIO, 50 * Global.INTERFACE_SCALE_RATIO, Global.miscText["accept"]);
        }
        TextController.instance.resetProperties();
        // Global.bBan is printed at the top-left of the options screen.
        TextController.instance.print(0f, 450 * Global.INTERFACE_SCALE_RATIO, Global.bBan);
        RenderSocialMediaImages();
    }
    /// <summary>
    /// Draws one slider: type 0 is sound and any other value is music. The bar is centred at x 450
    /// with half-width 150, spanning the same 300..600 track the handle is clamped to.
    /// </summary>
    private void renderSlider(int type)
    {
        // Vector2 is a struct, so sliderPos is a copy and drawing cannot move the handle.
        Vector2 sliderPos;
        if (type == 0)
            sliderPos = soundSlider;
        else
            sliderPos = musicSlider;

        OpenGLUtils.push();
        OpenGLUtils.translate(450 * Global.INTERFACE_SCALE_RATIO, sliderPos.y, 0.0f);
        OpenGLUtils.scale(150 * Global.INTERFACE_SCALE_RATIO, 150 * Global.INTERFACE_SCALE_RATIO, 1);

        Global.graphics.renderObject("slider_bar");

        OpenGLUtils.pop();


        OpenGLUtils.push();
        OpenGLUtils.translate(sliderPos.x, sliderPos.y, 0.0f);
        OpenGLUtils.scale(25 * Global.INTERFACE_SCALE_RATIO, 25 * Global.INTERFACE_SCALE_RATIO, 1);

        Global.graphics.renderObject("slider_handle");

        OpenGLUtils.pop();
    }

    /// <summary>
    /// Each profile draws itself. The Play and Clear labels appear only with a selection, matching
    /// the selectedProfile &gt;= 0 gate on their hit zones.
    /// </summary>
    private void renderProfileWindow()
    {
        for (int x = 0; x < Global.profileData.Count; x++)
        {
            Global.profileData[x].render();
        }

        TextController.instance.setFont(TextController.FontType.MENU_FONT);
        TextController.instance.centerAlignment();
        TextController.instance.print(400 * Global.INTERFACE_SCALE_RATIO, 400 * Global.INTERFACE_SCALE_RATIO, Global.miscText["profile_selection"]);

        if (ProfileData.selectedProfile >= 0)
        {
            TextController.instance.print(150 * Global.INTERFACE_SCALE_RATIO, 50 * Global.INTERFACE_SCALE_RATIO, Global.miscText["play"]);
            TextController.instance.print(400 * Global.INTERFACE_SCALE_RATIO, 50 * Global.INTERFACE_SCALE_RATIO, Global.miscText["clear"]);
        }
        TextController.instance.print(650 * Global.INTERFACE_SCALE_RATIO, 50 * Global.INTERFACE_SCALE_RATIO, Global.miscText["back"]);
        TextController.instance.resetProperties();
    }
    /// <summary>
    /// Draws both factions, highlighting the selected one. The bottom row holds Play, the Skip
    /// Tutorials checkbox and button, and Back.
    /// </summary>
    private void renderNewGameWindow()
    {
        renderFactions(Player.Factions.SAMURAI_DOGS, selFaction == Player.Factions.SAMURAI_DOGS);
        renderFactions(Player.Factions.NINJA_CATS, selFaction == Player.Factions.NINJA_CATS);

        TextController.instance.setFont(TextController.FontType.MENU_FONT);
        TextController.instance.centerAlignment();
        TextController.instance.print(400 * Global.INTERFACE_SCALE_RATIO, 400 * Global.INTERFACE_SCALE_RATIO, Global.miscText["choose_faction"]);
        TextController.instance.print(150 * Global.INTERFACE_SCALE_RATIO, 50 * Global.INTERFACE_SCALE_RATIO, Global.miscText["play"]);

        OpenGLUtils.push();
        OpenGLUtils.translate(420 * Global.INTERFACE_SCALE_RATIO, 55 * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(80 * Global.INTERFACE_SCALE_RATIO, 80 * Global.INTERFACE_SCALE_RATIO, 1);
        Global.graphics.renderObject("btn_skip_tut");
        OpenGLUtils.pop();

        TextController.instance.print(650 * Global.INTERFACE_SCALE_RATIO, 50 * Global.INTERFACE_SCALE_RATIO, Global.miscText["back"]);
        TextController.instance.resetProperties();

        // The checkbox reflects bSkipTutorials, which the bottom-centre zone of
        // processNewGameWindowInput toggles.
        OpenGLUtils.push();
        OpenGLUtils.translate(330 * Global.INTERFACE_SCALE_RATIO, 50 * Global.INTERFACE_SCALE_RATIO, 0f);
        OpenGLUtils.scale(40 * Global.INTERFACE_SCALE_RATIO, 40 * Global.INTERFACE_SCALE_RATIO, 1);

        if (bSkipTutorials)
            Global.graphics.renderObject("checkbox_ticked");
        else
            Global.graphics.renderObject("checkbox_unticked");

        OpenGLUtils.pop();
    }

    /// <summary>
    /// Called when the menu becomes the active window: replays the main menu intro and starts the
    /// menu music and ambience.
    /// </summary>
    public void initWindow()
    {
        initMainMenuAnims();
        initSounds();
    }
    /// <summary>
    /// Stops the two loops started by initSounds.
    /// </summary>
    public void closeWindow()
    {
        endSounds();
    }

    public void initSounds()
    {
        AudioController.instance.QueueEvent(new AudioEvent("MUSIC_MainMenu", AUDIOEVENTACTION.Play));
        AudioController.instance.QueueEvent(new AudioEvent("AMB_MainMenu", AUDIOEVENTACTION.Play));
    }

    public void endSounds()
    {
        AudioController.instance.QueueEvent(new AudioEvent("MUSIC_MainMenu", AUDIOEVENTACTION.Stop));
        AudioController.instance.QueueEvent(new AudioEvent("AMB_MainMenu", AUDIOEVENTACTION.Stop));
    }

    /// <summary>
    /// Queues the main menu intro after clearing whatever the previous screen left. Positions are
    /// in unscaled interface units, without the INTERFACE_SCALE_RATIO factor used by the render
    /// methods.
    /// </summary>
    public void initMainMenuAnims()
    {
        movieController.clear();
        List<Vector2> destList = new List<Vector2>();
        List<float> timeList = new List<float>();

        movieController.addGlowAnimation("logo", new Vector2(400, 275.0f), 200, new Vector3(0.0f, 0.0f, 0.0f), 0.0f, 2.0f, 0, 0.0f, true);

        destList.Add(new Vector2(150.0f, 65.0f));
        timeList.Add(0.12f);
        destList.Add(new Vector2(150.0f, 50.0f));
        timeList.Add(0.05f);
        // Each label starts below the screen at y -50, rises past its rest to y 65 in 0.12, then
        // settles at y 50 in 0.05. The later labels use larger final arguments (0.4, 0.48, 0.57)
        // for a staggered entry.
        movieController.addMoveAnimation(new Vector2(150.0f, -50.0f), destList, timeList, Global.miscText["play"], TextController.FontType.MENU_FONT, 55f, 0f, 8f, 0.4f, true);

        destList = new List<Vector2>();
        timeList = new List<float>();

        destList.Add(new Vector2(400.0f, 65.0f));
        timeList.Add(0.12f);
        destList.Add(new Vector2(400.0f, 50.0f));
        timeList.Add(0.05f);
        movieController.addMoveAnimation(new Vector2(400.0f, -50.0f), destList, timeList, Global.miscText["options"], TextController.FontType.MENU_FONT, 90f, 0f, 8f, 0.48f, true);

        destList = new List<Vector2>();
        timeList = new List<float>();

        destList.Add(new Vector2(650.0f, 65.0f));
        timeList.Add(0.12f);
        destList.Add(new Vector2(650.0f, 50.0f));
        timeList.Add(0.05f);
        movieController.addMoveAnimation(new Vector2(650.0f, -50.0f), destList, timeList, Global.miscText["quit"], TextController.FontType.MENU_FONT, 65f, 0f, 8f, 0.57f, true);

    }
    /// <summary>
    /// Options intro: the title drops from y 500 to 380, bounces up to 410 and settles at 400. The
    /// main-menu labels and the Accept label get glow entries with opposite parameter values.
    /// </summary>
    private void initOptionsAnims()
    {
        movieController.clear();
        List<Vector2> destList = new List<Vector2>();
        List<float> timeList = new List<float>();

        destList.Add(new Vector2(400.0f, 380.0f));
        timeList.Add(0.17f);
        destList.Add(new Vector2(400.0f, 410.0f));
        timeList.Add(0.05f);
        destList.Add(new Vector2(400.0f, 400.0f));
        timeList.Add(0.03f);
        movieController.addMoveAnimation(new Vector2(400.0f, 500.0f), destList, timeList, Global.miscText["options"], TextController.FontType.MENU_FONT, 210f, 0f, 5f, 0f, true);

        movieController.addGlowAnimation(Global.miscText["play"], TextController.FontType.MENU_FONT, new Vector2(150.0f, 50.0f), 55f, new Vector3(0f, 0f, 0f), 1f, -5f);
        movieController.addGlowAnimation(Global.miscText["options"], TextController.FontType.MENU_FONT, new Vector2(400.0f, 50.0f), 90f, new Vector3(0f, 0f, 0f), 1f, -5f);
        movieController.addGlowAnimation(Global.miscText["quit"], TextController.FontType.MENU_FONT, new Vector2(650.0f, 50.0f), 70f, new Vector3(0f, 0f, 0f), 1f, -5f);
        movieController.addGlowAnimation(Global.miscText["accept"], TextController.FontType.MENU_FONT, new Vector2(400.0f, 50.0f), 70f, new Vector3(0f, 0f, 0f), 0f, 5f);
    }
    /// <summary>
    /// Profile picker intro. bFromPlay is true when arriving from the main menu and false when
    /// coming back from the faction picker, and it selects which bottom-row glows are queued.
    /// </summary>
    private void initProfileAnims(bool bFromPlay)
    {
        AudioController.instance.QueueEvent(new AudioEvent("UI_PS_AnimsIn", AUDIOEVENTACTION.Play));

        movieController.clear();
        List<Vector2> destList = new List<Vector2>();
        List<float> timeList = new List<float>();

        destList.Add(new Vector2(400.0f, 380.0f));
        timeList.Add(0.17f);
        destList.Add(new Vector2(400.0f, 410.0f));
        timeList.Add(0.05f);
        destList.Add(new Vector2(400.0f, 400.0f));
        timeList.Add(0.03f);
        movieController.addMoveAnimation(new Vector2(400.0f, 500.0f), destList, timeList, Global.miscText["profile_selection"], TextController.FontType.MENU_FONT, 210f, 0f, 5f, 0f, true);

        if (bFromPlay)
        {
            movieController.addGlowAnimation(Global.miscText["play"], TextController.FontType.MENU_FONT, new Vector2(150.0f, 50.0f), 55f, new Vector3(0f, 0f, 0f), 1f, 0f); 
            movieController.addGlowAnimation(Global.miscText["play"], TextController.FontType.MENU_FONT, new Vector2(150.0f, 50.0f), 55f, new Vector3(1f, 0f, 0f), 0f, 5f, 1);
            movieController.addGlowAnimation(Global.miscText["options"], TextController.FontType.MENU_FONT, new Vector2(400.0f, 50.0f), 90f, new Vector3(0f, 0f, 0f), 1f, -5f); 
            movieController.addGlowAnimation(Global.miscText["quit"], TextController.FontType.MENU_FONT, new Vector2(650.0f, 50.0f), 65f, new Vector3(0f, 0f, 0f), 1f, -5f); 
            movieController.addGlowAnimation(Global.miscText["clear"], TextController.FontType.MENU_FONT, new Vector2(400.0f, 50.0f), 70f, new Vector3(0f, 0f, 0f), 0f, 5f); 
            movieController.addGlowAnimation(Global.miscText["back"], TextController.FontType.MENU_FONT, new Vector2(650.0f, 50.0f), 70f, new Vector3(0f, 0f, 0f), 0f, 5f); 
        }
        else
        {
            movieController.addGlowAnimation(Global.miscText["back"], TextController.FontType.MENU_FONT, new Vector2(650.0f, 50.0f), 70f, new Vector3(0f, 0f, 0f), 1f, 0f); 
            movieController.addGlowAnimation(Global.miscText["back"], TextController.FontType.MENU_FONT, new Vector2(650.0f, 50.0f), 70f, new Vector3(1f, 0f, 0f), 0f, 5f, 1); 

            // The checkbox glow uses the current bSkipTutorials state, so it matches the box
            // renderNewGameWindow was drawing.
            if (bSkipTutorials)
                movieController.addGlowAnimation("checkbox_ticked", new Vector2(330.0f, 50.0f), 40f, new Vector3(0f, 0f, 0f), 1f, -5f);
            else
                movieController.addGlowAnimation("checkbox_unticked", new Vector2(330.0f, 50.0f), 40f, new Vector3(0f, 0f, 0f), 1f, -5f);

            movieController.addGlowAnimation("btn_skip_tut", new Vector2(420.0f, 55f), 80f, new Vector3(0f, 0f, 0f), 1f, -5f);
            movieController.addGlowAnimation(Global.miscText["play"], TextController.FontType.MENU_FONT, new Vector2(150.0f, 50.0f), 55f, new Vector3(0f, 0f, 0f), 1f, 0f);
            movieController.addGlowAnimation(Global.miscText["clear"], TextController.FontType.MENU_FONT, new Vector2(400.0f, 50.0f), 70f, new Vector3(0f, 0f, 0f), 0f, 5f);
        }
        // Four flag backdrops sit at x 160, 320, 480 and 640 with rising final arguments, so they
        // appear left to right.
        movieController.addGlowAnimation("flag_background", new Vector2(160f, 200f), 120f, -12f, new Vector3(0.0f, 0.0f, 0.0f), 0f, 4f, 0, 0.47f, true);
        movieController.addGlowAnimation("flag_background", new Vector2(320f, 200f), 120f, -12f, new Vector3(0.0f, 0.0f, 0.0f), 0f, 4f, 0, 0.525f, true);
        movieController.addGlowAnimation("flag_background", new Vector2(480f, 200f), 120f, -12f, new Vector3(0.0f, 0.0f, 0.0f), 0f, 4f, 0, 0.670f, true);
        movieController.addGlowAnimation("flag_background", new Vector2(640f, 200f), 120f, -12f, new Vector3(0.0f, 0.0f, 0.0f), 0f, 4f, 0, 0.805f, true);

        destList = new List<Vector2>();
        timeList = new List<float>();

        destList.Add(new Vector2(645.0f, 200.0f));
        timeList.Add(0.1f);
        destList.Add(new Vector2(640.0f, 200.0f));
        timeList.Add(0.035f);
        // Global.profileData must hold at least four entries, since indexes 3 down to 0 are read
        // here. Profile 3's flag slides from x 480 to 645 and settles at 640.
        string str = Global.profileData[3].getFlagName();
        movieController.addMoveAnimation(new Vector2(480f, 200f), destList, timeList, str, 120f, -12f, 0f, 10f, 0.670f);

        destList = new List<Vector2>();
        timeList = new List<float>();

        destList.Add(new Vector2(485.0f, 200.0f));
        timeList.Add(0.1f);
        destList.Add(new Vector2(480.0f, 200.0f));
        timeList.Add(0.035f);
        str = Global.profileData[2].getFlagName();
        // Each flag starts at the slot of the profile to its left: profile 2 moves from 320 to its
        // slot at 480, with a 5-unit overshoot.
        movieController.addMoveAnimation(new Vector2(320f, 200f), destList, timeList, str, 120f, -12f, 0f, 10f, 0.530f);

        destList = new List<Vector2>();
        timeList = new List<float>();

        destList.Add(new Vector2(325.0f, 200.0f));
        timeList.Add(0.1f);
        destList.Add(new Vector2(320.0f, 200.0f));
        timeList.Add(0.035f);
        str = Global.profileData[1].getFlagName();
        movieController.addMoveAnimation(new Vector2(160f, 200f), destList, timeList, str, 120f, -12f, 0f, 10f, 0.390f);

        destList = new List<Vector2>();
        timeList = new List<float>();

        destList.Add(new Vector2(170.0f, 200.0f));
        timeList.Add(0.17f);
        destList.Add(new Vector2(160.0f, 200.0f));
        timeList.Add(0.05f);
        str = Global.profileData[0].getFlagName();
        // Profile 0 enters from off screen at x -100, with a larger 10-unit overshoot and longer
        // steps than the others.
        movieController.addMoveAnimation(new Vector2(-100f, 200f), destList, timeList, str, 120f, -12f, 0f, 10f, 0.250f);

    }
    /// <summary>
    /// Faction picker intro. It resets both highlight alphas so the selected side's pulse starts
    /// from 0, then queues the bottom-row glows, the title drop and the flag and banner animations.
    /// </summary>
    private void initNewGameAnims()
    {
        AudioController.instance.QueueEvent(new AudioEvent("UI_CF_AnimsIn", AUDIOEVENTACTION.Play));
        movieController.clear();

        alphaSamurai = 0f;
        alphaNinja = 0f;

        movieController.addGlowAnimation(Global.miscText["play"], TextController.FontType.MENU_FONT, new Vector2(150.0f, 50.0f), 55f, new Vector3(0f, 0f ,0f), 1f, 0f); 
        movieController.addGlowAnimation(Global.miscText["play"], TextController.FontType.MENU_FONT, new Vector2(150.0f, 50.0f), 55f, new Vector3(1f, 0f, 0f), 0f, 5f, 1); 
        movieController.addGlowAnimation(Global.miscText["clear"], TextController.FontType.MENU_FONT, new Vector2(400.0f, 50.0f), 70f, new Vector3(0f, 0f, 0f), 1f, -5f); 

        if (bSkipTutorials)
            movieController.addGlowAnimation("checkbox_ticked", new Vector2(330.0f, 50.0f), 40f, new Vector3(0f, 0f, 0f), 0f, 5f); 
        else
            movieController.addGlowAnimation("checkbox_unticked", new Vector2(330.0f, 50.0f), 40f, new Vector3(0f, 0f, 0f), 0f, 5f); 

        movieController.addGlowAnimation("btn_skip_tut", new Vector2(420.0f, 55f), 80f, new Vector3(0f, 0f, 0f), 0.0f, 5f); 
        movieController.addGlowAnimation(Global.miscText["back"], TextController.FontType.MENU_FONT, new Vector2(650.0f, 50.0f), 70f, new Vector3(0f, 0f, 0f), 1f, 0f); 

        List<Vector2> destList = new List<Vector2>();
        List<float> timeList = new List<float>();

        destList.Add(new Vector2(400.0f, 380.0f));
        timeList.Add(0.17f);
        destList.Add(new Vector2(400.0f, 410.0f));
        timeList.Add(0.05f);
        destList.Add(new Vector2(400.0f, 400.0f));
        timeList.Add(0.03f);
        movieController.addMoveAnimation(new Vector2(400.0f, 500.0f), destList, timeList, Global.miscText["choose_faction"], TextController.FontType.MENU_FONT, 180f, 0f, 5f, 0f, true);

        List<float> rotateList = new List<float>();
        timeList = new List<float>();

        // The flags swing through -18, -10 and -14 to end at -12 degrees, the fixed tilt
        // renderFactions applies after the intro. Pivot (-0.775, -1.0) and positions 185, 165 and
        // 277 also match it.
        rotateList.Add(-18.0f);
        timeList.Add(0.2f);
        rotateList.Add(-10.0f);
        timeList.Add(0.15f);
        rotateList.Add(-14.0f);
        timeList.Add(0.1f);
        rotateList.Add(-12.0f);
        timeList.Add(0.05f);
        movieController.addRotateAnimation(new Vector2(-0.775f, -1.0f), rotateList, timeList, "flag_background", new Vector2(185f, 200f), -125f, 0.4f, true);
        movieController.addRotateAnimation(new Vector2(-0.775f, -1.0f), rotateList, timeList, "flag_samurai", new Vector2(165f, 200f), -125f, 0.4f, true);
        movieController.addRotateAnimation(new Vector2(-0.775f, -1.0f), rotateList, timeList, "flag_background", new Vector2(277f, 200f), 125f, 0.5f, true);
        movieController.addRotateAnimation(new Vector2(-0.775f, -1.0f), rotateList, timeList, "flag_samurai", new Vector2(277f, 200f), 125f, 0.5f, true);

        List<float> scaleList = new List<float>();
        timeList = new List<float>();

        // Banners pop from 170 to 200 and back to 170, the static banner scale in renderFactions,
        // in two 0.14 steps.
        scaleList.Add(170.0f);
        timeList.Add(0.0f);
        scaleList.Add(200.0f);
        timeList.Add(0.14f);
        scaleList.Add(170.0f);
        timeList.Add(0.14f);

        movieController.addScaleAnimation(new Vector2(230f, 200f), scaleList, timeList, "banner_shadow", 0.0f, 5f, 0.2f, true);
        movieController.addScaleAnimation(new Vector2(230f, 200f), scaleList, timeList, "banner_samurai", 0.0f, 5f, 0.2f, true);
        rotateList = new List<float>();
        timeList = new List<float>();

        rotateList.Add(-18.0f);
        timeList.Add(0.2f);
        rotateList.Add(-10.0f);
        timeList.Add(0.15f);
        rotateList.Add(-14.0f);
        timeList.Add(0.1f);
        rotateList.Add(-12.0f);
        timeList.Add(0.05f);
        // The ninja side repeats the samurai swing at positions shifted 340 units right: 185 to
        // 525, 165 to 505 and 277 to 617.
        movieController.addRotateAnimation(new Vector2(-0.775f, -1.0f), rotateList, timeList, "flag_background", new Vector2(525f, 200f), -125f, 0.4f, true);
        movieController.addRotateAnimation(new Vector2(-0.775f, -1.0f), rotateList, timeList, "flag_ninja", new Vector2(505f, 200f), -125f, 0.4f, true);
        movieController.addRotateAnimation(new Vector2(-0.775f, -1.0f), rotateList, timeList, "flag_background", new Vector2(617f, 200f), 125f, 0.5f, true);
        movieController.addRotateAnimation(new Vector2(-0.775f, -1.0f), rotateList, timeList, "flag_ninja", new Vector2(617f, 200f), 125f, 0.5f, true);

        scaleList = new List<float>();
        timeList = new List<float>();

        scaleList.Add(170.0f);
        timeList.Add(0.0f);
        scaleList.Add(200.0f);
        timeList.Add(0.14f);
        scaleList.Add(170.0f);
        timeList.Add(0.14f);

        movieController.addScaleAnimation(new Vector2(570f, 200f), scaleList, timeList, "banner_shadow", 0.0f, 5f, 0.2f, true);
        movieController.addScaleAnimation(new Vector2(570f, 200f), scaleList, timeList, "banner_ninja", 0.0f, 5f, 0.2f, true);
    }

    /// <summary>
    /// Draws one faction's two flags and banner at fixed spots. When bSelected is set, it also
    /// advances and draws a pulsing highlight and adds a tinted pass over each piece.
    /// </summary>
    private void renderFactions(Player.Factions faction, bool bSelected)
    {
        // Scales the rotation pivot by the flag texture's shape so the pivot stays at the same
        // spot on the art. If ar = 2, then xFactor = 1 and yFactor = 0.5. If ar = 0.5, then
        // xFactor = 0.5 and yFactor = 1. If ar is 0 or less, both factors stay 1.
        float ar = Global.graphics.getTextureAspectRatio("flag_background");
        float xFactor = 1f;
        float yFactor = 1f;
        if (ar > 0f)
        {
            if (ar > 1f)
            {
                xFactor = 1f;
                yFactor = 1f / ar;
            }
            else
            {
                xFactor = ar;
                yFactor = 1f;
            }
        }

        if (faction == Player.Factions.SAMURAI_DOGS)
        {
            if (bSelected)
            {
                // Selecting this side zeroes the other side's alpha, so switching factions
                // restarts the pulse from 0 on the newly selected side.
                alphaNinja = 0f;

                // With alphaGain at 1, alpha climbs from 0 to 1 over about a second, is clamped,
                // then the gain flips and it falls back. Both factions share one alphaGain, so the
                // direction carries over when the selection changes.
                alphaSamurai = Utilities.constrain(alphaSamurai + alphaGain * Time.deltaTime, 0f, 1f);
                if (alphaSamurai <= 0f || alphaSamurai >= 1f)
                    alphaGain *= -1f;

                OpenGLUtils.blendModeModulate(1f, 1f, 0.7f, alphaSamurai);
                OpenGLUtils.push();
                OpenGLUtils.translate(230f * Global.INTERFACE_SCALE_RATIO, 200f * Global.INTERFACE_SCALE_RATIO, 0f);
                OpenGLUtils.scale(170f * Global.INTERFACE_SCALE_RATIO, 170f * Global.INTERFACE_SCALE_RATIO, 1f);
                Global.graphics.renderObject("banner_assembly_highlight");
                OpenGLUtils.pop();
                OpenGLUtils.blendModeReplace();
            }
            OpenGLUtils.push();
            OpenGLUtils.translate(185 * Global.INTERFACE_SCALE_RATIO, 200 * Global.INTERFACE_SCALE_RATIO, 0f); //x and y
            // A negative x scale mirrors the left flag horizontally. The flag at x 277 uses a
            // positive scale, so the pair faces each other.
            OpenGLUtils.scale(-125f * Global.INTERFACE_SCALE_RATIO, 125f * Global.INTERFACE_SCALE_RATIO, 1f); //w and h

            // Translate, rotate, translate back: this turns the flag -12 degrees about the point
            // (-0.775 * xFactor, -1.0 * yFactor) in its local units, instead of about its centre.
            OpenGLUtils.translate(-0.775f * xFactor, -1.0f * yFactor, 0f);
            OpenGLUtils.rotate(-12f, 0f, 0f, 1f);
            OpenGLUtils.translate(0.775f * xFactor, 1.0f * yFactor, 0f);

            Global.graphics.renderObject("flag_background");

            OpenGLUtils.pop();

            OpenGLUtils.push();
            OpenGLUtils.translate(165 * Global.INTERFACE_SCALE_RATIO, 200 * Global.INTERFACE_SCALE_RATIO, 0f); //x and y
            OpenGLUtils.scale(-125f * Global.INTERFACE_SCALE_RATIO, 125f * Global.INTERFACE_SCALE_RATIO, 1f); //w and h

            OpenGLUtils.translate(-0.775f * xFactor, -1.0f * yFactor, 0f);
            OpenGLUtils.rotate(-12f, 0f, 0f, 1f);
            OpenGLUtils.translate(0.775f * xFactor, 1.0f * yFactor, 0f);

            Global.graphics.renderObject("flag_samurai");

            // The second draw of the same flag in additive mode, with weights (0.25, 0.15, 0.15)
            // scaled by the pulse alpha, brightens it. The blend is set back to replace straight
            // after.
            if (bSelected)
            {
                OpenGLUtils.blendModeAdditive(0.25f, 0.15f, 0.15f, alphaSamurai);
                Global.graphics.renderObject("flag_samurai");
                OpenGLUtils.blendModeReplace();
            }
            OpenGLUtils.pop();

            OpenGLUtils.push();
            OpenGLUtils.translate(277 * Global.INTERFACE_SCALE_RATIO, 200 * Global.INTERFACE_SCALE_RATIO, 0f); //x and y
            OpenGLUtils.scale(125f * Global.INTERFACE_SCALE_RATIO, 125f * Global.INTERFACE_SCALE_RATIO, 1f); //w and h

            OpenGLUtils.translate(-0.775f * xFactor, -1.0f * yFactor, 0f);
            OpenGLUtils.rotate(-12f, 0f, 0f, 1f);
            OpenGLUtils.translate(0.775f * xFactor, 1.0f * yFactor, 0f);

            Global.graphics.renderObject("flag_background");
            Global.graphics.renderObject("flag_samurai");

            if (bSelected)
            {
                OpenGLUtils.blendModeAdditive(0.25f, 0.15f, 0.15f, alphaSamurai);
                Global.graphics.renderObject("flag_samurai");
                OpenGLUtils.blendModeReplace();
            }
            OpenGLUtils.pop();

            OpenGLUtils.push();
            OpenGLUtils.translate(230 * Global.INTERFACE_SCALE_RATIO, 200 * Global.INTERFACE_SCALE_RATIO, 0f); //x and y
            OpenGLUtils.scale(170f * Global.INTERFACE_SCALE_RATIO, 170f * Global.INTERFACE_SCALE_RATIO, 1f); //w and h

            // The shadow is drawn before the banner so the banner covers it.
            Global.graphics.renderObject("banner_shadow");
            Global.graphics.renderObject("banner_samurai");

            if (bSelected)
            {
                OpenGLUtils.blendModeAdditive(0.25f, 0.15f, 0.15f, alphaSamurai);
                Global.graphics.renderObject("banner_samurai");
                OpenGLUtils.blendModeReplace();
            }
            OpenGLUtils.pop();

            // Leaves the blend mode at replace for whatever is drawn after this faction.
            if (bSelected)
                OpenGLUtils.blendModeReplace();
        }
        // Mirror of the samurai block, 340 units to the right, with the additive weights (0.15,
        // 0.15, 0.25) instead.
        if (faction == Player.Factions.NINJA_CATS)
        {
            if (bSelected)
            {
                alphaSamurai = 0f;

                alphaNinja = Utilities.constrain(alphaNinja + alphaGain * Time.deltaTime, 0f, 1f);
                if (alphaNinja <= 0f || alphaNinja >= 1f)
                    alphaGain *= -1f;

                OpenGLUtils.blendModeModulate(1f, 1f, 0.7f, alphaNinja);
                OpenGLUtils.push();
                OpenGLUtils.translate(570f * Global.INTERFACE_SCALE_RATIO, 200f * Global.INTERFACE_SCALE_RATIO, 0f);
                OpenGLUtils.scale(170f * Global.INTERFACE_SCALE_RATIO, 170f * Global.INTERFACE_SCALE_RATIO, 1f);
                Global.graphics.renderObject("banner_assembly_highlight");
                OpenGLUtils.pop();
                OpenGLUtils.blendModeReplace();
            }

            OpenGLUtils.push();
            OpenGLUtils.translate(525 * Global.INTERFACE_SCALE_RATIO, 200 * Global.INTERFACE_SCALE_RATIO, 0f); //x and y
            OpenGLUtils.scale(-125f * Global.INTERFACE_SCALE_RATIO, 125f * Global.INTERFACE_SCALE_RATIO, 1f); //w and h

            OpenGLUtils.translate(-0.775f * xFactor, -1.0f * yFactor, 0f);
            OpenGLUtils.rotate(-12f, 0f, 0f, 1f);
            OpenGLUtils.translate(0.775f * xFactor, 1.0f * yFactor, 0f);

            Global.graphics.renderObject("flag_background");

            OpenGLUtils.pop();

            OpenGLUtils.push();
            OpenGLUtils.translate(505 * Global.INTERFACE_SCALE_RATIO, 200 * Global.INTERFACE_SCALE_RATIO, 0f); //x and y
            OpenGLUtils.scale(-125f * Global.INTERFACE_SCALE_RATIO, 125f * Global.INTERFACE_SCALE_RATIO, 1f); //w and h

            OpenGLUtils.translate(-0.775f * xFactor, -1.0f * yFactor, 0f);
            OpenGLUtils.rotate(-12f, 0f, 0f, 1f);
            OpenGLUtils.translate(0.775f * xFactor, 1.0f * yFactor, 0f);

            Global.graphics.renderObject("flag_ninja");

            if (bSelected)
            {
                OpenGLUtils.blendModeAdditive(0.15f, 0.15f, 0.25f, alphaNinja);
                Global.graphics.renderObject("flag_ninja");
                OpenGLUtils.blendModeReplace();
            }
            OpenGLUtils.pop();

            OpenGLUtils.push();
            OpenGLUtils.translate(617 * Global.INTERFACE_SCALE_RATIO, 200 * Global.INTERFACE_SCALE_RATIO, 0f); //x and y
            OpenGLUtils.scale(125f * Global.INTERFACE_SCALE_RATIO, 125f * Global.INTERFACE_SCALE_RATIO, 1f); //w and h

            OpenGLUtils.translate(-0.775f * xFactor, -1.0f * yFactor, 0f);
            OpenGLUtils.rotate(-12f, 0f, 0f, 1f);
            OpenGLUtils.translate(0.775f * xFactor, 1.0f * yFactor, 0f);

            Global.graphics.renderObject("flag_background");
            Global.graphics.renderObject("flag_ninja");

            if (bSelected)
            {
                OpenGLUtils.blendModeAdditive(0.15f, 0.15f, 0.25f, alphaNinja);
                Global.graphics.renderObject("flag_ninja");
                OpenGLUtils.blendModeReplace();
            }
            OpenGLUtils.pop();

            OpenGLUtils.push();
            OpenGLUtils.translate(570 * Global.INTERFACE_SCALE_RATIO, 200 * Global.INTERFACE_SCALE_RATIO, 0f); //x and y
            OpenGLUtils.scale(170f * Global.INTERFACE_SCALE_RATIO, 170f * Global.INTERFACE_SCALE_RATIO, 1f); //w and h

            Global.graphics.renderObject("banner_shadow");
            Global.graphics.renderObject("banner_ninja");

            if (bSelected)
            {
                OpenGLUtils.blendModeAdditive(0.15f, 0.15f, 0.25f, alphaNinja);
                Global.graphics.renderObject("banner_ninja");
                OpenGLUtils.blendModeReplace();
            }
            OpenGLUtils.pop();

            if (bSelected)
                OpenGLUtils.blendModeReplace();
        }
    }

    /// <summary>
    /// Queue of intro and transition animations, cleared and refilled by each init*Anims method.
    /// Its paused state also blocks input and hides the static screens.
    /// </summary>
    MovieController movieController;
    MenuParticleSystem menuParticles;
    /// <summary>
    /// Pulse alphas for the faction highlights, each kept within 0..1 by renderFactions. Only the
    /// selected side's value is non-zero.
    /// </summary>
    float alphaSamurai;
    float alphaNinja;
    float alphaGain;
    /// <summary>
    /// Screen selectors: handlers switch between them, and render draws only the first one set in
    /// the order main, options, profile, new game.
    /// </summary>
    bool bMainMenu;
    bool bOptionsWindow;
    bool bProfileWindow;
    bool bNewGameWindow;
    /// <summary>
    /// Faction that initGame applies. Panel taps on the faction picker set it, and signalStart
    /// resets it to SAMURAI_DOGS.
    /// </summary>
    Player.Factions selFaction;
    bool bSkipTutorials;
    public bool bProfileDelete;
    /// <summary>
    /// x is the handle position in scaled screen units within the 300..600 track, and y is the
    /// fixed row. Volume is derived from x while dragging.
    /// </summary>
    public Vector2 soundSlider;
    public Vector2 musicSlider;
    /// <summary>
    /// Set when a press lands on a handle and cleared on Global.release. While set, processInput
    /// moves the handle and volume with the cursor.
    /// </summary>
    public bool bScrollSound;
    public bool bScrollMusic;

    enum RestorePurchaseStage_e	// Enum containing restore stages
    {
        RPS_NONE = 0,			// Default value, no restore in process
        RPS_STORE_SETUP = 1,	// Setting up app store for authentication
        RPS_WAITING_AUTHENTICATION = 2,	// Waiting for app store authentication
        RPS_FAILED = 3,		// Restore purchase failed
        RPS_SUCCESS = 4		// Restore purchase done
    };

}
