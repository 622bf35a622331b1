/*
 * Shows a text and button when the hero comes within 5 units and hides them beyond 7. Between 5
 * and 7 neither branch runs, so the last state holds and the prompt does not flicker at the edge.
 * GoInstagram opens a social profile page through Application.OpenURL.
 */
using UnityEngine;

public class InGameIntegration : MonoBehaviour {
    public Animator textAnimator;
    public Animator buttonAnimator;
    public GameObject hero;

    void Update() {
        if (Vector3.Distance(transform.position, hero.transform.position) < 5)
            ShowText(true);
        if (Vector3.Distance(transform.position, hero.transform.position) > 7)
            ShowText(false);
    }

    public void GoInstagram() {
        Application.OpenURL("http://Instagram.com/_u/examplestudio");
    }

    private void ShowText(bool show) {
        textAnimator.SetBool("show", show);
        buttonAnimator.SetBool("show", show);
    }
}
