/*
 * Spawns the player prefab in a given room and can later move that instance. The spawn sits 0.85
 * units above the room's world position, keeps the prefab's rotation and is parented under
 * playerHolder; the HoneyUIManager is initialised only after the instance exists.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField]
    private Player playerPrefab;
    [SerializeField]
    private Transform playerHolder;
    
    private Player playerInGame;
    
    public void GeneratePlayerOnRoom(Room _room)
    {
        Vector3 position = _room.Coords.ToWorldPosition() + Vector3.up * 0.85f;
        Quaternion rotation = playerPrefab.transform.rotation;
        
        playerInGame = Instantiate(playerPrefab, position, rotation, playerHolder);
        
        FindObjectOfType<HoneyUIManager>().Init();
    }

    public void TeleportToPosition(Vector3 _position)
    {
        // Does nothing until GeneratePlayerOnRoom has created a player.
        if (playerInGame != null)
        {
            playerInGame.transform.position = _position;  
        }
    }
}
