/*
 * Destroys its own GameObject a configurable number of seconds after Start, five by default.
 */
using UnityEngine;

public class KillMeOverTime : MonoBehaviour
{
    public float time = 5.0f;

    void Start()
    {
        Destroy(gameObject, time);
    }	
}
