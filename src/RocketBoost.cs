/*
 * Pickup that plays its sound through its own AudioSource, then gives a rocket boost to the
 * colliding player's AstroController.
 */
using UnityEngine;

public class RocketBoost : PickUp {

    override public void OnPickUp(Collider other)
    {
        SoundManager.instance.PlayFX("PickUpRocketBoost", GetComponent<AudioSource>());

        AstroController controller = other.GetComponent<AstroController>();
        controller.ReceiveRocketBoost();
    }
}
