/*
 * Plain data records for scripted level events. A LevelEvent holds the slide it needs, its time
 * and a spawn interval, and type tells the two subclasses apart: 0 for a WaveEvent carrying cards
 * to spawn by lane, 1 for a BuildEvent placing one building in a lane. Random waves are filled
 * with unit cards when constructed.
 */
using UnityEngine;

public class EventCard{
    public WindowGame.Cards card;
    public int lane;
    Vector2 pos;

    public EventCard(WindowGame.Cards _card, int _lane, Vector2 _pos)
    {
        card = _card;
        lane = _lane;
        pos = _pos;
    }

    public EventCard(WindowGame.Cards _card, int _lane) : this(_card, _lane, new Vector2())
    {
    }
}

public class LevelBuilding{
    public WindowGame.Buildings type;
    public int lane;

    public LevelBuilding(WindowGame.Buildings _type, int _lane)
    {
        type = _type;
        lane = _lane;
    }
}

public class LevelEvent{
    public int requiredSlide;
    public float time;
    public float spawnInterval;
    /// <summary>
    /// The base constructor doesn't set type, so it stays 0 unless a subclass sets it.
    /// </summary>
    public int type;

    public LevelEvent(int _slide, float _time, float _spawnInterval){
        requiredSlide = _slide;
        time = _time;
        spawnInterval = _spawnInterval;
    }
}

public class WaveEvent:LevelEvent{

    public EventCard[] cards;

    /// <summary>
    /// The spawn interval defaults to 3 when not given.
    /// </summary>
    public WaveEvent(int _slide, float _time, EventCard[] _cards): base(_slide, _time, 3){
        cards = _cards;
        type = 0;
    }

    public WaveEvent(int _slide, float _time, EventCard[] _cards, float spawnInterval): base(_slide, _time, spawnInterval){
        cards = _cards;
        type = 0;
    }

    /// <summary>
    /// Builds a random wave in which each card is infantry, archer or cavalry, in lanes 0–4,
    /// because Unity's int Random.Range excludes the upper bound.
    /// </summary>
    public WaveEvent(int _slide, float _time, int cardNumber, float spawnInterval): base(_slide, _time, spawnInterval){
        cards = new EventCard[cardNumber];

        for(int i = 0; i < cards.Length; i ++){
            int cardChoice = UnityEngine.Random.Range(0, 3);

            switch(cardChoice){
            case 0:
                cards[i] = new EventCard(WindowGame.Cards.W_INFANTRY, UnityEngine.Random.Range(0,5), new Vector2());
                break;
            case 1:
                cards[i] = new EventCard(WindowGame.Cards.W_ARCHER, UnityEngine.Random.Range(0,5), new Vector2());
                break;
            case 2:
                cards[i] = new EventCard(WindowGame.Cards.W_CAVALRY, UnityEngine.Random.Range(0,5), new Vector2());
                break;
            default:
                cards[i] = new EventCard(WindowGame.Cards.W_INFANTRY, UnityEngine.Random.Range(0,5), new Vector2());
                break;
            }
        }
    }
}

public class BuildEvent:LevelEvent{
    public int lane;
    public WindowGame.Buildings buildingType;
    /// <summary>
    /// A BuildEvent also uses the default interval of 3.
    /// </summary>
    public BuildEvent(int _slide, float _time, int _lane, WindowGame.Buildings _buildingType): base(_slide, _time, 3){
        lane = _lane;
        buildingType = _buildingType;
        type = 1;
    }
}
