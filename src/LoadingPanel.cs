/*
 * Singleton that shows or hides its child panel; a second copy destroys its own object.
 */
using UnityEngine;

public class LoadingPanel : MonoBehaviour {

	public static LoadingPanel instance = null;

	public GameObject panel;

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}

	public void Show(bool show){
		panel.SetActive(show);
	}
}
