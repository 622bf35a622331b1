/*
 * The Loading scene's loader: on Start it opens the scene that PlayerPrefs targetLevel names.
 * UpgradeManager.GoGame stores "FromUpgrade", which names no scene and goes to Game.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

    void Start() {
        string target = PlayerPrefs.GetString("targetLevel");
        if (target == "FromUpgrade")
            target = "Game";
        Application.LoadLevel(target);
    }
}
