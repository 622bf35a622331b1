/*
 * Runs the map screen: a main panel plus two paged level grids, one per campaign, whose MapItem
 * buttons it refreshes from saved progress. Start fills both grids with page 0 and shows the
 * current and maximum level counts and the record. It also sets the medal and tip for the saved
 * super power and the new-content tickets. Every launch writes its destination and mode to
 * PlayerPrefs, fades, and switches to the Loading scene two seconds later. subPage and
 * OnetimeOpenPage drive back navigation and block a second opening.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class MapManager : MonoBehaviour {
    public Transform scrollableObjects;
    /// <summary>
    /// Horizontal bounds for the local x of scrollableObjects, enforced by Limits.
    /// </summary>
    public int maxPose;
    public int minPose = 800;
    public Animator fader;
    public Animator mapTransition;
    public Animator[] tickets;
    public Image[] buttons;
    public Sprite onSprite;
    public Sprite offSprite;
    public GameObject[] endlessAssets;
    public Text endlessTip;
    public Text myLootiwarLevel;
    public Text maxLevel; // of lootiwar levels
    public Text recordText; // of lootiwar levels
    public GameObject[] MedalImages;
    public GameObject ContinueLootiWarCaution;
    public AudioSource click;
    public AudioSource block;
    public Animator updateAlert;
    private bool subPage;
    private bool OnetimeOpenPage; // incase hero hits twice! :D
    public MapItem[] mapItem;
    public MapItem[] mapItemPolici;
    public int maximumLevel = 20;
    public int maximumLevelDetective = 5;
    public GameObject mapsPanel;
    public GameObject mapsPoliciPanel;
    public GameObject mainPanel;
    /// <summary>
    /// Per-map new-content flags, loaded from NewMap0 to NewMap9 in Start. tickets needs at least
    /// as many entries, since both are indexed together.
    /// </summary>
    public bool[] isNewMap = new bool[10];
    public int currentPage;
    public Image[] pageImages;
    public Image[] pageImagesPolici;
    public Color onColor;
    public Color offColor;

    public GameObject particleHihscores;

    /// <summary>
    /// page is a direction: positive moves up to page 4, negative moves down to 0, and 0 only
    /// redraws. A step past either end plays the block sound and changes nothing. Each page covers
    /// 20 ids, so on page 2 the first button is level 41. Both page-indicator arrays need an entry
    /// for each page from 0 to 4.
    /// </summary>
    public void MapNextPage(int page) {
       
        if (currentPage < 4 && page > 0) {
            currentPage++;
            
        }
        else if (currentPage > 0 && page < 0)
            currentPage--;
        else if (page != 0) {
            block.Play();
            return;
        }
        click.Play();
        mapTransition.SetTrigger("show");
        foreach (Image img in pageImages) {
            img.color = offColor;
        }
        pageImages[currentPage].color = onColor;

        foreach (Image img in pageImagesPolici) {
            img.color = offColor;
        }
        pageImagesPolici[currentPage].color = onColor;

        for (int i = 0; i < mapItem.Length; i++) {
            mapItem[i].UpdateMap( (i + 1) + currentPage * 20);
        }
        for (int i = 0; i < mapItemPolici.Length; i++) {
            mapItemPolici[i].UpdateMap((i + 1) + currentPage * 20);
        }
    }

    void Start() {
        currentPage = 0;
        for (int i = 0; i < mapItem.Length; i++) {
            mapItem[i].UpdateMap(i + 1);
        }
        for (int i = 0; i < mapItemPolici.Length; i++) {
            mapItemPolici[i].UpdateMap(i + 1);
        }
        mainPanel.SetActive(true);
        mapsPanel.SetActive(false);
        mapsPoliciPanel.SetActive(false);
        // Shows the saved level plus one, the level the player is on now.
        int currentLevel = PlayerPrefs.GetInt("level") + 1;
        myLootiwarLevel.text = currentLevel  + " مرحله".faConvert();

        // The displayed total is maximumLevel plus one, and maximumLevel is also written to
        // PlayerPrefs.
        int levels = maximumLevel+  1;
        maxLevel.text =  levels + " تعداد مراحله".faConvert();
        PlayerPrefs.SetInt("maximumLevel", maximumLevel);

        // Starts the scroll strip at its maxPose end, with y at -170.
        scrollableObjects.transform.localPosition = new Vector3(maxPose, -170f, 0);
        fader.SetTrigger("show");

        for (int i = 0; i < isNewMap.Length; i++) {
            isNewMap[i] = PlayerPrefs.GetInt("NewMap" + i) == 1;
            if (tickets[i] != null)
                tickets[i].gameObject.SetActive(isNewMap[i]);
        }
        // The continue caution is shown while the saved level is at or below maximumLevel.
        ContinueLootiWarCaution.SetActive(PlayerPrefs.GetInt("level") <= maximumLevel);
        // medal
        int SuperPower = StoryManager.SuperPowerToInt(PlayerPrefs.GetString("SuperPower"));
        Debug.Log("super power = " + PlayerPrefs.GetString("SuperPower"));
        foreach (GameObject img in MedalImages) {
            img.SetActive(false);
        }
        if(SuperPower > -1)
        MedalImages[SuperPower].SetActive(true);
        // highscore
        recordText.text = PlayerPrefs.GetString("HighScore");
        // endLess tip
        if (SuperPower > -1) {
            switch (SuperPower) {
                case 0:
                    endlessTip.text = "استقامت بالا".faConvert();
                    break;
                case 1:
                    endlessTip.text = "پخ راحتتر".faConvert();
                    break;
                case 2:
                    endlessTip.text = "قدرت بالای ضربه".faConvert();
                    break;
                case 3:
                    endlessTip.text = "چک راحتتر".faConvert();
                    break;
            }
        }
    }

    private void Update() {
        // Escape, which is also the Android back button, closes an open map page or otherwise
        // returns to the main menu.
        if (Application.platform == RuntimePlatform.Android || Application.isEditor) {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                if (subPage)
                    CloseMapPage();
                else
                    LoadTargetLevel("MainMenu");
            }
        }
    }

    /// <summary>
    /// Clamps the strip's local x into the pose bounds and pins y at -170 whenever a clamp happens.
    /// </summary>
    public void Limits() {
        if (scrollableObjects.transform.localPosition.x > maxPose) {
            scrollableObjects.transform.localPosition = new Vector3(maxPose, -170f, 0f);
        }
        if (scrollableObjects.transform.localPosition.x < minPose) {
            scrollableObjects.transform.localPosition = new Vector3(minPose, -170f, 0f);
        }
    }

    /// <summary>
    /// Reached by name through Invoke from ShowMaps as well as directly.
    /// </summary>
    void OpenMapPage() {
        click.Play();
        subPage = true;
        mainPanel.SetActive(false);
        mapsPanel.SetActive(true);
        fader.SetTrigger("show");
    }

    public void CloseMapPage() {
        subPage = false;
        mainPanel.SetActive(true);
        mapsPanel.SetActive(false);
        mapsPoliciPanel.SetActive(false);
        fader.SetTrigger("show");
        OnetimeOpenPage = false;
        click.Play();
    }

    /// <summary>
    /// While the first map is still flagged new, the page opens after a 2-second delay as its
    /// ticket animates. Either way the grid resets to page 0 at once.
    /// </summary>
    public void ShowMaps() {
        if (OnetimeOpenPage)
            return;
        OnetimeOpenPage = true;
        if (isNewMap[0]) {
            Invoke("OpenMapPage", 2);
            tickets[0].SetTrigger("show");
        }
        else {
            OpenMapPage();
        }
        currentPage = 0;
        MapNextPage(0);
    }

    public void OpenMapPolici() {
        if (OnetimeOpenPage)
            return;
        // The flag stays set until CloseMapPage clears it, so repeated taps do nothing meanwhile.
        OnetimeOpenPage = true;
        click.Play();
        subPage = true;
        mainPanel.SetActive(false);
        mapsPoliciPanel.SetActive(true);
        fader.SetTrigger("show");
        currentPage = 0;
        MapNextPage(0);
    }

    public void LoadTargetLevel(string level) {
        // Exploration is switched off for every destination and turned back on only for GunGame.
        PlayerPrefs.SetString("EnableExplore", "false");
        switch (level) {
            case "Story":
                int savedLevel = PlayerPrefs.GetInt("level");
                int playedLevel = PlayerPrefs.GetInt("playedLevel");
                int selectedLevel = PlayerPrefs.GetInt("SelectedLevel");
                bool notPlayedYet;
                bool isCurrentLevel;
                bool skipStory = true;
                // to load chapter intro, we need little bit extra job
                // to load in Unlockmap we dont need this requirments
                notPlayedYet = ((savedLevel + 1) != selectedLevel) || (savedLevel != playedLevel);
                isCurrentLevel = (savedLevel + 1) == selectedLevel;
                if (isCurrentLevel && notPlayedYet)
                    skipStory = false;
                if (skipStory)
                    PlayerPrefs.SetString("targetLevel", "Game");
                else
                    PlayerPrefs.SetString("targetLevel", "Story");
                if (isNewMap[0])
                    tickets[0].SetTrigger("show");
                // Clears the first map's new-content flag, so later visits show no ticket.
                PlayerPrefs.SetInt("NewMap" + 0, 0);
                break;
            case "Endless":
                if (isNewMap[1])
                    tickets[1].SetTrigger("show");
                PlayerPrefs.SetInt("NewMap" + 1, 0);
                PlayerPrefs.SetString("targetLevel", "Game");
                PlayerPrefs.SetString("GameMode", "Endless");
                break;
            case "MainMenu":
                PlayerPrefs.SetString("targetLevel", "MainMenu");
                break;
            case "GunGame":
                PlayerPrefs.SetString("EnableExplore", "true");
                PlayerPrefs.SetString("targetLevel", "GunGame");
                break;
            // Returns early, so there is no fade and no scene change.
            case "ComingSoon":
                block.Play();
                updateAlert.SetTrigger("show");
                return;
        }
        particleHihscores.SetActive(false);
        fader.SetTrigger("fade");
        click.Play();
        // The delay lets the fade play before the switch. Any string not matched above still fades
        // and loads, using whatever targetLevel was saved earlier.
        Invoke("LoadLevel", 2f);
    }

    /// <summary>
    /// Follows the same fade and delayed load as LoadTargetLevel, with Login as the target.
    /// </summary>
    public void LoadHighScores() {
        particleHihscores.SetActive(false);
        PlayerPrefs.SetString("targetLevel", "Login");
        fader.SetTrigger("fade");
        click.Play();
        Invoke("LoadLevel", 2f);
    }

    /// <summary>
    /// Always loads the Loading scene; the destination exists only in the saved targetLevel.
    /// </summary>
    private void LoadLevel() {
        Application.LoadLevel("Loading");
    }
}
