/*
 * Runs a short startup sequence and then loads the main menu. Start, SoomlaInit, TapselInit and
 * LoadTarget are chained by Invoke with half-second delays. Each step widens the bar's x scale
 * (0.1, 0.4, 0.7 on Android only, then 1), so the bar reads as a progress bar. On Android,
 * TapselInit initializes DeveloperInterface and asks whether skippable and non-skippable videos
 * are available. The callbacks store the answers in static fields, which the static helpers also
 * read and update, and this object survives scene loads.
 */
using UnityEngine;
using UnityEngine.UI;


public class AdsManager : MonoBehaviour {

    public static string status;
    private static bool con= false ;
    private static bool tapsellAvailable = false;
    public static int aw = 0;
    public static bool TapselNonSkippableAvailable;
    public static bool TapselSkippableAvailable;
    static int MinimumAward = 3;
    
	
	public RectTransform bar;
	
	public GameObject Soomla;
	
	
	static bool rewardBase = true;
	public static bool TapselConnected;
	void Awake()
	{
		// Keeps this object alive when LoadTarget switches to the MainMenu scene.
		DontDestroyOnLoad(this.gameObject);
	}
	
	
	void Start() 
	{
		rewardBase = true;
		
		bar.localScale = new Vector3(0.1f, 1, 1);
		
		// Invoke finds methods by their name string, so renaming SoomlaInit, TapselInit or
		// LoadTarget breaks the chain without a compile error.
		Invoke("SoomlaInit", 0.5f);
	}
	
	void SoomlaInit()
	{ 
		Soomla.SetActive(true);
		bar.localScale = new Vector3(0.4f, 1, 1);
		Invoke("TapselInit", 0.5f);
	}
	
	void TapselInit()
	{
		if(Application.platform == RuntimePlatform.Android )
		{
			DeveloperInterface.getInstance().init("YOUR_TAPSELL_APP_KEY");
			// Both availability queries pass MinimumAward. Their callbacks write the shared static
			// flags whenever they run, and both overwrite TapselConnected, so it holds whichever
			// callback reported last.
			DeveloperInterface.getInstance().checkCtaAvailability(MinimumAward, DeveloperInterface.VideoPlay_TYPE_SKIPPABLE, (connected, isAvailable) => {
                TapselSkippableAvailable = isAvailable;
                TapselConnected = connected;
			});
            DeveloperInterface.getInstance().checkCtaAvailability(MinimumAward, DeveloperInterface.VideoPlay_TYPE_NON_SKIPPABLE, (connected, isAvailable) => {
                TapselNonSkippableAvailable = isAvailable;
                TapselConnected = connected;
			});
			
			bar.localScale = new Vector3(0.7f, 1, 1);
		}
		
		Invoke("LoadTarget", 0.5f );
	}
	
	public static void Tester()
	{
	}
    public static bool GetTapselAvailableSkippable()
    {
        if (Application.platform == RuntimePlatform.Android) {
            DeveloperInterface.getInstance().checkCtaAvailability(MinimumAward, DeveloperInterface.VideoPlay_TYPE_SKIPPABLE, (connected, isAvailable) => {
                TapselSkippableAvailable = isAvailable;
                TapselConnected = connected;
            });
        }
        // Returns the flag as it is currently stored; the query above changes it only when its
        // callback runs.
        return TapselSkippableAvailable;
    }

    public static bool TapselShow()
    {
        bool Viewed = false;
        DeveloperInterface.getInstance().showNewVideo(MinimumAward, DeveloperInterface.VideoPlay_TYPE_SKIPPABLE, (connected, isAvailable, award) => {
            TapselSkippableAvailable = isAvailable;
            TapselConnected = connected;
            Viewed = true;
        });
        // Returns Viewed as it stands when showNewVideo returns, so it is true only if the
        // callback has already run by then.
        return Viewed;
    }
    public static bool TapselShowNonSkipable()
    {
        bool Viewed = false;
        DeveloperInterface.getInstance().showNewVideo(MinimumAward, DeveloperInterface.VideoPlay_TYPE_NON_SKIPPABLE, (connected, isAvailable, award) => {
            TapselNonSkippableAvailable = isAvailable;
            TapselConnected = connected;
            Viewed = true;
        });
        return Viewed;
    }
	void LoadTarget()
	{
		bar.localScale = new Vector3(1f, 1, 1);
		PlayerPrefs.SetInt("FirstTimeAds", 0);
        Application.LoadLevel("MainMenu");
	}
}
