/*
 * Keeps the draw weight of one card type. The base weight comes from a per-card table indexed by
 * the card's enum value, or from built-in defaults when no table is given. update lowers or raises
 * the current weight for the player in steps of the base weight, clamped between zero and the
 * base, and leaves it unchanged for the opponent. getPercentage returns that current weight.
 */
using UnityEngine;

public class CardOdds
{
    public float basePercentage;
    private float actualPercentage;
    
    /// <summary>
    /// Not written by any method of this class.
    /// </summary>
    public float adjustedPercentage;

    public float[] percentageArray;
    public readonly WindowGame.Cards type;

    public CardOdds(float[] _percentageArray, WindowGame.Cards _type)
    {
        percentageArray = _percentageArray;
        type = _type;
        // Entry n of the table is the weight of the card whose enum value is n. A length other
        // than 36 is reported through Utilities.LogError, and the table is still indexed.
        if (percentageArray != null)
        {
            if (percentageArray.Length != 36)
                Utilities.LogError("Error initializing card odds.");
            basePercentage = percentageArray[(int)type];
            actualPercentage = basePercentage;
        }
        else
            setDefaultWeight();
    }

    public CardOdds(WindowGame.Cards _type)
    {
        type = _type;
        setDefaultWeight();
    }

    /// <summary>
    /// Listed cards get fixed weights, for example 0.27 for each basic soldier card. Every other
    /// card type gets 0, so it keeps a weight of zero through update.
    /// </summary>
    private void setDefaultWeight()
    {
        switch (type)
        {
            case WindowGame.Cards.W_INFANTRY               : basePercentage = 0.27f;  break;
            case WindowGame.Cards.W_ARCHER                 : basePercentage = 0.27f;  break;
            case WindowGame.Cards.W_CAVALRY                : basePercentage = 0.27f;  break;
            case WindowGame.Cards.W_TRAP                   : basePercentage = 0.0475f;  break;
            case WindowGame.Cards.W_TRAP2                  : basePercentage = 0.0475f;  break;
            case WindowGame.Cards.W_TOWER                  : basePercentage = 0.0475f;  break;
            case WindowGame.Cards.W_TOWER2                 : basePercentage = 0.0475f;  break;
            case WindowGame.Cards.W_ARTILLERY              : basePercentage = 0.0475f;  break;
            case WindowGame.Cards.W_ARTILLERY2             : basePercentage = 0.0475f;  break;
            case WindowGame.Cards.WS_BUSHIDO               : basePercentage = 0.0475f;  break;
            case WindowGame.Cards.WS_FERAL                 : basePercentage = 0.0475f;  break;
            case WindowGame.Cards.K_TRAINING_INFANTRY      : basePercentage = 0.1f;  break;
            case WindowGame.Cards.K_TRAINING_ARCHER        : basePercentage = 0.1f;  break;
            case WindowGame.Cards.K_TRAINING_CAVALRY       : basePercentage = 0.1f;  break; 
            case WindowGame.Cards.K_CONVERSION             : basePercentage = 0.1f;  break;
            case WindowGame.Cards.K_ATTACK                 : basePercentage = 0.2f;  break;
            case WindowGame.Cards.K_DEFENSE                : basePercentage = 0.2f;  break;
            case WindowGame.Cards.K_SPEED                  : basePercentage = 0.2f;  break;
            case WindowGame.Cards.M_LIGHTNING              : basePercentage = 0.2f;  break;
            case WindowGame.Cards.M_LIGHTNING2             : basePercentage = 0.2f;  break;
            case WindowGame.Cards.M_ABSORPTION             : basePercentage = 0.2f;  break;
            case WindowGame.Cards.M_ABSORPTION2            : basePercentage = 0.2f;  break;
            case WindowGame.Cards.M_HEAL                   : basePercentage = 0.2f;  break;
            case WindowGame.Cards.M_HEAL2                  : basePercentage = 0.2f;  break;
            case WindowGame.Cards.M_PORTAL                 : basePercentage = 0.1f;  break;
            case WindowGame.Cards.M_BLACK_HOLE             : basePercentage = 0.1f;  break;
            case WindowGame.Cards.M_TIME_STOP              : basePercentage = 0.1f;  break;
            case WindowGame.Cards.M_MIRROR                 : basePercentage = 0.1f;  break;
            default                                        : basePercentage = 0.0f;  break;
        }

        actualPercentage = basePercentage;
    }

    public void update(int mode, WindowGame.Players player)
    {
        // Opponent weights are never changed by this method.
        if (player == WindowGame.Players.PLAYER)
        {
            // Mode 1 cuts the weight by half the base and any other mode restores a fifth of the
            // base, both kept within 0 and the base. For example, base 0.2: 0.2 → 0.1 → 0 → stays
            // 0, then another mode gives 0.04, 0.08 and so on up to 0.2.
            if (mode == 1)
                actualPercentage = Utilities.constrain(actualPercentage - basePercentage * 0.5f, 0, basePercentage);
            else
                actualPercentage = Utilities.constrain(actualPercentage + basePercentage * 0.20f, 0, basePercentage);
        }
    }

    public float getPercentage()
    {
        return actualPercentage;
    }
}
