using System.Text;

/**
* The PrefsData holds the game's preferences: the purchase and store flags, the audio options, the
* selected profile, the overall play time and the demo level lock. FileController reads it from the
* prefs file and saveGame writes getStringData() back when bModified is set. Every option written
* through its property sets bModified when the value changes, so changed options get saved.
*/
public class PrefsData
{
    // Demo level lock used when the server cannot be contacted: 1 for a level locked in the demo. It is
    // the table ButtonLevel.demoLock starts with.
    public static int[] defaultDemo = buildDefaultDemo();

    // CONSTRUCTOR

    /**
    * The default preferences: nothing purchased, sound and music at full volume, the first profile
    * selected and the default demo level lock.
    */
    public PrefsData()
    {
        fileName = "prefs";
        levelLock = new int[FileData.LEVELS_NO];
        for (int i = 0; i < FileData.LEVELS_NO; i++)
        {
            levelLock[i] = defaultDemo[i];
        }

        m_bFullGamePurchased = false;
        m_bInitialStoreSetup = false;
        m_bMuteAudio = false;
        m_bAutoSelectCard = false;
        m_soundVolume = 1f;
        m_musicVolume = 1f;
        m_prevSelProfile = 0;
        m_overallPlayTime = 0;
        currentSessionTime = 0;
        bModified = false;
    }

    private static int[] buildDefaultDemo()
    {
        int[] demo = new int[FileData.LEVELS_NO];
        for (int i = 0; i < FileData.LEVELS_NO; i++)
        {
            demo[i] = ButtonLevel.demoLock[i] ? 1 : 0;
        }
        return demo;
    }

    // DATA METHODS

    /**
    * Returns the prefs file contents in the layout FileController.processPrefsCurrent reads: the version,
    * four flag digits, the volumes in percent and the play time in seconds each ended by a space, the
    * selected profile digit and the 60 level lock digits.
    */
    public string getStringData()
    {
        StringBuilder s = new StringBuilder();

        s.Append(FileData.SAVE_GAME_VERSION).Append(' ');
        s.Append(m_bFullGamePurchased ? 1 : 0).Append(' ');
        s.Append(m_bInitialStoreSetup ? 1 : 0).Append(' ');
        s.Append(m_bMuteAudio ? 1 : 0).Append(' ');
        s.Append(m_bAutoSelectCard ? 1 : 0).Append(' ');
        s.Append((int)System.Math.Round(m_soundVolume * 100f)).Append(' ');
        s.Append((int)System.Math.Round(m_musicVolume * 100f)).Append(' ');
        s.Append(m_prevSelProfile).Append(' ');
        s.Append(m_overallPlayTime).Append(' ');

        for (int i = 0; i < FileData.LEVELS_NO; i++)
            s.Append(levelLock[i]);

        return s.ToString();
    }

    // PREFERENCES

    public bool bFullGamePurchased
    {
        get { return m_bFullGamePurchased; }
        set { if (m_bFullGamePurchased != value) { m_bFullGamePurchased = value; bModified = true; } }
    }

    public bool bInitialStoreSetup
    {
        get { return m_bInitialStoreSetup; }
        set { if (m_bInitialStoreSetup != value) { m_bInitialStoreSetup = value; bModified = true; } }
    }

    public bool bMuteAudio
    {
        get { return m_bMuteAudio; }
        set { if (m_bMuteAudio != value) { m_bMuteAudio = value; bModified = true; } }
    }

    public bool bAutoSelectCard
    {
        get { return m_bAutoSelectCard; }
        set { if (m_bAutoSelectCard != value) { m_bAutoSelectCard = value; bModified = true; } }
    }

    /** Sound volume from 0 to 1 */
    public float soundVolume
    {
        get { return m_soundVolume; }
        set { if (m_soundVolume != value) { m_soundVolume = value; bModified = true; } }
    }

    /** Music volume from 0 to 1 */
    public float musicVolume
    {
        get { return m_musicVolume; }
        set { if (m_musicVolume != value) { m_musicVolume = value; bModified = true; } }
    }

    /** Index of the last selected profile in Global.profileData */
    public int prevSelProfile
    {
        get { return m_prevSelProfile; }
        set { if (m_prevSelProfile != value) { m_prevSelProfile = value; bModified = true; } }
    }

    /** Play time of all sessions in seconds */
    public long overallPlayTime
    {
        get { return m_overallPlayTime; }
        set { if (m_overallPlayTime != value) { m_overallPlayTime = value; bModified = true; } }
    }

    public string fileName;             // Name of the prefs file in the app storage
    public bool bModified;              // Set when the prefs have to be written on the next save
    public long currentSessionTime;     // Time.time up to which this session's play time is counted
    public int[] levelLock;             // 1 for a level locked in the demo

    private bool m_bFullGamePurchased;
    private bool m_bInitialStoreSetup;
    private bool m_bMuteAudio;
    private bool m_bAutoSelectCard;
    private float m_soundVolume;
    private float m_musicVolume;
    private int m_prevSelProfile;
    private long m_overallPlayTime;
}
