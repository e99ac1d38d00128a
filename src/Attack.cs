/*
 * Value type for one attack (type, raw damage, count) whose equality allows a float tolerance on
 * damage, so near-equal attacks count as the same.
 */
using System;
using UnityEngine;

public struct Attack
{
    public AttackType Type;
    public float Damage;
    public uint Count;

    public override string ToString()
    {
        return $"Attack{{Type={Type}, Damage={Damage}, Count={Count}}}";
    }

    public override bool Equals(object obj)
    {
        // Mathf.Approximately treats damages that differ by a tiny relative amount as equal, e.g.
        // 10f and 10.000001f.
        return obj is Attack other && Type == other.Type && Mathf.Approximately(Damage, other.Damage) && Count == other.Count;
    }

    public bool Equals(Attack other)
    {
        return Type == other.Type && Mathf.Approximately(Damage, other.Damage) && Count == other.Count;
    }

    public override int GetHashCode()
    {
        // Damage is left out: approximately equal damages must hash alike.
        return HashCode.Combine((int)Type, Count);
    }
}
