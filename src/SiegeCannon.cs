/*
 * Runs one lane's siege cannon on the battle screen: it counts down a reload timer, picks a target
 * near its own lane, flies a cannonball there, reports the explosion to the battlefield and
 * animates the barrel's recoil. update must be called once per frame and drives all three parts
 * from the same frame time, while render only draws the state update leaves behind. The firing
 * step writes the target, projectile and recoil fields that the flight and recoil steps read later
 * in that frame and in later frames.
 */
using UnityEngine;
using System.Collections.Generic;
using Echo17.EndGame;

public class SiegeCannon
{
    /// <summary>
    /// Row this cannon sits in; it sets the cannon's y position, where each shot starts and which
    /// lanes it may aim at.
    /// </summary>
    private int lane;
    /// <summary>
    /// Seconds left until the next shot; it only counts down while update gets past the
    /// building-slot check.
    /// </summary>
    private float reloadTime;
    private float reloadRate;
    /// <summary>
    /// True while a cannonball is in flight; render draws the ball only while it is set.
    /// </summary>
    private bool bFired;

    private Vector2 cannonOriginalPos;
    private Vector2 cannonPos;
    /// <summary>
    /// Unit vector the barrel moves along; it is negated at each phase change, so after a full
    /// out-and-back cycle it points the same way again for the next shot.
    /// </summary>
    private Vector2 recoilDir;
    private float recoilSpeed;
    /// <summary>
    /// Defaults to 0, so the barrel stays still until the first shot sets it to -1.
    /// </summary>
    private int recoilPhase; //-1 = not yet, 0 = done, 1 = resetting

    private Vector2 cannonballPos;
    private Vector2 cannonballDir;
    private float cannonballSpeed;
    /// <summary>
    /// Impact point; its y is derived from selLane, not from the cannon's own lane.
    /// </summary>
    private Vector2 selPos;
    private int selLane;

    public SiegeCannon(int _lane)
    {
        lane = _lane;
        reloadRate = 15f;
        // Random.value on 0..1 is passed to Utilities.map with the range 0.8..1 and multiplied by
        // reloadRate, so the first shot is spread between cannons created at the same time.
        reloadTime = Utilities.map(Random.value, 0, 1, 0.8f, 1) * reloadRate;
        bFired = false;
        cannonballSpeed = 400f * Global.INTERFACE_SCALE_RATIO;
        recoilDir = new Vector2(100f * Global.INTERFACE_SCALE_RATIO, -30f * Global.INTERFACE_SCALE_RATIO);
        // Only the direction is kept; the scale ratio applied to both parts cancels out when
        // normalized.
        recoilDir.Normalize();

        cannonOriginalPos = new Vector2(Global.BATTLE_CELL_HALF_WIDTH + 720f * Global.INTERFACE_SCALE_RATIO, Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + lane * Global.BATTLE_CELL_HEIGHT);
        cannonPos = cannonOriginalPos;
    }

    public bool update()
    {
        //If the enemy has no siege, we don't do anything, we just wait for it to get back.
        if (Global.window_game.getAIBuildingSlot(lane) == 12)
        {
            // Returning here skips the reload countdown, the cannonball flight and the recoil, so
            // all of them freeze until the slot changes.
            return false;
        }

        if (reloadTime <= 0f)//FIRE!
        {
            // Random.Range with int arguments excludes its maximum, so the result is 0, 1 or 2 and
            // the target lane is lane+1, lane or lane-1 with equal chance. The constrain call then
            // keeps edge cannons inside lanes 0..4.
            selLane = 1 - Random.Range(0, 3) + lane;
            selLane = Utilities.constrain(selLane, 0, 4);
            selPos.x = 0;
            selPos.y = Global.BATTLE_CARD_HEIGHT + 15f * Global.INTERFACE_SCALE_RATIO + Global.BATTLE_CELL_HEIGHT * selLane;
            int euCount;
            int attempts = 0;
            bool bValid = false;
            while (!bValid)
            {
                // Candidate x is one cell width plus a random 50..449 scaled units.
                selPos.x = Global.BATTLE_CELL_WIDTH + Random.Range(50, 450) * Global.INTERFACE_SCALE_RATIO;
                // Checks the sector under the candidate and one on each side, skipping any that
                // fall outside 0..7.
                int startSector = (int)(selPos.x / Global.BATTLE_CELL_WIDTH) - 1;
                startSector = Utilities.constrain(startSector, 0, 7);
                euCount = 0;
                for (int i = -1; i < 2; i++)
                {
                    int sec = startSector + i;
                    if (sec >= 0 && sec <= 7)
                    {
                        // Units are counted from selLane, the lane that actually gets hit.
                        List<Unit> u = Global.window_game.battlefield_partitions[selLane, sec];
                        for (int j = 0; j < u.Count; j++)
                        {
                            // A unit counts when it is within one cell width of the candidate x.
                            // Player units add one and all others subtract one, so a spot with 2
                            // player units and 1 other unit scores 1 and is accepted, while 1
                            // player and 2 others scores -1 and is retried.
                            if (Mathf.Abs(selPos.x - u[j].getPosX()) <= Global.BATTLE_CELL_WIDTH)
                            {
                                if (u[j].getPlayer() == WindowGame.Players.PLAYER)
                                {
                                    euCount++;
                                }
                                else
                                {
                                    euCount--;
                                }
                            }
                        }
                    }
                }
                attempts++;
                // A spot with no units scores 0 and is accepted at once. Otherwise the loop gives
                // up after 11 tries and keeps the last candidate.
                if(euCount >= 0 || attempts > 10)
                {
                    //if we can't find a unit in a reasonable number of attempts, just settle for where we were
                    bValid = true;
                }
            }

            AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_ARTILLERY_FIRE", AUDIOEVENTACTION.Play));
            bFired = true;
            // The shot always starts from the cannon's own lane, even when selLane differs, so the
            // ball travels diagonally to neighbouring lanes.
            cannonballPos = new Vector2(700f * Global.INTERFACE_SCALE_RATIO, Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + Global.BATTLE_CELL_HEIGHT * lane);
            // Firing overwrites the target and ball position, so a ball still in flight at that
            // moment is replaced without exploding.
            cannonballDir = (selPos - cannonballPos).normalized;

            Global.effects.addSystem((int)(cannonballPos.x + 25f * Global.INTERFACE_SCALE_RATIO), (int)(cannonballPos.y + 15f * Global.INTERFACE_SCALE_RATIO), 2);
            recoilSpeed = 70f * Global.INTERFACE_SCALE_RATIO;
            recoilPhase = -1;
            // The next reload is re-rolled in the same 0.8..1 range of reloadRate as in the
            // constructor.
            reloadTime = Utilities.map(Random.value, 0, 1, 0.8f, 1) * reloadRate;
        }
        else
        {
            reloadTime -= Time.deltaTime;
        }

        if (bFired)
        {
            float distance = (selPos - cannonballPos).magnitude;
            // The ball also moves in the frame it is fired, because this block runs right after
            // the firing block.
            if (distance <= 25f * Global.INTERFACE_SCALE_RATIO)//BOOM!
            {
                // The explosion is raised for the enemy side on the chosen lane at the target x.
                Global.window_game.getBattlefield().processExplosion(selPos.x, selLane, WindowGame.Players.ENEMY, 1);
                Global.effects.addSystem((int)selPos.x, (int)selPos.y, 1);
                bFired = false;
            }
            else
            {
                cannonballPos += cannonballDir * cannonballSpeed * Time.deltaTime;
                // If a step carried the ball past the target, it would move away from it after
                // that, so it snaps onto selPos and explodes on the next frame.
                if ((selPos - cannonballPos).magnitude > distance)
                {
                    cannonballPos = selPos;
                }
            }
        }

        if (recoilPhase != 0)//phase 0 means it is at rest.
        {
            // The distance is measured before the move, so modifier describes the previous frame's
            // position.
            float recoilDist = (cannonPos - cannonOriginalPos).magnitude;
            cannonPos += recoilDir * recoilSpeed * Time.deltaTime;
            // Modifier is the barrel's offset in units of 10 scaled pixels, so 0.9 means about 9
            // scaled pixels from rest.
            float modifier = (recoilDist / (10 * Global.INTERFACE_SCALE_RATIO));
            if (recoilPhase == -1)//doing the initial recoil
            {
                // Going out, the last line of this block shrinks the speed by modifier each frame.
                // The barrel turns back once it is 9 scaled pixels out or has slowed to 1 scaled
                // pixel per second.
                if (modifier >= 0.9f || recoilSpeed <= 1 * Global.INTERFACE_SCALE_RATIO)
                {
                    recoilDir *= -1;
                    recoilPhase = 1;
                }
            }
            else if (recoilPhase == 1)//resetting
            {
                // The return ends when the barrel is within 0.1 scaled pixel of rest or has moved
                // past rest and started getting farther away. It then snaps back exactly, and the
                // second negation restores recoilDir for the next shot.
                if (modifier <= 0.01f || recoilDist < (cannonPos - cannonOriginalPos).magnitude)
                {
                    recoilDir *= -1;
                    recoilPhase = 0;//0 recoil phase = done!
                    recoilSpeed = 0;
                    cannonPos = cannonOriginalPos;
                }
            }
            // The phase sign makes this a slowdown while going out (-1) and a speedup while
            // returning (1). After the phase reaches 0 the term is zero, so recoilSpeed stays 0.
            recoilSpeed += modifier * recoilSpeed * (float)recoilPhase * Time.fixedDeltaTime;
        }
        return true;
    }

    public void render()
    {
        // The base parts are fixed to the lane, and only the head follows cannonPos, so the recoil
        // moves the head alone. Each push/pop pair keeps one part's translate and scale from
        // affecting the next.
        OpenGLUtils.push();
        OpenGLUtils.translate(Global.BATTLE_CELL_HALF_WIDTH + 714f * Global.INTERFACE_SCALE_RATIO, Global.BATTLE_CARD_HEIGHT + 30f * Global.INTERFACE_SCALE_RATIO + lane * Global.BATTLE_CELL_HEIGHT, 0f);
        OpenGLUtils.scale(27f * Global.INTERFACE_SCALE_RATIO, 27f * Global.INTERFACE_SCALE_RATIO, 1f);
        Global.graphics.renderObject("cannon_base_back");
        OpenGLUtils.pop();

        OpenGLUtils.push();
        OpenGLUtils.translate(cannonPos.x, cannonPos.y, 0f);
        OpenGLUtils.scale(35f * Global.INTERFACE_SCALE_RATIO, 35f * Global.INTERFACE_SCALE_RATIO, 1f);
        Global.graphics.renderObject("cannon_head");
        OpenGLUtils.pop();

        OpenGLUtils.push();
        OpenGLUtils.translate(Global.BATTLE_CELL_HALF_WIDTH + 714f * Global.INTERFACE_SCALE_RATIO, Global.BATTLE_CARD_HEIGHT + 23f * Global.INTERFACE_SCALE_RATIO + lane * Global.BATTLE_CELL_HEIGHT, 0f);
        OpenGLUtils.scale(30f * Global.INTERFACE_SCALE_RATIO, 30f * Global.INTERFACE_SCALE_RATIO, 1f);
        Global.graphics.renderObject("cannon_base_front");
        OpenGLUtils.pop();

        if (bFired)
        {
            OpenGLUtils.push();
            OpenGLUtils.translate(cannonballPos.x, cannonballPos.y, 0f);
            OpenGLUtils.scale(7f * Global.INTERFACE_SCALE_RATIO, 7f * Global.INTERFACE_SCALE_RATIO, 1f);
            Global.graphics.renderObject("cannonball");
            OpenGLUtils.pop();
        }
    }
}
