/*
 * Steps through tutorial pages one at a time, then records the tutorial as played and starts the
 * game through the Loading scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour
{
	public GameObject[] pages;
	public Image panel;

	int currentPage;
	public AudioSource audio;

	/// <summary>
	/// Advances before showing, so the first call shows pages[1]; calling it on the last page runs
	/// past the array.
	/// </summary>
	public void NextPage(bool showPanel){
		currentPage++;
		foreach (var p in pages) {
			p.SetActive (false);
		}
		pages [currentPage].SetActive (true);
		panel.enabled = showPanel;
		audio.Play ();
	}

	public void LoadGame(){
		PlayerPrefs.SetInt ("TutorialPlayed", 1);
		PlayerPrefs.SetString ("targetLevel", "Game");
		Application.LoadLevel ("Loading");
	}
}
