/*
 * Moves two planet objects to fixed positions when the game enters the MainMenu or TapToFly state.
 * In any other state they stay where they were last placed.
 */
using UnityEngine;
using UniRx;

public class Planets : MonoBehaviour {

	public GameObject planet1;
	public GameObject planet3;

	// Use this for initialization
	void Start () {
		GameStateManager.instance.CurrentGameState.Subscribe (state => {
			if( state == GameStateManager.instance.GetGameStateFromName("MainMenu")){
				planet1.transform.position = new Vector3(-19.3f, 2.1f, 30.1f);
				planet3.transform.position = new Vector3(-8.9f, 47.6f, 138.6f);
			} else if( state == GameStateManager.instance.GetGameStateFromName("TapToFly")){
				planet1.transform.position = new Vector3(-22.1f,16.7f,48.2f);
				planet3.transform.position = new Vector3(28.9f,-3.3f,77.40001f);
			}
		});

	}
	
}
