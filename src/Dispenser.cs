/*
 * Exposes two scene transforms through a static instance that is set in Awake and cleared in
 * OnDestroy. The static properties throw a NullReferenceException if read while no Dispenser
 * exists.
 */
using UnityEngine;

public class Dispenser : MonoBehaviour
{
    [SerializeField] private Transform roomsHolder;
    [SerializeField] private Transform projectileHolder;

    public static Dispenser Instance;
    public static Transform ProjectileHolder => Instance.projectileHolder;
    public static Transform RoomsHolder => Instance.roomsHolder;

 

    void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }
}
