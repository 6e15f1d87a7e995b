/*
 * Keeps one GameState object per name in STATE_NAMES and publishes the current one as a reactive
 * property that starts at MainMenu, while Update adds each frame's time to the current state's
 * total. Listeners compare states by object, so states must come from GetGameStateFromName; a
 * second manager destroys its own object.
 */
using UnityEngine;
using UniRx;
using System.Collections.Generic;

public class GameStateManager : MonoBehaviour {

	public static GameStateManager instance = null;

	public class GameState {
		public string name;

		public GameState(string name){
			this.name = name;
		}
	}

	public static readonly string[] STATE_NAMES = { "MainMenu", "TapToFly", "InGamePlaying", "InGameEnded", "GamePaused", "CharacterSelection", "ShareOnTwitter", "TutorialSlides", "IAP" };

	private Dictionary<string, GameState> gameStates = new Dictionary<string, GameState>();
	private Dictionary<GameState, float> accumulatedStateTime = new Dictionary<GameState, float>();

	public ReactiveProperty<GameState> CurrentGameState;

	[HideInInspector]
	public GameState PreviousGameState;

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}

		foreach( string stateName in STATE_NAMES ){
			GameState state = new GameState(stateName);
			gameStates.Add(stateName, state);
			accumulatedStateTime.Add(state, 0f);
		}
		// Created in Awake, so listeners should subscribe from Start on.
		CurrentGameState = new ReactiveProperty<GameState>(GetGameStateFromName("MainMenu"));
	}

	void Update () {
		accumulatedStateTime[CurrentGameState.Value] += Time.deltaTime;
	}

	public GameState GetGameStateFromName(string name){
		// An unknown name throws KeyNotFoundException.
		return gameStates[name];
	}

	// PreviousGameState and the reset time are set before subscribers hear the change.
	public void ChangeGameState(string name){
		GameState state = GetGameStateFromName(name);
		PreviousGameState = CurrentGameState.Value;
		// Changing to the current state resets its time but notifies no one, as the property only
		// signals a new value.
		accumulatedStateTime[state] = 0f;
		CurrentGameState.Value = state;
	}

	// Seconds spent in the state since it was last entered.
	public float GetAccumlatedStateTime(GameState state){
		return accumulatedStateTime[state];
	}
}
