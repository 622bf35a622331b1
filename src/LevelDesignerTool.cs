/*
 * Holds a LevelDesigner reference, a colour and a handle size as inspector settings.
 */
using UnityEngine;

public class LevelDesignerTool : MonoBehaviour {

    public LevelDesigner leveldesigner;
    public Color myColor = Color.white;
    public float handleSize = 1f;


    void Start() {

    }

    private void OnDrawGizmos() {
    }

}
