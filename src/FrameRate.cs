/*
 * Shows a smoothed frame time and frame rate. Each frame moves the average 10% toward the newest
 * delta; for example, an average of 0.020 and a frame of 0.010 give 0.019.
 */
using UnityEngine.UI;
using UnityEngine;

public class FrameRate : MonoBehaviour {
    private float deltaTime = 0.0f;
    public Text fpsText;

    void Update() {
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        fpsText.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
    }
}
