/*
 * Ties the character info panel to its prefab path. On entering, it runs the base entry and then
 * initializes the fight's CharacterInfoPanel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CharacterInfoPanelInfo : AbsPanelInfo
{
    public static readonly UIType UI_TYPE = new UIType("Prefabs/UI/Fight Character Info Panel");

    public CharacterInfoPanelInfo():base(UI_TYPE){

    }

    public override void OnEnter()
    {
        base.OnEnter();
        FightController.Instance.CharacterInfoPanel.Init();
        
    }
}
