/*
 * Handles a bullet's hit. On any collision it plays an impact sound and particle effect and moves
 * itself far off-screen. Enemy bullets send BulletDamage to a Player-tagged root, and hero bullets
 * send Damage(1) to an Enemy-tagged root. DeadTimeTrigger, sent by the shooter, removes the bullet
 * two seconds later.
 */
using UnityEngine;

public class Bullete : MonoBehaviour {
    public ParticleSystem effect;
    public bool bulletFromEnemy;

    private void DeadTimeTrigger() {
        Invoke("DestroyMe", 2);
    }

    private void DestroyMe() {
        CancelInvoke();
        Destroy(gameObject);
    }

    private void OnCollisionEnter(Collision other) {
        SoundGun.Play(GunSoundsKinds.Impact);
        effect.transform.position = transform.position;
        effect.Play();
        transform.position = new Vector3(-1000f, -1000f, -100f);
        if (bulletFromEnemy) {
            if (other.transform.tag == "Player") {
                other.transform.root.BroadcastMessage("BulletDamage", SendMessageOptions.DontRequireReceiver);
            }
        }
        else {
            if (other.transform.tag == "Enemy") {
                other.transform.root.BroadcastMessage("Damage", 1, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
