/*
 * Links the character-selection screen to the suit selector. The selected suit's name, unlock
 * message and unlock state flow into the two texts and the suit button's active flag. A click on
 * an active button applies the chosen suit and returns to the main menu. Entering the
 * CharacterSelection state refreshes the selection only when the current suit is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;

public class CharacterSelectionUI : MonoBehaviour {

	public AstroController astroController;
	public AstronautSelection astronautSelection;

	public Button changeSuitButton;

	public Text suitNameText;
	public Text unlockText;

	// Use this for initialization
	void Start () {

		GameStateManager.instance.CurrentGameState.Subscribe (state => {
			if(state == GameStateManager.instance.GetGameStateFromName("CharacterSelection"))
			{
				if(astronautSelection.IsCurrentSuitUnlocked())
				{
					astronautSelection.UpdateCurrentlySelected();
					changeSuitButton.GetComponent<ChangeSuitButton>().IsActive = true;
					
				}
				
				
			}
		});
		
		changeSuitButton.OnClickAsObservable().Subscribe(_ => {
			// The button stays clickable for locked suits, so this flag check is what stops a
			// locked suit being chosen.
			if(changeSuitButton.GetComponent<ChangeSuitButton>().IsActive)
			{
				SoundManager.instance.PlayFX("ButtonClick");
				OnBtnChoose();
			}
				
			
		}).AddTo(this);
		

		astronautSelection.currentlySelectedSuitName.Subscribe (val => {
			suitNameText.text = val;
		}).AddTo(this);
		
		astronautSelection.currentlySelectedIsUnlocked.Subscribe (val => {
			changeSuitButton.GetComponent<ChangeSuitButton>().IsActive = val;
			
			
		}).AddTo(this);
		
		astronautSelection.currentlySelectedUnlockMsg.Subscribe (val => {
			unlockText.text = val;
		}).AddTo(this);


	}

	public void OnBtMainMenu () {
		SoundManager.instance.PlayFX("ButtonClick");
		GameStateManager.instance.ChangeGameState ("MainMenu");

	}

	public void OnBtnChoose()
	{
		string suitName = astronautSelection.GetSelectedSuitName ();
		// The controller changes suit before the game-wide current suit is stored and the state
		// switches to the main menu.
		astroController.ChangeSuit (suitName);
		GameLogicManager.instance.CurrentSuit = suitName;

		GameStateManager.instance.ChangeGameState ("MainMenu");

	}


}
