/*
 * Describes one suit on the selection rail: its unlock rule, its lock message and how it looks
 * when selected. Every suit except the ruby unlocks when the rounds played reach
 * roundsPlayedToUnlock, while the ruby uses a separate flag. The selected state is stored in the
 * scale itself, where 2 means selected and 1 means not. A selected suit spins, and an unselected
 * one is held at a fixed rotation.
 */
using UnityEngine;

public class AstronautSelectionSuit : MonoBehaviour {

	public string name;
	public int roundsPlayedToUnlock = 10;
	public string customUnlockMessage = string.Empty;

	public string LockMessage(){
		if(IsUnlocked())
			return string.Empty;

		if(!string.IsNullOrEmpty(customUnlockMessage)){
			if(GameLogicManager.instance.HasUnlockedRubySuit && name == "RUBY SUIT")
				return string.Empty;
			else return customUnlockMessage;
		}

		// With roundsPlayedToUnlock 10 and 7 rounds played, this returns the two-line message with
		// the numbers 10 and 7.
		return "PLAY " + roundsPlayedToUnlock + " ROUNDS TO UNLOCK THIS SUIT. " + '\n' + "YOU HAVE PLAYED " + GameLogicManager.instance.TotalRoundsPlayed + " ROUNDS.";
	}

	public bool IsUnlocked(){
		return ((name != "RUBY SUIT" && GameLogicManager.instance.TotalRoundsPlayed >= roundsPlayedToUnlock) || (name == "RUBY SUIT" && GameLogicManager.instance.HasUnlockedRubySuit));
	}

	public bool SetSelected(bool val){
		// Returns false when nothing changes, and otherwise returns val. So true means the suit
		// has just been selected.
		if(IsSelected() == val)
			return false;
		if(val){
			// A selected suit is moved forward to local z = 3 and doubled in size.
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 3);
			transform.localScale = new Vector3(2f, 2f, 2f);
		}else{
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
			transform.localScale = new Vector3(1f, 1f, 1f);
		}
		return val;
	}

	private bool IsSelected(){
		return MathUtilities.IsApproximately(transform.localScale, new Vector3(2f, 2f, 2f), 0.0001f);
	}

	void Update(){
		if(IsSelected()){
			Quaternion rotation = transform.localRotation;
			Vector3 rot = transform.localRotation.eulerAngles;
			// Spins the suit 0.5 degrees around y per frame, so the speed depends on the frame
			// rate.
			rot.y+=0.5f;
	        rotation.eulerAngles = rot;
			transform.localRotation = rotation;
		}else{
			if(!MathUtilities.IsApproximately(transform.localRotation.eulerAngles, new Vector3(-103, 0, 0), 0.001f)){
				Quaternion rotation = transform.localRotation;
				rotation.eulerAngles = new Vector3(-103, 0, 0);
				transform.localRotation = rotation;
			}
		}
	}
}
