/*
 * Holds ability text entries in a list and finds one by matching its stored ID against a skill
 * enum name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DescriptionsAbilities
{
    List<AbilityTextContainer> abilities;

    public DescriptionsAbilities()
    {
        abilities = new List<AbilityTextContainer>();
    }

    public void addAbility(AbilityTextContainer _ability)
    {
        abilities.Add(_ability);
    }

    /// <summary>
    /// Linear search comparing IDs case-insensitively with the enum's name; the first match wins if
    /// two entries share an ID, and null means no entry was added for that skill.
    /// </summary>
    public AbilityTextContainer getAbility(Player.SkillTypes ID)
    {
        for (int i = 0; i < abilities.Count; ++i)
        {
            AbilityTextContainer temp = abilities[i];
            if (String.Compare(temp.getID(), ID.ToString(), true) == 0)
            {
                return temp;
            }
        }
        return null;
    }
}

public class AbilityTextContainer
{
    string ID, abilityName;
    List<string> description;

    public AbilityTextContainer(string _ID, string _abilityName, List<string> _description)
    {
        ID = _ID;
        abilityName = _abilityName;
        description = _description;
    }

    public string getID() { return ID; }
    public string getAbilityName() { return abilityName; }
    public List<string> getDescription() { return description; }
}
