/*
 * Plays the gun's shoot animation on Spine track 0 and tracks a simple Shoot/Idle state. Start
 * caches the Spine state and marks the gun idle. Shoot plays the clip once, and on its Complete
 * event Idle resets the state so the next Shoot is accepted.
 */
using UnityEngine;
using Spine.Unity;



public class Gun : MonoBehaviour
{
    [SerializeField] Transform muzzle;

    public Vector3 MuzzlePosition => muzzle.position;


    [Spine.Unity.SpineAnimation]
    [SerializeField]
    string shootAnim;

    private SkeletonAnimation skeletonAnimation;

    public Spine.AnimationState spineAnimationState;
    public Spine.Skeleton skeleton;


    [SerializeField]
    GunState gunState;

    void Start()
    {
        skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
        spineAnimationState = skeletonAnimation.AnimationState;
        skeleton = skeletonAnimation.Skeleton;
        Idle();
    }
    [ContextMenu("Shoot")]
    public void Shoot()
    {
        // A shot already playing is not restarted.
        if (gunState != GunState.Shoot)
        {
            gunState = GunState.Shoot;
            var tE =spineAnimationState.SetAnimation(0, shootAnim, false);
            tE.Complete += _trackentry => Idle();
        }
    }

    /// <summary>
    /// Only resets the state, and no animation is set here.
    /// </summary>
    public void Idle()
    {
        if (gunState != GunState.Idle)
        {
            gunState = GunState.Idle;
        }
    }
}
