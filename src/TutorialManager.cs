/*
 * Singleton that builds a fixed five-slide tutorial, each slide pairing text with a
 * TutorialObjects display object, and hands it to the page slide panel with the game state to
 * return to afterward.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {

	public static TutorialManager instance = null;

	public PageSlidePanel pageSlidePanel;

	public Sprite[] tutorialImages;

	// Use this for initialization
	void Awake () {

		// The first instance becomes the shared one, and any later copy destroys its whole
		// GameObject.
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}

	}

	void Start () {
	
	}

	public void ShowTutorialSlides(string fromGameState = "" ){
		// Ignored while slides are already showing, so a running tutorial is not restarted at its
		// first slide.
		if( !pageSlidePanel.IsShowing() ){
			List<PageSlidePanel.SlideInfo> tutorialSlides = new List<PageSlidePanel.SlideInfo>();
			PageSlidePanel.SlideInfo slide1 = new PageSlidePanel.SlideInfo("ONE TAP PLAY", "TOUCH THE SCREEN TO FLY.\nRELEASE TO FALL.\n",TutorialObjects.TutorialObject.astro);
			tutorialSlides.Add (slide1);

			PageSlidePanel.SlideInfo slide2 = new PageSlidePanel.SlideInfo("AVOID ASTEROIDS", "DON'T COLLIDE WITH THE ASTEROIDS.\nIF YOU DO THE GAME IS OVER.\n",TutorialObjects.TutorialObject.asteroid);
			tutorialSlides.Add (slide2);

			PageSlidePanel.SlideInfo slide3 = new PageSlidePanel.SlideInfo("ROCKET FUEL", "ROCKET FUEL WILL INCREASE YOUR FUEL LEVEL.\nWHEN YOUR FUEL METER REACHES THE BOTTOM YOU WILL NOT BE ABLE FLY HIGHER.",TutorialObjects.TutorialObject.fuelRefill);
			tutorialSlides.Add (slide3);

			PageSlidePanel.SlideInfo slide4 = new PageSlidePanel.SlideInfo("ROCKET BOOST", "ROCKET BOOST WILL INCREASE YOUR TOP SPEED AND WILL GIVE YOU THE POWER TO CRUSH ASTEROIDS.",TutorialObjects.TutorialObject.rocketBoost);
			tutorialSlides.Add (slide4);

			PageSlidePanel.SlideInfo slide5 = new PageSlidePanel.SlideInfo("REACH FOR THE STARS", "YOUR OBJECTIVE IS TO TRAVEL AS HIGH UP AS POSSIBLE.\nGOOD LUCK!",TutorialObjects.TutorialObject.star);
			tutorialSlides.Add (slide5);

			// An empty fromGameState makes the panel switch to "InGameEnded" after the last slide.
			pageSlidePanel.ShowSlides (tutorialSlides,fromGameState);
		}
	}

}
