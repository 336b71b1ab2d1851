/*
 * Checks the hex grid helpers on even-r offset coordinates: neighbour offsets, conversion to cube
 * coordinates and back, hex distance, opposite directions and the world positions of room
 * coordinates.
 */
using UnityEngine;
using Xunit;

public class HexDirectionExtensionsTests
{
    [Fact]
    public void DiagonalOffsetsDependOnRowParity()
    {
        // A diagonal from an odd row reaches one column further right than the same diagonal from
        // an even row, while Right is the same on both.
        Assert.Equal(new Vector2Int(-1, -1), HexDirection.TopLeft.ToVector2Int(false));
        Assert.Equal(new Vector2Int(0, -1), HexDirection.TopLeft.ToVector2Int(true));
        Assert.Equal(new Vector2Int(0, 1), HexDirection.BottomRight.ToVector2Int(false));
        Assert.Equal(new Vector2Int(1, 1), HexDirection.BottomRight.ToVector2Int(true));
        Assert.Equal(new Vector2Int(1, 0), HexDirection.Right.ToVector2Int(true));
    }

    [Fact]
    public void CubeConversionsRoundTripAndMeasureDistance()
    {
        var cube = HexDirectionExtensions.EvenRCoordsToCubeCoords(new Vector2Int(2, 3));
        // The cube triple sums to zero, 1 - 4 + 3, and its z equals the coordinate's y, 3.
        Assert.Equal((1, -4, 3), (cube.x, cube.y, cube.z));
        Assert.Equal(new Vector2Int(2, 3), HexDirectionExtensions.CubeCoordsToEvenRCoords(cube));
        Assert.Equal(2, HexDirectionExtensions.Distance(new Vector2Int(2, 0), new Vector2Int(2, 2)));
        Assert.Equal(1, HexDirectionExtensions.Distance(new Vector2Int(2, 1), new Vector2Int(3, 0)));
    }

    [Fact]
    public void OppositeAndWorldPosition()
    {
        foreach (HexDirection direction in System.Enum.GetValues(typeof(HexDirection)))
        {
            // Opposite undoes itself when applied twice and never maps a direction to itself.
            Assert.Equal(direction, direction.Opposite().Opposite());
            Assert.NotEqual(direction, direction.Opposite());
        }
        Assert.Equal(HexDirection.BottomLeft, HexDirection.TopRight.Opposite());
        var world = new Vector2Int(1, 1).ToWorldPosition();
        Assert.Equal((87f, 0f, -51f), (world.x, world.y, world.z));
    }
}
