/*
 * Hides the mesh object during the main menu and character selection states and shows it in every
 * other game state.
 */
using UnityEngine;
using UniRx;
using System;

public class Platform : MonoBehaviour {

	public GameObject mesh;

	// Use this for initialization
	void Start () {
		GameStateManager.instance.CurrentGameState.Subscribe ( delegate(GameStateManager.GameState state){

			if( state == GameStateManager.instance.GetGameStateFromName("MainMenu") || state == GameStateManager.instance.GetGameStateFromName("CharacterSelection")){
				mesh.SetActive(false);
			}else{
				mesh.SetActive(true);
			}
		});
	}
	
}
