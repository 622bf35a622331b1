/*
 * Controls a fixed enemy spot that swings its facing between 0 and -180 degrees every
 * changeStateSpeed seconds, cueing "wantToTurn" one second before each turn. DeispatchAnimator,
 * reached by message, starts the death animation and detaches the body. Three seconds later the
 * body is destroyed with an effect and this script stops. The linked door is hidden at start;
 * DestroyBelongedItem removes the linked item and reveals the door.
 */
using UnityEngine;

public class FightSpotAi : MonoBehaviour {
    private int changeStateSpeed = 10;
    public Animator animator;
    public ParticleSystem destroyEnemyEffect;
    public GameObject belongedItem;
    public GameObject belongedDoor;
    private float targetAngle;
    private float stateTimer;
    private bool oneTimeWantToTurn;

    private void DestroyBelongedItem() {
        if (belongedItem)
            Destroy(belongedItem);
        if (belongedDoor)
            belongedDoor.SetActive(true);
    }

    private void OnDrawGizmosSelected() {
        Gizmos.color = Color.green;
        if (belongedItem)
            Gizmos.DrawLine(transform.position + Vector3.up * 3, belongedItem.transform.position);

        Gizmos.color = Color.magenta;
        if (belongedDoor)
            Gizmos.DrawLine(transform.position + Vector3.up * 3, belongedDoor.transform.position);
    }

    void Start() {
        if (belongedDoor)
            belongedDoor.SetActive(false);
        targetAngle = 0;
    }

    void DeispatchAnimator() {
        animator.SetTrigger("die");
              Sound.Play(SoundsKinds.Beat);
        // Detaching stops the dying body from following this spot's rotation.
        animator.transform.parent = null;
        Invoke("Die", 3);
        Invoke("DieSound", 0.7f);
    }

    private void DieSound() {
        Sound.Play(SoundsKinds.EnemyDie);
    }

    private void Die() {
        destroyEnemyEffect.transform.position = animator.transform.position;
        destroyEnemyEffect.Play();
        Destroy(animator.gameObject);
        // Disabling stops Update, which would otherwise keep triggering the destroyed animator.
        this.enabled = false;
    }

    void Update() {
        stateTimer += Time.deltaTime;
        if(stateTimer > changeStateSpeed) {
            ChangeDirection();
        }
        // Fires once per cycle, at 9 of the 10 seconds; the flag blocks repeats until
        // ChangeDirection clears it on reset.
        if(stateTimer > changeStateSpeed - 1 && !oneTimeWantToTurn) {
            animator.SetTrigger("wantToTurn");
            oneTimeWantToTurn = true;
        }
        // LerpAngle takes the shorter way round, so each turn eases in over several frames at a
        // rate of 7 per second.
        float moveAngle = Mathf.LerpAngle(transform.eulerAngles.y, targetAngle, Time.deltaTime * 7);
        transform.eulerAngles = new Vector3(0, moveAngle, 0);
    }

    private void ChangeDirection() {
        // eulerAngles.y reads back in 0 to 360, so -180 returns as 180. A yaw near 0 turns toward
        // -180, and anything else turns back to 0. Example: yaw 3 or 359.99 targets -180, and yaw
        // 180 targets 0.
        if (Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.y, 0)) < 10)
            targetAngle = -180f;
        else
            targetAngle = 0f;
        stateTimer = 0;
        oneTimeWantToTurn = false;
    }
}
