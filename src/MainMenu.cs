/*
 * Runs the title screen, with its state kept in PlayerPrefs. Awake shows a one-time setup message
 * when the saved setup version is below currentVeresion, restores the mute state and clears any
 * unknown super power. Start finds the purchase component by tag, resets progress for new installs
 * and flags the first maps as new for older saves. LoadGame and Exit share the oneTimeExit flag,
 * so only one fade-and-leave sequence can begin; Loader or Exitter then runs one second later
 * through Invoke.
 */
using UnityEngine;
using Soomla.Store.Example;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Animator fader;
    bool oneTimeExit;
    public AudioSource startGameSound;
    public GameObject[] particles;
    public Text TapselStates;
    public Text debugger;
    public Image soundBotton;
    public Sprite muteSprites;
    public Sprite playSprites;
    /// <summary>
    /// Compared with the stored "setupVeresion" in Awake. Raising this number shows the setup
    /// message again to every player whose stored value is lower.
    /// </summary>
    public int currentVeresion = 16;
    int setupVeresion;
    public GameObject setupMessage;
    string cafebazaarPollLink = "https://cafebazaar.ir/polls/?l=fa";
    public InAppPurchace soomla;
    public int selectedLevel = 12;
    /// <summary>
    /// The version is saved as soon as the message appears, so it shows only on the first launch
    /// after the version rises, even if the player never dismisses it.
    /// </summary>
    private void Setup()
    {
        setupMessage.SetActive(true);
        PlayerPrefs.SetInt("setupVeresion", currentVeresion);
    }
    public void GoPoll()
    {
        Application.OpenURL(cafebazaarPollLink);
        // Reloading the scene runs Awake again. Since the version is already saved, the setup
        // message stays hidden.
        Application.LoadLevel(Application.loadedLevel);
    }
    public void HideSetupMessage()
    {
        Application.LoadLevel(Application.loadedLevel);
    }
    private void Awake()
    {
        setupMessage.SetActive(false);
        // GetInt returns 0 for a missing key. A fresh install with currentVeresion 16 therefore
        // sees 0 < 16 and gets the message.
        setupVeresion = PlayerPrefs.GetInt("setupVeresion");
        if (setupVeresion < currentVeresion)
            Setup();
        // Only a stored 1 means muted. Otherwise the button keeps its default sprite and the
        // listener volume is left unchanged.
        bool mute = PlayerPrefs.GetInt("Mute") == 1;
        if (mute)
        {
            soundBotton.sprite = muteSprites;
            AudioListener.volume = 0.0f;
        }
        fader.SetTrigger("show");
        // Any stored value other than the four power names, a missing key included, is replaced
        // with "Null".
        if (PlayerPrefs.GetString("SuperPower") != "Courage" && PlayerPrefs.GetString("SuperPower") != "SenceOfHumor" && PlayerPrefs.GetString("SuperPower") != "Intelligence" && PlayerPrefs.GetString("SuperPower") != "Artistic")
            PlayerPrefs.SetString("SuperPower", "Null");
    }

    public void AudioToggle()
    {
        // Flips the stored flag, the button sprite and the global listener volume together so they
        // stay in step. The second read logs the value just written.
        bool mute = PlayerPrefs.GetInt("Mute") == 1;
        Debug.Log("1" + mute);
        if (mute)
        {
            PlayerPrefs.SetInt("Mute", 0);
            soundBotton.sprite = playSprites;
            AudioListener.volume = 1.0f;
        }
        else
        {
            PlayerPrefs.SetInt("Mute", 1);
            soundBotton.sprite = muteSprites;
            AudioListener.volume = 0.0f;
        }
        mute = PlayerPrefs.GetInt("Mute") == 1;
        Debug.Log("2" + mute);
    }

    void Start()
    {
        try
        {
            // FindWithTag returns null when nothing has the tag, and GetComponent on null throws.
            // The catch then leaves soomla as it was before.
            soomla = GameObject.FindWithTag("Soomla").GetComponent<InAppPurchace>();
        }
        catch
        {
            print("no soomla");
        }
        // A missing "firsttimePlay" reads as 0, so a new install runs SetNewGame, which writes 1.
        if (PlayerPrefs.GetInt("firsttimePlay") != 1)
        {
            SetNewGame();
        }
        // True only when the "oldUserSetup" marker is absent. SetNewGame writes that marker, so
        // fresh games skip the block below.
        bool oldUserSetup = PlayerPrefs.GetString("oldUserSetup") != "true";        
        // questKind is stored as a float and floored into the enum, so for example 1.0 becomes
        // value 1.
        QuestKind kind = (QuestKind)Mathf.FloorToInt(PlayerPrefs.GetFloat("questKind"));
        if (oldUserSetup)
        {
            // Endless saves also get map 1 flagged, and every older save gets map 0. The marker
            // written afterward stops this block from running again.
            if (kind == QuestKind.Endless)
            {
                PlayerPrefs.SetInt("NewMap" + 1, 1);
            }
            PlayerPrefs.SetInt("NewMap" + 0, 1);
            PlayerPrefs.SetString("oldUserSetup", "true");
        }
        // Unity's bool conversion skips the label when it is unassigned or destroyed.
        if (TapselStates)
        {
            TapselStates.text = "A>" + AdsManager.GetTapselAvailableSkippable() + "\nC>" + AdsManager.TapselConnected;
        }
    }
    public void ClearData()
    {
        if (soomla)
            soomla.ClearItem("coin");
    }
    public void ShowTapsel()
    {
        if (TapselStates)
            TapselStates.text = "Connected : " + AdsManager.TapselConnected + "\nSkippable : " + AdsManager.TapselSkippableAvailable + "\nNon Skippable : " + AdsManager.TapselNonSkippableAvailable;
        AdsManager.TapselShow();
    }
    /// <summary>
    /// Restores starting values: store items are cleared when soomla exists, item amounts become 3,
    /// 3, 4 and 4, and level becomes 0. Each attribute is set to 1, NewMap0 to 9 are cleared before
    /// map 0 is re-flagged, and LevelStar0 to 99 are zeroed. Writing oldUserSetup keeps Start's
    /// older-save block from running for this save.
    /// </summary>
    public void SetNewGame()
    {
        if (soomla)
        {
            soomla.ClearItem("star");
            soomla.ClearItem("upgrade_chack");
            soomla.ClearItem("upgrade_pekhe");
            soomla.ClearItem("upgrade_zaye");
            soomla.ClearItem("upgrade_arbade");
        }
        PlayerPrefs.SetInt("Chack_Amount", 3);
        PlayerPrefs.SetInt("Pekhe_Amount", 3);
        PlayerPrefs.SetInt("Zaye_Amount", 4);
        PlayerPrefs.SetInt("Arbade_Amount", 4);
        PlayerPrefs.SetString("SuperPower", "Null");
        PlayerPrefs.SetString("SuperPower_Selected", "No");
        PlayerPrefs.SetString("HighScore", "0");
        PlayerPrefs.SetInt("firsttimePlay", 1);
        PlayerPrefs.SetInt("level", 0);
        PlayerPrefs.SetInt("storyTutorial", 0);
        PlayerPrefs.SetInt("playedLevel", -1);
        PlayerPrefs.SetInt("TutorialPlayed", 0);
        PlayerPrefs.SetInt("courae", 1);
        PlayerPrefs.SetInt("sensofhumor", 1);
        PlayerPrefs.SetInt("intelligence", 1);
        PlayerPrefs.SetInt("artistic", 1);
        startGameSound.Play();
        PlayerPrefs.SetString("oldUserSetup", "true");
        for (int i = 0; i < 10; i++)
        {
            PlayerPrefs.SetInt("NewMap" +i, 0);
        }
        PlayerPrefs.SetInt("NewMap" + 0, 1);
        for (int i = 0; i < 100; i++)
        {
            string name = "LevelStar" + i;
            PlayerPrefs.SetInt(name,0);
        }
    }
    public void LoadGame()
    {
        if (oneTimeExit == false)
        {
            // Particles are switched off before the fade trigger. Loader runs one second after
            // that trigger.
            foreach (var item in particles)
            {
                item.SetActive(false);
            }
            oneTimeExit = true;
            fader.SetTrigger("fade");
            Invoke("Loader", 1f);
            startGameSound.Play();
        }
    }
    void Update()
    {
        // These keys act only inside the editor.
        if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.Z))//Reset
            {
                SetNewGame();
            }
            if (Input.GetKeyDown(KeyCode.C))//ClearData
            {
                ClearData();
            }
            if (Input.GetKeyDown(KeyCode.Q))
            {
                // With the default selectedLevel of 12, this jumps the save to level 12.
                SetGameLevel(selectedLevel);
            }
            if (Input.GetKeyDown(KeyCode.U))
            {
                Application.LoadLevel("Upgrade");
            }
            if (Input.GetKeyDown(KeyCode.G))
            {
               Application.LoadLevel("Game");
            }
        }
        // Refreshes the debug text every frame while the purchase component exists. The B, T and G
        // keys here also work outside the editor.
        if (soomla)
        {
            debugger.text = "Coins = " + soomla.Get_Item_Count("coin") + "  ---  Coin temp = " + PlayerPrefs.GetInt("coin_temp")
                            + "\nStar = " + soomla.Get_Item_Count("star") + "  ---  Star temp = " + PlayerPrefs.GetInt("star_temp");
            if (Input.GetKeyDown(KeyCode.B))
                soomla.Buy_COIN_CHEST();
            if (Input.GetKeyDown(KeyCode.T))
                soomla.TakeItem("coin", 10);
            if (Input.GetKeyDown(KeyCode.G))
                soomla.GiveItem("coin", 10);
        }
    }
    /// <summary>
    /// Sets both level and playedLevel to Level, clears the super power and flags map 1 as new.
    /// </summary>
    private void SetGameLevel(int Level)
    {
        Debug.Log("GameLevel " + Level);
        startGameSound.Play();
        PlayerPrefs.SetInt("playedLevel", Level);
        PlayerPrefs.SetInt("level", Level);
        PlayerPrefs.SetString("SuperPower","Null");
        PlayerPrefs.SetInt("NewMap" + 1, 1);
    }
    public void Loader()
    {
        // The destination name is stored before the switch to the Loading scene.
        PlayerPrefs.SetString("targetLevel", "Map");        
        Application.LoadLevel("Loading");
    }
    public void Exit()
    {
        // Because LoadGame uses the same flag, once either sequence starts, both ignore further
        // presses until the scene loads again.
        if (oneTimeExit == false)
        {
            oneTimeExit = true;
            fader.SetTrigger("fade");
            Invoke("Exitter", 1f);
        }
    }
    public void Exitter()
    {
        Application.Quit();
    }
    public void Instagram()
    {
        Application.OpenURL("http://Instagram.com/_u/quavotia");
    }
    public void CafeBazar()
    {
        Application.OpenURL("http://cafebazaar.ir/app/com.QuavoTia.LootiWar/?l=fa");
    }
}
