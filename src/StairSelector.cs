/*
 * Switches between an upper and a lower stair path. It hides the stair buttons at start, and going
 * down turns off the upper collider and grays the stair sprites, while going up restores both.
 * Null entries in the arrays are skipped.
 */
using UnityEngine;

public class StairSelector : MonoBehaviour
{
	public BoxCollider stairUp;
	public BoxCollider stairDown;
	public GameObject[] buttons;
	public SpriteRenderer[] stairs;
	public Color grayColor;

	// Use this for initialization
	void Start ()
	{
		ShowIcons (false);

	}

	public void ShowIcons (bool show)
	{

		foreach (var item in buttons) {
			if (item) {
				item.SetActive (show);
			}
		}
	}

	public void ChangeDown ()
	{

		stairUp.enabled = false;

		foreach (var stair in stairs) {
			if (stair) {
				stair.color = grayColor;
			}
		}
	}

	public void ChangeUp ()
	{
		stairUp.enabled = true;

		foreach (var stair in stairs) {
			if (stair) {
				stair.color = Color.black;
			}
		}
	}

}
