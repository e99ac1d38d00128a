/*
 * Runs the pre-fight placement panel. Init lists one EntityItem per non-enemy entity and registers
 * the start button with the input collector. Place returns the collector's wait for that button,
 * so Init must run before Place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class PrePlayPanel : MonoBehaviour {
    [SerializeField]
    private EntityItem entityItemPrefab;
    [SerializeField]
    private GameObject entityListContent;
    [SerializeField]
    private Button startButton;
    public uint StartButton { get; private set; }

    private List<EntityItem> EntityItems;
    public void Init() {
        EntityItems = new List<EntityItem>();

        foreach (var entity in FightController.Instance.EntityManager) {
            // Enemy-camp entities get no item, so only the other side can be placed.
            if (entity.campTag == EntityCampTag.敌人) continue;
            var entityItem = Instantiate(entityItemPrefab, entityListContent.transform);
            entityItem.Init(entity);
            EntityItems.Add(entityItem);
        }

        StartButton = FightController.Instance.InputCollector.RegisterButton(startButton, () => { });
    }
    public IEnumerator Place() {
        return FightController.Instance.InputCollector.WaitForButtonClick(StartButton);
    }
}
