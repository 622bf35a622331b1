/*
 * Fires the "show" trigger on the assigned fade animator when OverFade is reached by message or
 * animation event.
 */
using UnityEngine;

public class Door : MonoBehaviour {
    public Animator overFade;

    private void OverFade() {
        overFade.SetTrigger("show");
    }
}
