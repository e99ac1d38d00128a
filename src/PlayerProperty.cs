using System;

/// <summary>
/// A party member's stats as the package shows them: the character's own, plus the ids of the five
/// items it wears. An id of -1 (or 0) is an empty place, since FindItemByID finds nothing for it.
/// </summary>
[Serializable]
public class PlayerProperty : CharacterProperty
{
    public CharacterCareer career;
    public CombatCamp combatCamp;
    public string characterInfo;

    public int weaponID;
    public int armorID;
    public int accessoryID;
    public int skillBookID1;
    public int skillBookID2;
}
