/*
 * Runs a step-through slideshow in which each slide sets header text, body text and a tutorial
 * object. ShowSlides stores the list and resets a reactive slide index. The back and next buttons
 * move that index, and its subscriber renders the slide and updates both buttons. Stepping past
 * the last slide changes the game state and clears the list, which stops every handler because
 * each is filtered on IsShowing.
 */
using UnityEngine;
using UniRx;
using System.Collections.Generic;
using UnityEngine.UI;

public class PageSlidePanel : MonoBehaviour {

	public Button backButton;
	public Button nextButton;
	public Image nextButtonIcon;
	public Sprite nextButtonDefault;
	public Sprite nextButtonConfirm;

	public Text headerText;
	public Text breadText;

	private List<SlideInfo> slides = new List<SlideInfo>();

	private ReactiveProperty<int> currentSlideIndex = new ReactiveProperty<int>(0);

	/// <summary>
	/// Game state to switch to after the last slide; an empty value means "InGameEnded".
	/// </summary>
	private string fromGameState = string.Empty;

	void Start () {
		backButton.OnClickAsObservable ().Where(_ => IsShowing()).Subscribe(_ => {
			SoundManager.instance.PlayFX("ButtonClick", null);
			currentSlideIndex.Value = currentSlideIndex.Value - 1;
			if( currentSlideIndex.Value < 0 ){
				currentSlideIndex.Value = 0;
			}
		}).AddTo(this);
		nextButton.OnClickAsObservable ().Where(_ => IsShowing()).Subscribe(_ => {
			SoundManager.instance.PlayFX("ButtonClick", null);
			currentSlideIndex.Value = currentSlideIndex.Value + 1;
		}).AddTo(this);

		currentSlideIndex.Where (_ => IsShowing()).Subscribe (v => {
			Show(v);
			backButton.gameObject.SetActive(v > 0);

			var isLast = v == slides.Count - 1;

			// With 5 slides, index 4 shows the confirm sprite unrotated, while earlier slides show
			// the default sprite turned 180 degrees about z.
			nextButtonIcon.sprite = isLast ? nextButtonConfirm : nextButtonDefault;
			nextButtonIcon.transform.localEulerAngles = isLast ? new Vector3(0,0,0) : new Vector3(0,0,180);
		}).AddTo(this);

	}

	// Update the slide panel with slide information.
	public void ShowSlides( List<SlideInfo> list, string fromGameState = "" ){
		this.fromGameState = fromGameState;
		slides = list;

		// Forcing the notification renders the first slide even if the index is already 0, and
		// slides must be set first so the IsShowing filter lets the value through.
		currentSlideIndex.SetValueAndForceNotify (0);
	}

	// Show page slide at index
	private void Show( int index ){
		if (index >= slides.Count) {
			GameStateManager.instance.ChangeGameState( string.IsNullOrEmpty(fromGameState) ?  "InGameEnded" : fromGameState );
			slides.Clear ();
		} else {
			TutorialObjects.instance.SetTutorialObject (slides [index].tutorialObject);
			headerText.text = slides [index].headerText;
			breadText.text = slides [index].breadText;
		}
	}


	// Return true if panel slide is currently showing.
	public bool IsShowing(){
		return slides.Count > 0;
	}

	public class SlideInfo{

		public string headerText;
		public string breadText;
		public TutorialObjects.TutorialObject tutorialObject;

		public SlideInfo(string headerText, string breadText, TutorialObjects.TutorialObject tutorialObject){
			this.headerText = headerText;
			this.breadText = breadText;
			this.tutorialObject = tutorialObject;
		}

	}
}
