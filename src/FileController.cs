using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

/**
* The FileController implements methods to write and read save, prefs and text files
*/
public class FileController
{

    // CONSTRUCTOR
    public FileController()
    {

    }

    // MANAGEMENT METHODS

    /**
    * This method inits player data, loading all the profiles and preferences of the game
    */
    public void initPlayerData()
    {

        // There are four fixed profile slots, each read from and written to the file named after
        // it. The prefs file is processed first, and it also sets ProfileData.selectedProfile.
        Global.profileData = new List<ProfileData>();
        Global.profileData.Add(new ProfileData("data1"));
        Global.profileData.Add(new ProfileData("data2"));
        Global.profileData.Add(new ProfileData("data3"));
        Global.profileData.Add(new ProfileData("data4"));
        processGamePrefs();
        processSaveFile(Global.profileData[0]);
        processSaveFile(Global.profileData[1]);
        processSaveFile(Global.profileData[2]);
        processSaveFile(Global.profileData[3]);
    }

    /**
    * This method writes all data in prefs and save files on the app storage, so the data is saved
    */
    public static void saveGame()
    {

        // Adds the seconds elapsed since the previous save, then moves the session mark to now, so
        // repeated calls never count the same span twice. Example: Time.time 130.7 with a mark of
        // 100 adds 30 and sets the mark to 130. The 0.7 is not lost, since the next save measures
        // from 130.
        Global.gamePrefs.overallPlayTime += (long)Time.time - Global.gamePrefs.currentSessionTime;
        Global.gamePrefs.currentSessionTime += (long)Time.time - Global.gamePrefs.currentSessionTime;

        // Save game prefs ->
        if (Global.gamePrefs.bModified) {
            try {
                File.WriteAllText(Application.persistentDataPath + Global.gamePrefs.fileName + ".txt", Global.gamePrefs.getStringData());

                Utilities.Log("SAVING DATA " + Global.gamePrefs.getStringData());
                // Cleared only after a successful write, so a failed write is attempted again on
                // the next save.
                Global.gamePrefs.bModified = false;
            } catch (Exception e) {
                Utilities.LogError("ERROR SAVING SETTINGS DATA" + e.Message);
            }
        }

        // Save player data ->
        if (Global.player != null) {
            // Must run before the loop so the active player's state is in its ProfileData when the
            // files are written.
            Global.player.updateProfileData(); // Keep player save data updated
        }
        // Only profiles flagged as modified are written, and their flags follow the same rule as
        // the prefs above.
        for (int i = 0; i < Global.profileData.Count; i++) {
            ProfileData profileData = Global.profileData[i];
            if (profileData.bModified) {
                try {
                    File.WriteAllText(Application.persistentDataPath + profileData.fileName + ".txt", profileData.content.getStringData());
                    Utilities.Log("SAVING DATA " + profileData.content.getStringData());
                    profileData.bModified = false;
                } catch (Exception e) {
                    Utilities.LogError("ERROR SAVING PROFILE DATA" + e.Message);
                }
            }
        }

    }

    /**
    * This method attempts to contact the server and retrieve the "demo_levels" and "unique_device_id" fields.
    * This method will return false if it fails to retrieve the data, and true if it succesfully managed to contact the server.
    * The resulting fields are stored on the out parameters "levels" and "key" which can be later parsed to extract
    * the correct values
    */
    private bool contactServer(ref string levels, ref string key)
    {
        ServerListener server = ServerListener.Instance();

        // Leaves levels and key untouched and returns false unless a listener exists and has
        // already received data.
        if (server != null && server.ReceivedData()) {
            Utilities.Log("server.m_levelCode " + server.GetLevelCode());
            Utilities.Log("server.m_deviceKey " + server.GetDeviceId());

            levels = server.GetLevelCode();
            key = server.GetDeviceId();
            return true;
        }
        return false;
    }

    /**
    * This method initializes the level lock data in the demo. In the demo, the level lock data is dynamically downloaded from the server.
    * However, if the game fails to contact the server then the game will just continue with the default levels lock array.
    * This method, call the "contactServer" method and then makes use of its results and processes them to initialise the level lock data.
    *
    * An assumption is made in this method. It is assumed that the server will return something similar to:
    * levels = "1111111111111111111111111111111110000000000000000000000000" (the amount of levels depend on the total number of levels)
    * key = "12873425"
    */
    private void initLevelLock()
    {
        // Only reached from the fallback path of processGamePrefs, after the prefs were replaced
        // by a new PrefsData. When the server gives nothing, levelLock keeps whatever that new
        // object holds.
        string levels = null;
        string key = null;

        if (contactServer(ref levels, ref key)) {

            Utilities.Log("levels: " + levels);
            Utilities.Log("key: " + key);

            // The loop restores all 60 entries because a failed decode may already have written
            // some of them.
            if (decodeLevelLockData(levels, key) == false) {
                // Failed to decode data, use hardcoded settings
                for (int i = 0; i < 60; i++) {
                    Global.gamePrefs.levelLock[i] = PrefsData.defaultDemo[i];
                }
            }
        } else {
            Utilities.Log("Error contacting server! Cannot retrieve demo levels data. Enabling default demo.");
        }
    }

    /// <summary>
    /// Produces the 60-character form that decodeLevelLockData reverses, so any change here must be
    /// mirrored there. Concatenating onto the null start yields just the appended characters.
    /// </summary>
    private string encodeLevelLockData(string levels, string key)
    {
        string encoded = null;
        int key_sum = 0;

        // Calculate the key's modulus
        for (int i = 0; i < key.Length; i++) {
            // Sums character codes, not digit values, so '1' counts as 49.
            key_sum += Convert.ToInt32(key[i]);
        }
        // Only the last digit of the sum is kept, so every character is shifted by a further 0 to
        // 9.
        key_sum %= 10;

        int key_iterator = 0;
        for (int i = 0; i < 60; i++) {
            // Apply the following transformation to each individual character:
            // new_levels[i] = (old_levels[i] + key[k%key.length] % 10 + key_sum % 10)

            encoded += Convert.ToChar(Convert.ToInt32(levels[i]) + (Convert.ToInt32(key[key_iterator]) % 10) + key_sum);

            // The key repeats when it is shorter than 60 characters. With an 8-character key,
            // position 8 uses key[0] again.
            key_iterator = (key_iterator + 1) % key.Length;
        }

        return encoded;
    }

    /// <summary>
    /// Inverts encodeLevelLockData step for step, so the key sum and the cycling key index must
    /// stay identical in both methods. Example with key "12": the character codes 49 and 50 sum to
    /// 99, giving key_sum 9. A '1' (code 49) at position 0 encodes as 49 + 49 % 10 + 9 = 67, and
    /// decoding gives 67 - 9 - 9 = 49, the digit 1. Needs levels of at least 60 characters and a
    /// non-empty key, or indexing throws.
    /// </summary>
    private bool decodeLevelLockData(string levels, string key)
    {
        // Trace strings are rebuilt on every decode attempt. They record the inputs, then each
        // decoded digit or the position that failed.
        Global.DEMO_DECODE_STRING = "Starting -> ";
        Global.DEMO_DECODE_STRING += "Key -> " + key;
        Global.DEMO_DECODE_STRING += "Levels -> " + levels + " / ";
        Global.DEMO_DECODE_STRING2 = "Decoded -> ";

        int key_sum = 0;

        // Calculate the key's modulus
        for (int i = 0; i < key.Length; i++) {
            key_sum += Convert.ToInt32(key[i]);
        }
        key_sum %= 10;

        int key_iterator = 0;
        for (int i = 0; i < 60; i++) {
            // Reverse the transformation applied when encoding:
            // old_levels[i] = (new_levels[i] - key[k%key.length] % 10 - key_sum % 10)

            char charDecoded = Convert.ToChar(Convert.ToInt32(levels[i]) - (Convert.ToInt32(key[key_iterator]) % 10) - key_sum);
            // Subtracting 48 turns '0' or '1' into 0 or 1. Any other result means the key or the
            // levels string does not match.
            int valueDecoded = charDecoded - 48;

            // Entries before the failing position are already written into levelLock. The caller
            // then overwrites all 60 with the defaults, so no mix of decoded and old values
            // survives.
            if (valueDecoded != 0 && valueDecoded != 1) {
                Global.DEMO_DECODE_STRING2 += "Failed on pos: " + i + " with new value: " + valueDecoded + "/" + charDecoded;
                Utilities.LogError("Error decoding demo data");
                return false;
            }

            Global.gamePrefs.levelLock[i] = valueDecoded;
            Global.DEMO_DECODE_STRING2 += valueDecoded;

            key_iterator = (key_iterator + 1) % key.Length;
        }

        Global.DEMO_DECODE_STRING2 += "SUCCESS";
        return true;
    }

    private void setLevelLock()
    {
        // Runs after both the read path and the fallback path. Only a stored 1 sets demoLock; any
        // other value clears it.
        for (int i = 0; i < 60; i++) {
            ButtonLevel.demoLock[i] = Global.gamePrefs.levelLock[i] == 1 ? true : false;
        }
    }

    /**
    * This method processes the data of a settings files and returns if the process was successful or not.
    * This method will retrieve the default settings data.
    */
    private bool reconstructPrefsData(int version, StringReader f)
    {
        Utilities.Log("Reconstructing prefs data...");

        // Version 1 is the only older layout understood. Any other version returns false and the
        // caller falls back to defaults.
        switch (version) {
            case 1:
                // Version 1 has no level lock section, so levelLock keeps the values it already
                // held.
                if (processPrefsV1(f)) {
                    break;
                }
                return false;
            default:
                return false;
        }

        // Save data
        string filename = Global.gamePrefs.fileName;
        // Rewrites the file in the current layout so the next start takes the current path. A
        // failed write is only logged: the data in memory is already converted, so the method
        // still reports success.
        try {
            File.WriteAllText(Application.persistentDataPath + filename + ".txt", Global.gamePrefs.getStringData());
            Utilities.Log("SAVING DATA " + Global.gamePrefs.getStringData());
        } catch (Exception e) {
            Utilities.LogError("ERROR CREATING PROFILE DATA - " + e.Message + " " + e.GetType().ToString());
        }

        return true;
    }

    /**
    * This method processes settings data with a version 1 file
    */
    private bool processPrefsV1(StringReader f)
    {
        try {

            // Each flag is one character followed by one separator, which the next read discards.
            // A flag is false only for '0'; any other character, including end of input, reads as
            // true.
            int value = 0, sum = 0;

            //Full game purchased
            Global.gamePrefs.bFullGamePurchased = (f.Read() - 48 == 0) ? false : true;
            f.Read();

            //Initial store setup
            Global.gamePrefs.bInitialStoreSetup = (f.Read() - 48 == 0) ? false : true;
            f.Read();

            // Mute Audio
            Global.gamePrefs.bMuteAudio = (f.Read() - 48 == 0) ? false : true;
            f.Read();

            // Auto-select card
            Global.gamePrefs.bAutoSelectCard = (f.Read() - 48 == 0) ? false : true;
            f.Read();

            //Sound Volume
            sum = 0;
            value = f.Read();
            if (value == -1)
                throw new Exception();

            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }
            // Volumes are stored as whole percentages, so "75 " becomes 0.75.
            Global.gamePrefs.soundVolume = ((float)sum) / 100f;

            //Music Volume
            sum = 0;
            value = f.Read();
            if (value == -1)
                throw new Exception();

            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }
            Global.gamePrefs.musicVolume = ((float)sum) / 100f;

            //Selected profile 
            Global.gamePrefs.prevSelProfile = f.Read() - 48;
            // A single character, so only profiles 0 to 9 can be recorded. The shared
            // selectedProfile is set here as a side effect of parsing.
            ProfileData.selectedProfile = Global.gamePrefs.prevSelProfile;
            f.Read();

            //Overall play time
            long lsum = 0;
            value = f.Read();
            if (value == -1)
                throw new Exception();

            // In version 1 the play time is the last field and runs to end of input, so no
            // trailing space is expected.
            while (value != -1) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                lsum = lsum * 10 + (value - 48);

                value = f.Read();
            }
            Global.gamePrefs.overallPlayTime = lsum;

        } catch {
            return false;
        }
        return true;
    }

    /***
     * This method processes game prefs data with a file corresponding to the last save game version
     */
    private bool processPrefsCurrent(StringReader f)
    {
        try {
            // Same layout as version 1 up to the play time, which here ends with a space and is
            // followed by the level lock digits.
            int value = 0, sum = 0;

            //Full game purchased
            Global.gamePrefs.bFullGamePurchased = (f.Read() - 48 == 0) ? false : true;
            f.Read();

            //Initial store setup
            Global.gamePrefs.bInitialStoreSetup = (f.Read() - 48 == 0) ? false : true;
            f.Read();

            // Mute Audio
            Global.gamePrefs.bMuteAudio = (f.Read() - 48 == 0) ? false : true;
            f.Read();

            // Auto-select card
            Global.gamePrefs.bAutoSelectCard = (f.Read() - 48 == 0) ? false : true;
            f.Read();

            //Sound Volume
            sum = 0;
            value = f.Read();
            if (value == -1)
                throw new Exception();

            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }
            Global.gamePrefs.soundVolume = ((float)sum) / 100f;

            //Music Volume
            sum = 0;
            value = f.Read();
            if (value == -1)
                throw new Exception();

            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }
            Global.gamePrefs.musicVolume = ((float)sum) / 100f;

            //Selected profile 
            Global.gamePrefs.prevSelProfile = f.Read() - 48;
            ProfileData.selectedProfile = Global.gamePrefs.prevSelProfile;
            f.Read();

            //Overall play time
            long lsum = 0;
            value = f.Read();
            if (value == -1)
                throw new Exception();

            // The space is required here, because the level lock digits follow directly.
            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                lsum = lsum * 10 + (value - 48);
                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }
            Global.gamePrefs.overallPlayTime = lsum;

            // Sixty single-digit entries with no separators between them.
            for (int i = 0; i < 60; i++) {
                Global.gamePrefs.levelLock[i] = f.Read() - 48;
            }

        } catch {
            return false;
        }
        return true;
    }

    /**
    * This method processes and reads the game's preferences data
    */
    private void processGamePrefs()
    {

        string filename = Global.gamePrefs.fileName;

        try {

            string text = File.ReadAllText(Application.persistentDataPath + filename + ".txt");

            // It is assumed at this stage that the file exists properly
            Utilities.Log("READING SAVED DATA");
            StringReader f = new StringReader(text);

            //GET THE FILE VERSION
            int value = 0, sum = 0;

            // The header is the save format version as decimal digits ended by a space, so "2 "
            // gives 2. End of input before the space throws.
            value = f.Read();
            if (value == -1)
                throw new Exception();
            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }

            // A missing file, an unknown version or a failed parse all land in the catch below,
            // which resets to defaults.
            if (sum != FileData.SAVE_GAME_VERSION) {
                //Reconstruct data
                if (!reconstructPrefsData(sum, f))
                    throw new Exception();
            } else {
                //process current data
                if (!processPrefsCurrent(f))
                    throw new Exception();
            }

        } catch {
            Utilities.Log("FILE NOT FOUND - CREATING DEFAULT SETTINGS FILE");
            // A file read in part leaves its values behind: start again from the defaults
            Global.gamePrefs = new PrefsData();
            // The failed read may already have set selectedProfile, so it is brought back in step
            // with the new defaults.
            ProfileData.selectedProfile = Global.gamePrefs.prevSelProfile;

            // Save data
            try {
                // The defaults are written at once so the next start finds a readable file.
                File.WriteAllText(Application.persistentDataPath + filename + ".txt", Global.gamePrefs.getStringData());
                Utilities.Log("SAVING DATA " + Global.gamePrefs.getStringData());
            } catch (Exception e) {
                Utilities.LogError("ERROR CREATING PROFILE DATA - " + e.Message + " " + e.GetType().ToString());
            }

            // Lock levels via server
            initLevelLock();
        }

        // Outside the try so the level buttons are updated on both paths.
        setLevelLock();
    }

    /**
    * This method processes the data of a save game file and returns if the process was successful or not.
    * This method will retrieve the default save data.
    */
    private bool reconstructSaveData(int version, ProfileData saveData, StringReader f)
    {
        Utilities.Log("Reconstructing save data...");

        switch (version) {
            case 1:
                // Version 1 profile files share the current layout, so they are parsed by
                // processSaveDataCurrent and then rewritten through getStringData.
                if (!processSaveDataCurrent(saveData, f))
                    return false;
                break;
            default:
                return false;
        }

        // Save data
        FileData profileData = saveData.content;
        string filename = saveData.fileName;
        try {
            // As with prefs, a failed write is only logged and the conversion still counts as
            // successful.
            File.WriteAllText(Application.persistentDataPath + filename + ".txt", profileData.getStringData());
            Utilities.Log("SAVING DATA " + profileData.getStringData());
        } catch (Exception e) {
            Utilities.LogError("ERROR CREATING PROFILE DATA - " + e.Message + " " + e.GetType().ToString());
        }

        return true;
    }

    /**
    * This method processes save game data with a file corresponding to the last save game version
    */
    private bool processSaveDataCurrent(ProfileData saveData, StringReader f)
    {
        // The layout is as follows. It starts with 41 ability digits and a separator, then 60
        // level digits and a separator. Next come 60 win counts and 60 loss counts, each ending in
        // a space. Then 9 quest digits and a separator, and a faction digit and a separator. Last
        // are space-terminated numbers in the order read below, with newGame running to end of
        // input. Fields go into saveData.content as they are read, so a failure leaves it partly
        // filled; processSaveFile replaces it in that case.
        try {
            FileData profileData = saveData.content;

            int value = 0, sum = 0;

            //Abilities
            for (int i = 0; i < 41; i++) {
                profileData.abilities[i] = (f.Read() - 48);
            }
            f.Read();

            //Levels
            for (int i = 0; i < 60; i++) {
                profileData.levels[i] = (f.Read() - 48);
            }
            f.Read();

            //Levels Wins
            for (int i = 0; i < 60; i++)
            {
                // There is no separator between the win and loss groups; each count's own space
                // ends it.
                value = f.Read();
                if (value == -1)
                    throw new Exception();

                while (value != 32)
                {
                    //The number read is in ascii, so it has to be transformed into a real
                    //number to save it in sum
                    sum = sum * 10 + (value - 48);

                    value = f.Read();
                    if (value == -1)
                        throw new Exception();
                }
                profileData.levelWins[i] = sum; 
                // Reset for the next count. The first count relies on the zero set above.
                sum = 0;
            }

            //Level Losses
            for (int i = 0; i < 60; i++)
            {
                value = f.Read();
                if (value == -1)
                    throw new Exception();

                while (value != 32)
                {
                    //The number read is in ascii, so it has to be transformed into a real
                    //number to save it in sum
                    sum = sum * 10 + (value - 48);

                    value = f.Read();
                    if (value == -1)
                        throw new Exception();
                }
                profileData.levelLosses[i] = sum;
                sum = 0;
            }

            //Quets
            for (int i = 0; i < 9; i++)
            {
                profileData.quests[i] = (f.Read() - 48);
            }
            f.Read();

            //Faction
            profileData.faction = f.Read() - 48;
            f.Read();

            //Experience Level
            sum = 0;
            value = f.Read();
            if (value == -1)
                throw new Exception();

            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }
            profileData.experienceLevel = sum;
            sum = 0;

            //Experience
            value = f.Read();
            if (value == -1)
                throw new Exception();

            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }
            profileData.experience = sum;
            sum = 0;

            //Skills Points
            value = f.Read();
            if (value == -1)
                throw new Exception();

            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }
            profileData.skillPoints = sum;
            sum = 0;

            //Might Orbs
            value = f.Read();
            if (value == -1)
                throw new Exception();

            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }
            profileData.mightOrbs = sum;
            sum = 0;

            //Magic Orbs
            value = f.Read();
            if (value == -1)
                throw new Exception();

            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }
            profileData.magicOrbs = sum;
            sum = 0;

            //Knowledge Orbs
            value = f.Read();
            if (value == -1)
                throw new Exception();

            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }
            profileData.knowledgeOrbs = sum;
            sum = 0;

            //Might Experience Required
            value = f.Read();
            if (value == -1)
                throw new Exception();

            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }
            profileData.mightOrbReq = sum;
            sum = 0;

            //Magic Experience Required
            value = f.Read();
            if (value == -1)
                throw new Exception();

            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }
            profileData.magicOrbReq = sum;
            sum = 0;

            //Knowledge Experience Required
            value = f.Read();
            if (value == -1)
                throw new Exception();

            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }
            profileData.knowledgeOrbReq = sum;
            sum = 0;

            //Current Chapter
            value = f.Read();
            if (value == -1)
                throw new Exception();

            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }
            profileData.currentChapter = sum;
            sum = 0;

            //Dynamic Tutorial - Upgrading
            value = f.Read();
            if (value == -1)
                throw new Exception();

            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }
            profileData.dynamicTutUpgrading = sum;
            sum = 0;

            //Dynamic Tutorial - Martial
            value = f.Read();
            if (value == -1)
                throw new Exception();

            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }
            profileData.dynamicTutMartial = sum;
            sum = 0;

            //New Game
            value = f.Read();
            if (value == -1)
                throw new Exception();

            // The last field has no terminator and runs to end of input.
            while (value != -1) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
            }
            profileData.newGame = sum;

        } catch {
            return false;
        }
        return true;
    }

    /**
    * This method reads and processes the contents of a save game data file
    */
    private void processSaveFile(ProfileData saveData)
    {
        FileData profileData = saveData.content;
        string filename = saveData.fileName;

        try {
            string text = File.ReadAllText(Application.persistentDataPath + filename + ".txt");

            // It is assumed at this stage that the file exists properly
            Utilities.Log("READING SAVED DATA");
            StringReader f = new StringReader(text);

            //GET THE FILE VERSION
            int value = 0, sum = 0;

            // Same version header as the prefs file: digits ended by a space.
            value = f.Read();
            if (value == -1)
                throw new Exception();
            while (value != 32) {
                //The number read is in ascii, so it has to be transformed into a real
                //number to save it in sum
                sum = sum * 10 + (value - 48);

                value = f.Read();
                if (value == -1)
                    throw new Exception();
            }

            if (sum != FileData.SAVE_GAME_VERSION) {
                //Reconstruct data
                if (!reconstructSaveData(sum, saveData, f))
                    throw new Exception();
            } else {
                //process current data
                if (!processSaveDataCurrent(saveData, f))
                    throw new Exception();
            }

        } catch {
            Utilities.Log("FILE NOT FOUND - CREATING DEFAULT PROFILE");
            // A file read in part leaves its values behind: start again from a new profile
            saveData.content = new FileData();
            profileData = saveData.content;

            // Save data
            try {
                // The new profile is written at once so the next start reads it instead of failing
                // again.
                File.WriteAllText(Application.persistentDataPath + filename + ".txt", profileData.getStringData());
                Utilities.Log("SAVING DATA " + profileData.getStringData());
            } catch (Exception e) {
                Utilities.LogError("ERROR CREATING PROFILE DATA - " + e.Message + " " + e.GetType().ToString());
            }

        }
    }

    // CONTENT METHODS

    /**
    * This method loads a certain language file and returns it as a text asset containing the files data
    */
    private static TextAsset LoadTextForLangauge(string textFile)
    {
        // Looks under Resources/data/<GAME_LANGUAGE>/. Resources.Load returns null for a missing
        // asset and the as cast keeps it null, so callers receive null.
        return Resources.Load("data/" + Global.GAME_LANGUAGE + "/" + textFile, typeof(TextAsset)) as TextAsset;
    }

    /**
    * This method processes the campaign text file and adds it to the game's data
    */
    public static void initCampaignText()
    {
        try {
            // It is assumed at this stage that the file exists properly
            Utilities.Log("READING CAMPAIGN TEXT DATA");
            Global.campaignText = new DescriptionsCampaign();

            TextAsset file = FileController.LoadTextForLangauge("campaign");
            StringReader f = new StringReader(file.text);

            bool end = false;
            // Each block is a name line, a description line, then victory lines up to a blank
            // line. The last block ends at end of input instead, which also stops the outer loop.
            while (!end) {

                string name, description;
                List<string> victory = new List<string>();

                name = f.ReadLine();
                description = f.ReadLine();
                string aux = f.ReadLine();
                // A blank line ends the block without ending the file; null ends both.
                while (aux != null && aux != string.Empty) {
                    victory.Add(aux);
                    aux = f.ReadLine();
                }

                Global.campaignText.addChapter(new ChapterTextContainer(name, description, victory));

                if (aux == null)
                    end = true;
            }
        } catch (IOException e) {
            Utilities.LogError("CAMPAIGN TEXT FILE READ ERROR!" + e.Message);
        }

    }

    /**
    * This method processes the tutorials' text file and adds it to the game's data
    */
    public static void initTutorialsText()
    {

        try {
            // It is assumed at this stage that the file exists properly
            Utilities.Log("READING TUTORIALS TEXT DATA");
            Global.tutorialText = new GeneralTextContainer();

            TextAsset file = FileController.LoadTextForLangauge("tutorials");
            StringReader f = new StringReader(file.text);

            // The first line is taken into Global.bBan before any block is read.
            Global.bBan = f.ReadLine();

            bool end = false;
            while (!end) {
                string title;
                List<string> lines = new List<string>();

                // Blocks are a title, then lines up to a blank line or end of input.
                title = f.ReadLine();
                string aux = f.ReadLine();
                while (aux != null && aux != string.Empty) {
                    lines.Add(aux);
                    aux = f.ReadLine();
                }

                Global.tutorialText.addText(new TextContainer(title, lines));

                if (aux == null)
                    end = true;
            }

        } catch (IOException e) {
            Utilities.LogError("TUTORIALS TEXT FILE NOT FOUND!" + e.Message);
        }
    }

    /**
    * This method processes the abilities file and adds it to the game's data
    */
    public static void initAbilitiesText()
    {
        try {
            // It is assumed at this stage that the file exists properly
            Utilities.Log("READING ABILITIES TEXT DATA");
            Global.abilitiesText = new DescriptionsAbilities();

            TextAsset file = FileController.LoadTextForLangauge("abilities");
            StringReader f = new StringReader(file.text);

            bool end = false;
            while (!end) {

                string name, cooldown;
                List<string> description = new List<string>();

                name = f.ReadLine();
                cooldown = f.ReadLine();
                string aux = f.ReadLine();
                // Description lines end only at this exact delimiter line. A variant spelling or
                // trailing spaces would fold the next ability into this one.
                while (aux != null && aux != "-------------------- EOD --------------------") {
                    description.Add(aux);
                    aux = f.ReadLine();
                }

                Global.abilitiesText.addAbility(new AbilityTextContainer(name, cooldown, description));

                if (aux == null)
                    end = true;
            }

        } catch (IOException e) {
            Utilities.LogError("ABILITIES TEXT FILE NOT FOUND!" + e.Message);
        }
    }

    /**
    * This method processes the quests' text file and adds it to the game's data
    */
    public static void initQuestsText()
    {
        try {
            // It is assumed at this stage that the file exists properly
            Utilities.Log("READING QUEST TEXT DATA");
            Global.questsText = new DescriptionsQuests();

            TextAsset file = FileController.LoadTextForLangauge("quests");
            StringReader f = new StringReader(file.text);

            bool end = false;
            while (!end) {

                string name, description;
                List<string> test = new List<string>();
                List<string> result = new List<string>();

                name = f.ReadLine();
                description = f.ReadLine();
                string aux = f.ReadLine();
                // Test lines end at a line reading exactly "EOD".
                while (aux != null && aux != "EOD") {
                    test.Add(aux);
                    aux = f.ReadLine();
                }
                if (aux != null) {
                    // One line gives the number of result lines that follow. int.Parse throws on
                    // anything that is not a whole number.
                    int size = int.Parse(f.ReadLine());
                    for (int i = 0; i < size; i++) {
                        aux = f.ReadLine();
                        result.Add(aux);
                    }
                }
                Global.questsText.addQuest(new QuestTextContainer(name, description, test, result));

                // One line after each block is read and discarded as a separator. The loop ends
                // only when that read hits end of input.
                aux = f.ReadLine();
                if (aux == null) {
                    end = true;
                }
            }

        } catch (IOException e) {
            Utilities.LogError("ABILITIES TEXT FILE NOT FOUND!" + e.Message);
        }
    }

    /**
    * This method processes the credits' text file and adds it to the game's data
    */
    public static void initCreditsText()
    {
        try {
            // It is assumed at this stage that the file exists properly
            Utilities.Log("READING CREDITS TEXT DATA");
            Global.creditsText = new List<string>();

            TextAsset file = FileController.LoadTextForLangauge("credits");
            StringReader f = new StringReader(file.text);

            bool end = false;
            while (!end) {
                string line = f.ReadLine();

                if (line != null)
                    Global.creditsText.Add(line);
                else {
                    end = true;
                    // Inserts the notice ahead of the last two lines, so with 10 lines it goes in
                    // at index 8. Fewer than two lines makes the index negative, and Insert
                    // throws.
                    Global.creditsText.Insert(Global.creditsText.Count - 2, "© 2013 Melravia Limited.");
                }
            }

        } catch (IOException e) {
            Utilities.LogError("CREDITS TEXT FILE NOT FOUND!" + e.Message);
        }
    }

    /**
    * This method processes the help' text file and adds it to the game's data
    */
    public static void initHelpText()
    {
        try {
            // It is assumed at this stage that the file exists properly
            Utilities.Log("READING HELP TEXT DATA");
            Global.helpText = new GeneralTextContainer();

            TextAsset file = FileController.LoadTextForLangauge("help_system");
            StringReader f = new StringReader(file.text);

            bool end = false;
            while (!end) {
                string name;
                List<string> description = new List<string>();

                name = f.ReadLine();
                string aux = f.ReadLine();
                // Block descriptions end at a line reading exactly "EOD".
                while (aux != null && aux != "EOD") {
                    description.Add(aux);
                    aux = f.ReadLine();
                }

                Global.helpText.addText(new TextContainer(name, description));

                if (aux == null)
                    end = true;
            }

        } catch (IOException e) {
            Utilities.LogError("HELP TEXT FILE NOT FOUND!" + e.Message);
        }
    }

    /**
    * This method processes the localised miscellaneous text file, made of key = "value" lines, and adds it to the game's data
    */
    public static void initMiscText()
    {
        try {
            // It is assumed at this stage that the file exists properly
            Utilities.Log("READING HELP TEXT DATA");
            Global.miscText = new Dictionary<string, string>();
            TextAsset textFile = FileController.LoadTextForLangauge("other_text");

            // Core reading from other_text.txt
            char[] QUOTES = new char[] { '"' } ;
            int lineCounter = 0;
            // Split on '\n' only. A trailing '\r' from Windows line ends is removed by the Trim
            // calls below.
            string[] fileLines = (textFile.text).Split(new char[] { '\n' });
            foreach (string l in fileLines) {
                // Only the first '=' splits the line, so the value may contain more of them. Lines
                // without '=' are skipped.
                int i = l.IndexOf('=');
                if (i >= 0) {
                    string key = l.Substring(0, i).Trim();
                    string val = l.Substring(i + 1);
                    // Trim(QUOTES) removes every leading and trailing double quote, so key = "Hi"
                    // stores Hi.
                    string value = val.Trim().Trim(QUOTES);
                    // The first occurrence wins. Later duplicates are only logged and are not
                    // counted.
                    if (Global.miscText.ContainsKey(key)) {
                        Utilities.LogError(string.Format("Duplicate key detected: {0} is already present as {1}, entered again as {2}", key, Global.miscText[key], value));
                    } else {
                        Global.miscText.Add(key, value);
                        lineCounter++;
                    }
                }
            }
            // Counts only keys actually added, not lines read.
            Utilities.Log(string.Format("{0} strings loaded from {1}", lineCounter, textFile.name));
        } catch (IOException e) {
            Utilities.LogError("MISC TEXT FILE NOT FOUND!" + e.Message);
        }
    }

    /**
    * This method processes the sprite sheet file needed for certain animations in the game
    */
    public static void initTextureSheets()
    {
        // Created before the try so the dictionary exists even if reading fails.
        Global.windowTextureSheets = new Dictionary<GameController.GameRes, List<string>>();
        try {
            // It is assumed at this stage that the file exists properly
            Utilities.Log("READING SHEET DATA");

            // Modifying sprite sheet path if graphic quality requires it
            string aux = "data/mq_sprite_sheets";
            // Medium quality is the fallback for any other setting.
            switch (Global.GRAPHICS_QUALITY) {
                case GameController.TextureDetail.LOW_QUALITY:
                    aux = "data/lq_sprite_sheets";
                    break;
                case GameController.TextureDetail.HIGH_QUALITY:
                    aux = "data/hq_sprite_sheets";
                    break;
                default:
                    break;
            }

            TextAsset file = (TextAsset)Resources.Load(aux, typeof(TextAsset));
            StringReader f = new StringReader(file.text);

            bool end = false;
            while (!end) {
                string name = f.ReadLine();
                List<string> paths = new List<string>();

                string aux1 = f.ReadLine();
                // Path lists end at a line reading exactly "EOL".
                while (aux1 != null && !aux1.Equals("EOL")) {
                    paths.Add(aux1);
                    aux1 = f.ReadLine();
                }

                // Each block name must match a GameRes member, and a repeated name makes Add
                // throw. Either case aborts the loop, keeping only the sheets read before it.
                Global.windowTextureSheets.Add((GameController.GameRes)Enum.Parse(typeof(GameController.GameRes), name), paths);

                if (aux1 == null)
                    end = true;
            }

        } catch (Exception e) {
            Utilities.LogError("SHEET FILE READ ERROR!" + e.Message + " " + e.GetType().ToString());
        }
    }

    /**
    * This method initialises the animation data object. Here's where we store the list of sprites that should be rendered per each animation
    */
    public static void initAnimData()
    {
        // Row 0 holds samurai data and row 1 ninja data. Columns 3 and 4 use the same wall and
        // trap files in both rows.
        Global.animationData = new AnimationData[2, 6];
        string anims = "samurai/";

        Global.animationData[0, 0] = new AnimationData(anims + "samurai_infantry_animation_data", 62.5f * Global.INTERFACE_SCALE_RATIO);
        Global.animationData[0, 1] = new AnimationData(anims + "samurai_archer_animation_data", 58.5f * Global.INTERFACE_SCALE_RATIO);
        Global.animationData[0, 2] = new AnimationData(anims + "samurai_cavalry_animation_data", 65f * Global.INTERFACE_SCALE_RATIO);
        Global.animationData[0, 5] = new AnimationData(anims + "samurai_tower_animation_data", 100f * Global.INTERFACE_SCALE_RATIO);

        anims = "ninja/";

        Global.animationData[1, 0] = new AnimationData(anims + "ninja_infantry_animation_data", 52.5f * Global.INTERFACE_SCALE_RATIO);
        Global.animationData[1, 1] = new AnimationData(anims + "ninja_archer_animation_data", 49.5f * Global.INTERFACE_SCALE_RATIO);
        Global.animationData[1, 2] = new AnimationData(anims + "ninja_cavalry_animation_data", 65f * Global.INTERFACE_SCALE_RATIO);
        Global.animationData[1, 5] = new AnimationData(anims + "ninja_tower_animation_data", 100f * Global.INTERFACE_SCALE_RATIO);

        anims = "common_units/";

        Global.animationData[0, 3] = new AnimationData(anims + "wall_animation_data", 110f * Global.INTERFACE_SCALE_RATIO);
        Global.animationData[1, 3] = new AnimationData(anims + "wall_animation_data", 110f * Global.INTERFACE_SCALE_RATIO);
        Global.animationData[0, 4] = new AnimationData(anims + "trap_animation_data", 110f * Global.INTERFACE_SCALE_RATIO);
        Global.animationData[1, 4] = new AnimationData(anims + "trap_animation_data", 110f * Global.INTERFACE_SCALE_RATIO);

        // The length must be one more than the highest index filled below, so adding an effect
        // means growing it.
        Global.effectsAnimationData = new AnimationData[24];

        anims = "effects/";

        Global.effectsAnimationData[0] = new AnimationData(anims + "heal_animation_data", Global.BATTLE_CELL_HEIGHT * 1.3f);
        Global.effectsAnimationData[1] = new AnimationData(anims + "ward_animation_data", 1.0f);
        Global.effectsAnimationData[2] = new AnimationData(anims + "daimyou_animation_data", 1.0f);
        Global.effectsAnimationData[3] = new AnimationData(anims + "shogun_animation_data", 1.0f);
        Global.effectsAnimationData[4] = new AnimationData(anims + "lightning_strike_animation_data", Global.BATTLE_CELL_HEIGHT);
        Global.effectsAnimationData[5] = new AnimationData(anims + "fire_animation_data", Global.BATTLE_CELL_HEIGHT * 1.2f);
        Global.effectsAnimationData[6] = new AnimationData(anims + "shuriken_animation_data", 4 * Global.INTERFACE_SCALE_RATIO);
        Global.effectsAnimationData[7] = new AnimationData(anims + "flaming_shuriken_animation_data", 4 * Global.INTERFACE_SCALE_RATIO);
        Global.effectsAnimationData[8] = new AnimationData(anims + "arrow_animation_data", 3 * Global.INTERFACE_SCALE_RATIO);
        Global.effectsAnimationData[9] = new AnimationData(anims + "flaming_arrow_animation_data", 3 * Global.INTERFACE_SCALE_RATIO);
        Global.effectsAnimationData[10] = new AnimationData(anims + "splinter_animation_data", Global.BATTLE_UNIT_SIZE * 0.8f);
        Global.effectsAnimationData[11] = new AnimationData(anims + "sparkle_animation_data", 70 * Global.INTERFACE_SCALE_RATIO);
        Global.effectsAnimationData[12] = new AnimationData(anims + "portal_in_animation_data", Global.BATTLE_CELL_HEIGHT * 1.3f);
        Global.effectsAnimationData[13] = new AnimationData(anims + "portal_out_animation_data", Global.BATTLE_CELL_HEIGHT * 1.3f);
        Global.effectsAnimationData[14] = new AnimationData(anims + "black_hole_outer_animation_data", 1.0f);
        Global.effectsAnimationData[15] = new AnimationData(anims + "black_hole_middle_animation_data", 1.0f);
        Global.effectsAnimationData[16] = new AnimationData(anims + "black_hole_inner_animation_data", 1.0f);
        Global.effectsAnimationData[17] = new AnimationData(anims + "time_stop_animation_data", Global.BATTLE_CELL_HEIGHT * 4);
        Global.effectsAnimationData[18] = new AnimationData(anims + "conversion_animation_data", Global.BATTLE_CELL_HEIGHT * 1.3f);
        Global.effectsAnimationData[19] = new AnimationData(anims + "blood01_animation_data", Global.BATTLE_UNIT_SIZE* 0.5f);
        Global.effectsAnimationData[20] = new AnimationData(anims + "blood02_animation_data", Global.BATTLE_UNIT_SIZE * 0.5f);
        Global.effectsAnimationData[21] = new AnimationData(anims + "blood03_animation_data", Global.BATTLE_UNIT_SIZE * 0.5f);
        Global.effectsAnimationData[22] = new AnimationData(anims + "blood04_animation_data", Global.BATTLE_UNIT_SIZE * 0.5f);
        Global.effectsAnimationData[23] = new AnimationData(anims + "demolition_animation_data", Global.BATTLE_CELL_WIDTH * 0.7f);

    }
}
