/*
 * Plays gun sounds with the same static pattern. Awake copies clips into a shared array, and Play
 * picks index 0 for Fire, 1 for Reload and 2 for Impact.
 */
using UnityEngine;

public class SoundGun : MonoBehaviour
{
    public AudioSource[] clips;
    static AudioSource[] audios;

    void Awake()
    {
        // Each SoundGun's Awake replaces the array for every caller.
        audios = new AudioSource[clips.Length];
        for (int i = 0; i < clips.Length; i++)
        {
            audios[i] = clips[i];
        }
    }

    public static void Play(GunSoundsKinds kind)
    {
        switch (kind)
        {
            case GunSoundsKinds.Fire:
                audios[0].Play();
                break;
            case GunSoundsKinds.Reload:
                audios[1].Play();
                break;
            case GunSoundsKinds.Impact:
                audios[2].Play();
                break;
        }
    }
}
