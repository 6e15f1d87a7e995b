/*
 * Runs a horizontally draggable rail of suit models on the character selection screen. Drag events
 * from an EventTrigger move the rail, clamped between the first and last suit. After release,
 * Update lets the momentum die down and then snaps the rail to the nearest suit. The suit closest
 * to the rail position is marked as selected, and each new selection republishes its name, lock
 * state and unlock message through reactive properties. The suits are shown 0.3 s after
 * CharacterSelection begins and hidden in every other state.
 */
using UnityEngine;
using UniRx;
using UnityEngine.EventSystems;

public class AstronautSelection : MonoBehaviour {

	public EventTrigger eventTrigger;
	public AstronautSelectionSuit[] astronautSuits;
	public Transform rail;

	public ReactiveProperty<bool> currentlySelectedIsUnlocked = new ReactiveProperty<bool>(true);
	public ReactiveProperty<string> currentlySelectedSuitName = new ReactiveProperty<string>(string.Empty);
	public ReactiveProperty<string> currentlySelectedUnlockMsg = new ReactiveProperty<string>(string.Empty);

	private bool isDragging = false;
	private float deltaX = 0;

	/// <summary>
	/// Distance between neighboring suit positions on the rail. Suit i rests at x = i × STEP.
	/// </summary>
	private float STEP = 3;


	void Start(){
		EventTrigger.Entry dragEntry = new EventTrigger.Entry();
		dragEntry.eventID = EventTriggerType.Drag;
		dragEntry.callback.AddListener((data) => { OnDrag((PointerEventData)data); });
		eventTrigger.triggers.Add(dragEntry);

		EventTrigger.Entry beginEntry = new EventTrigger.Entry();
		beginEntry.eventID = EventTriggerType.BeginDrag;
		beginEntry.callback.AddListener((data) => { OnBeginDrag((PointerEventData)data); });
		eventTrigger.triggers.Add(beginEntry);

		EventTrigger.Entry endEntry = new EventTrigger.Entry();
		endEntry.eventID = EventTriggerType.EndDrag;
		endEntry.callback.AddListener((data) => { OnEndDrag((PointerEventData)data); });
		eventTrigger.triggers.Add(endEntry);

		GameStateManager.instance.CurrentGameState.Subscribe (state => {
			if(state == GameStateManager.instance.GetGameStateFromName("CharacterSelection"))
				Invoke("Show", 0.3f);
			else{
				// Cancels a pending delayed Show, so suits do not appear after a quick change to
				// another state.
				CancelInvoke("Show");
				Show(false);
			}
		}).AddTo(this);
	}

	void Show(){
		Show(true);
	}

	public void Show(bool show){
		foreach(AstronautSelectionSuit suit in astronautSuits){
			suit.gameObject.SetActive(show);
		}
	}

	public void OnEndDrag(PointerEventData data){
		isDragging = false;
	}

	public void OnBeginDrag(PointerEventData data){
		isDragging = true;
	}

	public void OnDrag(PointerEventData data){
		// The raw pointer delta is limited to ±4. The rail then moves opposite to the drag, at
		// most 0.3 units per call.
		deltaX = Mathf.Clamp(data.delta.x, -4f, 4f);
		MoveRail(deltaX);
	}

	private void MoveRail(float deltaX){
		// With 4 suits, max is 3 × 3 = 9, so the rail stays within 0..9.
		float max = STEP * (astronautSuits.Length - 1);
		float maxDelta = 0.3f;
		float railDelta = Mathf.Clamp(-deltaX, -maxDelta, maxDelta);
		float xPos = Mathf.Clamp(rail.transform.localPosition.x + railDelta, 0, max);
		Vector3 v = rail.transform.localPosition;
		v.x = xPos;
		rail.transform.localPosition = v;
	}

	private int GetClosestIndex(){
		float rPos = rail.localPosition.x;
		// Subtracting half a step before the ceiling places the boundaries halfway between suits.
		// With STEP 3, x = 1.4 gives 0, x = 1.6 gives 1, and x = 4 gives 1.
		return Mathf.Clamp(Mathf.CeilToInt((rPos - STEP / 2) / STEP), 0, astronautSuits.Length - 1);
	}

	public string GetSelectedSuitName(){
		return astronautSuits[GetClosestIndex()].name;
	}

	public bool IsCurrentSuitUnlocked(){
		return astronautSuits[GetClosestIndex()].IsUnlocked();
	}

	private float GoTowardsTargetValue(float value, float step, float target){
		float target_value = value;
    	if (target_value > target) {
			target_value -= step;
			if (target_value < target) {
				target_value = target;
			}
		} else if (target_value < target) {
			target_value += step;
			if (target_value > target) {
				target_value = target;
			}
		}
    	return target_value;
	}

	void Update(){
		int closestIndex = GetClosestIndex();

		if(!isDragging){
			// Leftover drag speed is capped at ±2 and reduced by 0.2 per frame. For example, 2
			// reaches 0 after 10 frames, and until then the rail keeps gliding.
			deltaX = GoTowardsTargetValue(Mathf.Clamp(deltaX, -2f, 2f), 0.2f, 0);
            if(MathUtilities.IsApproximately(deltaX,0, 0.0001f)){
				// Once the momentum is gone, the rail moves toward the nearest suit's position at
				// 0.3 units per frame.
				Vector3 target = new Vector3(closestIndex * STEP, 0, 0);
				if(!MathUtilities.IsApproximately(target, rail.transform.localPosition, 0.001f)){
					rail.transform.localPosition = Vector3.MoveTowards(rail.transform.localPosition, target, 0.3f);
				}
            }else{
				MoveRail(deltaX);
			}
		}
		int i = 0;
		foreach(AstronautSelectionSuit suit in astronautSuits){
			// SetSelected returns true only for a suit that has just become selected, so the
			// properties update once per change.
			bool isChanged = suit.SetSelected(i == closestIndex);
			if(isChanged)
				UpdateCurrentlySelected();
			i++;
		}
	}

	public void UpdateCurrentlySelected(){
		int closestIndex = GetClosestIndex();
		// Forced notification makes subscribers react even when a value equals the previous one.
		currentlySelectedIsUnlocked.SetValueAndForceNotify(astronautSuits[closestIndex].IsUnlocked());
		currentlySelectedUnlockMsg.SetValueAndForceNotify(astronautSuits[closestIndex].LockMessage());
		currentlySelectedSuitName.SetValueAndForceNotify(astronautSuits[closestIndex].name);
	}
}
