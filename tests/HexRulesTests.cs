using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HexRulesTests
{
    /// <summary>
    /// Each case has a different cube axis carrying the largest difference.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 1, -1, 1)]
    [InlineData(0, 0, 1, 1, 2)]
    [InlineData(2, -3, -1, 1, 4)]
    public void DistanceIsTheLargestCubeAxisDifference(int x1, int z1, int x2, int z2, int distance)
    {
        Assert.Equal(distance, new HexCoordinates(x1, z1).DistanceTo(new HexCoordinates(x2, z2)));
    }

    [Fact]
    public void InnerCellHasSixNeighboursOneStepAway()
    {
        BuildFightBoard();
        var center = new HexCoordinates(0, 0);

        List<HexCoordinates> neighbors = center.GetNeighbors();

        Assert.Equal(6, neighbors.Distinct().Count());
        Assert.All(neighbors, n => Assert.Equal(1, center.DistanceTo(n)));
    }

    [Fact]
    public void EdgeCellLosesTheNeighboursOffTheBoard()
    {
        BuildFightBoard();

        List<HexCoordinates> neighbors = new HexCoordinates(2, 0).GetNeighbors();

        Assert.Equal(
            new[] { new HexCoordinates(1, 0), new HexCoordinates(1, 1), new HexCoordinates(2, -1) },
            neighbors.OrderBy(n => n.X).ThenBy(n => n.Z));
    }

    [Fact]
    public void EveryPointOfACellMapsBackToThatCell()
    {
        foreach (var cell in new[] { new HexCoordinates(0, 0), new HexCoordinates(3, -2), new HexCoordinates(-4, 3) })
        {
            Vector3 center = cell.ToPosition();
            Assert.Equal(cell, HexCoordinates.FromPosition(center));
            // Points just inside each corner of the drawn hexagon still belong to the cell.
            foreach (Vector3 corner in HexMetrics.corners)
            {
                Assert.Equal(cell, HexCoordinates.FromPosition(center + corner * 0.95f));
            }
        }
    }

    /// <summary>
    /// The fight scene's board: halfHeight 3, width 4, so row z = 0 runs from x = -2 to x = 2.
    /// </summary>
    private static void BuildFightBoard()
    {
        Host.Reset();
        new GameObject("Fight").AddComponent<FightController>();
        Object.Instantiate(Resources.Load<GameObject>("Scenes/Fight/HexGrid"));
    }
}
