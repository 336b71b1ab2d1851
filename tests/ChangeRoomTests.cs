/*
 * Checks movement between rooms: walking through an open door moves the player into the
 * neighbouring room and the camera above it, while a closed door keeps the player in the start
 * room (2,0).
 */
using StandIn;
using UnityEngine;
using Xunit;

public class ChangeRoomTests
{
    [Fact]
    public void OpenDoorLeadsIntoTheNeighbourRoom()
    {
        Hive.Enter();
        Game.Play("118 LeftStickH_P1=1");
        var room = Hive.Current;
        Assert.Equal(new Vector2Int(3, 0), room.Coords);
        var door = room.GetDoorFromDirection(HexDirection.Left).transform;
        // The player lands 4 units back from the door along its forward axis, and the room's
        // IAManager spawn point sits on that door.
        Assert.True(Vector3.Distance(door.position - door.forward * 4f, Hive.Player.transform.position) < 0.01f);
        Assert.Equal(door.position.ToString(), room.GetComponentInChildren<IAManager>().spawnLocation.ToString());

        Game.Play("60");
        var camera = Camera.main.transform;
        Assert.Equal("(174.00, 55.00, 0.00)", camera.parent.position.ToString());
        Assert.True(Vector3.Dot(camera.forward, Vector3.up) < -0.99f);
        Assert.Equal(0, Engine.Exceptions);
    }

    [Fact]
    public void ClosedDoorKeepsThePlayerInTheRoom()
    {
        Hive.Enter();
        Game.Play("140 " + Pad.Stick("LeftStick", Game.Outward(HexDirection.TopLeft)));
        Assert.Equal(new Vector2Int(2, 0), Hive.Current.Coords);
        Assert.True(Vector3.Distance(Hive.Room(new Vector2Int(2, 0)).GetDoorFromDirection(HexDirection.TopLeft).transform.position, Hive.Player.transform.position) < 3f);
    }
}
