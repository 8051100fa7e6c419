/*
 * Draws the banner for a battle slot. The constructor replaces the base texture name with one
 * built from faction and type. render draws that sprite straight at the slot, bypassing the
 * animated mesh and the construction and demolition drawing of the base class.
 */
using System;

public class BBanner : Building
{
    public BBanner(WindowGame.Players _player, int _slot) : base(_player, _slot)
    {
        type = WindowGame.Buildings.BANNER;
        texName = "building";
        switch (faction)
        {
            case Player.Factions.SAMURAI_DOGS: texName += "_ninja_"; break;
            case Player.Factions.NINJA_CATS: texName += "_samurai_"; break;
            default: texName += "_ninja_"; break;
        }

        fullTexName = texName + type.ToString().ToLower();
    }

    public override void render()
    {
        OpenGLUtils.push();

        // Same slot position as Building.render, mirrored by orientation, but with no aspect ratio
        // scaling.
        OpenGLUtils.translate((float)(Global.BATTLE_CELL_HALF_WIDTH + (Global.SCREEN_WIDTH - Global.BATTLE_CELL_WIDTH) * (int)player) + posOffset.x * orientation,
                              (float)(Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + (slot * Global.BATTLE_CELL_HEIGHT)) + posOffset.y, 0.0f);
        OpenGLUtils.scale(buildingScale * orientation, buildingScale, 1.0f);

        Global.graphics.renderObject(fullTexName);

        OpenGLUtils.pop();
    }

    /// <summary>
    /// The banner reports -1 here and does no per-update work in processData.
    /// </summary>
    public override int getAbilityRequirement() { return -1; }
    public override void processData() { }
}
