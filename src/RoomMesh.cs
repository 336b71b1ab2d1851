/*
 * Stores a public RoomMeshType value on its GameObject.
 */
using UnityEngine;

public class RoomMesh : MonoBehaviour
{
    public RoomMeshType roomMeshType;
}
