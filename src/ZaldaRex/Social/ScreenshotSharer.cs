/*
 * Captures the whole screen into a texture and hands it to the platform sharer. Android receives
 * title, message and texture, iPhone receives message and texture, and other platforms receive
 * nothing. The texture is destroyed straight after in every case.
 */
using UnityEngine;
using System.Collections;

using ZaldaRex.Social.Api;

namespace ZaldaRex.Social
{
	public class ScreenshotSharer : MonoBehaviour 
	{
		private ScreenshotSharer() {}
		private static readonly ScreenshotSharer _singleton = new ScreenshotSharer();
		
		public static ScreenshotSharer Instance() 
		{
			return _singleton;
		}
		
		public IEnumerator PostScreenshot(string title, string message)
		{
			// ReadPixels needs the finished frame, so the capture waits for end of frame. This
			// only works when the method runs as a coroutine through StartCoroutine.
			yield return new WaitForEndOfFrame();
			int width = Screen.width;
			int height = Screen.height;
			Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
			tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
			tex.Apply();


            if (Application.platform == RuntimePlatform.Android)
                AndroidScreenshotSharer.Instance().ShareImage(title, message, tex);
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
                AppleScreenshotSharer.Instance().ShareImage(message, tex);

            Destroy(tex);
		}
	}
}
