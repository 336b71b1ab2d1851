/*
 * Builds the hive as a grid of Room instances and tracks which room the player is in. InitGrid
 * creates a room for every cell the HiveDesign defines, opens only the doors that lead to another
 * room, enters the start room, then raises OnGenerationFinished. Afterwards it reacts to room
 * events: leaving through a door makes the neighbouring room current and raises OnNewRoomEntered
 * with Opposite() of the exit side, and honey collected in any room is credited to the Player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RoomManager : MonoBehaviour
{
    public UnityAction OnGenerationFinished;
    public UnityAction<Room, HexDirection> OnNewRoomEntered;

    [SerializeField]
    private Room roomPrefab;
    [SerializeField]
    private HiveDesign hiveDesign;
    [SerializeField]
    private Vector2Int startPosition;
    [SerializeField]
    private Vector2Int treasureCoordinates;

    private GameController gameController;
    private GameController GameController
    {
        get
        {
            if (gameController == null)
            {
                gameController = FindObjectOfType<GameController>();
            }

            return gameController;
        }
    }

    private Player player;
    /// <summary>
    /// Found lazily and cached; while no Player exists, each access searches the scene again.
    /// </summary>
    private Player Player
    {
        get
        {
            if (player == null)
            {
                player = FindObjectOfType<Player>();
            }

            return player;
        }
    }

    private List<Room> rooms = new List<Room>();

    public Room CurrentRoom { get; private set; }

    public void InitGrid()
    {
        GenerateHexGrid();
        // Doors are closed only after every room exists, because each check looks up neighbours in
        // the full list.
        CloseInvalidDoors();
        // The start room is entered as if from its BottomLeft side.
        SetCurrentRoom(FindRoomByCoords(startPosition), HexDirection.BottomLeft);

        if (OnGenerationFinished != null)
        {
            OnGenerationFinished.Invoke();
        }
    }

    #region Grid Setup

    void GenerateHexGrid()
    {
        // Scans x and y from 0 to 9; cells with no RoomData stay empty, so the hive can take any
        // shape inside 10 by 10.
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                Vector2Int coords = new Vector2Int(i, j);
                RoomData roomData = hiveDesign.GetRoomDataForCoords(coords);

                if (roomData != null)
                {
                    GenerateRoomAtCoords(coords, roomData, GameController.HiveDamageLevel);
                }
            }
        }
    }

    void CloseInvalidDoors()
    {
        foreach (Room room in rooms)
        {
            foreach (HexDirection direction in System.Enum.GetValues(typeof(HexDirection)))
            {
                bool hasNeighbour = HasNeighbour(room, direction);
                // A door stays active only when a room exists on that side.
                room.SetDoorState(direction, hasNeighbour);
            }
        }
    }

    void GenerateRoomAtCoords(Vector2Int _coords, RoomData _roomData, HiveDamageLevel _hiveDamageLevel)
    {
        Vector3 position = _coords.ToWorldPosition();
        Quaternion rotation = Quaternion.identity;

        Room newRoom = Instantiate(roomPrefab, position, rotation, Dispenser.RoomsHolder);
        newRoom.name = "Room " + _coords.ToString();
        // Handlers are attached before Init, so the room is wired to this manager before it hooks
        // its honey sources.
        newRoom.OnRoomExited += OnRoomExitedCb;
        newRoom.OnMielCollected += OnMielCollectedCb;
        newRoom.Init(_coords, treasureCoordinates, _roomData, _hiveDamageLevel);
        // The room joins the list only after Init, so lookups during its own Init don't find it.
        rooms.Add(newRoom);
    }

    #endregion

    #region Room Handler

    private void OnRoomExitedCb(Room _room, HexDirection _exitDirection)
    {
        // Same odd-row test as Room.IsOnOddRow, needed because the neighbour offset differs
        // between odd and even rows.
        bool isOnOddRow = _room.Coords.y % 2 == 1;
        Vector2Int nextRoomCoords = _room.Coords + _exitDirection.ToVector2Int(isOnOddRow);
        Room nextRoom = FindRoomByCoords(nextRoomCoords);
        SetCurrentRoom(nextRoom, _exitDirection.Opposite());
    }

    private void OnMielCollectedCb()
    {
        Player.HoneyUp();
    }

    #endregion

    public bool HasNeighbour(Room _room, HexDirection _direction)
    {
        bool isOnOddRow = _room.IsOnOddRow();
        Vector2Int neighbourCoords = _room.Coords + _direction.ToVector2Int(isOnOddRow);
        Room neighbour = FindRoomByCoords(neighbourCoords);
        return neighbour != null;
    }

    public void SetCurrentRoom(Room _currentRoom, HexDirection _entryDirection)
    {
        CurrentRoom = _currentRoom;
        if (OnNewRoomEntered != null)
        {
            OnNewRoomEntered.Invoke(_currentRoom, _entryDirection);
        }
    }

    /// <summary>
    /// Linear search; returns the first room with those coordinates, or null when the cell is empty
    /// or outside the grid.
    /// </summary>
    Room FindRoomByCoords(Vector2Int _coords)
    {
        foreach (Room room in rooms)
        {
            if (room.Coords == _coords)
            {
                return room;
            }
        }
        return null;
    }
}
