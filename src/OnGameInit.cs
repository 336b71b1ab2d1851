/*
 * On entering this animator state, finds the scene's GameController and calls InitGame.
 */
using UnityEngine;


public class OnGameInit : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		FindObjectOfType<GameController>().InitGame();
    }
	
}
