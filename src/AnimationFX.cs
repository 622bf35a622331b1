using UnityEngine;

public class AnimationFX : MonoBehaviour {
	public AudioSource Explode;
    public void Play(soundKinds kind) {
        switch(kind)
        {
            case soundKinds.Explosion:Explode.Play();
               break;
        }
    }
}
