/*
 * Destroys the animated object once the length of the animation state just entered has passed.
 */
using UnityEngine;

public class AnimationAutoDestroy : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Destroy(animator.gameObject, stateInfo.length);
    }
}
