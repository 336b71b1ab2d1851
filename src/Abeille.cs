/*
 * Drives one enemy bee on a NavMesh. It walks between path nodes by spawning a marker object at
 * the next destination and steering the agent to it, then picks a new marker each time its trigger
 * touches the current one. While a Player stays inside one of its trigger colliders, it raycasts
 * toward them every fifteenth frame; on a clear line it retargets to the hit point and plays the
 * attack animation. Touching the player kills both, and Die shuts down navigation, colliders and
 * light before announcing the death through the static OnAbeilleMort delegate. InitialiseAbeille
 * must run after pathNodes is assigned, because it picks the first target from them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Abeille : MonoBehaviour
{
    public enum AbeilleState
    {
        Patrouille, Poursuite, Detection
    };

    [SerializeField]
    Transform rotationReference;

    /// <summary>
    /// Filled in by the spawner before InitialiseAbeille, and it must hold at least one node for
    /// RandomLocation and NextLocation.
    /// </summary>
    [HideInInspector]
    public PathNode[] pathNodes;
    public float speedPatrouille = 7.5f;
    public float speedPoursuite = 10f;

    public LayerMask layerVision;

    //Comportements
    public MovementBehaviour moveBehaviour = MovementBehaviour.Aleatoire;

    //Delegate
    public delegate void OnAbeilleMorte(Abeille _abeille);
    /// <summary>
    /// Static, so it is shared by every bee, and subscribers receive the bee that died.
    /// </summary>
    public static OnAbeilleMorte OnAbeilleMort;

    //Variables associées à la zone de vision de l'abeille
    private MeshCollider champDeVision;
    private MeshCollider colliderBody;
    private Light spotLight;
    private Player playerRef;

    //Target
    private GameObject targetAbeille;

    //Etat de L'abeille, utile seulement au debug
    AbeilleState abeilleState;

    //Variables associées à l'Object Target
    public GameObject prefab_Target;

    Animator animator;
    //Variables associées au fonctionnement du navAgent
    NavMeshAgent navAgent;
    /// <summary>
    /// Index into pathNodes for round patrols. It starts at 0 and is incremented before use, so the
    /// first round target is node 1.
    /// </summary>
    int currentNode;


    [SerializeField] private List<AudioClip> beezDeathsSfx;

    AbeilleAnimation anim;

    /// <summary>
    /// True while moving toward +x in world space, and it drives the sprite flip in LateUpdate.
    /// </summary>
    private bool IsMirrored => navAgent.velocity.x > 0f;

    #region Fonctions de création du Target et gestion des collisions

    /// <summary>
    /// Keeps the prefab's own height and takes only x and z from the location, e.g. a node at (10,
    /// 3, -4) with the prefab at y = 1 gives a marker at (10, 1, -4).
    /// </summary>
    void SetNewTarget(Vector3 _targetLocation)
    {
        //On instancie le target avec comme position la position de la target location -> La target location est soit une node, soit le dernier point connu du joueur
        targetAbeille = Instantiate(prefab_Target, new Vector3(_targetLocation.x, prefab_Target.transform.position.y, _targetLocation.z), Quaternion.identity);
    }

    protected virtual void Awake()
    {

        //Optimisation, à ne pas mettre en update
        anim = GetComponentInChildren<AbeilleAnimation>();
        // Relies on child hierarchy order: the first MeshCollider found is the body and the second
        // is the vision cone, so reordering the children swaps them.
        var meshColliders = GetComponentsInChildren<MeshCollider>();
        colliderBody = meshColliders[0];
        champDeVision = meshColliders[1];
        navAgent = GetComponentInChildren<NavMeshAgent>();

        animator = GetComponentInChildren<Animator>();

        spotLight = GetComponentInChildren<Light>();
        navAgent.speed = speedPatrouille;
    }

    public virtual void InitialiseAbeille()
    {
        //On lui fixe une target par défaut
        TargetLocationReached();
    }

    //Evenements quand le target entre en collision avec un objet/abeille
    protected void OnTriggerEnter(Collider other)
    {
        // Only the current marker counts, and touching it picks the next patrol target.
        if (other.gameObject == targetAbeille)
            TargetLocationReached();
    }

    protected void OnTriggerStay(Collider other)
    {
        var tempPlayer = other.transform.GetComponent<Player>();
        if (tempPlayer != null)
        {
            playerRef = tempPlayer;

            // Limits the line-of-sight raycast to one frame in fifteen, about four checks per
            // second at 60 fps, for as long as the player stays in the trigger.
            if (Time.frameCount % 15 == 0)
            {
                var directionVision = other.transform.position - transform.position;

                // The ray runs from the bee's pivot toward the player's pivot for up to 50 units,
                // against layerVision only, so anything on that mask that is hit first blocks
                // sight.
                if (Physics.Raycast(transform.position, directionVision, out var hit, 50f, layerVision))
                {
                    if (hit.transform.GetComponent<Player>() != null)
                    {
                        Debug.DrawLine(transform.position, hit.point, Color.red, 2.0f);

                        // Chases the exact hit point as a new marker, and reaching it later falls
                        // back to patrol through TargetLocationReached.
                        TargetLastKnownLocation(hit.point);

                        animator.SetTrigger("Attaque");

                        anim.Attack();

                    }
                    else
                    {
                        Debug.DrawLine(transform.position, hit.point, Color.white, 2.0f);
                    }
                }
            }
        }
    }

    protected void OnCollisionEnter(Collision collision)
    {
        // Any physical contact with a Player kills that player's PlayerMovement and this bee
        // together.
        var player = collision.transform.GetComponent<Player>();
        if (player != null)
        {
            player.GetComponent<PlayerMovement>().Die();
            Die();
        }
    }
    #endregion

    #region Fonctions de comportement de l'abeille

    private Vector3 DefineNextTargetLocation()
    {
        Vector3 target = Vector3.zero;

        // Ronde advances before reading, so with 3 nodes starting at index 0 the targets run 1, 2,
        // 0, 1. Aleatoire may pick the same node again, and any other behaviour targets the bee's
        // own position.
        switch (moveBehaviour)
        {
            case MovementBehaviour.Ronde:
                IncrementeCurrentTargetNode();
                target = NextLocation();
                break;
            case MovementBehaviour.Aleatoire:
                target = RandomLocation();
                break;
            default:
                target = transform.position;
                break;
        }
        return target;
    }

    protected void GoToTarget()
    {
        navAgent.SetDestination(targetAbeille.transform.position);
    }

    private void LateUpdate()
    {
        // Cancels the bee's world yaw on the pivot's local rotation while keeping its x and z
        // angles.
        rotationReference.localEulerAngles = new Vector3(rotationReference.eulerAngles.x, -transform.eulerAngles.y, rotationReference.eulerAngles.z);
        // Flips x at a fixed 0.3 scale: a velocity.x of 2 gives (-0.3, 0.3, 0.3), and any value
        // not above zero gives 0.3 on all axes.
        rotationReference.localScale = IsMirrored ? new Vector3(-1f, 1f, 1f) * .3f : Vector3.one * .3f;
    }
    [ContextMenu("Die")]
    public void Die()
    {
        //On désactive le navAgent et le champ de vision.

        animator.SetTrigger("Die");

        // isStopped is set while the agent is still enabled. After this, SetNavAgentTo skips agent
        // changes and only recolours the light.
        navAgent.isStopped = true;
        navAgent.enabled = false;

        SwitchVision(false);
        SwitchBodyCollision(false);
        SwitchLight(false);

        anim.DieAnimation();


        //Play SFX
        var randDeath = beezDeathsSfx[Random.Range(0, beezDeathsSfx.Count)];
        // The clip is picked uniformly from beezDeathsSfx, which needs at least one entry, and an
        // AudioSource is required on this same GameObject.
        GetComponent<AudioSource>().PlayOneShot(randDeath);


        if (OnAbeilleMort != null)
        {
            OnAbeilleMort(this);
        }

    }

    private void SwitchVision(bool _isActive)
    {
        champDeVision.gameObject.SetActive(_isActive);
    }

    private void SwitchBodyCollision(bool _isActive)
    {
        colliderBody.gameObject.SetActive(_isActive);
    }

    private void SwitchLight(bool _isActive)
    {
        spotLight.gameObject.SetActive(_isActive);
    }

    protected Vector3 RandomLocation()
    {
        // The int overload of Random.Range excludes its upper bound, so any index from 0 to Length
        // - 1 can come out.
        return pathNodes[Random.Range(0, pathNodes.Length)].transform.position;
    }

    void TargetLastKnownLocation(Vector3 _targetLocation)
    {
        // Replaces the marker so each bee has only one, and OnTriggerEnter matches the newest.
        if (targetAbeille != null)
        {
            Destroy(targetAbeille);
        }

        SetNewTarget(_targetLocation);
        GoToTarget();
    }

    void TargetLocationReached()
    {
        // Resets speed and light to patrol values on every arrival, including the first call from
        // InitialiseAbeille and the end of a chase.
        BackToPatrouille();

        //On détruit le target précédent
        if (targetAbeille != null)
        {
            Destroy(targetAbeille);
        }

        SetNewTarget(DefineNextTargetLocation());
        GoToTarget();
    }

    private void IncrementeCurrentTargetNode()
    {
        currentNode++;
        // Wraps to 0 once the index reaches the node count, e.g. with three nodes 2 becomes 3 and
        // then 0.
        if (currentNode == pathNodes.Length)
        {
            currentNode = 0;
        }
    }

    protected Vector3 NextLocation()
    {
        return pathNodes[currentNode].transform.position;
    }

    #endregion


    #region Fonctions associées à la navigation de l'agent
    /// <summary>
    /// Records the state and sets the spotlight colour for it. Only if the agent is still enabled
    /// does it resume or stop the agent and set its speed.
    /// </summary>
    private void SetNavAgentTo(AbeilleState _state)
    {
        this.abeilleState = _state;
        switch (_state)
        {
            case AbeilleState.Patrouille:
                spotLight.color = Color.white;
                if (navAgent.enabled)
                {
                    navAgent.isStopped = false;
                    navAgent.speed = speedPatrouille;
                }
                break;
            case AbeilleState.Poursuite:
                spotLight.color = Color.red;
                if (navAgent.enabled)
                {
                    navAgent.isStopped = false;
                    navAgent.speed = speedPoursuite;
                }
                break;
            case AbeilleState.Detection:
                spotLight.color = Color.yellow;
                if (navAgent.enabled)
                {
                    navAgent.isStopped = true;
                }
                break;
        }
    }
    public void BackToPatrouille()
    {
        SetNavAgentTo(AbeilleState.Patrouille);
    }

    public void PoursuiteJoueur()
    {
        SetNavAgentTo(AbeilleState.Poursuite);
    }

    public void DetectionJoueur()
    {
        SetNavAgentTo(AbeilleState.Detection);
    }
    #endregion

}
