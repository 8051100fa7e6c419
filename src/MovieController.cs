/*
 * Plays scripted 2D animations of textures or text labels (waypoint moves, rotations, scale tweens
 * and alpha pulses) and decides each frame whether any of them should hold the game paused.
 * MovieController owns a list of MovieAnimation subclasses; each add method appends one, and
 * makeTemporary or makePermanent then adjust the flags of the one just added. Each update advances
 * every unfinished animation and drops finished temporary ones. Once no running animation asks for
 * a pause, a single cleanup pass also drops finished persistent ones. Each animation chooses
 * texture or text drawing in its constructor through the render delegate, and each subclass
 * supplies its own per-frame motion in update().
 */
using UnityEngine;
using System.Collections.Generic;

public class MovieController
{
    //private vars
    private bool bPaused;
    /// <summary>
    /// Set once cleanup has run, so cleanup happens only once per pause-free stretch; only clear()
    /// sets it back to false.
    /// </summary>
    private bool bCleanup;

    private List<MovieAnimation> movieAnimations;

    //constructor
    public MovieController(){
        movieAnimations = new List<MovieAnimation>();
        bPaused = false;
        bCleanup = false;
    }

    //public functions
    public void update(){
        // Recomputed from scratch every frame, so Paused() stays true only while at least one
        // unfinished animation was built with the pause flag.
        bPaused = false;

        for(int i=0;i<movieAnimations.Count; ){
            MovieAnimation temp = movieAnimations[i];
            // Finished animations are never updated again. Temporary ones are removed at once, and
            // the index stays put because the next element shifts into slot i. Persistent ones
            // stay in the list and keep being rendered until cleanup.
            if( temp.finished() ){
                if( !temp.persistent() )
                    movieAnimations.Remove( temp );
                else
                    ++i;
                continue;
            }
            // Only animations that are still running count toward the pause, so a pausing
            // animation stops holding the game as soon as it finishes.
            if( temp.getPaused() ){
                bPaused = true;
            }
            temp.update();
            ++i;
        }

        // Cleanup runs on the first update with no running pausing animation. Later frames skip it
        // until clear(), so finished persistent animations added after that point stay in the
        // list.
        if( !bPaused && !bCleanup ){
            cleanup();
        }
    }

    /// <summary>
    /// Draws every animation in list order, finished ones included. Each one's render delegate
    /// picks texture or text drawing and skips itself while its start delay is still positive.
    /// </summary>
    public void render(){
        for(int i=0;i<movieAnimations.Count; ++i ){
            movieAnimations[i].render();
        }
    }

    private void cleanup(){
        for( int i=0; i<movieAnimations.Count; ){
            MovieAnimation temp = movieAnimations[i];
            // Keeps an animation only if it is still running, or if both bPersistent and
            // bFullyPersistent are set.
            if( temp.finished() && !(temp.fullyPersistent()) )
                movieAnimations.Remove( temp );
            else
                ++i;
        }

        bCleanup = true;
    }


    public bool Paused(){
        return bPaused;
    }

    public void clear(){
        movieAnimations.Clear();
        // Paused() reports true until the next update recomputes it, and the one-time cleanup is
        // re-armed for the next pause-free frame.
        bPaused = true;
        bCleanup = false;
    }

    //Add Movie Animations
    public void addMoveAnimation( Vector2 start, List<Vector2> _points, List<float> _time, string _texture, float _scale, float _alpha, float _alphaGain, float _timeDelay, bool _bPauseGame ){
        // Texture moved along waypoints with no rotation; forwards to the MoveAnimation overload
        // that passes a rotation of 0.
        movieAnimations.Add( new MoveAnimation( start, _points, _time, _texture, _scale, _alpha, _alphaGain, _timeDelay, _bPauseGame ) );
    }

    /// <summary>
    /// Same waypoint motion for a text label; it is drawn in the given font through the text path
    /// of MovieAnimation.
    /// </summary>
    public void addMoveAnimation( Vector2 start, List<Vector2> _points, List<float> _time, string _text, TextController.FontType _font, float _scale, float _alpha, float _alphaGain, float _timeDelay, bool _bPauseGame ){
        movieAnimations.Add( new MoveAnimation( start, _points, _time, _text, _font, _scale, _alpha, _alphaGain, _timeDelay, _bPauseGame ) );
    }

    public void addMoveAnimation( Vector2 start, List<Vector2> _points, List<float> _time, string _texture, float _scale, float _rotation, float _alpha, float _alphaGain, float _timeDelay, bool _bPauseGame = false ){
        movieAnimations.Add( new MoveAnimation( start, _points, _time, _texture, _scale, _rotation, _alpha, _alphaGain, _timeDelay, _bPauseGame ) );
    }

    public void addRotateAnimation( Vector2 _pivot, List<float> _rotList, List<float> _timeData, string _texture, Vector2 _start, float _scale, float _timeDelay, bool _bPauseGame ){
        movieAnimations.Add( new RotateAnimation( _pivot, _rotList, _timeData, _texture, _start, _scale, _timeDelay, _bPauseGame ) );
    }

    public void addScaleAnimation( Vector2 _start, List<float> _scaleList, List<float> _timeData, string _texture, float _alpha, float _alphaGain, float _timeDelay, bool _bPauseGame ){
        // The arguments are reordered for the ScaleAnimation constructor. No start scale is
        // passed, because that animation takes its starting scale from the first entry of
        // _scaleList.
        movieAnimations.Add( new ScaleAnimation( _scaleList, _timeData, _texture, _start, _alpha, _alphaGain, _timeDelay, _bPauseGame ) );
    }

    public void addGlowAnimation( string _texture, Vector2 _start, float _scale, Vector3 _RGB, float _alpha, float _alphaGain, int _repeatCount = 0, float _timeDelay = 0.0f, bool _bPauseGame = false ){
        // A repeat count of 100 or more makes the glow loop forever and also marks it fully
        // persistent.
        movieAnimations.Add( new GlowAnimation( _texture, _start, _scale, _RGB, _alpha, _alphaGain, _repeatCount, _timeDelay, _bPauseGame ) );
    }

    public void addGlowAnimation( string _text, TextController.FontType _font, Vector2 _start, float _scale, Vector3 _RGB, float _alpha, float _alphaGain, int _repeatCount = 0, float _timeDelay = 0.0f, bool _bPauseGame = false ){
        movieAnimations.Add( new GlowAnimation( _text, _font, _start, _scale, _RGB, _alpha, _alphaGain, _repeatCount, _timeDelay, _bPauseGame ) );
    }

    public void addGlowAnimation( string _texture, Vector2 _start, float _scale, float _rotation, Vector3 _RGB, float _alpha, float _alphaGain, int _repeatCount = 0, float _timeDelay = 0.0f, bool _bPauseGame = false ){
        movieAnimations.Add( new GlowAnimation( _texture, _start, _scale, _rotation, _RGB, _alpha, _alphaGain, _repeatCount, _timeDelay, _bPauseGame ) );
    }

    //By default, movieAnimations are persistent unless specified.
    public void makeTemporary(){
        // Acts on the most recently added animation, so it must follow an add call. On an empty
        // list the index is -1 and the list indexer throws.
        movieAnimations[movieAnimations.Count-1].bPersistent = false;
    }

    //By default, movieAnimations are always Non-Fully persistent unless specified
    public void makePermanent(){
        // Takes effect only while bPersistent is still true, because fullyPersistent() requires
        // both flags.
        movieAnimations[movieAnimations.Count-1].bFullyPersistent = true;
    }
}

/// <summary>
/// Holds the drawing state and lifecycle flags shared by all animations. Each constructor binds
/// render to either texture or text drawing, and subclasses change currentPos, rotation, scale or
/// alpha in update().
/// </summary>
public abstract class MovieAnimation
{
    //protected vars
    protected float timeDelay;
    protected Vector2 currentPos;
    protected float scale;
    protected float rotation;
    protected float alpha;

    protected string textureName;
    protected string textLabel;

    protected TextController.FontType fontName;

    protected bool bPauseGame;
    protected bool bFinished;
    public bool bPersistent;
    public bool bFullyPersistent;    

    //constructor
    public MovieAnimation( Vector2 start, float _scale, float _alpha, bool _bPauseGame, string _textureName ){
        currentPos = start;
        scale = _scale;
        alpha = _alpha;
        bPauseGame = _bPauseGame;
        textureName = _textureName;
        bFinished = false;
        rotation = 0.0f;
        timeDelay = 0.0f;
        bPersistent = true;
        bFullyPersistent = false;
        // The delegate is built from a virtual method, so a subclass override of renderTexture is
        // what render() ends up calling.
        render = new renderHandler( renderTexture );
    }

    public MovieAnimation( Vector2 start, float _scale, float _alpha, bool _bPauseGame, string _textLabel, TextController.FontType _fontName ){
        currentPos = start;
        scale = _scale;
        alpha = _alpha;
        bPauseGame = _bPauseGame;
        textLabel = _textLabel;
        fontName = _fontName;
        bFinished = false;
        rotation = 0.0f;
        timeDelay = 0.0f;
        bPersistent = true;
        bFullyPersistent = false;
        render = new renderHandler( renderText );
    }

    //virtual functions
    public abstract void update();

    //public
    public bool finished(){
        return bFinished;
    }

    public bool persistent(){
        return bPersistent;
    }

    public bool fullyPersistent(){
        return bPersistent && bFullyPersistent;
    }

    public bool getPaused(){
        return bPauseGame;
    }

    /// <summary>
    /// Position and scale are multiplied by INTERFACE_SCALE_RATIO here, so currentPos and scale are
    /// held in unscaled interface units.
    /// </summary>
    public virtual void renderTexture(){
        if( timeDelay <= 0.0f ){
            OpenGLUtils.blendModeModulate( 1.0f, 1.0f, 1.0f, alpha );
            OpenGLUtils.push();
                OpenGLUtils.translate( currentPos.x * Global.INTERFACE_SCALE_RATIO, currentPos.y * Global.INTERFACE_SCALE_RATIO, 0.0f );
                OpenGLUtils.scale( scale * Global.INTERFACE_SCALE_RATIO, scale * Global.INTERFACE_SCALE_RATIO, 1.0f );
                OpenGLUtils.rotate( rotation, 0, 0, 1 );
                Global.graphics.renderObject( textureName );
            OpenGLUtils.pop();
            OpenGLUtils.blendModeReplace();
        }
    }

    public virtual void renderText(){
        if( timeDelay <= 0.0f ){
            TextController.instance.setFont( fontName );
            TextController.instance.centerAlignment();
            // Text is always drawn black, with only alpha varying; GlowAnimation overrides this to
            // use its RGB tint.
            TextController.instance.enableCustomColor( 0.0f, 0.0f, 0.0f, alpha );
            TextController.instance.print( currentPos.x * Global.INTERFACE_SCALE_RATIO, currentPos.y * Global.INTERFACE_SCALE_RATIO, textLabel );
            TextController.instance.resetProperties();
        }
    }

    public delegate void renderHandler();

    public renderHandler render;
}

/// <summary>
/// Moves along a list of waypoints at a constant velocity per leg, where each leg lasts the
/// matching entry of the time list, while alpha changes by alphaGain per second.
/// </summary>
public class MoveAnimation : MovieAnimation
{
    //private vars
    private int currentIndex;
    private Vector2 currentSpeed;
    private float currentTime;

    private List<float> intervalTimes;
    private List<Vector2> points;
    private List<Vector2> speedData;

    private float alphaGain;

    public MoveAnimation( Vector2 _start, List<Vector2> _points, List<float> _time, string _texture, float _scale, float _rotation, float _alpha, float _alphaGain, float _timeDelay, bool _bPauseGame) : base( _start, _scale, _alpha, _bPauseGame, _texture ){
        init( _start, _points, _time, _scale, _rotation, _alpha, _alphaGain, _timeDelay, _bPauseGame );
    }

    public MoveAnimation( Vector2 _start, List<Vector2> _points, List<float> _time, string _texture, float _scale, float _alpha, float _alphaGain, float _timeDelay, bool _bPauseGame) : this( _start, _points, _time, _texture, _scale, 0, _alpha, _alphaGain, _timeDelay, _bPauseGame ){
    }

    public MoveAnimation( Vector2 _start, List<Vector2> _points, List<float> _time, string _text, TextController.FontType _font, float _scale, float _alpha, float _alphaGain, float _timeDelay, bool _bPauseGame) : base( _start, _scale, _alpha, _bPauseGame, _text, _font ){
        init( _start, _points, _time, _scale, 0, _alpha, _alphaGain, _timeDelay, _bPauseGame );
    }

    //private funcitons
    private void init( Vector2 _start, List<Vector2> _points, List<float> _time, float _scale, float _rotation, float _alpha, float _alphaGain, float _timeDelay, bool _bPauseGame ){
        rotation = _rotation;

        // When the two list sizes differ, the error is logged and the animation is marked
        // finished. points stays null and update never advances it.
        if( _points.Count != _time.Count ){
            Utilities.LogError( "Move Animation Error - argument sizes don't match!" );
            bFinished = true;
        }
        else{
            points = _points;
            intervalTimes = _time;
            speedData = new List<Vector2>();

            Vector2 lastPos = currentPos;
            for( int i=0; i<points.Count; ++i ){
                // Each leg's velocity is its displacement divided by its duration, measured from
                // the start position for the first leg. For example, start (0,0), point (100,50)
                // and time 2 give (50,25) units per second.
                Vector2 dis = points[i] - lastPos;
                Vector2 speed = dis * (1.0f/_time[i]);

                speedData.Add( new Vector2( speed.x, speed.y ) );

                lastPos = points[i];
            }

            alphaGain = _alphaGain;
            timeDelay = _timeDelay;

            // Starting at -1 lets updatePoints step to leg 0 and load that leg's velocity.
            currentIndex = -1;
            updatePoints();
        }
    }
    //public functions
    public override void update(){
        if( !bFinished ){
            if( timeDelay > 0.0f ){
                // A frame spent counting down the delay does no movement or fading; those begin on
                // the next update.
                timeDelay -= Time.deltaTime;
                return;
            }

            currentTime += Time.deltaTime;

            // On the frame a leg's time runs out, the position snaps to that leg's waypoint
            // instead of moving, so drift does not carry over between legs.
            if( reachedCurrentDestination() )
                updatePoints();
            else
                currentPos = currentPos + currentSpeed * Time.deltaTime;

            alpha = Utilities.constrain( alpha + alphaGain * Time.deltaTime, 0.0f, 1.0f );

            // Fading to zero ends the animation early and jumps it to the last waypoint. With
            // alpha starting at 0 and no positive gain, it finishes on its first running frame.
            if( alpha <= 0.0f ){
                bFinished = true;
                currentPos.x = points[points.Count-1].x;
                currentPos.y = points[points.Count-1].y;
            }
        }
    }

    //private functions
    private void updatePoints(){
        currentIndex++;

        // Past the last leg, the animation finishes at the final waypoint.
        if( currentIndex >= points.Count ){
            bFinished = true;
            currentPos.x = points[points.Count-1].x;
            currentPos.y = points[points.Count-1].y;
        }
        else
        {
            Vector2 tempSpeed = speedData[currentIndex];

            // A leg with zero velocity leaves currentSpeed at its previous value.
            if( tempSpeed.x != 0 || tempSpeed.y != 0 )
                currentSpeed = new Vector2( speedData[currentIndex].x, speedData[currentIndex].y );
        }
    }

    private bool reachedCurrentDestination(){
        // Resetting to 0 discards any overshoot, so each leg's timer starts fresh whatever the
        // frame length.
        if( currentTime >= intervalTimes[currentIndex] ){
            currentTime = 0;
            currentPos = new Vector2( points[currentIndex].x, points[currentIndex].y );
            return true;
        }

        return false;
    }
}

/// <summary>
/// Turns a texture about a pivot through a sequence of absolute angles, one leg per entry, with
/// alpha fixed at 1.
/// </summary>
public class RotateAnimation : MovieAnimation
{
    //private vars
    private Vector2 pivot;
    private int currentIndex;
    private float currentSpeed;
    private float currentTime;

    private List<float> rotList;
    private List<float> timeData;
    private List<float> rotGain;

    //Constructor
    public RotateAnimation( Vector2 _pivot, List<float> _rotList, List<float> _timeData, string _texture, Vector2 _start, float _scale, float _timeDelay, bool _bPauseGame ) : base( _start, _scale, 1.0f, _bPauseGame, _texture ){
        pivot = _pivot;
        rotation = 0;

        rotList = _rotList;
        rotGain = new List<float>();
        timeData = _timeData;

        // Each leg's rate is the change from the previous target angle (0 for the first leg)
        // divided by that leg's time. For example, [90, 45] with times [1, 0.5] gives rates of 90
        // and -90 degrees per second.
        float last = 0.0f;
        for( int i=0; i<rotList.Count; ++i ){
            float degree = rotList[i] - last;
            float gain = degree * (1.0f / timeData[i]);
            rotGain.Add( gain );

            last = rotList[i];
        }

        timeDelay = _timeDelay;

        currentIndex = -1;
        updatePoints();
    }

    //Private Functions
    private void updatePoints(){
        currentIndex++;

        if( currentIndex >= rotList.Count ){
            bFinished = true;
        }
        else
        {
            currentSpeed = rotGain[currentIndex];
        }
    }

    private bool reachedCurrentDestination(){
        if( currentTime >= timeData[currentIndex] ){
            currentTime = 0;
            // Snaps to the exact target angle at each leg's end.
            rotation = rotList[currentIndex];
            return true;
        }
        return false;
    }

    //Public Functions
    public override void update(){
        if( !bFinished ){
            if( timeDelay > 0.0f ){
                timeDelay -= Time.deltaTime;
                return;
            }

            currentTime += Time.deltaTime;

            if( reachedCurrentDestination() )
                updatePoints();
            else
                rotation = rotation + currentSpeed * Time.deltaTime;
        }
    }

    /// <summary>
    /// Unlike the base version, no blend mode is set here, so the texture is drawn with whatever
    /// blend state is current and alpha is not applied.
    /// </summary>
    public override void renderTexture(){
        if( timeDelay <= 0.0f ){
            OpenGLUtils.push();
            OpenGLUtils.translate( currentPos.x * Global.INTERFACE_SCALE_RATIO, currentPos.y * Global.INTERFACE_SCALE_RATIO, 0.0f );
            // The y scale uses the absolute value, so a negative scale mirrors the texture only
            // horizontally.
            OpenGLUtils.scale( scale * Global.INTERFACE_SCALE_RATIO, Mathf.Abs(scale) * Global.INTERFACE_SCALE_RATIO, 1.0f );

            float aspectRatio = Global.graphics.getTextureAspectRatio( textureName );

            // When the aspect ratio is not positive, nothing is drawn, but push and pop still stay
            // paired.
            if( aspectRatio > 0 ){
                float yScale;
                float xScale;

                // The pivot offsets are scaled by factors taken from the texture's aspect ratio. A
                // ratio of 2 gives yScale 1 and xScale 0.5, so pivot.x is used as given and
                // pivot.y is halved; a ratio of 0.5 gives yScale 0.5 and xScale 1. Translating to
                // the pivot, rotating, then translating back turns the texture about that point.
                if( aspectRatio > 1 ){
                    yScale = 1;
                    xScale = 1/aspectRatio;
                }
                else{
                    yScale = aspectRatio;
                    xScale = 1;
                }

                OpenGLUtils.translate( pivot.x * yScale, pivot.y * xScale, 0 );
                OpenGLUtils.rotate( rotation, 0, 0, 1 );
                OpenGLUtils.translate( -pivot.x * yScale, -pivot.y * xScale, 0 );

                Global.graphics.renderObject( textureName );
            }
            OpenGLUtils.pop();
        }
    }
}

/// <summary>
/// Tweens a texture's scale through a list of values, one leg per entry after the first, while
/// fading alpha by alphaGain per second.
/// </summary>
public class ScaleAnimation : MovieAnimation
{
    //private vars
    private float alphaGain;
    private float currentSpeed;
    private float currentTime;
    private int currentIndex;

    private List<float> scaleList;
    private List<float> timeData;
    private List<float> scaleGain;

    //constructor
    public ScaleAnimation( List<float> _scaleList, List<float> _timeData, string _texture, Vector2 _start, float _alpha, float _alphaGain, float _timeDelay, bool _bPauseGame ) : base( _start, 1.0f, _alpha, _bPauseGame, _texture ){
        rotation = 0;

        scaleList = _scaleList;
        scaleGain = new List<float>();
        scaleGain.Add(0);
        timeData = _timeData;

        // The first entry becomes the starting scale, replacing the 1.0 passed to the base
        // constructor; an empty list throws here.
        scale = scaleList[0];

        // scaleGain[0] is a placeholder and timeData[0] is never read. Leg i runs from entry i-1
        // to entry i over timeData[i]; for example, [1, 2] with times [0, 0.5] gives a gain of 2
        // per second.
        for( int i=1; i<scaleList.Count; ++i ){
            float scaleDiff = scaleList[i] - scaleList[i-1];
            float gain = scaleDiff * (1.0f / timeData[i]);
            scaleGain.Add( gain );
        }

        alphaGain = _alphaGain;

        timeDelay = _timeDelay;

        // Starting at 0 makes updatePoints begin with leg 1, so a one-entry list finishes
        // immediately.
        currentIndex = 0;
        updatePoints();
    }

    //functions
    private void updatePoints(){
        currentIndex++;

        if( currentIndex >= scaleList.Count ){
            bFinished = true;
        }
        else
        {
            currentSpeed = scaleGain[currentIndex];
        }
    }

    private bool reachedCurrentDestination(){
        if( currentTime >= timeData[currentIndex] ){
            currentTime = 0;
            scale = scaleList[currentIndex];
            return true;
        }
        return false;
    }


    public override void update(){
        if( !bFinished ){
            if( timeDelay > 0.0f ){
                timeDelay -= Time.deltaTime;
                return;
            }

            currentTime += Time.deltaTime;

            if( reachedCurrentDestination() )
                updatePoints();
            else
                scale = scale + currentSpeed * Time.deltaTime;

            alpha = Utilities.constrain( alpha + alphaGain * Time.deltaTime, 0.0f, 1.0f );

            // Fading out fully ends the tween, even if legs remain.
            if( alpha <= 0.0f )
                bFinished = true;
        }
    }
}

/// <summary>
/// Pulses alpha between 0 and 1 with additive, RGB-tinted drawing, reversing direction at each
/// bound for a set number of repeats.
/// </summary>
public class GlowAnimation : MovieAnimation
{
    //private vars
    private int repeatCount;
    private Vector3 RGB;

    private float alphaGain;

    //constructor
    public GlowAnimation( string _texture, Vector2 _start, float _scale, float _rotation, Vector3 _RGB, float _alpha, float _alphaGain, int _repeatCount, float _timeDelay, bool _bPauseGame ) : base( _start, _scale, _alpha, _bPauseGame, _texture ){
        init( _rotation, _RGB, _alphaGain, _repeatCount, _timeDelay );
    }

    public GlowAnimation( string _texture, Vector2 _start, float _scale, Vector3 _RGB, float _alpha, float _alphaGain, int _repeatCount, float _timeDelay, bool _bPauseGame ) : this(_texture, _start, _scale, 0, _RGB, _alpha, _alphaGain, _repeatCount, _timeDelay, _bPauseGame){
    }

    public GlowAnimation( string _text, TextController.FontType _font, Vector2 _start, float _scale, Vector3 _RGB, float _alpha, float _alphaGain, int _repeatCount, float _timeDelay, bool _bPauseGame ) : base( _start, _scale, _alpha, _bPauseGame, _text, _font ){
        init( 0, _RGB, _alphaGain, _repeatCount, _timeDelay );
    }

    //initialization
    public void init( float _rotation, Vector3 _RGB, float _alphaGain, int _repeatCount, float _timeDelay ){
        rotation = _rotation;
        RGB = _RGB;
        alphaGain = _alphaGain;
        repeatCount = _repeatCount;
        timeDelay = _timeDelay;

        // A count of 100 or more is never decremented, so the pulse loops forever. It is also made
        // fully persistent so that cleanup keeps it.
        if( repeatCount >= 100 )
            bFullyPersistent = true;
    }

    //public function
    public override void update(){
        if( !bFinished ){
            if( timeDelay > 0.0f ){
                timeDelay -= Time.deltaTime;
                return;
            }

            alpha = Utilities.constrain( alpha + alphaGain * Time.deltaTime, 0.0f, 1.0f );

            // At either bound the pulse reverses while repeats remain. For example, alpha 0, gain
            // 2 and one repeat: after 0.5 s alpha clamps at 1, the gain becomes -2 and the count
            // drops to 0; after another 0.5 s alpha reaches 0 and the animation finishes. With a
            // count of 0, it finishes at the first bound reached.
            if( alpha <= 0.0f || alpha >= 1.0f ){
                if( repeatCount > 0 ){
                    alphaGain *= -1;
                    if( repeatCount < 100 )
                        repeatCount--;
                }
                else{
                    bFinished = true;
                }
            }
        }
    }

    public override void renderTexture(){
        if( timeDelay <= 0.0f ){
            // Additive blending tinted by RGB, so the texture brightens whatever is drawn beneath
            // it.
            OpenGLUtils.blendModeAdditive( RGB.x, RGB.y, RGB.z, alpha );
            OpenGLUtils.push();
                OpenGLUtils.translate( currentPos.x * Global.INTERFACE_SCALE_RATIO, currentPos.y * Global.INTERFACE_SCALE_RATIO, 0.0f );
                OpenGLUtils.scale( scale * Global.INTERFACE_SCALE_RATIO, scale * Global.INTERFACE_SCALE_RATIO, 1.0f );
                OpenGLUtils.rotate( rotation, 0, 0, 1 );
                Global.graphics.renderObject( textureName );
            OpenGLUtils.pop();
            OpenGLUtils.blendModeReplace();
        }
    }

    public override void renderText(){
        if( timeDelay <= 0.0f ){
            TextController.instance.setFont( fontName );
            TextController.instance.centerAlignment( );
            TextController.instance.enableCustomColor( RGB.x, RGB.y, RGB.z, alpha );
            TextController.instance.print( currentPos.x * Global.INTERFACE_SCALE_RATIO, currentPos.y * Global.INTERFACE_SCALE_RATIO, textLabel );
            TextController.instance.resetProperties();
        }
    }
}
