/*
 * Defines the concrete card kinds as thin subclasses of Card, plus CardCombo, which pairs a card
 * type with the upgrade it grants. Most subclasses have two constructors: one passes a collect
 * location and starting scale to the base, the other only slot and faction. Both run the same
 * commonInit, which sets the WindowGame.Cards type and SkillBranch category, calls
 * initCardTexture, and for some kinds sets tier to 2. W_ cards use MIGHT, K_ cards MARTIAL and M_
 * cards MAGIC. Only the infantry, archer and cavalry cards fill combineCards, each with four
 * combos.
 */
using UnityEngine;


/// <summary>
/// Pairs a card that can be combined with this one (combineCard) with the UpgradeType that
/// combination yields.
/// </summary>
public class CardCombo {
    public WindowGame.Cards combineCard;
    public Card.UpgradeType upgrade;

    /// <summary>
    /// Stores both values exactly as given; being enums, neither can be null.
    /// </summary>
    public CardCombo(WindowGame.Cards c, Card.UpgradeType u) {
        this.combineCard = c;
        this.upgrade = u;
    }
} //end class

/// <summary>
/// Placeholder for a locked slot. Only the type is set, with no category, tier or combos, and there
/// is no constructor taking a collect location.
/// </summary>
public class LockedCard : Card {
    public LockedCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        // type is assigned before initCardTexture, so that call runs with this card's own type
        // already in place.
        this.type = WindowGame.Cards.LOCKED;
        this.initCardTexture();
    } //end constructor
} //end class

/// <summary>
/// Marks a free slot with type EMPTY. Like LockedCard, it sets no category and has only the
/// slot-and-faction constructor.
/// </summary>
public class EmptyCard : Card {
    public EmptyCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        this.type = WindowGame.Cards.EMPTY;
        this.initCardTexture();
    } //end constructor
} //end class


/// <summary>
/// Basic infantry unit card, one of only three kinds with a non-empty combineCards list.
/// </summary>
public class InfantryCard : Card {
    /// <summary>
    /// This overload passes a collect location and starting scale to the base constructor, and the
    /// other omits them. Both end in commonInit, so the two paths build the same card.
    /// </summary>
    public InfantryCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale)
    {
        commonInit();
    } //end constructor

    public InfantryCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    /// <summary>
    /// Sets type before initCardTexture, then appends four combos to the base class's combineCards
    /// list in the order shown.
    /// </summary>
    private void commonInit() {
        this.type = WindowGame.Cards.W_INFANTRY;
        this.category = SkillBranch.MIGHT;
        this.initCardTexture();    
        
        // Only the training card is specific to infantry. Attack, defense and speed map to the
        // ATTACK, DEFENSE and AGILITY upgrades the same way for archers and cavalry.
        combineCards.Add(new CardCombo(WindowGame.Cards.K_TRAINING_INFANTRY, UpgradeType.ABILITY));
        combineCards.Add(new CardCombo(WindowGame.Cards.K_ATTACK, UpgradeType.ATTACK));
        combineCards.Add(new CardCombo(WindowGame.Cards.K_DEFENSE, UpgradeType.DEFENSE));
        combineCards.Add(new CardCombo(WindowGame.Cards.K_SPEED, UpgradeType.AGILITY));
    }
} //end class

/// <summary>
/// Archer unit card, built the same way as InfantryCard.
/// </summary>
public class ArcherCard : Card {
    public ArcherCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale) 
    {
        commonInit();
    } //end constructor

    public ArcherCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.W_ARCHER;
        this.category = SkillBranch.MIGHT;
        this.initCardTexture(); 
        
        // The ability upgrade comes from K_TRAINING_ARCHER. The other three combos match infantry
        // and cavalry, so the K_ATTACK type appears in all three lists.
        combineCards.Add(new CardCombo(WindowGame.Cards.K_TRAINING_ARCHER, UpgradeType.ABILITY));
        combineCards.Add(new CardCombo(WindowGame.Cards.K_ATTACK, UpgradeType.ATTACK));
        combineCards.Add(new CardCombo(WindowGame.Cards.K_DEFENSE, UpgradeType.DEFENSE));
        combineCards.Add(new CardCombo(WindowGame.Cards.K_SPEED, UpgradeType.AGILITY));
    }
} //end class

/// <summary>
/// Cavalry unit card, the third of the combo-bearing cards.
/// </summary>
public class CavalryCard : Card {
    public CavalryCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale) 
    {
        commonInit();
    } //end constructor

    public CavalryCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.W_CAVALRY;
        this.category = SkillBranch.MIGHT;
        this.initCardTexture();    
        
        // K_TRAINING_CAVALRY grants ABILITY here; the K_ATTACK, K_DEFENSE and K_SPEED combos
        // repeat those of the other two unit cards.
        combineCards.Add(new CardCombo(WindowGame.Cards.K_TRAINING_CAVALRY, UpgradeType.ABILITY));
        combineCards.Add(new CardCombo(WindowGame.Cards.K_ATTACK, UpgradeType.ATTACK));
        combineCards.Add(new CardCombo(WindowGame.Cards.K_DEFENSE, UpgradeType.DEFENSE));
        combineCards.Add(new CardCombo(WindowGame.Cards.K_SPEED, UpgradeType.AGILITY));
    }
} //end class

/// <summary>
/// Trap card in the MIGHT branch. Unlike the three unit cards, it has no combos and is tier 2.
/// </summary>
public class TrapCard : Card {
    public TrapCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale) 
    {
        commonInit();
    } //end constructor

    public TrapCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.W_TRAP;
        this.category = SkillBranch.MIGHT;
        this.initCardTexture(); 
        // tier is set after initCardTexture, so any use of tier during that call sees the value it
        // held before.
        this.tier = 2;
    }
} //end class

/// <summary>
/// Second trap variant, identical to TrapCard apart from the W_TRAP2 type.
/// </summary>
public class TrapCard2 : Card {
    public TrapCard2 (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale) 
    {
        commonInit();
    } //end constructor

    public TrapCard2 (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.W_TRAP2;
        this.category = SkillBranch.MIGHT;
        this.initCardTexture(); 
        this.tier = 2;
    }
} //end class

/// <summary>
/// Tower card, tier 2. Its W_TOWER type is one of those that CardButton and CardQueue give a
/// faction-specific icon.
/// </summary>
public class TowerCard : Card {
    public TowerCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale) 
    {
        commonInit();
    } //end constructor

    public TowerCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.W_TOWER;
        this.category = SkillBranch.MIGHT;
        this.initCardTexture(); 
        this.tier = 2;
    }
} //end class

/// <summary>
/// Second tower variant with type W_TOWER2, also drawn with a faction-specific icon.
/// </summary>
public class TowerCard2 : Card {
    public TowerCard2 (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale) 
    {
        commonInit();
    } //end constructor

    public TowerCard2 (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.W_TOWER2;
        this.category = SkillBranch.MIGHT;
        this.initCardTexture(); 
        this.tier = 2;
    }
} //end class

/// <summary>
/// Artillery card, MIGHT tier 2. Its type is not in the faction-suffix list, so its icon name is
/// the same for both factions.
/// </summary>
public class ArtilleryCard : Card {
		public ArtilleryCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale) 
		{
				commonInit();
		} //end constructor

		public ArtilleryCard (int _pos, Player.Factions faction) : base (_pos, faction) 
		{
				commonInit();
		} //end constructor

		private void commonInit() {
				this.type = WindowGame.Cards.W_ARTILLERY;
				this.category = SkillBranch.MIGHT;
				this.initCardTexture(); 
				this.tier = 2;
		}
} //end class

/// <summary>
/// Second artillery variant, differing only in the W_ARTILLERY2 type.
/// </summary>
public class ArtilleryCard2 : Card {
		public ArtilleryCard2 (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale) 
		{
				commonInit();
		} //end constructor

		public ArtilleryCard2 (int _pos, Player.Factions faction) : base (_pos, faction) 
		{
				commonInit();
		} //end constructor

		private void commonInit() {
				this.type = WindowGame.Cards.W_ARTILLERY2;
				this.category = SkillBranch.MIGHT;
				this.initCardTexture(); 
				this.tier = 2;
		}
} //end class

/// <summary>
/// Infantry training card in the MARTIAL branch, and the ABILITY combo partner listed by
/// InfantryCard. It leaves tier unchanged.
/// </summary>
public class InfantrySpecialCard : Card {
    public InfantrySpecialCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale) 
    {
        commonInit();
    } //end constructor

    public InfantrySpecialCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.K_TRAINING_INFANTRY;
        this.category = SkillBranch.MARTIAL;
        this.initCardTexture();         
    }
} //end class

/// <summary>
/// Archer training card, the ABILITY partner in ArcherCard's combo list.
/// </summary>
public class ArcherSpecialCard : Card {
    public ArcherSpecialCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale) 
    {
        commonInit();
    } //end constructor

    public ArcherSpecialCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.K_TRAINING_ARCHER;
        this.category = SkillBranch.MARTIAL;
        this.initCardTexture(); 
    }
} //end class

/// <summary>
/// Cavalry training card, the ABILITY partner in CavalryCard's combo list.
/// </summary>
public class CavalrySpecialCard : Card {
    public CavalrySpecialCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale) 
    {
        commonInit();
    } //end constructor

    public CavalrySpecialCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.K_TRAINING_CAVALRY;
        this.category = SkillBranch.MARTIAL;
        this.initCardTexture(); 
    }
} //end class

/// <summary>
/// Conversion card in the MARTIAL branch, with tier left unchanged. No unit card lists K_CONVERSION
/// as a combo partner.
/// </summary>
public class ConversionCard : Card {
    public ConversionCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale) 
    {
        commonInit();
    } //end constructor

    public ConversionCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.K_CONVERSION;
        this.category = SkillBranch.MARTIAL;
        this.initCardTexture(); 
    }
} //end class

/// <summary>
/// Attack card, tier 2. All three unit cards list K_ATTACK as granting the ATTACK upgrade.
/// </summary>
public class AttackCard : Card {
    public AttackCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale) 
    {
        commonInit();
    } //end constructor

    public AttackCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.K_ATTACK;
        this.category = SkillBranch.MARTIAL;
        this.initCardTexture(); 
        this.tier = 2;
    }
} //end class

/// <summary>
/// Defense card, tier 2. The unit cards map K_DEFENSE to the DEFENSE upgrade.
/// </summary>
public class DefenseCard : Card {
    public DefenseCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale) 
    {
        commonInit();
    } //end constructor

    public DefenseCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.K_DEFENSE;
        this.category = SkillBranch.MARTIAL;
        this.initCardTexture(); 
        this.tier = 2;
    }
} //end class

/// <summary>
/// Speed card, tier 2. The unit cards map K_SPEED to the AGILITY upgrade.
/// </summary>
public class SpeedCard : Card {
    public SpeedCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale) 
    {
        commonInit();
    } //end constructor

    public SpeedCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.K_SPEED;
        this.category = SkillBranch.MARTIAL;
        this.initCardTexture(); 
        this.tier = 2;
    }
} //end class


/// <summary>
/// First of the MAGIC cards. The absorption, spirit, lightning and heal kinds leave tier unchanged,
/// while portal, black hole, time stop and mirror set it to 2.
/// </summary>
public class AbsorptionCard : Card {
    public AbsorptionCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale)
    {
        commonInit();
    } //end constructor

    public AbsorptionCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.M_ABSORPTION;
        this.category = SkillBranch.MAGIC;
        this.initCardTexture();         
    }
} //end class

/// <summary>
/// Second absorption variant, differing only in its M_ABSORPTION2 type.
/// </summary>
public class AbsorptionCard2 : Card {
    public AbsorptionCard2 (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale)
    {
        commonInit();
    } //end constructor

    public AbsorptionCard2 (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.M_ABSORPTION2;
        this.category = SkillBranch.MAGIC;
        this.initCardTexture();         
    }
} //end class

/// <summary>
/// Spirit card in the MAGIC branch, with tier unchanged and no combos.
/// </summary>
public class SpiritCard : Card {
    public SpiritCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale)
    {
        commonInit();
    } //end constructor

    public SpiritCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.M_SPIRIT;
        this.category = SkillBranch.MAGIC;
        this.initCardTexture();         
    }
} //end class

/// <summary>
/// Lightning card. CardButton and CardQueue lower-case M_LIGHTNING into the icon name
/// bubble_m_lightning.
/// </summary>
public class LightningCard : Card {
    public LightningCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale)
    {
        commonInit();
    } //end constructor

    public LightningCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.M_LIGHTNING;
        this.category = SkillBranch.MAGIC;
        this.initCardTexture();         
    }
} //end class

/// <summary>
/// Second lightning variant, whose icon is bubble_m_lightning2 by the same naming rule.
/// </summary>
public class LightningCard2 : Card {
    public LightningCard2 (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale)
    {
        commonInit();
    } //end constructor

    public LightningCard2 (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.M_LIGHTNING2;
        this.category = SkillBranch.MAGIC;
        this.initCardTexture();         
    }
} //end class

/// <summary>
/// Heal card in the MAGIC branch, with tier unchanged.
/// </summary>
public class HealCard : Card {
    public HealCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale)
    {
        commonInit();
    } //end constructor

    public HealCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.M_HEAL;
        this.category = SkillBranch.MAGIC;
        this.initCardTexture();         
    }
} //end class

/// <summary>
/// Second heal variant, differing only in its M_HEAL2 type.
/// </summary>
public class HealCard2 : Card {
    public HealCard2 (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale)
    {
        commonInit();
    } //end constructor

    public HealCard2 (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.M_HEAL2;
        this.category = SkillBranch.MAGIC;
        this.initCardTexture();         
    }
} //end class

/// <summary>
/// Portal card, the first MAGIC kind here that sets tier to 2.
/// </summary>
public class PortalCard : Card {
		public PortalCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale)
		{
				commonInit();
		} //end constructor

		public PortalCard (int _pos, Player.Factions faction) : base (_pos, faction) 
		{
				commonInit();
		} //end constructor


		private void commonInit() {
				this.type = WindowGame.Cards.M_PORTAL;
				this.category = SkillBranch.MAGIC;
				this.initCardTexture(); 
				this.tier = 2;
		}
} //end class

/// <summary>
/// Black hole card. M_BLACK_HOLE lower-cases to the icon name bubble_m_black_hole.
/// </summary>
public class BlackHoleCard : Card {
    public BlackHoleCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale)
    {
        commonInit();
    } //end constructor

    public BlackHoleCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.M_BLACK_HOLE;
        this.category = SkillBranch.MAGIC;
        this.initCardTexture();
        this.tier = 2;
    }
} //end class

/// <summary>
/// Time stop card, MAGIC tier 2, with no combos.
/// </summary>
public class TimeStopCard : Card {
    public TimeStopCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale)
    {
        commonInit();
    } //end constructor

    public TimeStopCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.M_TIME_STOP;
        this.category = SkillBranch.MAGIC;
        this.initCardTexture();
        this.tier = 2;
    }
} //end class

/// <summary>
/// Mirror card, MAGIC tier 2, and the last of the kinds defined here.
/// </summary>
public class MirrorCard : Card {
    public MirrorCard (int _pos, Player.Factions faction, Vector2 collectLocation, float initialScale) : base (_pos, faction, collectLocation, initialScale)
    {
        commonInit();
    } //end constructor

    public MirrorCard (int _pos, Player.Factions faction) : base (_pos, faction) 
    {
        commonInit();
    } //end constructor

    private void commonInit() {
        this.type = WindowGame.Cards.M_MIRROR;
        this.category = SkillBranch.MAGIC;
        this.initCardTexture();
        this.tier = 2;
    }
} //end class
