/*
 * On start, turns every listed object to a random yaw of 0 to 359 whole degrees, then bakes each
 * listed NavMeshSurface, so the bake sees the final rotations.
 */
using UnityEngine;
using UnityEngine.AI;

public class NavigationBaker : MonoBehaviour
{
    public NavMeshSurface[] surfaces;
    public Transform[] objectsToRotate;

    // Start is called before the first frame update
    void Start()
    {
        for( int index = 0; index < objectsToRotate.Length; index++ )
        {
            objectsToRotate[index].localRotation = Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0));
        }

        for ( int index = 0; index < surfaces.Length; index++)
        {
            surfaces[index].BuildNavMesh();
        }
        
    }
}
