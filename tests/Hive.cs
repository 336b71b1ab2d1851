/*
 * Shared test helpers: Enter builds a seeded game and plays the input a player would give through
 * intro, menu and lobby until the hive is loaded; Room and Current find rooms; Pad turns a world
 * direction into stick input words.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the start as a player would, up to the hive.
/// </summary>
public static class Hive
{
    public static readonly Vector2Int[] Coords = { new Vector2Int(1, 0), new Vector2Int(1, 1), new Vector2Int(2, 0), new Vector2Int(2, 1), new Vector2Int(2, 2), new Vector2Int(3, 0) };

    public static void Enter(int _seed = 1)
    {
        Game.Build(_seed);
        Game.Play("5 ButtonA_P1");
        Game.Play("1");
        Game.Play("5 ButtonA_P1");
        // The 500 frames cover the 480 plus 20 after which StartUpTests sees TheHive loaded.
        Game.Play("500");
        Assert.Equal(0, Engine.Exceptions);
    }

    public static Room Room(Vector2Int _coords) => Dispenser.RoomsHolder.GetComponentsInChildren<Room>().Single(r => r.Coords == _coords);

    public static Room Current => Object.FindObjectOfType<RoomManager>().CurrentRoom;

    public static Player Player => Object.FindObjectOfType<Player>();
}

public static class Pad
{
    static string F(float _value) => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>A stick pushed toward a world direction, as a line's words.</summary>
    public static string Stick(string _stick, Vector3 _direction)
    {
        // The vertical part is dropped before normalising, so (3, 5, 4) becomes (0.6, 0, 0.8),
        // giving LeftStickH_P1=0.6 LeftStickV_P1=0.8; invariant culture keeps the decimal point.
        var d = new Vector3(_direction.x, 0f, _direction.z).normalized;
        return $"{_stick}H_P1={F(d.x)} {_stick}V_P1={F(d.z)}";
    }
}
