/*
 * Makes an elevator clickable: a mouse press on it hands this instance to
 * Fighter.ClickedOnElevator. The public methods turn the up and down arrow objects on, or both
 * off.
 */
using UnityEngine;

public class Elevator : MonoBehaviour {
    public Transform up;
    public GameObject upArrow;
    public GameObject downArrow;

    private void OnMouseDown() {
        Fighter.ClickedOnElevator(this);
    }

    public void ShowUp() {
        upArrow.SetActive(true);
    }

    public void ShowDown() {
        downArrow.SetActive(true);
    }

    public void HideAll() {
        upArrow.SetActive(false);
        downArrow.SetActive(false);
    }
}
