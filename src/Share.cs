/*
 * Starts a screenshot-posting coroutine and swaps the share button for share-only assets. The
 * button comes back when the app pauses while sharing is under way.
 */
using UnityEngine;
using ZaldaRex.Social;

public class Share : MonoBehaviour
{
    private const string TITLE = "تصویری از بازی لوتی وار";
    private const string MESSAGE = "lootiwar";
    public GameObject shareButton;
    public GameObject shareAssets;

    private bool sharingProccess;
    private bool paused;

	public void shareScreenShot()
    {
        sharingProccess = true;
        shareButton.SetActive(false);
        shareAssets.SetActive(true);
        StartCoroutine(ScreenshotSharer.Instance().PostScreenshot(TITLE, MESSAGE));        
    }
    void OnApplicationPause(bool pauseStatus)
    {
        paused = pauseStatus;
        // Only the first pause after sharing starts restores the button, because the flag is
        // cleared here.
        if(paused && sharingProccess)
        {
            shareButton.SetActive(true);
            shareAssets.SetActive(false);
            sharingProccess = false;
        }
    }
}
