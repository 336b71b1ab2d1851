/*
 * Drives a Spine-animated player body. Move steps a Rigidbody along a thrust vector, Stop zeroes
 * its velocity, and Die plays a slowed one-shot animation and raises OnPlayerDied when it ends.
 * Each state change picks one of nine inspector-set animation names by pairing the state (idle,
 * walk or die) with the parent Player's current honey level. Start must run first: it caches the
 * Player, SkeletonAnimation and Rigidbody, then calls Stop to enter Idle. Once Die clears isAlive,
 * Move and Stop do nothing.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

public class PlayerMovement : MonoBehaviour
{
    private enum PlayerState
    {
        /// <summary>
        /// None is the state only before Start; Stop moves it to Idle, and UpdateAnim throws while
        /// it is None.
        /// </summary>
        None,

        Idle,
        Walk,
        Die
    }

    /// <summary>
    /// Invoked with no arguments from Disappear when the death track completes; a null delegate is
    /// skipped.
    /// </summary>
    public UnityAction OnPlayerDied;

    private Rigidbody rBody;

    [SerializeField]
    private float playerSpeed;

    [SpineAnimation(), SerializeField]
    private string dieAnimFull;

    [SpineAnimation(), SerializeField]
    private string idleAnimFull;

    [SpineAnimation(), SerializeField]
    private string walkAnimFull;

    [SpineAnimation(), SerializeField]
    private string dieAnimMedium;

    [SpineAnimation(), SerializeField]
    private string idleAnimMedium;

    [SpineAnimation(), SerializeField]
    private string walkAnimMedium;

    [SpineAnimation(), SerializeField]
    private string dieAnimEmpty;

    [SpineAnimation(), SerializeField]
    private string idleAnimEmpty;

    [SpineAnimation(), SerializeField]
    private string walkAnimEmpty;

    private SkeletonAnimation skeletonAnimation;

    public Spine.AnimationState spineAnimationState;

    public Skeleton skeleton;

    [SerializeField]
    private Transform mirrorRef;

    private PlayerState playerState;

    private Player player;

    private bool isAlive = true;

    /// <summary>
    /// Read on each animation choice, so a honey change shows only on the next state change or
    /// UpdateAnim call.
    /// </summary>
    private HoneyLevel HoneyLevel => player.HoneyLevel;

    private void Start()
    {
        player = GetComponentInParent<Player>();

        skeletonAnimation = GetComponentInChildren<SkeletonAnimation>();

        rBody = GetComponent<Rigidbody>();

        spineAnimationState = skeletonAnimation.AnimationState;

        skeleton = skeletonAnimation.Skeleton;

        playerState = PlayerState.None;
        // Because playerState is None here, firstCall in Stop is true, so the idle animation
        // starts at once.
        Stop();
    }

    /// <summary>
    /// Maps the honey level to its walk animation; any other level throws instead of returning the
    /// empty default.
    /// </summary>
    string GetWalkAnimFromHoneyLevel(HoneyLevel _state)
    {
        string toReturn = string.Empty;

        switch (_state)
        {
            case HoneyLevel.Full:
                toReturn = walkAnimFull;
                break;
            case HoneyLevel.Medium:
                toReturn = walkAnimMedium;
                break;
            case HoneyLevel.Empty:
                toReturn = walkAnimEmpty;
                break;
            default:
                throw new System.Exception("Honey level not implemented");
        }

        return toReturn;
    }

    /// <summary>
    /// Same mapping as the walk getter, for the looping idle clips.
    /// </summary>
    string GetIdleAnimFromHoneyLevel(HoneyLevel _state)
    {
        string toReturn = string.Empty;

        switch (_state)
        {
            case HoneyLevel.Full:
                toReturn = idleAnimFull;
                break;
            case HoneyLevel.Medium:
                toReturn = idleAnimMedium;
                break;
            case HoneyLevel.Empty:
                toReturn = idleAnimEmpty;
                break;
            default:
                throw new System.Exception("Honey level not implemented");
        }
        return toReturn;
    }

    /// <summary>
    /// Same mapping again, for the death clips used by Die and UpdateAnim.
    /// </summary>
    string GetDieAnimFromHoneyLevel(HoneyLevel _state)
    {
        string toReturn = string.Empty;

        switch (_state)
        {
            case HoneyLevel.Full:
                toReturn = dieAnimFull;
                break;
            case HoneyLevel.Medium:
                toReturn = dieAnimMedium;
                break;
            case HoneyLevel.Empty:
                toReturn = dieAnimEmpty;
                break;
            default:
                throw new System.Exception("Honey level not implemented");
        }

        return toReturn;
    }

    /// <summary>
    /// Replays the current state's animation for the current honey level; idle and walk loop, the
    /// death plays once. It throws while the state is still None.
    /// </summary>
    public void UpdateAnim()
    {
        switch (playerState)
        {
            case PlayerState.Idle:
                string idleAnim = GetIdleAnimFromHoneyLevel(HoneyLevel);
                spineAnimationState.SetAnimation(0, idleAnim, true);
                break;
            case PlayerState.Walk:
                string walkAnim = GetWalkAnimFromHoneyLevel(HoneyLevel);
                spineAnimationState.SetAnimation(0, walkAnim, true);
                break;
            case PlayerState.Die:
                string dieAnim = GetDieAnimFromHoneyLevel(HoneyLevel);
                spineAnimationState.SetAnimation(0, dieAnim, false);
                break;
            default:
                throw new System.Exception("Cannot understand plyaer state");
        }
    }

    [ContextMenu("Die")]
    public void Die()
    {
        // The isAlive check alone already blocks a second call, so the death runs once.
        if (isAlive && playerState != PlayerState.Die)
        {
            isAlive = false;

            playerState = PlayerState.Die;
            string dieAnim = GetDieAnimFromHoneyLevel(HoneyLevel);
            TrackEntry track = spineAnimationState.SetAnimation(0, dieAnim, false);

            // Plays the death at 0.15 speed, so a one-second clip takes about 6.7 seconds before
            // Complete fires.
            track.timeScale = 0.15F;

            // Complete fires when the non-looping clip ends, handing control to Disappear and the
            // OnPlayerDied listeners.
            track.Complete += Disappear;
        }
    }

    void Disappear(TrackEntry trackEntry)
    {
        if (OnPlayerDied != null)
        {
            OnPlayerDied();
        }
    }

    [ContextMenu("Move")]
    public void Move(Vector3 _thrust)
    {
        if (isAlive)
        {
            // Clearing velocity stops leftover physics motion adding to the step below. The step
            // is thrust times speed times frame time: thrust (1,0,0), speed 5 and 0.02 s give 0.1
            // units.
            rBody.velocity = Vector3.zero;
            rBody.MovePosition(transform.position + (_thrust * playerSpeed * Time.deltaTime));

            // A positive x faces the default way at scale 1; zero or negative x mirrors with -1,
            // so a purely vertical thrust also mirrors.
            mirrorRef.localScale = _thrust.x > 0 ? Vector3.one : new Vector3(-1, 1, 1) ;

            // The walk clip starts only on entering Walk, so calling Move every frame does not
            // restart it.
            if (playerState != PlayerState.Walk)
            {
                playerState = PlayerState.Walk;

                string walkAnim = GetWalkAnimFromHoneyLevel(HoneyLevel);
                spineAnimationState.SetAnimation(0, walkAnim, true);
            }
        }
    }

    [ContextMenu("Stop")]
    public void Stop()
    {
        if (isAlive)
        {
            // This is true when leaving Walk or None, so repeated Stop calls while idle only clear
            // velocity.
            bool firstCall = playerState != PlayerState.Idle && playerState != PlayerState.Die;

            rBody.velocity = Vector3.zero;

            if (firstCall)
            {
                playerState = PlayerState.Idle;

                string idleAnim = GetIdleAnimFromHoneyLevel(HoneyLevel);
                spineAnimationState.SetAnimation(0, idleAnim, true);
            }
        }
    }
}
