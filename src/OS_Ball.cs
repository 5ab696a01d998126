/*
 * Sits on each ball skin prefab: shows or hides the skin's "Tail" child and plays its "Squash" clip
 * when the ball lands.
 */
using UnityEngine;

public class OS_Ball : MonoBehaviour {

    public void tailSetActive(bool isActive) {
        transform.Find("Tail").gameObject.SetActive(isActive);
    }

    public void playBottomAnim() {
        GetComponent<Animation>().Play("Squash");
    }
}
