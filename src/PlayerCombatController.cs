using UnityEngine;

/// <summary>
/// The player's combat in the village; the weapon is shown only outside the non-combat fields.
/// </summary>
public class PlayerCombatController : MonoBehaviour
{
    [SerializeField] private GameObject weapon;

    public void SetWeaponVisible(bool visible)
    {
        weapon.SetActive(visible);
    }
}
