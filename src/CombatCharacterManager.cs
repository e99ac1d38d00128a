using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗角色管理器：keeps the world creatures that have registered themselves, in the order they came.
/// </summary>
public class CombatCharacterManager : MonoBehaviour
{
    private static CombatCharacterManager instance;

    public static CombatCharacterManager Instance
    {
        get
        {
            // Found once on first access and cached after that.
            if (instance == null) instance = FindObjectOfType<CombatCharacterManager>();
            return instance;
        }
    }

    private readonly List<WorldCreature> creatures = new List<WorldCreature>();

    public void Register(WorldCreature creature)
    {
        creatures.Add(creature);
    }
}
