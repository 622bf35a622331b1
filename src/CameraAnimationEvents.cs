/*
 * Attached to Animator states, it calls static Fighter hooks when a state exits. It calls
 * SlideDone, ResetTimescale and ZoomBack in that order, each only if its Inspector flag is set.
 */
using UnityEngine;

public class CameraAnimationEvents : StateMachineBehaviour
{

    public bool resetTimeScale;
    public bool backgroundSlide;
    public bool ZoomBack;

    public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {    
        if (backgroundSlide)
            Fighter.SlideDone();
        if (resetTimeScale)
            Fighter.ResetTimescale();
        if(ZoomBack)
            Fighter.ZoomBack();
    }


}
