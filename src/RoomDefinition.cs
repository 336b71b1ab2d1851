/*
 * Stores a room layout as an asset created from the editor menu: an id, the mesh variant to show
 * and a list of placed prefabs. Each RoomAsset records a prefab path with its position, rotation
 * and scale, and its constructor derives an AssetType from the path text.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "Beez",menuName = "Beez/RoomConfig")]
public class RoomDefinition : ScriptableObject
{
    public int definitionId;
    [SerializeField]
    public RoomMeshType roomMeshType;
    [SerializeField]
    public List<RoomAsset> roomAssets = new List<RoomAsset>();
}

[System.Serializable]
public struct RoomAsset
{
    public string prefabPath;
    public Vector3 positionComponent;
    public Quaternion rotationComponent;
    public Vector3 scaleComponent;

    public AssetType assetType;

    public RoomAsset(string _prefabPath, Vector3 _positionComponent, Quaternion _rotationComponent, Vector3 _scaleComponent)
    {
        prefabPath = _prefabPath;
        positionComponent = _positionComponent;
        rotationComponent = _rotationComponent;
        scaleComponent = _scaleComponent;

        // Checks run in order and the first substring found wins, with case-sensitive matching; a
        // path containing both Mur and Miel counts as Wall. A null path throws here.
        if(prefabPath.Contains("Mur"))
        {
            assetType = AssetType.Wall;
        }
        else if(prefabPath.Contains("PathNode"))
        {
            assetType = AssetType.PathNode;
        }
        else if (prefabPath.Contains("Miel"))
        {
            assetType = AssetType.HoneySource;
        }
        else if( prefabPath.Contains("HiveA") )
        {
            assetType = AssetType.HiveA;
        }
        else if ( prefabPath.Contains("HiveB") )
        {
            assetType = AssetType.HiveB;
        }
        else if ( prefabPath.Contains("HiveC") )
        {
            assetType = AssetType.HiveC;
        }
        else if (prefabPath.Contains("HoneyPot_MultiPack"))
        {
            assetType = AssetType.HoneyPot_MultiPack;
        }
        else if (prefabPath.Contains("HoneyPot_3Pack"))
        {
            assetType = AssetType.HoneyPot_3Pack;
        }
        else if (prefabPath.Contains("HoneyPot"))
        {
            assetType = AssetType.HoneyPot;
        }
        else if ( prefabPath.Contains("Pillard") )
        {
            assetType = AssetType.Pillard;
        }
        else
        {
            // Unmatched paths log a warning and fall back to AssetType.None.
            Debug.LogWarning("Probleme! ");
            assetType = AssetType.None;
        }

    }

}
