/*
 * Shows purchase results from the purchase manager and passes the screen's buttons on to buying,
 * restoring and leaving. Any game state other than IAP clears the message, so an old result is not
 * shown on the next visit.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class IAPUI : MonoBehaviour {

	public Text iapMessage;

	// Use this for initialization
	void Start () {
		IAPManager.instance.purchaseSuccessMsg.Subscribe (s => {
			iapMessage.text = s;
		}).AddTo(this);


		GameStateManager.instance.CurrentGameState.Where(s => s != GameStateManager.instance.GetGameStateFromName("IAP")).Subscribe(
			state => {
			iapMessage.text = string.Empty;
			}).AddTo(this);

		
	}
	
	public void OnBtnBackToMenu()
	{
		SoundManager.instance.PlayFX("ButtonClick");
		// Back goes to the InGameEnded state, not to the main menu.
		GameStateManager.instance.ChangeGameState("InGameEnded");
	}
	
	public void OnBtnNoAds()
	{
		SoundManager.instance.PlayFX("ButtonClick");
		
		IAPManager.instance.BuyNonConsumable();

		
	}

	public void OnBtnRestorePurchases()
	{
		SoundManager.instance.PlayFX("ButtonClick");
		IAPManager.instance.RestorePurchases();
	}


}
