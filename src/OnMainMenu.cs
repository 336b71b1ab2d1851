/*
 * While this animator state runs, a press of button A on that frame starts the main-menu animation
 * on the parent GameController.
 */
using UnityEngine;

public class OnMainMenu : StateMachineBehaviour
{
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		bool wasPressed = Input.GetButtonDown(GlobalDispenser.InputsController.ButtonA);

		if(wasPressed)
		{
			animator.GetComponentInParent<GameController>().StartMainMenuAnimation();
		}
    }
}
