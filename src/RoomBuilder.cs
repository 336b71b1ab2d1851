/*
 * Turns a room definition into scene objects. Each listed asset's type picks a prefab and a holder
 * transform, and the prefab is instantiated at the asset's stored position offset by the parent
 * room's position, with its stored rotation and a local scale. Honey sources, walls and path nodes
 * each have their own holder, while tutorial images and props share the deco holder. Unknown types
 * are logged and skipped, so the rest of the definition still builds.
 */
using UnityEngine;

public class RoomBuilder : MonoBehaviour
{

	// Host
    [SerializeField] Transform          wallHolder;
	[SerializeField] Transform          pathNodesHolder;
	[SerializeField] Transform          HoneySourceHolder;
	[SerializeField] Transform          decoSourceHolder;

	// Prefabs
	[SerializeField] SourceMiel         sourceMielPrefab;
	[SerializeField] Mur                murPrefab;
	[SerializeField] PathNode           pathNodePrefab;
    [SerializeField] GameObject         tutoPrefab;
	/// <summary>
	/// Indexed by asset type in the switch below (0 HiveA, 1 HiveB, 2 HiveC, 3 HoneyPot, 4
	/// HoneyPot_3Pack, 5 HoneyPot_MultiPack, 6 Pillard), so the array needs at least seven entries
	/// in this order.
	/// </summary>
	[SerializeField] GameObject[]		props;




	public void BuildFromDefinition(Room _parentRoom, RoomDefinition _roomDefinition)
	{
		foreach(RoomAsset _roomAsset in _roomDefinition.roomAssets)
		{
			// Only the position is offset by the room. For example, an asset at (2,0,1) in a room
			// at (10,0,0) spawns at (12,0,1), and its rotation is used as given in world space.
			Vector3       _position   = _roomAsset.positionComponent + _parentRoom.transform.position;
			Quaternion    _rotation   = _roomAsset.rotationComponent;
			Vector3       _scale      = _roomAsset.scaleComponent;
		
			GameObject    _prefab     = null;
			Transform     _parentTSF  = null;

			switch (_roomAsset.assetType)
			{
				case AssetType.HoneySource:
					{
						_prefab         = sourceMielPrefab.gameObject;
						_parentTSF      = HoneySourceHolder;
					}
					break;
		
				case AssetType.Wall:
					{
						_prefab         = murPrefab.gameObject;
						_parentTSF      = wallHolder;
					}
					break;
					
				case AssetType.PathNode:
					{
						_prefab         = pathNodePrefab.gameObject;
						_parentTSF      = pathNodesHolder;
					}
					break;

                case AssetType.TutoImage:
                    {
                        _prefab         = tutoPrefab.gameObject;
                        _parentTSF      = decoSourceHolder;
                    }
                    break;
                case AssetType.HiveA:
                    {
                        _prefab = props[0].gameObject;
                        _parentTSF      = decoSourceHolder;
                    }
                    break;
                case AssetType.HiveB:
                    {
                        _prefab = props[1].gameObject;
                        _parentTSF = decoSourceHolder;
                    }
                    break;
                case AssetType.HiveC:
                    {
                        _prefab = props[2].gameObject;
                        _parentTSF = decoSourceHolder;
                    }
                    break;
                case AssetType.HoneyPot:
                    {
                        _prefab = props[3].gameObject;
                        _parentTSF = decoSourceHolder;
                    }
                    break;
                case AssetType.HoneyPot_3Pack:
                    {
                        _prefab = props[4].gameObject;
                        _parentTSF = decoSourceHolder;
                    }
                    break;
                case AssetType.HoneyPot_MultiPack:
                    {
                        _prefab = props[5].gameObject;
                        _parentTSF = decoSourceHolder;
                    }
                    break;
                case AssetType.Pillard:
                    {
                        _prefab = props[6].gameObject;
                        _parentTSF = decoSourceHolder;
                    }
                    break;
                // Any other asset type leaves the prefab null, so the check below skips
                // instantiation and only a warning is written.
                default:
                    {
						_prefab         = null;
                        _parentTSF = decoSourceHolder;
                        
                        Debug.LogWarning("Room builder erreur type : " + _roomAsset.assetType);
					}
                    break;
                    

            }

            if (_prefab != null)
            {
                GameObject _newGO = Instantiate(_prefab, _position, _rotation, _parentTSF);
                // This is set after parenting, so the scale is relative to the holder transform
                // rather than the world.
                _newGO.transform.localScale = _scale;
            }
		}
	}
}
