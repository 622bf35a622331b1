/*
 * Shows three closed gifts whose contents come from PlayerPrefs keys Gift0 to Gift2, each holding
 * a super power index. Awake hides every result object, then turns on the icon for each stored
 * index in OpenedIcon_0, OpenedIcon_1 and OpenedIcon_2. SelectGift opens one gift only, saves the
 * matching power name and shows its name, medal and explosion. LoadLevel then moves on to the map
 * through the Loading scene.
 */
using UnityEngine;

public class MedalManager : MonoBehaviour
{
    public GameObject Explode;
    bool oneTimeOpenedGift;
    public Animator animator;
    public GameObject[] gifts;
    public GameObject[] OpenedMedals;
    public GameObject[] Names;
    public GameObject[] MedalImages;
    public GameObject[] OpenedIcon_0;
    public GameObject[] OpenedIcon_1;
    public GameObject[] OpenedIcon_2;
    public AudioSource swish;
    public int[] chances = new int[3];
    public int selected;
    void Awake()
    {
        Explode.SetActive(false);
        foreach (var item in OpenedMedals)
        {
            item.SetActive(false);
        }
        foreach (var item in Names)
        {
            item.SetActive(false);
        }
        foreach (var item in MedalImages)
        {
            item.SetActive(false);
        }
        foreach (var item in OpenedIcon_0)
        {
            item.SetActive(false);
        }
        foreach (var item in OpenedIcon_1)
        {
            item.SetActive(false);
        }
        foreach (var item in OpenedIcon_2)
        {
            item.SetActive(false);
        }
        Attributes.My_Attitude_Message(
                        PlayerPrefs.GetInt("courae"),
                        PlayerPrefs.GetInt("sensofhumor"),
                        PlayerPrefs.GetInt("intelligence"),
                        PlayerPrefs.GetInt("artistic"));
        chances[0] = PlayerPrefs.GetInt("Gift0");
        chances[1] = PlayerPrefs.GetInt("Gift1");
        chances[2] = PlayerPrefs.GetInt("Gift2");
        // Each stored value indexes its own icon array, so it must fall within that array's
        // bounds. A missing key reads as 0.
        OpenedIcon_0[chances[0]].SetActive(true); OpenedIcon_1[chances[1]].SetActive(true); OpenedIcon_2[chances[2]].SetActive(true);
        Debug.Log(chances[1]);
    }

    /// <summary>
    /// Values 0 to 3 give the four names that MainMenu.Awake keeps; any other value returns an
    /// empty string.
    /// </summary>
    public static string SuperPowerName(int superP)
    {
        var selected = string.Empty;
        switch (superP)
        {
            case 0:
                selected = "Courage";
                break;
            case 1:
                selected = "SenceOfHumor";
                break;
            case 2:
                selected = "Intelligence";
                break;
            case 3:
                selected = "Artistic";
                break;
        }
        return selected;
    }
    /// <summary>
    /// gift is the slot and selected is the power stored for that slot. For example, chances
    /// {2,0,3} with gift 2 gives selected 3, "Artistic". Names and MedalImages are indexed by
    /// power, OpenedMedals by slot, and later calls return at once.
    /// </summary>
    public void SelectGift(int gift)
    {
        if (oneTimeOpenedGift)
        {
            return;
        }
        swish.Play();
        selected = chances[gift];
        Debug.Log(selected);
        PlayerPrefs.SetString("SuperPower",SuperPowerName(selected));
        PlayerPrefs.SetString("SuperPower_Selected", "Yes");
        Names[selected].SetActive(true);
        MedalImages[selected].SetActive(true);
        Explode.transform.position = gifts[gift].transform.position;
        gifts[gift].SetActive(false);
        Explode.SetActive(true);
        OpenedMedals[gift].SetActive(true);
        animator.SetTrigger("show");
        oneTimeOpenedGift = true;
    }
    public void LoadLevel()
    {
        // Map 1 is flagged as new before leaving.
        PlayerPrefs.SetInt("NewMap" + 1, 1);
        PlayerPrefs.SetString("targetLevel", "Map");
        Application.LoadLevel("Loading");
    }
    void OpenAll()
    {
        foreach (var gift in gifts)
        {
            gift.SetActive(false);            
        }
    }
}
