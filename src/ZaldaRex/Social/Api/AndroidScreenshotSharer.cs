/*
 * Holds one shared sharer instance, created when the class loads. ShareImage writes the texture's
 * PNG under Application.persistentDataPath and starts Android's share chooser for it through the
 * Java bridge: ACTION_SEND with type image/png, the title as subject, the message as text and the
 * file as the stream.
 */
using UnityEngine;
using System.IO;

namespace ZaldaRex.Social.Api
{
    public class AndroidScreenshotSharer : MonoBehaviour
    {
        private AndroidScreenshotSharer() { }
        private static readonly AndroidScreenshotSharer _singleton = new AndroidScreenshotSharer();

        public static AndroidScreenshotSharer Instance()
        {
            return _singleton;
        }

        public void ShareImage(string title, string message, Texture2D image)
        {
            string path = Path.Combine(Application.persistentDataPath, "screenshot.png");
            File.WriteAllBytes(path, image.EncodeToPNG());

            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
            intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intent.Call<AndroidJavaObject>("setType", "image/png");
            intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), title);
            intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + path);
            intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uri);

            AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intent, title);
            activity.Call("startActivity", chooser);
        }
    }
}
