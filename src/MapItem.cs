/*
 * Drives one level button on a campaign map page. UpdateMap reads saved progress and stars for the
 * campaign chosen by kind and shows the button as played with stars, as the current level, or
 * locked. LoadLevel rejects ids above the shipped maximum and locked levels. Otherwise it saves
 * mode and selected level, tells the StoryManager and asks the MapManager to load the matching
 * scene. UpdateMap must run first, since it sets the id and state that LoadLevel reads.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapItem : MonoBehaviour {
    public GameKind kind;
    public Text mapNumber;
    public GameObject[] stars;
    public GameObject lockImage;
    public GameObject lastMap;
    public MapManager mapManager;
    private bool Played;
    private bool isCurrentLevel;
    private int ownedStars;
    private int myId;
    public StoryManager storyManager;

    public void UpdateMap(int id) {
        string starKey = string.Empty;
        int currentMapId = 0;
        switch (kind) {
            case GameKind.LootiWar:
                starKey = "LevelStar" + id;
                // The saved value plus one is the current level. Example: with 3 saved, id 4 is
                // current, ids 1 to 3 are played, and 5 and up are locked.
                currentMapId = PlayerPrefs.GetInt("level") + 1;
                break;
            case GameKind.Polici:
                starKey = "LevelPoliciStar" + id;
                currentMapId = PlayerPrefs.GetInt("policiLevel") + 1;
                break;
        }
        ownedStars = PlayerPrefs.GetInt(starKey);
        Played = currentMapId > id;
        isCurrentLevel = currentMapId == id;
        myId = id;
        // Needs at least three star objects. Every indicator is cleared first, so a button reused
        // on another page keeps nothing from before.
        for (int i = 0; i < 3; i++) {
            stars[i].SetActive(false);
        }
        lockImage.SetActive(false);
        lastMap.SetActive(false);

        if (Played) {
            for (int i = 0; i < 3; i++) {
                stars[i].SetActive(ownedStars > i);
            }
            mapNumber.text = "" + id;
        }
        else if (isCurrentLevel) {
            mapNumber.text = "" + id;
            lastMap.SetActive(true);
        }
        else {
            lockImage.SetActive(true);
            mapNumber.text = "";
        }
    }

    public void LoadLevel() {
        int maxLevel = mapManager.maximumLevel;
        if (kind == GameKind.Polici)
            maxLevel = mapManager.maximumLevelDetective - 1;
        // Example: for Polici with maximumLevelDetective 5, maxLevel is 4, so id 6 (6-1=5, above
        // 4) shows the update alert while id 5 passes. For LootiWar with maximumLevel 20, ids up
        // to 21 pass.
        if((myId -1) > maxLevel) {
            mapManager.updateAlert.SetTrigger("show");
            mapManager.block.Play();
            return;
        }
        if (!Played && !isCurrentLevel) {
            return;
        }
        switch (kind) {
            case GameKind.LootiWar:
                if (isCurrentLevel)
                    PlayerPrefs.SetString("GameMode", "LootiwarLastLevel");
                else
                    PlayerPrefs.SetString("GameMode", "LootiwarReplay");
                PlayerPrefs.SetInt("SelectedLevel", myId);
                break;
            case GameKind.Polici:
                if (isCurrentLevel)
                    PlayerPrefs.SetString("GameMode", "DetectiveLastLevel");
                else
                    PlayerPrefs.SetString("GameMode", "DetectiveReplay");
                PlayerPrefs.SetInt("DetectiveSelectedLevel", myId);
                break;
        }
        // StoryManager takes a zero-based index, one below the level id.
        int storyId = myId - 1;
        storyManager.SetSelectedLevel(storyId);
        lastMap.SetActive(false);
        switch (kind) {
            case GameKind.LootiWar:
                mapManager.LoadTargetLevel("Story");
                break;
            case GameKind.Polici:
                mapManager.LoadTargetLevel("GunGame");
                break;
        }
    }
}
