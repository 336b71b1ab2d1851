/*
 * When the intro animator state is entered, it asks the GameController above the animator to set
 * up the intro. Pressing button A while in the state fires IntroFinished.
 */
using UnityEngine;

public class OnGameIntro : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponentInParent<GameController>().InitIntro();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        bool input = Input.GetButtonDown(GlobalDispenser.InputsController.ButtonA);

        if (input)
        {
            animator.SetTrigger("IntroFinished");
        }
    }
}
