using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns and tracks the bees of one room along that room's path nodes.
/// </summary>
public class IAManager : MonoBehaviour
{
    List<Abeille> listAbeilles = new List<Abeille>();
    public GameObject prefab_Abeille;
    PathNode[] pathNodes;
    public int nbAbeille;
    public Vector3 spawnLocation = Vector3.zero;

    void Awake()
    {
        // Random.Range with ints excludes the upper bound, so each room gets 1 to 3 bees.
        nbAbeille = Random.Range(1, 4);
    }

    //Initialisation de l'IA à l'instanciation de la fonction
    public void InitiateIA(int _nbAbeille)
    {

        //Variables associées à la lecture du parcours de l'abeille
        pathNodes = GetComponentsInChildren<PathNode>();
        // The room at coordinates (2, 0) never spawns bees.
        if (GetComponentInParent<Room>().Coords != new Vector2Int(2, 0))
            StartCoroutine(CreateAbeille(_nbAbeille));

    }

    IEnumerator CreateAbeille(int _nbAbeilles)
    {
        // The count comes from the nbAbeille field, not the parameter, and the first bee appears
        // only after a 0.5 s wait.
        for (int i = 0; i < nbAbeille; ++i)
        {
            yield return new WaitForSeconds(.5f);
            CreateAbeille();
        }
    }

    //Fonction de création des instances d'abeilles
    void CreateAbeille()
    {
        //On instancie l'abeille
        var newAbeille = Instantiate(prefab_Abeille
        , pathNodes[0].transform.position
        , Quaternion.identity
        , transform)
        .GetComponent<Abeille>();

        listAbeilles.Add(newAbeille);

        //On initialise l'abeille

        newAbeille.pathNodes = pathNodes;
        newAbeille.InitialiseAbeille();
    }
}
