using UnityEngine;

public class FuelRefill : PickUp
{
    public override void OnPickUp(Collider other) {
		SoundManager.instance.PlayFX("PickUpRefuel", GetComponent<AudioSource>());
		AstroController ac = other.GetComponent<AstroController>();
		// Sets fuel to a full tank instead of adding to it.
		ac.Fuel.Value = AstroController.MAX_FUEL;
	}
}
