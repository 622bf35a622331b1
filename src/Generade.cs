/*
 * Handles a grenade that starts kinematic. On first contact with a Ground- or Wall-tagged object
 * it asks the assigned Fighter to explode at its position and turns its rigidbody non-kinematic.
 * It then plays the blast effect and sound and is moved far away rather than destroyed.
 */
using UnityEngine;

public class Generade : MonoBehaviour {
    public Rigidbody rigidBody;
    public ParticleSystem effect;
    public Fighter detective;

    void Start() {
        rigidBody.isKinematic = true;
    }

    private void OnCollisionEnter(Collision other) {
        Debug.Log(other.transform.tag + "" + other.transform.name);
        if (other.transform.tag == "Ground" || other.transform.tag == "Wall") {
            detective.Explode(transform.position);
            rigidBody.isKinematic = false;
            effect.transform.position = transform.position;
            transform.position = new Vector3(-100, 100, 0);
            effect.Play();
            Sound.Play(SoundsKinds.Grenade);
        }
    }
}
