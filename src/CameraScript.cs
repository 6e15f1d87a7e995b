/*
 * Places the camera for the main menu or for play as the game state changes, scrolls it upward
 * during play and pulls it up to follow a rising player. It also kills the player on falling below
 * the view and widens the field of view while rocket boost is on. Awake sizes the view from the
 * camera settings, Start's subscriptions drive the transforms and coroutines, and LateUpdate moves
 * the camera only while canMove is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class CameraScript : MonoBehaviour {
	public ReactiveProperty<float> CurrentYPos = new ReactiveProperty<float>(0);
	public Transform player;

	[HideInInspector]
	public float frustumHeight;

	/// <summary>
	/// Only x and y of this value are used as given; Awake replaces z with a distance computed from
	/// the camera's aspect and field of view.
	/// </summary>
	private Vector3 INIT_IN_GAME_POS = new Vector3(0.0f, -3.48f, -26.4f);
	private Vector3 INIT_IN_GAME_ROT = new Vector3(0, 0, 0);

	private Vector3 MAIN_MENU_POS = new Vector3(5.25f, -6.24f, -11.53f);
	private Vector3 MAIN_MENU_ROT = new Vector3(0.0f, -23.279f, 0.0f);

	public bool canMove;
	private Coroutine GoToInGameStartPositionCoroutine;
	private Coroutine ZoomCameraCoroutine;
	public float moveSpeed = 0.05f;

	private void Awake() {
		player = GameObject.FindGameObjectWithTag("Player").transform;
		// Must run before CalculateFrustumHeight, which reads the z value this call sets.
		CalculateCameraInitPos(23f);
		CalculateFrustumHeight();
	}
	// Use this for initialization
	void Start() {
		
		Init();
		if(GameStateManager.instance.CurrentGameState.Value == GameStateManager.instance.GetGameStateFromName("MainMenu")) {
			InstantlySetMainMenuTransform();
		}else {
			InstantlySetInGameTransform();
		}
			
		GameStateManager.instance.CurrentGameState.Subscribe(state => {

			if (state == GameStateManager.instance.GetGameStateFromName("InGamePlaying")) {
				InstantlySetInGameTransform();
				canMove = true;
			} else if (state == GameStateManager.instance.GetGameStateFromName("InGameEnded")) {
				Init();
				GoToInGameStartPositionCoroutine = StartCoroutine(GoToInGameStartPosition(1.0f));
			} else if (state == GameStateManager.instance.GetGameStateFromName("MainMenu")) {
				if (GoToInGameStartPositionCoroutine != null) {
					StopCoroutine(GoToInGameStartPositionCoroutine);
				}
				InstantlySetMainMenuTransform();
			} else if(state == GameStateManager.instance.GetGameStateFromName("TapToFly") || state==GameStateManager.instance.GetGameStateFromName("TutorialSlides")) {
				// A tutorial or tap-to-fly state reached from elsewhere keeps the current camera
				// placement; only coming from the main menu snaps to the play pose.
				if(GameStateManager.instance.PreviousGameState == GameStateManager.instance.GetGameStateFromName("MainMenu")) {
					InstantlySetInGameTransform();
				}
			}
		});

		player.GetComponent<AstroController>().IsUsingRocketBoost.Subscribe(val =>{
			// Stops an unfinished zoom so the two cannot pull the field of view against each other.
			if (ZoomCameraCoroutine != null) {
				StopCoroutine(ZoomCameraCoroutine);
			}
			if (val) {
				ZoomCameraCoroutine = StartCoroutine(ZoomCamera(70));
				
			} else {
				ZoomCameraCoroutine = StartCoroutine(ZoomCamera(60));
			}

		});
	}

	// Update is called once per frame
	void Update() {

		// The player dies once below the bottom edge by more than height/1.8. Example:
		// frustumHeight 20 and camera y 0 give a bottom of -10, so a height of 2 triggers death
		// below about -11.11.
		if (player.transform.position.y < GetBottomOfScreenYPos() - (player.GetComponent<AstroController>().GetHeight() / 1.8f) && !player.GetComponent<AstroController>().dead && GameStateManager.instance.CurrentGameState.Value==GameStateManager.instance.GetGameStateFromName("InGamePlaying")) {
			player.GetComponent<AstroController>().Die();
		}
		CurrentYPos.Value = transform.position.y;
	}


	private void LateUpdate() {
		if (!canMove) {
			return;
		}
		transform.Translate(Vector3.up*moveSpeed*Time.deltaTime);
		// When the player enters the top fifth of the view, the camera jumps to player y minus 0.3
		// of the view height. With a height of 20, the top edge then sits 4 above the player,
		// right on the trigger line, so the camera keeps following a rising player.
		if (player.position.y > GetTopOfScreenYPos() - frustumHeight/5.0f) {
			float newYPos = player.position.y - (frustumHeight*1.5f / 5.0f);
			transform.position = new Vector3(transform.position.x, newYPos, transform.position.z);
		}
	}

	private void Init() {
		canMove = false;
		
	}

	

	/// <summary>
	/// Steps 0.3 degrees per frame, so 60 to 70 takes about 34 frames; the final assignment removes
	/// the overshoot.
	/// </summary>
	IEnumerator ZoomCamera(float targetFieldOfView) {
		float changeAmount = 0.3f;
		float initalFieldOfView = GetComponent<Camera>().fieldOfView;
		if (initalFieldOfView < targetFieldOfView) {

			while (GetComponent<Camera>().fieldOfView < targetFieldOfView) {
				
				GetComponent<Camera>().fieldOfView += changeAmount;
				yield return null;
			}
		} else {
			while (GetComponent<Camera>().fieldOfView > targetFieldOfView) {
				GetComponent<Camera>().fieldOfView -= changeAmount;
				yield return null;
			}
		}
		GetComponent<Camera>().fieldOfView = targetFieldOfView;

	}

	IEnumerator GoToInGameStartPosition(float initalDelay) {
		yield return new WaitForSeconds(initalDelay);
		float startTime = Time.time;
		float travelTime = 3.0f;
		// Lerps from the current position with a fraction that reaches 1 after three seconds, so
		// motion eases out and arrives by then; it stops early if play resumes and canMove is set.
		while (!MathUtilities.IsApproximately(transform.position, INIT_IN_GAME_POS) && !canMove) {
			transform.position = Vector3.Lerp(transform.position, INIT_IN_GAME_POS, Mathf.Clamp(((Time.time - startTime) / travelTime), 0.0f, 1.0f));
			yield return null;
		}
		// Clears the handle once the glide is done.
		GoToInGameStartPositionCoroutine = null;
	}

	private void InstantlySetMainMenuTransform() {
		transform.position = MAIN_MENU_POS;
		transform.eulerAngles = MAIN_MENU_ROT;
	}

	private void InstantlySetInGameTransform() {
		transform.position = INIT_IN_GAME_POS;
		transform.eulerAngles = INIT_IN_GAME_ROT;
	}

	private float GetTopOfScreenYPos() {
		return transform.position.y + (frustumHeight / 2f);
	}

	private float GetBottomOfScreenYPos() {
		return transform.position.y - (frustumHeight / 2f);
	}

	void CalculateFrustumHeight() {
		float distance = player.position.z - INIT_IN_GAME_POS.z;
		// Visible height at the player's depth is 2·d·tan(fov/2), taken once with the field of
		// view at Awake, before any boost zoom.
		frustumHeight = 2.0f * distance * Mathf.Tan(((GetComponent<Camera>().fieldOfView) * 0.5f)*Mathf.Deg2Rad);
	}

	void CalculateCameraInitPos(float width) {
		// Distance at which the given width fits across the view: the height needed is
		// width/aspect, halved and divided by tan(fov/2). Example: 23 at 16:9 needs about 12.94 of
		// height; with fov 60 that gives roughly 6.47/0.577 ≈ 11.2.
		float distanceFromPlayer = (
				width / GetComponent<Camera>().aspect * 0.5f ) / Mathf.Tan((GetComponent<Camera>().fieldOfView) * 0.5f * Mathf.Deg2Rad);
		INIT_IN_GAME_POS = new Vector3(INIT_IN_GAME_POS.x, INIT_IN_GAME_POS.y, -distanceFromPlayer);
	}
}
