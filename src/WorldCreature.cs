/*
 * Base class for creatures. Init registers the instance with CombatCharacterManager.
 */
using UnityEngine;

public abstract class WorldCreature : MonoBehaviour
{
    public CombatCamp CombatCamp;

    public void Init()
    {
        CombatCharacterManager.Instance.Register(this);
    }
}
