/*
 * Plays game sound effects from a static array that Awake fills from the Inspector list, so any
 * script can call Sound.Play without a reference. The array is shared, so the last Sound to run
 * Awake supplies it. Play maps each SoundsKinds value to a fixed index, so clips must keep that
 * order and hold at least 31 entries (indices 0 to 30) for every case to play.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{
    public AudioSource[] clips;
    static AudioSource[] audios;
    void Awake()
    {
        audios = new AudioSource[clips.Length];
        for (int i = 0; i < clips.Length; i++)
        {
            audios[i] = clips[i];
        }
    }
    public static void Play(SoundsKinds kind)
    {
        // The early return keeps calls outside Play mode from touching audios, which only Awake
        // fills.
        if (!Application.isPlaying)
            return;
        switch (kind)
        {
            case SoundsKinds.EnemyDie:
                audios[0].Play();
                break;
            case SoundsKinds.Block:
                audios[1].Play();
                break;
            case SoundsKinds.Beat:
                // Pitch is set before Play so each beat sounds between 0.9 and 1.1 of normal.
                audios[2].pitch = Random.Range(0.9f, 1.1f);
                audios[2].Play();
                break;
            case SoundsKinds.Reborn:
                audios[3].Play();
                break;
            case SoundsKinds.Click:
                audios[4].Play();
                break;
            case SoundsKinds.Counter:
                audios[5].Play();
                break;
            case SoundsKinds.Hero_01:
                audios[6].Play();
                break;
            case SoundsKinds.Hero_02:
                audios[7].Play();
                break;
            case SoundsKinds.Hero_03:
                audios[8].Play();
                break;
            case SoundsKinds.Enemy:
                // The int overload excludes its maximum, so one of indices 9 to 15 plays, seven
                // clips in all.
                int goonsound = Random.Range(9, 16);
                audios[goonsound].Play();
                break;
            case SoundsKinds.Slap:
                audios[16].Play();
                break;
            // Indices here do not follow case order: gold is 17, Clapper 18, Action 19 and Cut 20.
            case SoundsKinds.Action:
                audios[19].Play();
                break;
            case SoundsKinds.Cut:
                audios[20].Play();
                break;
            case SoundsKinds.gold:
                audios[17].Play();
                break;
            case SoundsKinds.Clapper:
                audios[18].Play();
                break;
            case SoundsKinds.WinMusic:
                audios[21].Play();
                break;
            case SoundsKinds.wrapped:
                audios[22].Play();
                break;
            case SoundsKinds.Zaye:
                audios[23].Play();
                break;
            case SoundsKinds.Arbade:
                audios[24].Play();
                break;
            case SoundsKinds.Pekhe:
                audios[25].Play();
                break;
            case SoundsKinds.Scream:
                audios[26].Play();
                break;
            case SoundsKinds.Evidence:
                audios[27].Play();
                break;
            case SoundsKinds.Stairs:
                audios[28].Play();
                break;
            case SoundsKinds.SlideDown:
                audios[29].Play();
                break;
            case SoundsKinds.Grenade:
                audios[30].Play();
                break;
        }
    }
}
