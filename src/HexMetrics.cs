/*
 * Shared sizes and corner offsets for pointy-topped hexagons lying in the XZ plane.
 */
using UnityEngine;

public static class HexMetrics
{
    public const float outerRadius = 10f;
    /// <summary>
    /// 0.866025404 is √3/2, so the centre-to-edge distance is about 8.66.
    /// </summary>
    public const float innerRadius = outerRadius * 0.866025404f;
    
    /// <summary>
    /// The seventh corner repeats the first so that corners[i + 1] works for i = 5.
    /// </summary>
    public static Vector3[] corners =
    {
        new(0f, 0f, outerRadius),
        new(innerRadius, 0f, 0.5f * outerRadius),
        new(innerRadius, 0f, -0.5f * outerRadius),
        new(0f, 0f, -outerRadius),
        new(-innerRadius, 0f, -0.5f * outerRadius),
        new(-innerRadius, 0f, 0.5f * outerRadius),
        new(0f, 0f, outerRadius)
    };
}
