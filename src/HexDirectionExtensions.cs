/*
 * Grid maths for hexagonal rooms stored as column/row offsets, where odd rows sit half a hex to
 * the right. It maps directions to neighbour offsets and their opposites, and converts offsets to
 * and from cube coordinates so hex distance can be measured. It also turns offsets into world
 * positions for placement.
 */
using System;
using UnityEngine;

public static class HexDirectionExtensions
{
    public static Vector2Int ToVector2Int(this HexDirection _direction, bool _isOddRow)
    {
        Vector2Int offset;
        switch (_direction)
        {
            case HexDirection.TopLeft:
                // Odd rows are shifted right, so the upper-left neighbour of (3, 1) is (3, 0),
                // while that of (3, 2) is (2, 1).
                offset = _isOddRow ? new Vector2Int(0, -1) : new Vector2Int(-1, -1);
                break;

            case HexDirection.TopRight:
                offset = _isOddRow ? new Vector2Int(1, -1) : new Vector2Int(0, -1);
                break;

            case HexDirection.Left:
                offset = new Vector2Int(-1, 0);
                break;

            case HexDirection.Right:
                offset = new Vector2Int(1, 0);
                break;

            case HexDirection.BottomLeft:
                offset = _isOddRow ? new Vector2Int(0, 1) : new Vector2Int(-1, 1);
                break;

            case HexDirection.BottomRight:
                offset = _isOddRow ? new Vector2Int(1, 1) : new Vector2Int(0, 1);
                break;

            default:
                throw new Exception("Direction not handle d");
        }

        return offset;
    }

    public static Vector2Int CubeCoordsToEvenRCoords(Vector3Int _cubeCoords)
    {
        // Subtracting the row's parity bit makes the numerator even, so the division is exact even
        // for negative rows. For example, cube (1, -4, 3) gives column 1 + (3 - 1) / 2 = 2 and row
        // 3.
        var col = _cubeCoords.x + (_cubeCoords.z - (_cubeCoords.z & 1)) / 2;
        var row = _cubeCoords.z;

        return new Vector2Int(col, row);
    }

    public static Vector3Int EvenRCoordsToCubeCoords(Vector2Int _evenRCoords)
    {
        // This is the inverse of CubeCoordsToEvenRCoords, with y fixed by x + y + z = 0. For
        // example, offset (2, 3) gives x = 2 - 1 = 1, z = 3 and y = -4.
        int x = _evenRCoords.x - (_evenRCoords.y - (_evenRCoords.y & 1)) / 2;
        int z = _evenRCoords.y;
        int y = -x - z;

        return new Vector3Int(x, y, z);
    }

    public static int Distance(Vector3Int _a, Vector3Int _b)
    {
        // Cube distance is half the summed axis differences: (0, 0, 0) to (1, -2, 1) is (1 + 2 +
        // 1) / 2 = 2 steps.
        return (Mathf.Abs(_a.x - _b.x) + Mathf.Abs(_a.y - _b.y) + Mathf.Abs(_a.z - _b.z)) / 2;
    }

    public static int Distance(Vector2Int _evenRCoordsA, Vector2Int _evenRCoordsB)
    {
        Vector3Int a = EvenRCoordsToCubeCoords(_evenRCoordsA);
        Vector3Int b = EvenRCoordsToCubeCoords(_evenRCoordsB);

        return Distance(a,b);
    }

    public static HexDirection Opposite(this HexDirection _direction)
    {
        HexDirection oppositeDirection;

        switch (_direction)
        {
            case HexDirection.TopLeft:
                oppositeDirection = HexDirection.BottomRight;
                break;

            case HexDirection.TopRight:
                oppositeDirection = HexDirection.BottomLeft;
                break;

            case HexDirection.Left:
                oppositeDirection = HexDirection.Right;
                break;

            case HexDirection.Right:
                oppositeDirection = HexDirection.Left;
                break;

            case HexDirection.BottomLeft:
                oppositeDirection = HexDirection.TopRight;
                break;

            case HexDirection.BottomRight:
                oppositeDirection = HexDirection.TopLeft;
                break;

            default:
                throw new Exception("Direction not handled");

        }

        return oppositeDirection;
    }

    /// <summary>
    /// World spacing of one hex: columns are 58 units apart, and rows are 0.75 × 68 = 51 units
    /// apart.
    /// </summary>
    public static float hexWidth = 58f;
    public static float hexHeight = 68f;

    public static Vector3 ToWorldPosition(this Vector2Int _coords)
    {
        float width = _coords.x * hexWidth;

        bool isOdd = _coords.y % 2 == 1;
        if (isOdd)
        {
            width += .5f * hexWidth;
        }

        // Rows run toward negative z, so (1, 1) lands at x = 58 + 29 = 87 and z = -51.
        float height = _coords.y * -.75f * hexHeight;

        return new Vector3(width, 0, height);
    }
}
