/*
 * Keeps a single instance: the first copy to awaken becomes the static instance, and any later
 * copy destroys its GameObject.
 */
using UnityEngine;

public class ApplicationSettingsManager : MonoBehaviour
{
    public static ApplicationSettingsManager instance = null;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
}
