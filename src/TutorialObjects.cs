/*
 * Singleton that keeps at most one of five tutorial display objects active. The slide panel calls
 * SetTutorialObject for each slide, which remembers the choice. Entering the TutorialSlides game
 * state shows the remembered object again, and any other state hides all five.
 */
using UnityEngine;
using UniRx;

public class TutorialObjects : MonoBehaviour {

	public static TutorialObjects instance = null;

	public enum TutorialObject { astro, asteroid, star, fuelRefill, rocketBoost };

	/// <summary>
	/// Starts as astro, the enum's zero value, until SetTutorialObject is called.
	/// </summary>
	private TutorialObject currentlyActive;

	public GameObject astro;
	public GameObject asteroid;
	public GameObject star;
	public GameObject fuelRefill;
	public GameObject rocketBoost;

	// Use this for initialization
	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}

	void Start () {
		GameStateManager.instance.CurrentGameState.Subscribe (state => {
			if( state == GameStateManager.instance.GetGameStateFromName("TutorialSlides")){
				ShowCurrentTutorialObject();
			}else{
				HideAll();
			}
		});
	}
	
	private void HideAll(){
		astro.SetActive (false);
		asteroid.SetActive (false);
		star.SetActive (false);
		fuelRefill.SetActive (false);
		rocketBoost.SetActive (false);
	}

	// Show the object for the current tutorial.
	private void ShowCurrentTutorialObject(){
		SetTutorialObject (currentlyActive);
	}

	// Toggle the object to be shown on the tutorial page.
	public void SetTutorialObject( TutorialObject obj ){
		// Hiding everything first leaves only the chosen object active.
		HideAll();
		if (obj == TutorialObject.astro) {
			astro.SetActive(true);
		}
		else if (obj == TutorialObject.asteroid) {
			asteroid.SetActive(true);
		}
		else if (obj == TutorialObject.star) {
			star.SetActive(true);
		}
		else if (obj == TutorialObject.fuelRefill) {
			fuelRefill.SetActive(true);
		}else{
			// Any value not matched above, including rocketBoost, shows the rocket boost object.
			rocketBoost.SetActive(true);
		}
		currentlyActive = obj;

	}

}
