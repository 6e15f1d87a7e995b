/*
 * Base for collectibles: a Player-tagged trigger hit while active runs the subclass effect, then
 * deactivates the pickup and hides its child named Mesh.
 */
using UnityEngine;

public abstract class PickUp : MonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player" && activated)
		{
            OnPickUp(other);

            Activate(false);
        }
	}

    public void Activate(bool val)
    {
        activated = val;
        // Requires a child named Mesh.
        transform.Find("Mesh").gameObject.SetActive(val);
    }

    public abstract void OnPickUp(Collider other);

    private bool activated = true;
}
