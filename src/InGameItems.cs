/*
 * Makes a pickup clickable: a press sets Fighter's static evidence or key flag according to kind.
 * Show, reached by message or animation event, plays the item's reveal animation with an effect
 * three units above it.
 */
using UnityEngine;

public class InGameItems : MonoBehaviour {
    public Animator itemAnimation;
    public ParticleSystem effect;
    public ItemKinds kind;

    private void OnMouseDown() {
        if(kind == ItemKinds.Evidence)
            Fighter.clickedOnEvidence = true;
        if (kind == ItemKinds.Keys)
            Fighter.clickedOnKey = true;
    }

    private void Show() {
        itemAnimation.SetTrigger("show");
        effect.transform.position = itemAnimation.transform.position + Vector3.up * 3;
        effect.Play();
    }
}
