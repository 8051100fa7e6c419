/*
 * Holds the text for chapters, events and quests in searchable lists, and builds the decorative
 * scenery for one battlefield lane. The text registries are filled through their add methods and
 * searched by a case-insensitive ID match that returns the first hit or null. Quest requirements
 * are parsed from strings when a quest is created, and initData then sets their text. An
 * Environment picks a texture pack from the level's environment type and scatters non-overlapping
 * props of three sizes along its lane, once, in the constructor. It then draws the lane ground and
 * those props when renderGrass and renderObjects are called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DescriptionsCampaign
{
    List<ChapterTextContainer> chapters;

    public DescriptionsCampaign()
    {
        chapters = new List<ChapterTextContainer>();
    }

    public void addChapter(ChapterTextContainer _chapter)
    {
        chapters.Add(_chapter);
    }

    /// <summary>
    /// Compares each stored ID case-insensitively with the enum's name; first hit or null.
    /// </summary>
    public ChapterTextContainer getChapter(Player.CampaignLevels ID)
    {
        for (int i = 0; i < chapters.Count; ++i)
        {
            ChapterTextContainer temp = chapters[i];
            if (String.Compare(temp.getID(), ID.ToString(), true) == 0)
            {
                return temp;
            }
        }
        return null;
    }

    /// \brief get event that trigers while inside a chapter, example BORDER 
	public ChapterTextContainer getEvent(string name)
	{
        // Events live in the same list as chapters, so an event ID equal to a chapter's enum name
        // returns that chapter entry.
        for (int i = 0; i < chapters.Count; ++i)
        {
            ChapterTextContainer temp = chapters[i];
            if (String.Compare(temp.getID(), name, true) == 0)
            {
                return temp;
            }
        }
        return null;
    }
}

/// <summary>
/// Text record: the ID used for lookups, a display name, and description lines stored as the list
/// passed in, not copied.
/// </summary>
public class ChapterTextContainer
{
    string ID, chapterName;
    List<string> description;

    public ChapterTextContainer(string _ID, string _chapterName, List<string> _description)
    {
        ID = _ID;
        chapterName = _chapterName;
        description = _description;
    }

    public string getID() { return ID; }
    public string getChapterName() { return chapterName; }
    public List<string> getDescription() { return description; }
}

/* ***********************************
    Class name:    DescriptionsQuests
 ************************************ */
public class DescriptionsQuests
{
    List<QuestTextContainer> quests;

    public DescriptionsQuests()
    {
        quests = new List<QuestTextContainer>();
    }

    public void addQuest(QuestTextContainer _quest)
    {
        quests.Add(_quest);
    }

    /// <summary>
    /// Runs setReqString on each requirement of each quest added so far; quests added later are not
    /// covered until it runs again.
    /// </summary>
    public void initData()
    {
        for (int i = 0; i < quests.Count; ++i)
        {
            quests[i].init();
        }
    }

    /// <summary>
    /// Same case-insensitive, first-hit-or-null lookup as the other registries, keyed by the quest
    /// enum name.
    /// </summary>
    public QuestTextContainer getQuest(QuestSystem.Quests ID)
    {
        for (int i = 0; i < quests.Count; ++i)
        {
            QuestTextContainer temp = quests[i];
            if (String.Compare(temp.getID(), ID.ToString(), true) == 0)
            {
                return temp;
            }
        }
        return null;
    }
}

/* ***********************************
    Class name:    QuestTextContainer
 ************************************ */
public class QuestTextContainer
{
    string ID, questName;
    List<string> description;
    List<Requirement> requirements;

    public QuestTextContainer(string _ID, string _questName, List<string> _description, List<string> _requirements)
    {
        ID = _ID;
        questName = _questName;
        description = _description;

        requirements = new List<Requirement>();
        for (int i = 0; i < _requirements.Count; ++i)
        {
            // Split on single spaces: the first token must name a RequirementType, since
            // Enum.Parse is case-sensitive here and throws on an unknown name, and the second
            // token, if any, becomes the suffix; further tokens are dropped. An empty string
            // splits into one empty token, which Enum.Parse rejects.
            string[] data = _requirements[i].Split(' ');
            string reqData;
            string reqSuffix;

            if (data.Length == 1)
            {
                reqData = data[0];
                reqSuffix = string.Empty;
            }
            else
            {
                reqData = data[0];
                reqSuffix = data[1];
            }
            // The list index becomes the requirement's first argument.
            requirements.Add(new Requirement(i, (Requirement.RequirementType)Enum.Parse(typeof(Requirement.RequirementType), reqData), reqSuffix));
        }
    }

    public void init()
    {
        for (int i = 0; i < requirements.Count; ++i)
        {
            requirements[i].setReqString();
        }
    }

    public string getID() { return ID; }
    public string getQuestName() { return questName; }
    public List<string> getDescription() { return description; }
    public List<Requirement> getRequirements()
    {
        // Each call builds a new list of Requirement objects made by the copy constructor rather
        // than handing out the stored list.
        List<Requirement> rts = new List<Requirement>();
        for (int i = 0; i < requirements.Count; ++i)
        {
            rts.Add(new Requirement(requirements[i]));
        }
        return rts;
    }
}

/* ***********************************
    Class name:    Environment
 ************************************ */
public class Environment
{
    public enum PropTypes
    {
        PROPS_SMALL = 0,
        PROPS_MEDIUM,
        PROPS_LARGE,
        PROPTYPES_NO
    }

    /// <summary>
    /// Lane row index: it places props vertically and selects from texturePack.lanes, which has
    /// five entries, so renderGrass needs it to be 0 to 4.
    /// </summary>
    int lane;

    /// <summary>
    /// One list per prop size, indexed by PropTypes and filled once in the constructor.
    /// </summary>
    List<ObjectData>[] objects;
    EnvironmentTexturePack texturePack;
    string texturePrefix;

    public Environment(int _lane, ButtonLevel.EnvironmentType type)
    {
        lane = _lane;

        switch (type)
        {
            case ButtonLevel.EnvironmentType.ENVIRONMENT_PLAINS01:
                texturePack = new PlainsPack();
                texturePrefix = "plains_";
                break;
            case ButtonLevel.EnvironmentType.ENVIRONMENT_WINTER01:
                texturePack = new WinterPack();
                texturePrefix = "winter_";
                break;
            case ButtonLevel.EnvironmentType.ENVIRONMENT_JUNGLE01:
                texturePack = new JunglePack();
                texturePrefix = "jungle_";
                break;
            // Sky reuses the plains props and lane textures but reports the sky_ prefix.
            case ButtonLevel.EnvironmentType.ENVIRONMENT_SKY:
                texturePack = new PlainsPack(); ;
                texturePrefix = "sky_";
                break;
            default:
                texturePack = new PlainsPack(); ;
                texturePrefix = "plains_";
                break;
        }

        //for each frame generate details (small, big)
        objects = new List<ObjectData>[(int)PropTypes.PROPTYPES_NO];
        for (int i = 0; i < (int)PropTypes.PROPTYPES_NO; ++i)
        {
            objects[i] = new List<ObjectData>();
        }

        //how many of each are we going to create
        for (int i = 0; i < (int)PropTypes.PROPTYPES_NO; ++i)
        {
            int hm;
            if (texturePack.objectsDetail[i] >= 1)
            {
                // Random.Range with ints excludes the maximum, so a detail of 10 gives 0 to 10
                // and, halved, 0 to 5 props; a detail of 2 gives 0 to 2, halved to 0 or 1.
                hm = UnityEngine.Random.Range(0, texturePack.objectsDetail[i] + 1) / 2;
            }
            else
            {
                hm = 0;
            }

            // An empty prop array for a size yields no props of that size.
            if (texturePack.objects[i].Length > 0)
            {
                int locX = 0;                                                           //current X pos
                int locY = 0;                                                           //current Y pos
                // Centre y of this lane's cell row, counted past the card area.
                locY = Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + (Global.BATTLE_CELL_HEIGHT * lane);

                for (int j = 0; j < hm; ++j)
                {
                    locX = 0;                                                           //current X pos

                    // Up to 10 random picks of prop and x; a pick is rejected when it lies closer
                    // to an existing prop of the same size than their two scales combined, and
                    // after 10 failed picks this prop is skipped.
                    int tempp = 0;
                    bool good = false;
                    int ID = 0;
                    PropData textureData = null;

                    //don't overlap stuff
                    while (!good && tempp < 10)
                    {
                        ID = UnityEngine.Random.Range(0, texturePack.objects[i].Length);                        //which property will we use from the texturePack
                        textureData = texturePack.objects[i][ID];                                   //property itself
                        // Example: scale 15 and ratio 1 give Range(0, 486), so x lies 15 to 500
                        // units beyond BATTLE_CELL_WIDTH.
                        locX = (int)(Global.BATTLE_CELL_WIDTH + textureData.scale + UnityEngine.Random.Range(0, (int)((501.0f * Global.INTERFACE_SCALE_RATIO) - textureData.scale))); //adjust x

                        good = true;
                        for (int j2 = 0; j2 < objects[i].Count; ++j2)
                        {
                            if (Mathf.Abs(locX - objects[i][j2].pos.x) < objects[i][j2].scale.x + textureData.scale)
                            {
                                good = false;
                            }
                        }
                        ++tempp;
                    }

                    if (good)
                    {
                        // The base sits half a cell from the lane centre and is shifted by
                        // getAdjustedY for the texture's shape.
                        float adjustY = ((float)locY - Global.BATTLE_CELL_HALF_HEIGHT) + getAdjustedY(texturePack.objects[i][ID].name, textureData.scale);
                        // A random sign on the x scale mirrors about half the props horizontally.
                        objects[i].Add(new ObjectData(new Vector2(locX, adjustY), new Vector2((UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1) * textureData.scale, textureData.scale), ID));
                    }
                }
            }
        }
    }

    float getAdjustedY(string textureName, float scale)
    {
        // For an aspect above 1 the scale is divided by the aspect, otherwise it is used as is,
        // and the result is lowered by 5 scaled units, or 10 for jungle. Example: aspect 2, scale
        // 60 and ratio 1 give 0.5*60 - 5 = 25. An aspect of 0 or less returns the scale unchanged.
        float aspectRatio = Global.graphics.getTextureAspectRatio(textureName);

        if (aspectRatio > 0.0f)
        {
            float value;
            if (aspectRatio > 1.0f)
            {
                value = 1.0f / (aspectRatio);
            }
            else
            {
                value = 1.0f;
            }

            float pixelAdjust = 5.0f * Global.INTERFACE_SCALE_RATIO;
            if (texturePrefix == "jungle_")
            {
                pixelAdjust *= 2.0f;
            }

            return (value * scale - pixelAdjust);
        }

        return (scale);
    }

    public void renderGrass()
    {
        OpenGLUtils.push();
        // Centred horizontally on the screen at the lane's centre row, with a fixed 354 scaled
        // size.
        OpenGLUtils.translate(Global.SCREEN_HALF_WIDTH, Global.BATTLE_CARD_HEIGHT + Global.BATTLE_CELL_HALF_HEIGHT + Global.BATTLE_CELL_HEIGHT * lane, 0.0f);
        OpenGLUtils.scale(354.0f * Global.INTERFACE_SCALE_RATIO, 354.0f * Global.INTERFACE_SCALE_RATIO, 1.0f);         //hardcoded scale
        Global.graphics.renderObject(texturePack.lanes[lane]);
        OpenGLUtils.pop();
    }

    /// <summary>
    /// Draws small, then medium, then large props, so larger ones are drawn over smaller ones where
    /// they meet; each texture name is looked up again in the pack by the stored ID.
    /// </summary>
    public void renderObjects()
    {
        for (int i = 0; i < (int)PropTypes.PROPTYPES_NO; ++i)
        {
            for (int j = 0; j < objects[i].Count; ++j)
            {
                ObjectData temp = objects[i][j];
                OpenGLUtils.push();
                OpenGLUtils.translate(temp.pos.x, temp.pos.y, 0.0f);
                OpenGLUtils.scale(temp.scale.x, temp.scale.y, 1.0f);
                Global.graphics.renderObject(texturePack.objects[i][temp.textureID].name);
                OpenGLUtils.pop();
            }
        }
    }

    public string getTexturePrefix() { return texturePrefix; }

    private class ObjectData
    {
        public Vector2 pos, scale;
        public int textureID;

        public ObjectData(Vector2 _pos, Vector2 _scale, int _ID)
        {
            // Copies the given vectors; scale.x carries the mirror sign.
            pos = new Vector2(_pos.x, _pos.y);
            scale = new Vector2(_scale.x, _scale.y);
            textureID = _ID;
        }
    }
}

/// <summary>
/// Base pack: five lane texture names, per-size prop counts used as the random maximum, and
/// per-size prop arrays that each subclass must fill, since Environment reads all three.
/// </summary>
public class EnvironmentTexturePack
{
    public string[] lanes;
    public int[] objectsDetail;
    public PropData[][] objects;

    public EnvironmentTexturePack()
    {
        lanes = new string[5];

        objectsDetail = new int[(int)Environment.PropTypes.PROPTYPES_NO];
        // Defaults that each subclass shown here overwrites.
        objectsDetail[(int)Environment.PropTypes.PROPS_SMALL] = 10;
        objectsDetail[(int)Environment.PropTypes.PROPS_MEDIUM] = 2;
        objectsDetail[(int)Environment.PropTypes.PROPS_LARGE] = 2;

        objects = new PropData[(int)Environment.PropTypes.PROPTYPES_NO][];
    }
}

public class PlainsPack : EnvironmentTexturePack
{
    public PlainsPack()
    {
        //lanes
        lanes[0] = "plains_lane0";
        lanes[1] = "plains_lane1";
        lanes[2] = "plains_lane2";
        lanes[3] = "plains_lane3";
        lanes[4] = "plains_lane4";

        // Detail 10 allows up to 5 small props; medium and large allow at most 1 each.
        objectsDetail[(int)Environment.PropTypes.PROPS_SMALL] = 10;
        objectsDetail[(int)Environment.PropTypes.PROPS_MEDIUM] = 2;
        objectsDetail[(int)Environment.PropTypes.PROPS_LARGE] = 2;

        //small
        objects[(int)Environment.PropTypes.PROPS_SMALL] = new PropData[] { new PropData("plains_prop_grass01", 15.0f), new PropData("plains_prop_grass02", 15.0f),
                                                                           new PropData("plains_prop_grass03", 15.0f), new PropData("plains_prop_grass04", 15.0f),
                                                                           new PropData("plains_prop_grass05", 15.0f), new PropData("plains_prop_rock01", 15.0f),
                                                                           new PropData("plains_prop_rock02", 15.0f), new PropData("plains_prop_rock03", 15.0f),
                                                                           new PropData("plains_prop_rock04", 15.0f) };
        //medium
        objects[(int)Environment.PropTypes.PROPS_MEDIUM] = new PropData[] { new PropData("plains_prop_fence", 50.0f),  new PropData("plains_prop_fence2", 50.0f),  new PropData("plains_prop_fence3", 50.0f) };

        //large
        objects[(int)Environment.PropTypes.PROPS_LARGE] = new PropData[] { new PropData("plains_prop_tree", 60.0f) };
    }
}

public class WinterPack : EnvironmentTexturePack
{
    public WinterPack()
    {
        //lanes
        lanes[0] = "winter_lane0";
        lanes[1] = "winter_lane1";
        lanes[2] = "winter_lane2";
        lanes[3] = "winter_lane3";
        lanes[4] = "winter_lane4";

        // Detail 4 for medium halves to 0 to 2 fences; at most 1 snowman and 1 tree.
        objectsDetail[(int)Environment.PropTypes.PROPS_SMALL] = 2;
        objectsDetail[(int)Environment.PropTypes.PROPS_MEDIUM] = 4;
        objectsDetail[(int)Environment.PropTypes.PROPS_LARGE] = 2;

        //small
        objects[(int)Environment.PropTypes.PROPS_SMALL] = new PropData[] { new PropData("winter_prop_snowman", 30.0f) };

        //medium
        objects[(int)Environment.PropTypes.PROPS_MEDIUM] = new PropData[] { new PropData("winter_prop_fence", 50.0f), new PropData("winter_prop_fence2", 50.0f), new PropData("winter_prop_fence3", 50.0f) };

        //large
        objects[(int)Environment.PropTypes.PROPS_LARGE] = new PropData[] { new PropData("winter_prop_tree01", 60.0f), new PropData("winter_prop_tree02", 60.0f) };
    }
}
