/*
 * Singleton that activates only the panel named after the current state, and again on each change;
 * subscribing sends the current state at once. InstantlyHideUI hides one state's panel without a
 * state change.
 */
using UnityEngine;
using UniRx;

public class UIManager : MonoBehaviour {

	public static UIManager instance = null;

	// One panel per game state, named after it.
	public GameObject[] panels;

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}

	void Start () {
		GameStateManager.instance.CurrentGameState.Subscribe (state => {
			foreach( GameObject panel in panels ){
				panel.SetActive(panel.name == state.name);
			}
		}).AddTo(this);
	}

	public void InstantlyHideUI(GameStateManager.GameState state){
		foreach( GameObject panel in panels ){
			if( panel.name == state.name ){
				panel.SetActive(false);
			}
		}
	}
}
