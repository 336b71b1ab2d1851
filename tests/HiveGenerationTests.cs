/*
 * Checks the generated hive against its layout: the six rooms in order, their names and world
 * positions, which doors are open, the distance label, the objects each room holds, the cracked
 * start room, the player's start position and the camera above it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HiveGenerationTests
{
    [Fact]
    public void RoomsDoorsAndPlayerFollowTheDesign()
    {
        Hive.Enter();
        var rooms = Dispenser.RoomsHolder.GetComponentsInChildren<Room>();
        Assert.Equal(Hive.Coords, rooms.Select(r => r.Coords));
        foreach (var room in rooms)
        {
            Assert.Equal("Room " + room.Coords, room.name);
            Assert.True(Vector3.Distance(room.Coords.ToWorldPosition(), room.transform.position) < 1e-3f);
            foreach (HexDirection direction in System.Enum.GetValues(typeof(HexDirection)))
            {
                var neighbour = room.Coords + direction.ToVector2Int(room.IsOnOddRow());
                // A door is active exactly when the neighbouring cell in its direction is one of
                // the six rooms, so doors on the hive's edge stay closed.
                Assert.Equal(Hive.Coords.Contains(neighbour), room.GetDoorFromDirection(direction).gameObject.activeSelf);
            }
            // The label shows the hex distance to room (2,2), for example 2 in room (2,0).
            Assert.Equal(HexDirectionExtensions.Distance(room.Coords, new Vector2Int(2, 2)).ToString(), room.GetComponentInChildren<TMPro.TextMeshPro>().text);
            Assert.Equal((2, 3, 1), (room.GetComponentsInChildren<Mur>().Length, room.GetComponentsInChildren<PathNode>().Length, room.GetComponentsInChildren<SourceMiel>().Length));
            Assert.Equal(2, room.GetComponentsInChildren<Transform>().Single(t => t.name == "Deco").childCount);
            Assert.Single(room.GetComponentsInChildren<RoomMesh>());
        }
        Assert.Equal(RoomMeshType.Cracked, Hive.Room(new Vector2Int(2, 0)).GetComponentInChildren<RoomMesh>().roomMeshType);
        Assert.Equal(new Vector2Int(2, 0), Hive.Current.Coords);
        Assert.Equal("(116.00, 0.85, 0.00)", Hive.Player.transform.position.ToString());
        Assert.Equal("0", Game.HoneyLabel.text);
        Game.Play("50");
        Assert.Equal("(116.00, 55.00, 0.00)", Camera.main.transform.parent.position.ToString());
    }
}
