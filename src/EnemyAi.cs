/*
 * Runs an enemy that fires aimed bullets at a given hero position and loses life to bullets and
 * explosions. Shoot spawns the bullet prefab, starts its two-second removal, aims it and pushes it
 * forward. RangedDamage turns blast distance into 1 to 3 points for Damage, which subtracts them
 * from three life points. At zero life the enemy plays its death animation, notifies its set-piece
 * trigger, releases its effect and is destroyed.
 */
using UnityEngine;

public class EnemyAi : MonoBehaviour {
    public AiState state;
    public GunFightMode gunFightMode;
    public WalkingDirection walkingDirection;
    public Animator animator;
    public Animator animatorAi;
    public SpriteRenderer spriteLampAi;
    public SetPieceTtrigger setPieceTrigger;
    public ParticleSystem destroyEffect;
    public Transform left;
    public Transform right;
    public bool oneTimeShoot;
    public Transform shootPoint;
    public Rigidbody bullete;
    public ParticleSystem GunParticle;
    public ParticleSystem GunFire;
    [Range(0f, 1f)]
    public float playerSpeed = 0.5f;
    private bool alive = true;
    private int life = 3;

    /// <summary>
    /// Detaching the left and right markers keeps their world positions fixed when the enemy itself
    /// moves.
    /// </summary>
    private void Awake() {
        left.parent = null;
        right.parent = null;
        oneTimeShoot = false;
    }

    private void Start() {
        transform.parent = null;
    }

    private void OnDrawGizmosSelected() {
        if (left == null || right == null)
            return;
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(transform.position + Vector3.up * 0.5f, right.position);
        Gizmos.DrawLine(transform.position + Vector3.up * 0.5f, left.position);

        if (gunFightMode == GunFightMode.HasAWAllRange)
            Gizmos.DrawWireSphere(transform.position, 1f);
        if (gunFightMode == GunFightMode.Standing)
            Gizmos.DrawWireSphere(transform.position + Vector3.up * 3f, 1f);
    }

    public void Shoot(Vector3 heroPose) {
        GameObject newBullete = Instantiate(bullete.gameObject, shootPoint.position, Quaternion.identity) as GameObject;
        Rigidbody newBulleteObject = newBullete.GetComponent<Rigidbody>();
       
        newBullete.SendMessage("DeadTimeTrigger", SendMessageOptions.DontRequireReceiver);
        // Measures the height of a point 2 units above the enemy relative to the hero, used to
        // tilt the muzzle flash. Example: enemy at y 5 and hero at y 1 give 6, so startRotation
        // becomes 0.6 facing right or -3.74 facing left.
        float verticalLook = transform.position.y + 2 - heroPose.y;
        if (newBulleteObject) {
            newBulleteObject.transform.LookAt(heroPose + Vector3.up * 2);
            
            newBulleteObject.AddRelativeForce(Vector3.forward * 500);
            // startRotation is in radians, so subtracting 3.14, about pi, turns the flash round to
            // face left.
            if (walkingDirection == WalkingDirection.Left)
                GunFire.startRotation = -verticalLook / 10 - 3.14f;
            else
                GunFire.startRotation = verticalLook / 10;
            GunParticle.Play();
            SoundGun.Play(GunSoundsKinds.Fire);
        }
    }

    /// <summary>
    /// Bands damage by distance from the blast: under 8 units deals 3, which kills a full-life
    /// enemy, under 12 deals 2, under 16 deals 1, and 16 or more deals nothing. Example: at 10
    /// units the enemy takes 2 and is left with 1 life.
    /// </summary>
    public void RangedDamage(Vector3 explodePose) {
        if (Vector3.Distance(transform.position, explodePose) < 8f)
            Damage(3);
        else if (Vector3.Distance(transform.position, explodePose) < 12f)
            Damage(2);
        else if (Vector3.Distance(transform.position, explodePose) < 16f)
            Damage(1);
    }

    /// <summary>
    /// Once alive is false, further hits return here, so the death sequence and EnemyDied run only
    /// once.
    /// </summary>
    private void Damage(int damage) {
        if (!alive)
            return;
        Sound.Play(SoundsKinds.Enemy);
        life -= damage;
        // Life starts at 3, so three single bullet hits or one close blast kill. Any value below 1
        // counts as dead, so overkill is handled the same way.
        if(life < 1) {
            alive = false;
            animator.SetBool("die", true);
            Sound.Play(SoundsKinds.EnemyDie);
            setPieceTrigger.EnemyDied();
            destroyEffect.transform.position = transform.position;
            // Unparenting the effect lets it keep playing after this object is destroyed 0.8
            // seconds later.
            destroyEffect.transform.parent = null;
            destroyEffect.Play();
            Invoke("DestroyMyObject", 0.8f);
        }
        else
            animator.SetTrigger("damage");
    }

    private void DestroyMyObject() {
        Destroy(gameObject);
    }
}
