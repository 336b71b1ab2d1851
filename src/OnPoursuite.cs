/*
 * Every frame this animator state is active, calls PoursuiteJoueur on the Abeille on the animator
 * or its parents.
 */
using UnityEngine;

public class OnPoursuite : StateMachineBehaviour
{
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		Abeille abeille = animator.GetComponentInParent<Abeille>();
		abeille.PoursuiteJoueur();
    }
}
