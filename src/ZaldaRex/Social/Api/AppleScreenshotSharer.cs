/*
 * Holds one shared sharer instance, created when the class loads. It declares _Share, a native
 * function resolved from the iOS player binary through the "__Internal" import. ScreenshotSharer
 * passes ShareImage the message text and the captured texture.
 */
using UnityEngine;
using System.Runtime.InteropServices;


namespace ZaldaRex.Social.Api
{
    public class AppleScreenshotSharer : MonoBehaviour
    {
        [DllImport("__Internal")] static extern void _Share(string text, string image);
        private AppleScreenshotSharer() { }
        private static readonly AppleScreenshotSharer _singleton = new AppleScreenshotSharer();

        public static AppleScreenshotSharer Instance()
        {
            return _singleton;
        }

        public void ShareImage(string text, Texture2D image)
        {
            _Share(text, System.Convert.ToBase64String(image.EncodeToPNG()));
        }
    }
}
