/*
 * Trigger zone. When a PlayerCombatController enters, the weapon is hidden and village music
 * plays. When it leaves, the weapon is shown again and fight music plays.
 */
using UnityEngine;

/// <summary>
/// 此类用于控制非战斗区域的行为
/// </summary>
public class NonCombatField : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent<PlayerCombatController>(out var controller))
        {
            controller.SetWeaponVisible(false);
            MainSceneStory.Instance.PlayVillageBGM();
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.TryGetComponent<PlayerCombatController>(out var controller))
        {
            PlayerTirggerExit();
        }
    }

    /// <summary>
    /// Acts on the controller held by PlayerInputManager rather than on the collider that left, so
    /// it takes no argument.
    /// </summary>
    public void PlayerTirggerExit()
    {
        PlayerInputManager.Instance.combatController.SetWeaponVisible(true);
        MainSceneStory.Instance.PlayFightBGM();
    }
}
