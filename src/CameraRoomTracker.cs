/*
 * Moves the camera rig over each room the player enters. In Awake it finds the RoomManager lazily
 * and subscribes to it. On each new room it tweens the parent transform over one second to 55
 * units above the room's world position, then points this camera at the room.
 */
using DG.Tweening;
using UnityEngine;

public class CameraRoomTracker : MonoBehaviour
{
    RoomManager roomManager;
    float cameraHeight = 55f;

    private RoomManager RoomManager
    {
        get
        {
            if (roomManager == null)
            {
                roomManager = FindObjectOfType<RoomManager>();
            }

            return roomManager;
        }
    }

    void Awake()
    {
        RoomManager.OnNewRoomEntered += OnNewRoomEnteredCb;
    }

    void OnNewRoomEnteredCb(Room _room, HexDirection _unusedDirection)
    {
        var worldDestination = _room.Coords.ToWorldPosition();
        var seq = DOTween.Sequence();
        
        seq.Append(transform.parent.DOMove(worldDestination + cameraHeight * Vector3.up, 1f)).OnComplete(()=> 
        {
            transform.LookAt(_room.transform);
        });
    }
}
