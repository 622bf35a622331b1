/*
 * Holds a character at a set height above the ground. It raycasts down from this object and eases
 * it toward the hit point plus height, then places Poser characterHeightReverse below it. A gap of
 * more than 5 units counts as a jump down: the object sinks gradually and JumpDown is sent once.
 * AfterJumpDown and a landing sound follow when the gap closes. KeepMeOnTheGround uses
 * Time.deltaTime, so it is built for per-frame calls from another script.
 */
using UnityEngine;

public class GroundTest : MonoBehaviour {
    public Transform Poser;
    public GameManager gameManager;
    public LayerMask groundLayer;
    private Ray ray;
    public int speed = 10;
    public float height = 4;
    public float characterHeightReverse = 1.2f;
    public int heightSmooth = 4;
    public float rayLenght = 0.5f;
    public float rayRange = 1f;
    bool jumpDown;

    /// <summary>
    /// Returns true on any hit in groundLayer but fills hitPoint only for Ground-tagged objects.
    /// Otherwise hitPoint stays zero.
    /// </summary>
    private bool Test(out Vector3 hitPoint) {
        hitPoint = Vector3.zero;
        ray = new Ray(transform.position, -transform.up * rayLenght);
        RaycastHit info;
        if (Physics.Raycast(ray, out info, rayRange, groundLayer)) {

            if (info.transform.tag == "Ground")
                hitPoint = info.point;
            return true;
        }
        return false;
    }

    private void OnDrawGizmosSelected() {
        Debug.DrawRay(ray.origin, ray.direction, Color.red, rayLenght);
    }

    public void KeepMeOnTheGround() {
        Vector3 target;

        // test our character is grounded
        Test(out target);
        // The result of Test is ignored: with no usable hit, target is zero and the goal becomes
        // world y equal to height.
        Vector3 pos = new Vector3(Poser.position.x, target.y + height, Poser.position.z);
        float dif = transform.position.y - pos.y;
        // Example: at y 12 with a goal of 4, dif is 8, which exceeds 5. The target then becomes
        // one seventh of a unit below the current position, so the fall is gradual instead of
        // snapping down.
        if(dif > 5) {
            // we are going down haha
            pos = transform.position + Vector3.down / 7;
            if(!jumpDown) {
                jumpDown = true;
                Sound.Play(SoundsKinds.Hero_02);
                Poser.SendMessage("JumpDown", SendMessageOptions.DontRequireReceiver);
            }
        }
        else {
            if(jumpDown) {
                Poser.SendMessage("AfterJumpDown", SendMessageOptions.DontRequireReceiver);
                jumpDown = false;
                Sound.Play(SoundsKinds.Block);
            }
        }
        transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * heightSmooth);
        Poser.position = new Vector3(Poser.position.x, transform.position.y - characterHeightReverse, Poser.position.z);
    }
}
