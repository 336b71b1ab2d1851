/*
 * Reports the player walking through this door. Any trigger entry by a collider under a Player
 * raises OnDoorPassed with the door's configured direction, and nothing happens while no listener
 * is attached.
 */
using UnityEngine;
using UnityEngine.Events;

public class Door : MonoBehaviour
{
    [SerializeField] private HexDirection hexDirection;
    public UnityAction<HexDirection> OnDoorPassed;

    public HexDirection Direction => hexDirection;


    void OnTriggerEnter(Collider _other)
    {
        bool isPlayer = _other.GetComponentInParent<Player>() != null && OnDoorPassed != null;
        if (isPlayer)
        {
            OnDoorPassed.Invoke(hexDirection);
        }
    }
        
}
