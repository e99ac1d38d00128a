/*
 * Asset that holds the characters set in the inspector and looks them up by name.
 * FindCharacterByName returns a new Character with a new PlayerProperty filled in field by field,
 * so callers can change its stats without touching the asset's entry.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

[CreateAssetMenu(fileName = "CharacterConfig", menuName = "Game Config/New CharacterConfig")]
public class CharacterConfig : ScriptableObject
{
    // 通过名字索引角色
    [SerializeField] private List<Character> characters;

    public Character FindCharacterByName(string characterName)
    {
        // The first entry with an exactly matching name is used, so a later entry with the same
        // name is never returned, and a name with no match gives null.
        Character character = characters.FirstOrDefault(character => character.Name == characterName);
        if (character == null)
        {
            return null;
        }
        // A null name or characterInfo becomes an empty string. Any field added to PlayerProperty
        // must also be listed here, or the copy keeps that field's default value.
        return new Character
        {
            Name = character.Name ?? "",
            Property = new PlayerProperty
            {
                career = character.Property.career,
                strength = character.Property.strength,
                maxHealth = character.Property.maxHealth,
                physicalDefence = character.Property.physicalDefence,
                magicDefence = character.Property.magicDefence,
                evasionRate = character.Property.evasionRate,
                tauntValue = character.Property.tauntValue,
                combatCamp = character.Property.combatCamp,
                characterInfo = character.Property.characterInfo ?? "",
                weaponID = character.Property.weaponID,
                armorID = character.Property.armorID,
                accessoryID = character.Property.accessoryID,
                skillBookID1 = character.Property.skillBookID1,
                skillBookID2 = character.Property.skillBookID2
            }
        };
    }
}

/// <summary>
/// Serializable so that the characters list can be edited in the inspector.
/// </summary>
[Serializable]
public class Character
{
    public string Name;
    public PlayerProperty Property;
}
