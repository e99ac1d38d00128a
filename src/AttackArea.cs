/*
 * Base class for hit volumes that belong to a combat camp and report whether an attack reaches the
 * opposing side.
 */
using UnityEngine;

public abstract class AttackArea : MonoBehaviour
{
    public CombatCamp combatCamp;

    public abstract bool AreaDamage(int attack, bool isPhysical);

    /// <summary>
    /// The Player camp targets layer 8, the Enemy camp layer 7, and any other camp targets both.
    /// </summary>
    protected int OppositeLayerMask(CombatCamp camp)
    {
        if (camp == CombatCamp.Player)
        {
            return 1 << 8;
        }
        else if (camp == CombatCamp.Enemy)
        {
            return 1 << 7;
        }
        else
        {
            return (1 << 8) | (1 << 7);
        }
    }
}
