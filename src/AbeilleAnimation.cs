/*
 * Plays the bee's Spine animations on track 0 and keeps a small state so the same clip is not
 * restarted. Start caches the animation state, picks one of two skins at random and starts the
 * looping walk. Attacks return to walking when they complete, and the death sequence chains the
 * hurt, zap and die clips through each clip's Complete callback. Walk is refused once the Die
 * state is reached, so the bee stays on its final clip.
 */
using Spine.Unity;
using UnityEngine;

public class AbeilleAnimation : MonoBehaviour
{
    private SkeletonAnimation skeletonAnimation;
    public Spine.AnimationState spineAnimationState;
    public Spine.Skeleton skeleton;

    [SerializeField]
    Transform mirrorRef;

    [SerializeField]
    BeezState beezState;

    [Spine.Unity.SpineAnimation]
    [SerializeField]
    string dieAnim;
    [Spine.Unity.SpineAnimation]
    [SerializeField]
    string walkAnim;
    [Spine.Unity.SpineAnimation]
    [SerializeField]
    string hurtAnim;

    [Spine.Unity.SpineAnimation]
    [SerializeField]
    string zapAnim;

    [Spine.Unity.SpineAnimation]
    [SerializeField]
    string attackAnim;
    void Start()
    {
        skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
        spineAnimationState = skeletonAnimation.AnimationState;
        skeleton = skeletonAnimation.Skeleton;


        //Test SKIN
        if (Random.value > 0.5f)
        {
            // Random.value lands above or at most 0.5 about equally often, so each skin is picked
            // with roughly even odds.
            skeletonAnimation.skeleton.SetSkin("Dumb");
        }
        else
        {
            skeletonAnimation.skeleton.SetSkin("Happy");
        }

        // The walk starts here, once the animation state has been fetched.
        Walk();
    }
    [ContextMenu("Walk")]
    public void Walk()
    {
        if (beezState != BeezState.Die)
        {
            beezState = BeezState.Walk;
            spineAnimationState.SetAnimation(0, walkAnim, true);
        }
    }
    [ContextMenu("Attack Animation")]
    public void Attack()
    {
        if (beezState != BeezState.Attack)
        {
            beezState = BeezState.Attack;
            var tE = spineAnimationState.SetAnimation(0, attackAnim, false);
            
            // On completion the walk loop resumes, unless the death chain has already reached Die.
            tE.Complete += _te => Walk();
        }
    }

    [ContextMenu("Die Animation")]
    public void DieAnimation()
    {
        // Starts the Hurt, Zap, Die chain, and each later step is entered only from the previous
        // clip's Complete event.
        Hurt();
    }

    private void Hurt()
    {
        if (beezState != BeezState.Hurt)
        {
            beezState = BeezState.Hurt;
            var tE =spineAnimationState.SetAnimation(0, hurtAnim, false);
            tE.Complete += _te => Zap();
        }
    }

    private void Zap()
    {
        if (beezState != BeezState.Zap)
        {
            beezState = BeezState.Zap;
            var tE = spineAnimationState.SetAnimation(0, zapAnim, false);
            tE.Complete += _te => Die();
        }
    }

    private void Die()
    {
        if (beezState != BeezState.Die)
        {
            beezState = BeezState.Die;
            spineAnimationState.SetAnimation(0, dieAnim, false);
        }
    }
}
