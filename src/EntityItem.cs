/*
 * Lets the player place one entity before the fight. Pressing the item switches it to Placing, and
 * while it is Placing, Update moves the entity to the pointer and snaps it to the hex grid every
 * frame. On release the item becomes Placed if the entity ended on a hex; otherwise it resets to
 * None and the entity is moved out of sight. Init must run first to bind the entity and fill in
 * the name and avatar.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EntityItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    private AbsEntity Entity;
    public TextMeshProUGUI NameText { get; private set; }

    public PlaceState PlaceState { get; private set; }
    public Image Avatar { get; private set; }

    public bool Placed => PlaceState == PlaceState.Placed;

    public void Init(AbsEntity entity) {
        InitUIComponents();
        NameText.text = entity.entityName;
        Avatar.sprite = entity.UIInfo.avatar;
        PlaceState = PlaceState.None;
        Entity = entity;
    }

    public void ChangeState(PlaceState state) {
        PlaceState = state;
    }

    /// <remarks>
    /// 当状态为 Placed 时不进行操作，获得实体移动的任务不应该在实体项的 Update 方法中执行
    /// </remarks>
    private void Update() {
        switch (PlaceState) {
            case PlaceState.Placing:
                FightController.Instance.PositionManager.MoveToPointerAndAttachToHexGrid(Entity, false);
                break;
            case PlaceState.None:
            case PlaceState.Placed:
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    private void InitUIComponents() {
        // Each child lookup runs only while its reference is unset, so later Init calls reuse the
        // components already found.
        if (NameText == null) {
            NameText = transform.Find("Info").Find("Name")?.GetComponent<TextMeshProUGUI>();
        }

        if (Avatar == null) {
            Avatar = transform.Find("ItemFrame").Find("ItemIcon")?.GetComponent<Image>();
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        Debug.Log("Pointer Down");
        PlaceState = PlaceState.Placing;
    }

    public void OnPointerUp(PointerEventData eventData) {
        // HexCoordinates.None means the entity was released off the grid.
        if (Entity.position.Equals(HexCoordinates.None)) {
            PlaceState = PlaceState.None;
            PositionManager.ForceMoveToInvisible(Entity);
        }
        else {
            PlaceState = PlaceState.Placed;
        }
    }
}
