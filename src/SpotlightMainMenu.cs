/*
 * Turns the attached light on during the main menu and character selection states and off in every
 * other state, writing it only when it is currently on.
 */
using UnityEngine;
using UniRx;

public class SpotlightMainMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GameStateManager.instance.CurrentGameState.Subscribe (state => {
			if( state == GameStateManager.instance.GetGameStateFromName("MainMenu") || state == GameStateManager.instance.GetGameStateFromName("CharacterSelection")){
				GetComponent<Light>().enabled = true;
			}else if( GetComponent<Light>().enabled ){
				GetComponent<Light>().enabled = false;
			}
		});
	}
	
}
