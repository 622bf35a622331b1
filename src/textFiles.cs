/*
 * Reads the assigned text asset, splits it on newlines into words, and logs every entry.
 */
using UnityEngine;

public class textFiles : MonoBehaviour {

	public string [] words;
	public TextAsset textFile;

	public string result;

	public void Read(){
		result = textFile.text;
		words = result.Split('\n');
		foreach (var item in words) {
			Debug.Log (System.Collections.Fa.faConvert (item));
		}
	}
}
