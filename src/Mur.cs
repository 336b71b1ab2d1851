using UnityEngine;

/// <summary>
/// Wall placed by the RoomBuilder; no behaviour of its own.
/// </summary>
public class Mur : MonoBehaviour
{
}
