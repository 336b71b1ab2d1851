/*
 * On entering this animator state, calls DetectionJoueur on the Abeille found on the animator or
 * its parents.
 */
using UnityEngine;

public class OnDetection : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
		Abeille abeille = animator.GetComponentInParent<Abeille>();
		abeille.DetectionJoueur();
    }
}
