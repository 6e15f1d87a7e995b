/*
 * Animates the alpha of a UI image toward opaque (fade in) or transparent (fade out) by a fixed
 * step per frame, and reports the start and completion of each fade through a reactive property
 * that other code can subscribe to. The combined routine fades in, changes the game state and
 * hides the previous state's UI while the panel is opaque, then fades out, with each stage waiting
 * for the one before it to finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class CameraFade : MonoBehaviour {
	public enum Event {
		None,
		StartFadeIn,
		FadeInComplete,
		StartFadeOut,
		FadeOutComplete
	}

	public Image fadePanel;
	public  ReactiveProperty<Event> CameraFadeEvent = new ReactiveProperty<Event>(Event.None);


	 IEnumerator FadeImplementation(bool fadeIn) {
		if(fadeIn) {
			CameraFadeEvent.Value = Event.StartFadeIn;
		}else {
			CameraFadeEvent.Value = Event.StartFadeOut;
		}
		float targetAlpha = fadeIn ? 1.0f : 0.0f;
		float changeVal = 0.1f;

		// Alpha moves 0.1 per frame, so going from 0 to 1 takes about ten frames. The snap that
		// follows clears any float drift from the repeated steps.
		while (fadeIn && fadePanel.color.a < targetAlpha || !fadeIn && fadePanel.color.a > targetAlpha) {
			ChangePanelColorAlpha(fadeIn ? fadePanel.color.a + changeVal : fadePanel.color.a - changeVal);
			yield return null;
		}

		if (fadeIn) {
			ChangePanelColorAlpha(1.0f);
		} else {
			ChangePanelColorAlpha(0.0f);
		}
		
		if (fadeIn) {
			CameraFadeEvent.Value = Event.FadeInComplete;
		}else {
			CameraFadeEvent.Value = Event.FadeOutComplete;
		}
	}


	 IEnumerator FadeAndChangeGameStateImplementation(string gameState) {
		yield return StartCoroutine(FadeImplementation(true));
		GameStateManager.instance.ChangeGameState(gameState);
		UIManager.instance.InstantlyHideUI(GameStateManager.instance.PreviousGameState);
		yield return StartCoroutine(FadeImplementation(false));
	}

	private void ChangePanelColorAlpha(float v) {
		Color color = fadePanel.color;
		color.a = v;
		fadePanel.color = color;
	}

	public void Fade(bool fadeIn) {
		StartCoroutine(FadeImplementation(fadeIn));
	}

	public void FadeAndChangeGameState(string gameState) {
		StartCoroutine(FadeAndChangeGameStateImplementation(gameState));
	}
}
