/*
 * Holds three pieces of the campaign screens. PassiveButtonSkill is a skill button whose purchase
 * takes effect at once. It fills its description window with the ability name and text, shows
 * question marks before purchase, has no learn button and stamps the description once owned.
 * ImageBanners slides a pair of faction banners with skill images out from the screen centre to
 * the sides. CameraBackgroundInit sizes the background camera from the values computed at startup
 * and draws the background after that camera renders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PassiveButtonSkill : ButtonSkill
{
    
    public PassiveButtonSkill(float _posX, float _posY, Player.SkillTypes _ability)
    : base(_posX, _posY, _ability, 18)
    {
        
    }

    /// <summary>
    /// The purchase is immediate: the state flips with no other check here, then the window text is
    /// swapped from the placeholder to the real name and description.
    /// </summary>
    protected override void attemptPurchase (){
        state = SkillState.PURCHASED;

        if(abilityDetails != null && window != null){
            window.linkHeaderText(abilityDetails.getAbilityName().ToLower());
            window.linkText("Description", new TextContainer(abilityDetails.getAbilityName(), abilityDetails.getDescription()));
        }
    }

	public override void updateStates ()
	{
        base.updateStates();
        if(abilityDetails != null && window != null){
            window.linkHeaderText(abilityDetails.getAbilityName().ToLower());
            window.linkText("Description", new TextContainer(abilityDetails.getAbilityName(), abilityDetails.getDescription()));
        }
	}

    /// <summary>
    /// Before purchase, the header and body show question marks in place of the ability. The learn
    /// button is removed from the window in every case.
    /// </summary>
    protected override void windowInit (){
        window = WindowUtilities.createSkillWindow();
        
        if(abilityDetails != null){
            if(state != SkillState.PURCHASED){
                window.linkHeaderText("????????");
                window.linkText("Description", new TextContainer(abilityDetails.getAbilityName(), new List<string>{"????????"}));
            }
            else{
                window.linkHeaderText(abilityDetails.getAbilityName().ToLower());
                window.linkText("Description", new TextContainer(abilityDetails.getAbilityName(), abilityDetails.getDescription()));
            }
        }   
        window.removeButton(Global.miscText["learn"]);
    }
    
    public override void renderDescription(){
		window.render();
        // The stamp is drawn over the window at (325, 100) reference units, 70 units wide, rotated
        // 30 degrees around z.
        if(state == SkillState.PURCHASED){
            OpenGLUtils.push();
            OpenGLUtils.translate(325 * Global.INTERFACE_SCALE_RATIO, 100 * Global.INTERFACE_SCALE_RATIO, 0);
            OpenGLUtils.scale(70 * Global.INTERFACE_SCALE_RATIO, 70 * Global.INTERFACE_SCALE_RATIO, 1);
            OpenGLUtils.rotate(30,0,0,1);
            Global.graphics.renderObject("acquired_stamp");
            OpenGLUtils.pop();
        }
    }
}


public class ImageBanners{
    Player.SkillTypes ability;
    string leftTexture;
    string rightTexture;
    Vector2 hiddenPositionLeft, hiddenPositionRight, currentPositionLeft, currentPositionRight, finalPositionLeft, finalPositionRight;
    float bannerScale, imageScale;
    bool bDestReached;
    public ImageBanners(Player.SkillTypes _ability){
        ability = _ability;

        leftTexture = null;
        rightTexture = null;

        // Images are looked up by the lower-cased skill name plus a side suffix, and a missing one
        // stays null.
        string leftString = ability.ToString().ToLower() + "_left_image";

        if(Global.graphics.containsObject(leftString)){
            leftTexture = leftString;
        }

        string rightString = ability.ToString().ToLower() + "_right_image";

        if(Global.graphics.containsObject(rightString)){
            rightTexture = rightString;
        }

        // For these six skills the right image is always the card slot image, whatever the lookup
        // found.
        if(ability == Player.SkillTypes.W_BARRACKS2 || ability == Player.SkillTypes.W_BARRACKS3 ||
            ability == Player.SkillTypes.M_ARCANE2 || ability == Player.SkillTypes.M_ARCANE3 ||
            ability == Player.SkillTypes.K_MILITARY_ACADEMY2 || ability == Player.SkillTypes.K_MILITARY_ACADEMY3){
            rightTexture = "skills_card_slot_image";
        }

        // A missing side reuses the other side's image. If both lookups fail, both stay null and
        // render draws only the banners.
        if(leftTexture == null){
            leftTexture = rightTexture;
        }
        else if(rightTexture == null){
            rightTexture = leftTexture;
        }

        bannerScale = 100 * Global.INTERFACE_SCALE_RATIO;
        imageScale = 60 * Global.INTERFACE_SCALE_RATIO;

        resetPos();

    }

    public void resetPos()
    {
        // Both banners start at the horizontal centre and end at 112 and 688 reference units, at
        // the same height.
        hiddenPositionLeft = new Vector2(Global.SCREEN_HALF_WIDTH, 275 * Global.INTERFACE_SCALE_RATIO);
        hiddenPositionRight = hiddenPositionLeft;
        currentPositionLeft = hiddenPositionLeft;
        currentPositionRight = hiddenPositionRight;
        finalPositionLeft = new Vector2(112 * Global.INTERFACE_SCALE_RATIO, 275 * Global.INTERFACE_SCALE_RATIO);
        finalPositionRight = new Vector2(688 * Global.INTERFACE_SCALE_RATIO, 275 * Global.INTERFACE_SCALE_RATIO);
        bDestReached = false;
    }

    public void update(){
        if(!bDestReached){
            // Only the right banner's distance is measured, and the left one moves by the opposite
            // vector, mirroring the right about the start point. The step is 8% of the remaining
            // distance, at least 0.5 per frame; for example, 288 units away gives 23.04. The
            // finish check uses the distance from before this frame's step.
            Vector2 dir = finalPositionRight - currentPositionRight;
            float dist = (finalPositionRight - currentPositionRight).magnitude;
            dir.Normalize();

            float distProp = 0.08f * dist;
            distProp = distProp > 0.5f ? distProp : 0.5f;

            currentPositionLeft.x -= dir.x * distProp;
            currentPositionLeft.y -= dir.y * distProp;
            currentPositionRight.x += dir.x * distProp;
            currentPositionRight.y += dir.y * distProp;

            if(dist <= 1){
                bDestReached = true;
            }
        }
    }
    public void render(){
        // Each side draws its banner at 100 units, then its image on top at 60 units.
        OpenGLUtils.push();
        OpenGLUtils.translate(currentPositionLeft.x, currentPositionLeft.y, 0);
        OpenGLUtils.scale(bannerScale, bannerScale, 1);
        Global.graphics.renderObject(Global.factionPrefix + "side_banner_left");
        OpenGLUtils.pop();

        if(leftTexture != null){
            OpenGLUtils.push();
            OpenGLUtils.translate(currentPositionLeft.x, currentPositionLeft.y, 0);
            OpenGLUtils.scale(imageScale, imageScale, 1);
            Global.graphics.renderObject(leftTexture);
            OpenGLUtils.pop();
        }

        OpenGLUtils.push();
        OpenGLUtils.translate(currentPositionRight.x, currentPositionRight.y, 0);
        OpenGLUtils.scale(bannerScale, bannerScale, 1);
        Global.graphics.renderObject(Global.factionPrefix + "side_banner_right");
        OpenGLUtils.pop();

        if(rightTexture != null){
            OpenGLUtils.push();
            OpenGLUtils.translate(currentPositionRight.x, currentPositionRight.y, 0);
            OpenGLUtils.scale(imageScale, imageScale, 1);
            Global.graphics.renderObject(rightTexture);
            OpenGLUtils.pop();
        }
    }
}


public class CameraBackgroundInit:MonoBehaviour
{
    private void Start()
    {
        // This reads SCREEN_HEIGHT, so it depends on CameraInit.Awake having run first, which
        // Unity does for objects loaded together since every Awake precedes any Start.
        Global.gameFillCamera = GetComponent<Camera>();
        Global.gameFillCamera.orthographicSize = (Global.SCREEN_HEIGHT * 0.5f);
    }
    private void OnPostRender()
    {
        GameController.instance.renderBackground();         
    }
}
