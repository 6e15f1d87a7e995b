using UnityEngine;

public class FalloutArea : MonoBehaviour {

	private void OnTriggerEnter(Collider other) {
		// A living Player-tagged collider entering dies. It must carry an AstroController.
		if(other.tag == "Player" && !other.GetComponent<AstroController>().dead) {
			other.GetComponent<AstroController>().Die();
		}
	}

	void FixedUpdate() {
	}
}
