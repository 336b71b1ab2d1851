/*
 * Represents one hex room: its coordinates, doors, visible mesh variant, bee manager and honey
 * sources. RoomManager calls Init once after instantiating it; Init sets the damage state, shows
 * the matching mesh, subscribes to every door, builds contents from the room definition, starts
 * the bee manager and hooks every honey source found. Honey collection and door passages are
 * re-raised as OnMielCollected and OnRoomExited, so the owner listens only to rooms, not to their
 * children.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class Room : MonoBehaviour
{
    public UnityAction OnMielCollected;
    public UnityAction<Room, HexDirection> OnRoomExited;

    [SerializeField]
    private Vector2Int roomCoords;
    [SerializeField]
    private Door[] doors;
    [SerializeField]
    private TextMeshPro roomIndicator;

    [Header("Room state")]
    [SerializeField]
    private RoomState roomState;
    [SerializeField]
    private List<RoomMesh> roomMesh;

    private IAManager iAManager;
    private bool isActivated;

    private SourceMiel[] sourcesMiel;

    #region PublicMethods

    public Vector2Int Coords => roomCoords;

    #endregion

    private void Awake()
    {
        iAManager = GetComponentInChildren<IAManager>();
    }

    /// <summary>
    /// Only SourceMiel children present when this runs are hooked; Init calls it after
    /// BuildFromDefinition.
    /// </summary>
    private void FindHoneyInRoom()
    {
        sourcesMiel = GetComponentsInChildren<SourceMiel>();

        foreach (SourceMiel sourceMiel in sourcesMiel)
        {
            sourceMiel.OnMielCollected += OnMielCollectedCb;
        }
    }

    private void OnMielCollectedCb()
    {
        if (OnMielCollected != null)
        {
            OnMielCollected.Invoke();
        }
    }

    /// <summary>
    /// Enables only the mesh matching the definition and disables the others.
    /// </summary>
    private void UpdateRoomMesh(RoomData _roomData)
    {
        foreach (RoomMesh mesh in roomMesh)
        {
            Debug.Log(mesh.roomMeshType);
            Debug.Log(_roomData.roomDefinition.roomMeshType);
            bool isCorrectMesh = mesh.roomMeshType == _roomData.roomDefinition.roomMeshType;
            mesh.gameObject.SetActive(isCorrectMesh);
        }
    }

    #region RoomDesign

    /// <summary>
    /// Toggles only the first door facing the given direction; if none matches, nothing changes.
    /// </summary>
    public void SetDoorState(HexDirection _direction, bool _isActive)
    {
        foreach (Door door in doors)
        {
            if (door.Direction == _direction)
            {
                door.gameObject.SetActive(_isActive);
                break;
            }
        }
    }

    /// <summary>
    /// Bees spawn at the door facing the direction; GetDoorFromDirection must find one, because its
    /// position is read directly.
    /// </summary>
    public void SetAbeilleSpawnLocation(HexDirection _direction)
    {
        iAManager.spawnLocation = GetDoorFromDirection(_direction).transform.position;
    }

    /// <summary>
    /// Linear search over the doors; returns the first match, or null when no door has that
    /// direction.
    /// </summary>
    public Door GetDoorFromDirection(HexDirection _direction)
    {
        foreach(Door door in doors)
        {
            if(door.Direction == _direction)
            {
                return door;
            }
        }

        return null;
    }

    #endregion

    public void Init(Vector2Int _roomCoords, Vector2Int _treasureCoords, RoomData _roomData, HiveDamageLevel _hiveDamageLevel)
    {
        // Damage levels map one to one to room states; any other level leaves roomState at its
        // serialised value.
        if (_hiveDamageLevel == HiveDamageLevel.Clean)
        {
            roomState = RoomState.Clean;
        }
        else if (_hiveDamageLevel == HiveDamageLevel.MidDamage)
        {
            roomState = RoomState.MidDamage;
        }
        else if (_hiveDamageLevel == HiveDamageLevel.HighDamage)
        {
            roomState = RoomState.HighDamage;
        }

        // Coords are assigned first, so the steps below read the room's own coordinates.
        roomCoords = _roomCoords;
        UpdateRoomMesh(_roomData);
        ListenToDoors();
        // Building happens after the doors are hooked and before the bee manager starts and the
        // honey lookup runs.
        GetComponent<RoomBuilder>().BuildFromDefinition(this, _roomData.roomDefinition);
        iAManager.InitiateIA(_roomData.maxNumberOfBeezInRoom);
        FindHoneyInRoom();
        
        // The indicator shows, as text, the value HexDirectionExtensions.Distance gives between
        // this room and the treasure coordinates.
        int distance = HexDirectionExtensions.Distance(_roomCoords, _treasureCoords);
        roomIndicator.text = distance.ToString();
    }

    /// <summary>
    /// Offset hex rows: y = 3 gives 3 % 2 = 1, so odd; y = 4 gives 0, so even. Neighbour offsets
    /// depend on this.
    /// </summary>
    public bool IsOnOddRow() => Coords.y % 2 == 1;

    private void OnDoorActivatedCb()
    {
        if (isActivated == false)
        {
            isActivated = true;
        }
    }

    public void Deactivate()
    {
        isActivated = false;
    }

    void ListenToDoors()
    {
        foreach (Door door in doors)
        {
            door.OnDoorPassed += OnDoorPassedCb;
        }
    }

    /// <summary>
    /// The exit is reported before the room deactivates itself, so listeners handle it while the
    /// room is still marked active.
    /// </summary>
    private void OnDoorPassedCb(HexDirection _direction)
    {
        if (OnRoomExited != null)
        {
            OnRoomExited.Invoke(this, _direction);
        }

        Deactivate();
    }
}
