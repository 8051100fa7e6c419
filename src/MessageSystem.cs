using UnityEngine;
using System.Collections.Generic;

public class MessageSystem
{
    //enums
    public enum MessageType{
        MANA_COST = 0,
        GOLD_CHANGE = 1,
        MANA_CHANGE = 2,
        COOKIES_CHANGE = 3,

        MESSAGE_TYPE_NO
    };

    public enum WarningType{
        INSUFFICIENT_GOLD = 0,
        INSUFFICIENT_MANA,
        INSUFFICIENT_RESEARCH,
        SLOT_TAKEN,
        UNRECOGNIZED_SHAPE,

        WARNING_TYPE_NO
    };

    //Public vars
    private List<MessageText> messages;
    private float vignetteTime;

    private readonly float vignetteMaxTime = 1.0f;

    //constructor
    public MessageSystem(){
        messages = new List<MessageText>();
        vignetteTime = 0.0f;
    }

    //public functions
    public void triggerWarning( WarningType warning, float time ){
        if( Global.VIBRATION ){
#if UNITY_ANDROID || UNITY_IPHONE
            Handheld.Vibrate();
#endif
        }

        messages.Add( new MessageText( warning, time ) );
        vignetteTime = vignetteMaxTime;
    }

    public void triggerMessage( MessageType message, float time, float val ){
        messages.Add( new MessageText( message, time, val ) );
    }

    public void triggerGoldChangeMessage( Vector2 pos, float time, float val ){
        messages.Add( new MessageText( MessageType.GOLD_CHANGE, pos, time, val ) );
    }

    public void triggerManaChangeMessage( Vector2 pos, float time, float val ){
        messages.Add( new MessageText( MessageType.MANA_CHANGE, pos, time, val ) );
    }

    public void triggerCookiesChangeMessage( Vector2 pos, float time, float val ){
        messages.Add( new MessageText( MessageType.COOKIES_CHANGE, pos, time, val ) );
    }

    public void update(){
        for( int i=0; i<messages.Count; ){
            if( messages[i].update() ){
                messages.RemoveAt( i );
                continue;
            }
            else
                ++i;
        }

        if( vignetteTime > 0.0f )
            vignetteTime -= Global.FPStimeDelta;
    }

    public void render()
    {
        if (vignetteTime > 0.0f)
            renderVignette();

        for( int i=0; i<messages.Count; ++i ){
            messages[i].render();
        }
    }

    //private functions
    private void renderVignette(){
        float alpha = Mathf.Abs( vignetteTime - vignetteMaxTime * 0.5f );
        alpha = Utilities.map( alpha, vignetteMaxTime * 0.5f, 0.0f, 0.0f, 1.0f );

        OpenGLUtils.blendModeModulate(1.0f, 1.0f, 1.0f, alpha );
        OpenGLUtils.push();
            OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, Global.SCREEN_HALF_HEIGHT, 0);
            OpenGLUtils.scale(Global.FULLSCREEN_SCALE, Global.FULLSCREEN_SCALE, 1);
            Global.graphics.graphicsObjects["message_vignette"].render();
        OpenGLUtils.pop();
        OpenGLUtils.blendModeReplace();
    }
}

public class MessageText
{
    //private vars
    private MessageSystem.WarningType warning;
    private MessageSystem.MessageType message;
    private float val;
    private Vector3 textColor;

    private string text;
    private float yOffset;

    private Vector2 pos;
    private float time;

    //Constructor
    public MessageText( MessageSystem.WarningType _warning, float _time ){
        warning = _warning;
        time = _time;
        val = 0.0f;
        textColor = new Vector3( 1.0f, 1.0f, 1.0f );
        yOffset = 0.0f;

        generateWarningText();

        pos = new Vector2( Global.SCREEN_HALF_WIDTH, 350.0f * Global.INTERFACE_SCALE_RATIO );
    }

    public MessageText( MessageSystem.MessageType _message, float _time, float _val ){
        message = _message;
        time = _time;
        val = _val;
        textColor = new Vector3( 0.0f, 0.0f, 0.0f );
        yOffset = 0.0f;

        generateMessageText();

        pos = new Vector2( Global.SCREEN_HALF_WIDTH, 350.0f * Global.INTERFACE_SCALE_RATIO );
    }

    public MessageText( MessageSystem.MessageType _message, Vector2 _pos, float _time, float _val ){
        message = _message;
        time = _time;
        val = _val;

        if( val >= 0.0f ){
            textColor = new Vector3(0.2f,0.9f,0.2f);
        }
        else{
            textColor = new Vector3(0.9f,0.2f,0.2f);
        }

        yOffset = 0.0f;
        generateMessageText();

        pos = _pos;
    }

    //Public Functions
    public bool update(){
        int index = (int)(pos.y + yOffset - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT;

        if( index >= 0 && index <= 4 && Global.window_game.frozenTime[index] > 0.0f )
            return false;

        if( time <= 0.0f )
            return true;

        time -= Global.FPStimeDelta;

        yOffset += 0.5f * Global.INTERFACE_SCALE_RATIO;

        return false;
    }

    public void render()
    {
        float alpha = Utilities.constrain( time, 0.0f, 1.0f );
        float imageOffset = 0;

        if( message == MessageSystem.MessageType.GOLD_CHANGE || message == MessageSystem.MessageType.MANA_CHANGE || message == MessageSystem.MessageType.COOKIES_CHANGE ){
        //show resource icon
            OpenGLUtils.blendModeModulate( 1.0f, 1.0f, 1.0f, alpha );
            OpenGLUtils.push();
                OpenGLUtils.translate( pos.x, pos.y + yOffset, 0 );
                OpenGLUtils.scale( TextController.instance.getFontSize() * 0.5f, TextController.instance.getFontSize() * 0.5f, 1.0f );

                if( message == MessageSystem.MessageType.GOLD_CHANGE ){
                    Global.graphics.renderObject( "icon_gold" );
                    imageOffset = TextController.instance.getFontSize() * 0.5f;
                }

                if( message == MessageSystem.MessageType.MANA_CHANGE ){
                    Global.graphics.renderObject( "icon_magic" );
                    imageOffset = TextController.instance.getFontSize() * 0.5f;
                }

                if( message == MessageSystem.MessageType.COOKIES_CHANGE ){
                    Global.graphics.renderObject( "icon_cookie" );
                    imageOffset = TextController.instance.getFontSize() * 0.5f;
                }
            OpenGLUtils.pop();
            OpenGLUtils.blendModeReplace();
        }

        TextController.instance.enableCustomColor( textColor.x, textColor.y, textColor.z, alpha );
        if( imageOffset == 0 )
            TextController.instance.centerAlignment();

        TextController.instance.print( pos.x + imageOffset, pos.y + yOffset + 12.5f * Global.INTERFACE_SCALE_RATIO, text );

        TextController.instance.resetProperties();
    }

    //private functions
    private void generateWarningText(){
        switch( warning ){
            case MessageSystem.WarningType.INSUFFICIENT_GOLD:   text = Global.miscText["warning_gold"];   break;
            case MessageSystem.WarningType.INSUFFICIENT_MANA:   text = Global.miscText["warning_mana"];   break;
            case MessageSystem.WarningType.INSUFFICIENT_RESEARCH:   text = Global.miscText["warning_cookies"];   break;
            case MessageSystem.WarningType.SLOT_TAKEN:      text = Global.miscText["warning_slot"];      break;
            case MessageSystem.WarningType.UNRECOGNIZED_SHAPE: text = Global.miscText["warning_shape"]; break;
            default: text = "";     break;
        }
    }

    private void generateMessageText(){
        switch( message ){
        case MessageSystem.MessageType.MANA_COST:   text = (Global.miscText["mana"] + ": " + val); break;
            case MessageSystem.MessageType.GOLD_CHANGE:     text = ((int)(val)).ToString();                     break;
            case MessageSystem.MessageType.MANA_CHANGE:     text = ((int)(val)).ToString();                     break;
            case MessageSystem.MessageType.COOKIES_CHANGE:  text = ((int)(val)).ToString();                     break;

            default: text = "";     break;
        }
    }
}
