/// <summary>
/// Builds preconfigured GenericWindow instances for message, tutorial, menu, results, skill, help
/// and other screens, and returns each to the caller to show and handle. Every factory calls
/// startConstruction() first. It then sets, in varying order, frame options such as top bar, side
/// lines or background fade, size from tile counts or text, position and header, before calling
/// endConstruction(). Text frames, linked text and buttons are added only after endConstruction().
/// Most labels come from Global.miscText by key, and several choices depend on Global.player's
/// faction or Global.currentChapter.
/// </summary>
public class WindowUtilities
{
    /// <summary>
    /// Sizes the window to the text in both directions and centres it, then fills the whole window
    /// with a text frame named "textFrame" showing that text. The close button uses the literal
    /// "ACCEPT" rather than a miscText entry and is added only when bAddCloseButton is true.
    /// </summary>
    public static GenericWindow createMessageWindow(TextContainer text, bool bAddCloseButton)
    {
        GenericWindow window = new GenericWindow();
        window.startConstruction();

        window.enableTopBar();
        window.enableSideLines();

        window.setWidthBasedOnText(text);
        window.setHeightBasedOnText(text);

        window.setPositionCenter();

        window.endConstruction();

        window.addFullWindowTextFrame("textFrame", true);
        window.enableTextOffset("textFrame");
        window.linkText("textFrame", text);

        if (bAddCloseButton)
        {
            window.addCloseButton("ACCEPT");
        }

        return window;
    }

    /// <summary>
    /// Uses the same text-sized layout as createMessageWindow but places the window at location.
    /// bConfirm controls the extra row, the frame's second argument and a faction-labelled close
    /// button.
    /// </summary>
    public static GenericWindow createTutorialWindowAt(UnityEngine.Vector2 location, TextContainer text, bool bConfirm)
    {
        GenericWindow window = new GenericWindow();
        window.startConstruction();

        window.enableTopBar();
        window.enableSideLines();

        window.setWidthBasedOnText(text);
        window.setHeightBasedOnText(text);

        // Adds one extra row of tiles for a confirm window with four or more description entries.
        // For example, bConfirm true with 4 entries adds a row and with 3 entries adds none;
        // bConfirm false never adds one. The row is added before endConstruction(), like all
        // sizing here.
        if (bConfirm && text.getDescription().Count >= 4)
            window.incrementYTiles(1);

        window.setPosition(location);

        window.endConstruction();

        window.addFullWindowTextFrame("content", bConfirm);
        window.enableTextOffset("content");
        window.linkText("content", text);

        if (bConfirm)
        {
            // SAMURAI_DOGS players see the "dog_accept" label; every other faction gets
            // "cat_accept".
            if (Global.player.getFaction() == Player.Factions.SAMURAI_DOGS)
                window.addCloseButton(Global.miscText["dog_accept"]);
            else
                window.addCloseButton(Global.miscText["cat_accept"]);
        }

        return window;
    }

    /// <summary>
    /// Builds a centred window over a faded background with three tiles added in each direction,
    /// headed with the "buildings" text and holding a single close button at (0.83, 0.1).
    /// </summary>
    public static GenericWindow createTacticsWindow()
    {
        GenericWindow generic_window = new GenericWindow();
        generic_window.startConstruction();

        generic_window.enableBackgroundFade();
        generic_window.enableTopBar();

        generic_window.addXTiles(3);
        generic_window.addYTiles(3);

        generic_window.enableHeader();
        generic_window.linkHeaderText(Global.miscText["buildings"]);

        generic_window.setPositionCenter();
        generic_window.endConstruction();
        generic_window.addButton(Global.miscText["close"], new UnityEngine.Vector2(0.83f, 0.1f));

        return generic_window;
    }

    public static GenericWindow createResultsWindow(string header)
    {
        // Every call records a screen view named from the header before any window is built;
        // header "Victory" gives "ResultsWindow - Victory".
        Analytics.S_Instance().TrackScreenView("ResultsWindow - " + header);

        GenericWindow generic_window = new GenericWindow();
        generic_window.startConstruction();

        generic_window.enableBackgroundFade();
        generic_window.enableTopBar();

        generic_window.addXTiles(2);
        generic_window.addYTiles(4);

        generic_window.enableHeader();
        generic_window.linkHeaderText(header);

        generic_window.setPositionCenter();
        generic_window.endConstruction();
        // The skills button is always added on the left. Restart (centre) and campaign (right) are
        // added only outside the TUTORIAL1 level, so the tutorial's results window has a single
        // button.
        generic_window.addButton(Global.miscText["skills"], new UnityEngine.Vector2(0.17f, 0.1f));

        if (Global.currentChapter.getLevel() != Player.CampaignLevels.TUTORIAL1)
        {
            generic_window.addButton(Global.miscText["restart"], new UnityEngine.Vector2(0.5f, 0.1f));
            generic_window.addButton(Global.miscText["campaign"], new UnityEngine.Vector2(0.83f, 0.1f));
        }

        return generic_window;
    }

    /// <summary>
    /// Takes height before width, and each adds one tile by default. Only the frame is built; the
    /// caller adds any text or buttons.
    /// </summary>
    public static GenericWindow createDescriptionWindow(int height = 1, int width = 1)
    {
        GenericWindow generic_window = new GenericWindow();
        generic_window.startConstruction();

        generic_window.enableTopBar();

        generic_window.addXTiles(width);
        generic_window.addYTiles(height);

        generic_window.setPositionCenter();

        generic_window.endConstruction();

        return generic_window;
    }

    /// <summary>
    /// Places the window at (0, 0) instead of centring it and enables a header without linking any
    /// header text; the caller supplies header text and content.
    /// </summary>
    public static GenericWindow createBriefingWindow()
    {
        GenericWindow generic_window = new GenericWindow();
        generic_window.startConstruction();

        generic_window.enableTopBar();

        generic_window.addXTiles(1);
        generic_window.addYTiles(1);

        generic_window.setPosition(new UnityEngine.Vector2(0.0f, 0.0f));

        generic_window.enableHeader();

        generic_window.endConstruction();

        return generic_window;
    }

    public static GenericWindow createForumsWindow(TextContainer text)
    {
        GenericWindow generic_window = new GenericWindow();
        generic_window.startConstruction();

        generic_window.enableTopBar();

        generic_window.addXTiles(3);
        generic_window.addYTiles(1);

        generic_window.setPositionCenter();

        generic_window.endConstruction();

        // The text frame spans from (0.05, 0.4) to (0.95, 0.95), leaving the lower part of the
        // window for the two buttons at y 0.2.
        generic_window.addTextFrame("content", new UnityEngine.Vector2(0.05f, 0.4f), new UnityEngine.Vector2(0.95f, 0.95f));
        generic_window.linkText("content", text);

        // The decline button is added before the accept one. Its label depends on faction:
        // SAMURAI_DOGS uses "dog_decline_help" and all others use "cat_decline_help".
        UnityEngine.Vector2 posMicro = new UnityEngine.Vector2(0.3f, 0.2f);
        if (Global.player.getFaction() == Player.Factions.SAMURAI_DOGS)
            generic_window.addButton(Global.miscText["dog_decline_help"], posMicro);
        else
            generic_window.addButton(Global.miscText["cat_decline_help"], posMicro);

        generic_window.addButton(Global.miscText["accept_help"], new UnityEngine.Vector2(0.78f, 0.2f));

        return generic_window;
    }

    public static GenericWindow createSkillWindow()
    {
        GenericWindow generic_window = new GenericWindow();
        
        generic_window.startConstruction();

        generic_window.enableTopBar();

        generic_window.addXTiles(2);
        generic_window.addYTiles(3);

        // Places the window horizontally at half the screen width and vertically at 200 scaled by
        // INTERFACE_SCALE_RATIO.
        generic_window.setPosition(new UnityEngine.Vector2(Global.SCREEN_HALF_WIDTH, 200.0f * Global.INTERFACE_SCALE_RATIO));

        generic_window.enableHeader();

        generic_window.endConstruction();
        
        // The secondary header, the white "Description" frame and both buttons are all added after
        // endConstruction(); the frame's text is left for the caller to link.
        generic_window.enableSecondaryHeader(0.4f);
        generic_window.linkSecondaryHeaderText(Global.miscText["requirements"]);

        generic_window.addTextFrame("Description", new UnityEngine.Vector2(0.05f, 0.5f), new UnityEngine.Vector2(0.95f, 0.85f));
        generic_window.setTextBoxColor("Description", new UnityEngine.Vector3(1.0f, 1.0f, 1.0f));

        // Learn sits on the left and back on the right.
        generic_window.addButton(Global.miscText["learn"], new UnityEngine.Vector2(0.17f, 0.1f));
        generic_window.addButton(Global.miscText["back"], new UnityEngine.Vector2(0.83f, 0.1f));

        return generic_window;
    }

    /// <summary>
    /// Extends only the width and adds no content or buttons; the caller fills the window.
    /// </summary>
    public static GenericWindow createResetWindow()
    {
        GenericWindow generic_window = new GenericWindow();
        generic_window.startConstruction();

        generic_window.enableBackgroundFade();
        generic_window.enableTopBar();

        generic_window.addXTiles(2);

        generic_window.setPositionCenter();

        generic_window.endConstruction();

        return generic_window;
    }

    public static GenericWindow createResetConfirmWindow()
    {
        GenericWindow generic_window = new GenericWindow();
        generic_window.startConstruction();

        generic_window.enableBackgroundFade();
        generic_window.enableTopBar();

        generic_window.addXTiles(1);

        generic_window.setPositionCenter();

        generic_window.endConstruction();

        // YES and NO are literal labels, not looked up in Global.miscText.
        generic_window.addButton("YES", new UnityEngine.Vector2(0.25f, 0.25f));
        generic_window.addButton("NO", new UnityEngine.Vector2(0.75f, 0.25f));

        return generic_window;
    }

    public static GenericWindow createSkillsWarningWindow()
    {
        GenericWindow generic_window = new GenericWindow();
        generic_window.startConstruction();

        generic_window.enableBackgroundFade();
        generic_window.enableTopBar();

        generic_window.addXTiles(1);

        generic_window.setPositionCenter();

        generic_window.endConstruction();

        generic_window.addButton(Global.miscText["ok"], new UnityEngine.Vector2(0.5f, 0.25f));

        return generic_window;
    }

    public static GenericWindow createQuestsWindow()
    {
        GenericWindow generic_window = new GenericWindow();
        generic_window.startConstruction();

        // Uses renderOnlyText() instead of a top bar or background fade, at a fixed position
        // scaled by INTERFACE_SCALE_RATIO.
        generic_window.renderOnlyText();
        
        generic_window.addXTiles(3);
        generic_window.addYTiles(2);

        generic_window.setPosition(new UnityEngine.Vector2(500.0f * Global.INTERFACE_SCALE_RATIO, 235.0f * Global.INTERFACE_SCALE_RATIO));

        generic_window.endConstruction();

        generic_window.addFullWindowTextFrame("Description", true);
        generic_window.setTextBoxColor("Description", new UnityEngine.Vector3(1.0f, 1.0f, 1.0f));

       return generic_window;
    }

    public static GenericWindow createBattleMenuWindow()
    {
        GenericWindow generic_window = new GenericWindow();
        generic_window.startConstruction();

        generic_window.enableBackgroundFade();
        generic_window.enableTopBar();

        generic_window.addYTiles(2);

        generic_window.setPositionCenter();

        generic_window.enableHeader();
        generic_window.linkHeaderText(Global.miscText["menu"]);

        generic_window.endConstruction();

        // Stacks three buttons in one centred column: restart, campaign and resume, from top to
        // bottom.
        generic_window.addButton(Global.miscText["restart"], new UnityEngine.Vector2(0.5f, 0.65f));
        generic_window.addButton(Global.miscText["campaign"], new UnityEngine.Vector2(0.5f, 0.42f));
        generic_window.addButton(Global.miscText["resume"], new UnityEngine.Vector2(0.5f, 0.19f));

        return generic_window;
    }

    public static GenericWindow createHelpWindow(HelpSystem.HelpWindowType type)
    {
        GenericWindow generic_window = new GenericWindow();

        generic_window.startConstruction();

        generic_window.enableBackgroundFade();
        generic_window.enableTopBar();

        generic_window.addXTiles(3);

        // Centring happens here, before the switch below adds rows.
        generic_window.setPositionCenter();

        generic_window.enableHeader();

        string headerText;
        // Picks the header key and row count by type. BUILDING_WINDOW adds 1 row, CARD_WINDOW and
        // UNIT_WINDOW add 3, and any other type falls to default with the "artefact" header and 1
        // row.
        switch (type)
        {
            case HelpSystem.HelpWindowType.BUILDING_WINDOW:
                headerText = Global.miscText["building"];
                generic_window.addYTiles(1);
                break;

            case HelpSystem.HelpWindowType.CARD_WINDOW:
                headerText = Global.miscText["card"];
                generic_window.addYTiles(3);
                break;

            case HelpSystem.HelpWindowType.UNIT_WINDOW:
                headerText = Global.miscText["unit"];
                generic_window.addYTiles(3);
                break;

            default:
                headerText = Global.miscText["artefact"];
                generic_window.addYTiles(1);
                break;
        }
        generic_window.linkHeaderText(headerText);

        generic_window.endConstruction();

        // A second switch is used because, as in every factory here, buttons are added only after
        // endConstruction(). The OK button sits at y 0.10 in the three-row card and unit windows
        // and at y 0.15 in the one-row windows.
        switch (type)
        {
            case HelpSystem.HelpWindowType.BUILDING_WINDOW:
                generic_window.addButton(Global.miscText["ok"], new UnityEngine.Vector2(0.5f, 0.15f));
                break;

            case HelpSystem.HelpWindowType.CARD_WINDOW:
                generic_window.addButton(Global.miscText["ok"], new UnityEngine.Vector2(0.5f, 0.10f));
                break;

            case HelpSystem.HelpWindowType.UNIT_WINDOW:
                generic_window.addButton(Global.miscText["ok"], new UnityEngine.Vector2(0.5f, 0.10f));
                break;

            default:
                generic_window.addButton(Global.miscText["ok"], new UnityEngine.Vector2(0.5f, 0.15f));
                break;

        }
        return generic_window;
    }
}
