using UnityEngine;

/// <summary>
/// Starts the main menu's lobby animation.
/// </summary>
public class AnimationLobby_Executor : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    public void Launch_MainMenuAnimation()
    {
        animator.SetTrigger("Launch");
    }
}
