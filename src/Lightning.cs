/*
 * Plays a chain-lightning strike through an ordered list of points, damaging and stunning units
 * along the segments. A constructor spawns the first Bolt (from the top of the screen when given
 * one point) and queues a sound. Each render call then draws live bolts and drops expired ones.
 * Every FORK_TIME seconds it also advances chainPosition to the next segment, applies damage there
 * and spawns that segment's bolt. alive reports completion once every bolt has faded and the chain
 * is exhausted, using the enemy count gathered during damage.
 */
using UnityEngine;
using System.Collections.Generic;
using Echo17.EndGame;

public class Lightning {
    public static readonly float BEAM_TIME = 0.7f;
    public static readonly float FORK_TIME = 0.05f;

    private List<Bolt> bolts;

    private float lightningTime;
    /// <summary>
    /// Index of the segment most recently spawned; segment i runs from inflectionPoints[i] to
    /// inflectionPoints[i + 1].
    /// </summary>
    private int chainPosition;

    // Inflection points for chained lightning path
    private List<Vector2> inflectionPoints;

    // Target stats
    private int attackedAllies;
    /// <summary>
    /// Counts filled by calculateBoltDamage: units owned by WindowGame.Players.PLAYER count as
    /// allies and all others as enemies; three or more enemies trigger Unit.impressedCrowd when
    /// alive ends.
    /// </summary>
    private int attackedEnemies;

    private bool bArcher;

    /// <summary>
    /// Lightning constructor.
    /// This constructor is called by the archer unit's skill.
    /// </summary>
    /// <param name="targets">Target points with the archer being origin.</param>
    public Lightning(List<Vector2> targets, bool _bArcher)
    {
        bArcher = _bArcher;

        bolts = new List<Bolt>();
        inflectionPoints = new List<Vector2>();

        lightningTime = 0;
        chainPosition = 0;
        attackedAllies = 0;
        attackedEnemies = 0;

        for (int i = 0; i < targets.Count; ++i)
        {
            inflectionPoints.Add(new Vector2(targets[i].x, targets[i].y));
        }

        if (inflectionPoints.Count == 1)
        {
            if (Global.VIBRATION)
            {
            }
            // A single point is struck from straight above: the bolt starts at the same x on
            // Global.SCREEN_HEIGHT.
            Vector2 inflectionPoint = new Vector2(inflectionPoints[0].x, Global.SCREEN_HEIGHT);
            bolts.Add(new Bolt(inflectionPoint, inflectionPoints[0], bArcher));
        }
        else if (inflectionPoints.Count > 1)
        {
            if (Global.VIBRATION)
            {
            }
            // Only the first segment is spawned here, and later ones come from render; this
            // constructor does not call calculateBoltDamage for it.
            bolts.Add(new Bolt(inflectionPoints[0], inflectionPoints[1], bArcher));
        }

        if (!bArcher)
        {
            AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_LIGHTNING", AUDIOEVENTACTION.Play));
        }
        else
        {
            // Archer strikes queue the laser beam sound instead of the lightning sound.
            AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_LASERBEAM", AUDIOEVENTACTION.Play));
        }
    }

    public Lightning(List<Vector2> targets) 
    {
        bArcher = false;

        bolts = new List<Bolt>();
        inflectionPoints = new List<Vector2>();

        lightningTime = 0;
        chainPosition = 0;
        attackedAllies = 0;
        attackedEnemies = 0;

        for (int i = 0; i < targets.Count; ++i) {
            inflectionPoints.Add(new Vector2(targets[i].x, targets[i].y));
        }

        if (inflectionPoints.Count == 1) {
            if (Global.VIBRATION) {
            }
            Vector2 inflectionPoint = new Vector2(inflectionPoints[0].x, Global.SCREEN_HEIGHT);
            bolts.Add(new Bolt(inflectionPoint, inflectionPoints[0]));
        } else if (inflectionPoints.Count > 1) {
            if (Global.VIBRATION) {
            }
            // Damage for segment 0 is applied before its bolt is created, while chainPosition is
            // still 0.
            calculateBoltDamage();
            bolts.Add(new Bolt(inflectionPoints[0], inflectionPoints[1]));
        }

        AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_LIGHTNING", AUDIOEVENTACTION.Play));
    }

    public Lightning (Vector2 target) {
        bArcher = false;

        if (Global.VIBRATION) {
        }

        bolts = new List<Bolt>();
        Vector2 inflectionPoint = new Vector2(target.x, Global.SCREEN_HEIGHT);
        // Single-target strike: inflectionPoints stays empty, so the chain never advances.
        bolts.Add(new Bolt(inflectionPoint, target));
        lightningTime = 0;
        chainPosition = 0;
        inflectionPoints = new List<Vector2>();

        AudioController.instance.QueueEvent(new AudioEvent("EFFECTS_LIGHTNING", AUDIOEVENTACTION.Play));
    }

    public bool alive() {
        // Finished once every queued bolt has faded and the chain has reached its last segment.
        // With fewer than two points the chain test compares 0 to a negative count, which also
        // passes, so a single strike finishes once its bolt fades.
        if (bolts.Count == 0 && chainPosition >= inflectionPoints.Count - 2) {
            if (attackedEnemies >= 3) {
                Unit.impressedCrowd();
            }
            return false;
        }

        return true;
    }

    public void render() {
        for (int i = 0; i < bolts.Count; ++i) {
            Bolt bolt = bolts[i];

            if (bolt.getCurrentTime() < BEAM_TIME) {
                bolt.render();
            } else {
                bolts.RemoveAt(i);
                // Bolts live for BEAM_TIME on their own clock; stepping i back after RemoveAt
                // keeps the next bolt from being skipped.
                i--;
            }
        }

        //Update chain position
        if (chainPosition < inflectionPoints.Count - 2) {
            lightningTime += Time.deltaTime;
            if (lightningTime >= FORK_TIME) {
                // Subtracting keeps leftover time, though at most one segment is added per frame;
                // with four points, segments 1 and 2 follow the constructor's segment 0 at about
                // 0.05 s intervals.
                lightningTime -= FORK_TIME;
                chainPosition++;

                if (Global.VIBRATION) {
                }

                calculateBoltDamage();
                bolts.Add(new Bolt(inflectionPoints[chainPosition], inflectionPoints[chainPosition + 1], bArcher));
            }
        }
    }

    private void calculateBoltDamage() {
        //Line Equation is: ax + by + c = 0
        Vector2 p1 = inflectionPoints[chainPosition];
        Vector2 p2 = inflectionPoints[chainPosition + 1];
        float a = p2.y - p1.y;
        float b = p1.x - p2.x;
        // Coefficients of the line through p1 and p2, which evaluates to zero at both points; for
        // (0,0) and (100,100) they are a = 100, b = -100, c = 0.
        float c = p2.x * p1.y - p1.x * p2.y;

        //Determine affected regions of battlefield
        Vector2 cell1 = new Vector2((int)(p1.x / Global.BATTLE_CELL_WIDTH) - 1, (int)(p1.y - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT);
        // The x index is shifted down one column, matching the (w + 1) cell width used for the
        // cell box below, so x 350 with width 100 gives column 2 spanning 300 to 400.
        Vector2 cell2 = new Vector2((int)(p2.x / Global.BATTLE_CELL_WIDTH) - 1, (int)(p2.y - Global.BATTLE_CARD_HEIGHT) / Global.BATTLE_CELL_HEIGHT);
        if (cell1.x > cell2.x) {
            float tempX = cell1.x;
            cell1.x = cell2.x;
            cell2.x = tempX;
        }
        if (cell1.y > cell2.y) {
            float tempY = cell1.y;
            cell1.y = cell2.y;
            cell2.y = tempY;
        }

        cell1.x = Utilities.constrain(cell1.x, 0f, 7f);
        cell1.y = Utilities.constrain(cell1.y, 0f, 4f);
        cell2.x = Utilities.constrain(cell2.x, 0f, 7f);
        // Endpoints are sorted per axis and clamped to columns 0–7 and rows 0–4, so the loops
        // index battlefield_partitions[row, column] within that range.
        cell2.y = Utilities.constrain(cell2.y, 0f, 4f);

        //We need to check for intersection for all enemies in the same and diagonal partitions
        for (int h = (int)cell1.y; h <= (int)cell2.y; ++h) {
            for (int w = (int)cell1.x; w <= (int)cell2.x; ++w) {
                Vector2 v1 = new Vector2((w + 1) * Global.BATTLE_CELL_WIDTH, Global.BATTLE_CARD_HEIGHT + h * Global.BATTLE_CELL_HEIGHT);
                Vector2 v2 = new Vector2((w + 2) * Global.BATTLE_CELL_WIDTH, Global.BATTLE_CARD_HEIGHT + (h + 1) * Global.BATTLE_CELL_HEIGHT);

                if (intersectsLine(a, b, c, v1, v2)) {
                    List<Unit> partition = Global.window_game.battlefield_partitions[h, w];
                    for (int i = 0; i < partition.Count; ++i) {
                        Unit entity = partition[i];
                        if (entity.bOrganic && entity.getType() != WindowGame.Units.SPIRIT) {
                            v1.x = entity.getActualCenterEstimate().x - 45 * Global.INTERFACE_SCALE_RATIO;
                            v1.y = entity.getActualCenterEstimate().y - 45 * Global.INTERFACE_SCALE_RATIO;
                            v2.x = entity.getActualCenterEstimate().x + 45 * Global.INTERFACE_SCALE_RATIO;
                            v2.y = entity.getActualCenterEstimate().y + 45 * Global.INTERFACE_SCALE_RATIO;
                            // Each organic, non-spirit unit is tested as a square 90 ×
                            // INTERFACE_SCALE_RATIO wide around its estimated centre and is hit
                            // only when lightningReady; activateLightningCooldown follows each
                            // hit.
                            if (intersectsLine(a, b, c, v1, v2) && entity.lightningReady()) {
                                entity.decreaseHealth(2, CollectableSystem.EAttackType.MAGIC_CLASS1);
                                if (Global.currentChapter != null && Global.currentChapter.getLevel() == Player.CampaignLevels.SKIRMISH_LIGHTNING2) {
                                    entity.stun(12 + Random.value * 2);
                                } else {
                                    // Damage is 2 of MAGIC_CLASS1; the stun is 8 plus up to 2, or
                                    // 12 plus up to 2 on the SKIRMISH_LIGHTNING2 level.
                                    entity.stun(8 + Random.value * 2);
                                }
                                entity.activateLightningCooldown();

                                if (entity.getPlayer() == WindowGame.Players.PLAYER)
                                {
                                    attackedAllies++;
                                    // The +1 makes the exclusive integer bound include
                                    // E_PLAYER_MISTAKE03.
                                    int emotion = Random.Range((int)SpeechBubble.EmotionType.E_PLAYER_MISTAKE01, (int)SpeechBubble.EmotionType.E_PLAYER_MISTAKE03 + 1);
                                    entity.activateSpeechBubble((SpeechBubble.EmotionType)emotion, 0.3f);
                                } else {
                                    attackedEnemies++;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    
    private bool intersectsLine(float a, float b, float c, Vector2 v1, Vector2 v2) {
        Vector2 v3 = new Vector2(v1.x, v2.y);
        Vector2 v4 = new Vector2(v2.x, v1.y);

        float isV1Inside = Mathf.Sign(a * v1.x + b * v1.y + c);
        float isV2Inside = Mathf.Sign(a * v2.x + b * v2.y + c);
        float isV3Inside = Mathf.Sign(a * v3.x + b * v3.y + c);
        float isV4Inside = Mathf.Sign(a * v4.x + b * v4.y + c);

        // The box misses only when all four corners share a sign, summing to 4 or -4; Mathf.Sign
        // returns 1 for zero, so a corner exactly on the line counts as positive.
        if (Mathf.Abs(isV1Inside + isV2Inside + isV3Inside + isV4Inside) == 4)
            return false;
        return true;
    }
}
