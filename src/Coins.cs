/*
 * Plays a one-shot splash and sound on a pooled coin's first collision after each enable, and
 * spins the coin according to Fighter.isReversDirection.
 */
using UnityEngine;

public class Coins : MonoBehaviour {
    public Animator splash;
    public AudioSource sound;
    public Rigidbody2D rigid;
    bool onetime;

    /// <summary>
    /// Re-enabling the coin from the pool resets the splash and the one-collision guard.
    /// </summary>
    void OnEnable()
    {
        splash.SetTrigger("idle");
        onetime = false;
    }

    void OnCollisionEnter2D(Collision2D coll)
     { 
         if (!onetime)
         {
             if (Fighter.isReversDirection)
             {
                 rigid.AddTorque(-25);
             }
             else
             {
                 rigid.AddTorque(25);
             }
             splash.SetTrigger("show");
             sound.Play();
        }
         onetime = true;
     }
}
