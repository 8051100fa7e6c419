/*
 * Wraps a tutorial window created by WindowUtilities at a location, forwarding input processing
 * and rendering to it and reporting whether it is still open. The confirm-button flag marks the
 * box as interactive, and TutorialSlide uses that flag to decide whether closing the window ends
 * the slide.
 */
using UnityEngine;

public class TutorialMessageBox {
    
    public TutorialMessageBox(TextContainer _text, Vector2 _location, bool _bConfirmButton)
    {
        bConfirmButton = _bConfirmButton;
        location = _location;
        // Only the constructor applies the interface ratio. setLocation stores its argument
        // unscaled, so a value read from getLocation and adjusted keeps its scaling when passed
        // back.
        location *= Global.INTERFACE_SCALE_RATIO;
        text = _text;
        window = WindowUtilities.createTutorialWindowAt(location, text, bConfirmButton);
    }

    public TutorialMessageBox(TextContainer _text, Vector2 _location)
        : this(_text, _location, false)
    {
    }

    public bool update()
    {
        window.processInput();
        return window.isAlive();
    }
    
    public void render()
    {
        window.render();
    }

    public bool interactiveWindow()
    {
        return bConfirmButton;
    }

    public Vector2 getLocation()
    {
        return location;
    }

    public void setLocation(Vector2 newLocation)
    {
        location = newLocation;
        // The window is rebuilt because its position is fixed when it is created.
        window = WindowUtilities.createTutorialWindowAt(location, text, bConfirmButton);
    }

    // PRIVATE VARS
    GenericWindow window;
    bool bConfirmButton;
    TextContainer text;
    Vector2 location;
}
