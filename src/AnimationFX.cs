/*
 * Plays the Explode audio source for soundKinds.Explode; any other kind does nothing.
 */
using UnityEngine;

public class AnimationFX : MonoBehaviour {
	public AudioSource Explode;
    public void Play(soundKinds kind) {
        switch(kind)
        {
            case soundKinds.Explode:Explode.Play();
               break;
        }
    }
}
