/*
 * Builds the open world's stages one after another along x. ResetStage starts over with the first
 * stage prefab at x 0; NextStage builds the following one stagesSteps further on, and nothing once
 * the prefabs run out.
 */
using UnityEngine;

public class LevelDesigner : MonoBehaviour {
    public GameObject[] stages;
    public float stagesSteps;
    public int currentStage;

    public void ResetStage() {
        currentStage = 0;
        BuildStage();
    }

    public void NextStage() {
        if (currentStage + 1 >= stages.Length)
            return;
        currentStage++;
        BuildStage();
    }

    private void BuildStage() {
        Instantiate(stages[currentStage], new Vector3(currentStage * stagesSteps, 0, 0), Quaternion.identity);
    }
}
