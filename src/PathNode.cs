using UnityEngine;

/// <summary>
/// Classe vide pour utiliser la fonction GetComponentsInChildren dans la classe IAManager
/// </summary>
public class PathNode : MonoBehaviour
{
}
