using UnityEngine;

public class SoundManager : MonoBehaviour {

	public static SoundManager instance = null;

	public AudioClip[] clips;

	public bool IsFxOn = true;

	void Awake () {
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}

	// Plays the named clip on the given source, or on this object's own source.
	public void PlayFX(string clipName, AudioSource source = null){
		if( source == null ){
			source = GetComponent<AudioSource>();
		}
		source.clip = System.Array.Find(clips, clip => clip.name == clipName);
		source.Play();
	}

	public void StopFX(AudioSource source){
		source.Stop();
	}
}
