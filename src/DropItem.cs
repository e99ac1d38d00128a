/*
 * Inspector-set drop data: a drop point, a coin amount, and item IDs that each have a percent
 * chance.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DropData
{
    public int id;

    public int probabilityPercent;
}

public class DropItem : MonoBehaviour
{
    [SerializeField] private Transform dropPoint;

    [SerializeField] private int coin;

    [SerializeField] private List<DropData> drops;
}
