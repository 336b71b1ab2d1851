/*
 * An asset that lists per-room settings for a hive, looked up by room coordinates.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "new Hive Design", menuName = "Beez/Hive Design")]
public class HiveDesign : ScriptableObject
{
    [SerializeField] private List<RoomData> roomsData;

    //Retourne les datas associées à la RoomCoords dans le Hive, ou null sinon
    public RoomData GetRoomDataForCoords(Vector2Int _roomCoords)
    {
        // Linear search, so when coordinates are duplicated the first entry in the list wins.
        foreach (var roomData in roomsData)
        {
            if (roomData.roomCoords == _roomCoords)
            {
                return roomData;
            }
        }

        return null;
    }
}

[System.Serializable]
public class RoomData
{
    public Vector2Int roomCoords;
    public MovementBehaviour beezBehaviourInRoom;
    /// <summary>
    /// Starting value of 2 for entries that are not given another cap.
    /// </summary>
    public int maxNumberOfBeezInRoom = 2;
    public RoomDefinition roomDefinition;
}
