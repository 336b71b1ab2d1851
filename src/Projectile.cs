/*
 * Moves a glowing shot in a straight line once given a direction and stops it at the first
 * collider on the chosen layers. Each frame the step is planned, swept with a sphere cast, then
 * applied; a hit kills any Abeille it belongs to, triggers an impact effect and removes the shot
 * half a second later. Shots that hit nothing are destroyed after five seconds.
 */
using UnityEngine;
using DG.Tweening;

public class Projectile : MonoBehaviour
{
    [SerializeField]
    private LayerMask layerMask;
    [SerializeField]
    private float projectileSpeed;

    private Vector3 projectileDirection;
    private bool projectileIsInitialized;
    private Vector3 plannedMovement;

    private void Start()
    {
        Glow();
        Destroy(gameObject, 5);
    }

    void Glow()
    {
        Sequence seq = DOTween.Sequence();
        // The scale pulse goes 1 to 2 to 1 over 0.4 seconds and repeats forever, since
        // SetLoops(-1) means infinite loops.
        seq.Append(transform.DOScale(Vector3.one * 2, 0.2f)).Append(transform.DOScale(Vector3.one, 0.2f)).SetLoops(-1);
    }

    public void InitWithDirection( Vector3 _movementDirection )
    {
        projectileIsInitialized = true;
        projectileDirection = _movementDirection;
    }

    void Update()
    {
        // Nothing moves until InitWithDirection sets the direction, which PlayerWeapon calls right
        // after spawning.
        if (projectileIsInitialized)
        {
            // Example: speed 10 at 0.02 s per frame gives a 0.2-unit step, and the cast sweeps
            // exactly that length.
            plannedMovement = projectileDirection * projectileSpeed * Time.deltaTime;
            CheckForCollision();
            Move();
        }
    }

    void Move()
    {
        transform.localPosition += plannedMovement;
    }

    void CheckForCollision()
    {
        RaycastHit hit;
        float radius = 0.05f;
        bool hitSomething = Physics.SphereCast(transform.position, radius, plannedMovement, out hit, plannedMovement.magnitude, layerMask);
        
        if (hitSomething)
        {
            Abeille abeille = hit.collider.GetComponentInParent<Abeille>();
            if (abeille != null)
            {
                abeille.Die();
            }
            CreateImpactAndDestroy(hit.point);
        }
    }

    void CreateImpactAndDestroy(Vector3 _position)
    {
        Destroy(this.gameObject, 0.5f);
        // Clearing the flag stops further casts and movement while the object waits out its
        // destruction delay.
        projectileIsInitialized = false;

        ParticleManager particleManager = FindObjectOfType<ParticleManager>();
        particleManager.Trigger_ShootCollision(_position);
    }
}
