/*
 * Drives the player's jetpack character: it reads held mouse, up-arrow or touch input each frame,
 * then turns it into upward force, fuel use and velocity limits in the physics step. A
 * subscription to the game state resets the character when the state becomes TapToFly or MainMenu.
 * Current and highest height are published as reactive properties, and Die turns the highest
 * height into the round score. A rocket boost coroutine raises force and speed limits for ten
 * seconds of InGamePlaying time and flashes a color-cycling material. Suit names select the mesh
 * material and the ruby glow.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UniRx;
using UnityEngine.EventSystems;

public class AstroController : MonoBehaviour
{
	public float jetPackForce = 2500;

	public float rocketBoostMaxYMultiplier = 1.2f;

	public float rocketBoostForceMultiplier = 1.2f;
	/// <summary>
	/// Holds the Inspector value of jetPackForce, so Init and the end of a boost can restore it.
	/// </summary>
	private float initalJetPackForce;
	private const float NORMAL_MAX_Y_VELO = 9f;
	[HideInInspector]
	public float maxYVelo = NORMAL_MAX_Y_VELO;

	public const float MAX_FUEL = 100f;
	/// <summary>
	/// Clamped to 0..MAX_FUEL by ChangeFuel. Each physics step with thrust and no boost costs 0.1,
	/// so a full tank gives 1000 thrusting steps.
	/// </summary>
	public ReactiveProperty<float> Fuel = new ReactiveProperty<float>(MAX_FUEL);
	public ReactiveProperty<float> CurrentYPos = new ReactiveProperty<float>(0f);
	public ReactiveProperty<float> HighestYPos = new ReactiveProperty<float>(0f);
	public ReactiveProperty<float> InputTimer = new ReactiveProperty<float>(0f);
	public ReactiveProperty<bool> IsUsingRocketBoost = new ReactiveProperty<bool>(false);

	public GameObject deadParticles;
	public GameObject mesh;

	public Material whiteMat;
	public Material bronzeMat;
	public Material silverMat;
	public Material goldMat;
	public Material rubyMat;
	public GameObject rubyGlow;

	public Material astronaoutRocketBoostMat;

	[HideInInspector]
	public bool dead = false;
	/// <summary>
	/// Non-null means thrust input is held. FixedUpdate only checks for null and never reads the
	/// position itself.
	/// </summary>
	private Vector2? inputPosLastUpdate = null;
	private Vector3 initPos;
	private Rigidbody rigid;
	/// <summary>
	/// Start of the current boost, measured in accumulated InGamePlaying time. Rewriting it while
	/// the boost coroutine runs extends the boost.
	/// </summary>
	private float rocketBoostTime = 0f;
	public AudioSource explosionAudioSource;

	void Start(){
		rigid = GetComponent<Rigidbody>();
		// initPos and the initial force must be recorded before Init, because Init restores from
		// them.
		initPos = transform.position;
		initalJetPackForce = jetPackForce;

		Init();
		ChangeSuit(GameLogicManager.instance.CurrentSuit);
		GameStateManager.instance.CurrentGameState.Subscribe (state => {
			if(state == GameStateManager.instance.GetGameStateFromName("TapToFly") || state == GameStateManager.instance.GetGameStateFromName("MainMenu")){
				Init();
				if(state == GameStateManager.instance.GetGameStateFromName("MainMenu")){
					Show(false);
				}
			}
		});
	}

	void Update(){
		// Nothing happens in these states: no input is read, no sound changes and no height is
		// tracked.
		if(GameStateManager.instance.CurrentGameState.Value == GameStateManager.instance.GetGameStateFromName("InGameEnded") ||
		   GameStateManager.instance.CurrentGameState.Value == GameStateManager.instance.GetGameStateFromName("MainMenu") ||
		   GameStateManager.instance.CurrentGameState.Value == GameStateManager.instance.GetGameStateFromName("GamePaused") ||
		   GameStateManager.instance.CurrentGameState.Value == GameStateManager.instance.GetGameStateFromName("CharacterSelection") ||
		   GameStateManager.instance.CurrentGameState.Value == GameStateManager.instance.GetGameStateFromName("ShareOnTwitter") ||
		   GameStateManager.instance.CurrentGameState.Value == GameStateManager.instance.GetGameStateFromName("TutorialSlides") ||
		   GameStateManager.instance.CurrentGameState.Value == GameStateManager.instance.GetGameStateFromName("IAP"))
			return;
		if(Input.GetMouseButton(0) || Input.GetKey(KeyCode.UpArrow)){
			// Input over a UI element is ignored, and inputPosLastUpdate and InputTimer keep their
			// previous values. Touch is only checked when no mouse button or up arrow is held.
			if(!EventSystem.current.IsPointerOverGameObject()){
				inputPosLastUpdate = Input.mousePosition;
				InputTimer.Value += Time.deltaTime;
			}
		}else if(Input.touches.Length > 0){
			if(!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)){
				inputPosLastUpdate = Input.GetTouch(0).position;
				InputTimer.Value += Time.deltaTime;
			}
		}else{
			inputPosLastUpdate = null;
			InputTimer.Value = 0;
		}

		if(inputPosLastUpdate != null){
			// Leaving TapToFly requires input and more than one second spent in that state.
			// Turning off isKinematic, which Init set, lets physics move the body.
			if(GameStateManager.instance.CurrentGameState.Value == GameStateManager.instance.GetGameStateFromName("TapToFly") && GameStateManager.instance.GetAccumlatedStateTime(GameStateManager.instance.GetGameStateFromName("TapToFly")) > 1f){
				rigid.isKinematic = false;
				GameStateManager.instance.ChangeGameState("InGamePlaying");
			}
			if(!GetComponent<AudioSource>().isPlaying && SoundManager.instance.IsFxOn){
				SoundManager.instance.PlayFX("JetpackThrustOnly", GetComponent<AudioSource>());
			}
		}else{
			if(GetComponent<AudioSource>().isPlaying){
				SoundManager.instance.StopFX(GetComponent<AudioSource>());
			}
		}

		// Heights are relative to the start position. HighestYPos only grows until Init resets it
		// to 0.
		CurrentYPos.Value = transform.position.y - initPos.y;
		if((transform.position.y - initPos.y) > HighestYPos.Value){
			HighestYPos.Value = (transform.position.y - initPos.y);
		}
	}

	void FixedUpdate(){
		if(GameStateManager.instance.CurrentGameState.Value == GameStateManager.instance.GetGameStateFromName("InGameEnded") ||
		   GameStateManager.instance.CurrentGameState.Value == GameStateManager.instance.GetGameStateFromName("MainMenu") ||
		   GameStateManager.instance.CurrentGameState.Value == GameStateManager.instance.GetGameStateFromName("GamePaused"))
			return;
		// Thrust applies only while input is held and fuel remains. During a boost no fuel is
		// spent.
		if(inputPosLastUpdate != null && Fuel.Value > 0){
			rigid.AddForce(jetPackForce * Vector3.up);
			if(!IsUsingRocketBoost.Value){
				ChangeFuel(-0.1f);
			}
		}
		// Caps upward speed: 9 normally, or 9 × 1.2 = 10.8 during a boost with the default
		// multiplier.
		if(rigid.velocity.y > maxYVelo){
			Vector3 newV = rigid.velocity;
			newV.y = maxYVelo;
			rigid.velocity = newV;
		}
		if(rigid.velocity.y < 0){
			if(rigid.velocity.y > -maxYVelo * 2){
				// Without input, a fall speeds up by 2.8% per step, down to a limit of twice
				// maxYVelo. For example, -5 becomes -5.14, and the speed never goes below -18 at
				// normal speed.
				if(inputPosLastUpdate == null){
					Vector3 g = rigid.velocity;
					g.y = Mathf.Clamp(g.y * 1.028f, -maxYVelo * 2, 0);
					rigid.velocity = g;
				}
			}
		}
	}

	private void Init(){
		rocketBoostTime = 0;
		transform.position = initPos;
		// Kinematic keeps the character still at the start until the launch in Update.
		rigid.isKinematic = true;
		dead = false;
		Show(true);
		Fuel.Value = MAX_FUEL;
		HighestYPos.Value = 0;
		maxYVelo = NORMAL_MAX_Y_VELO;
		jetPackForce = initalJetPackForce;
	}

	private void Show(bool show){
		mesh.SetActive(show);
		// The glow shows only while the mesh is visible and the ruby suit is selected.
		rubyGlow.SetActive(show? GameLogicManager.instance.CurrentSuit == "RUBY SUIT" : false);
	}

	public void Die() {
		SoundManager.instance.StopFX(GetComponent<AudioSource>());
		SoundManager.instance.PlayFX("GameOverSound", explosionAudioSource);
		rocketBoostTime = 0;
		dead = true;
		Instantiate(deadParticles, transform.position, Quaternion.identity);
		Show(false);

		// Only whole units count, so a highest height of 12.9 scores 12.
		GameLogicManager.instance.RoundScore = Mathf.FloorToInt(HighestYPos.Value);

		GameLogicManager.instance.IncrementTotalRoundsPlayed();
		// InGameEnded makes Update and FixedUpdate return early, and it also ends the boost loop.
		GameStateManager.instance.ChangeGameState("InGameEnded");
	}

	public float GetHeight(){
		return GetComponent<BoxCollider>().size.y;
	}

	public void ChangeFuel(float v){
		Fuel.Value = Mathf.Clamp(Fuel.Value + v, 0, MAX_FUEL);
	}

	/// <summary>
	/// A second boost during an active one restarts the ten-second window instead of starting
	/// another coroutine.
	/// </summary>
	public void ReceiveRocketBoost(){
		if(IsUsingRocketBoost.Value){
			rocketBoostTime = GameStateManager.instance.GetAccumlatedStateTime(GameStateManager.instance.GetGameStateFromName("InGamePlaying"));
		}else{
			StartCoroutine(RocketBoost());
		}
	}

	IEnumerator RocketBoost() {
		IsUsingRocketBoost.Value = true;
		maxYVelo = NORMAL_MAX_Y_VELO * rocketBoostMaxYMultiplier;
		jetPackForce = (initalJetPackForce * rocketBoostForceMultiplier);

		// Slot 0 is saved so that the suit material can be put back when the boost ends.
		Material currentMat = mesh.GetComponent<MeshRenderer>().materials[0];

		float changeTime = Time.time;
		int changeCounter = 0;

		ChangeMaterial(mesh.GetComponent<MeshRenderer>(), astronaoutRocketBoostMat, 0);
		GetComponent<Animator>().SetTrigger("StartRocketBoost");

		rocketBoostTime = GameStateManager.instance.GetAccumlatedStateTime(GameStateManager.instance.GetGameStateFromName("InGamePlaying"));

		// Runs until ten seconds of InGamePlaying time have passed since rocketBoostTime, or until
		// the state leaves InGamePlaying.
		while(rocketBoostTime + 10f > GameStateManager.instance.GetAccumlatedStateTime(GameStateManager.instance.GetGameStateFromName("InGamePlaying")) &&
		      GameStateManager.instance.CurrentGameState.Value == GameStateManager.instance.GetGameStateFromName("InGamePlaying")){

			// Every 0.2 s the color moves to the next of six colors, so a full cycle takes 1.2 s.
			// The color is changed on the astronaoutRocketBoostMat object itself.
			if(changeTime + 0.2f <= Time.time){

				if(changeCounter % 6 == 0)
					ChangeColor(astronaoutRocketBoostMat, 233, 130, 130);

				if(changeCounter % 6 == 1)
					ChangeColor(astronaoutRocketBoostMat, 233, 213, 130);

				if(changeCounter % 6 == 2)
					ChangeColor(astronaoutRocketBoostMat, 180, 233, 130);

				if(changeCounter % 6 == 3)
					ChangeColor(astronaoutRocketBoostMat, 130, 233, 190);

				if(changeCounter % 6 == 4)
					ChangeColor(astronaoutRocketBoostMat, 130, 177, 233);

				if(changeCounter % 6 == 5)
					ChangeColor(astronaoutRocketBoostMat, 223, 130, 223);

				changeCounter++;
				changeTime = Time.time;
			}

			yield return null;
		}
		ChangeMaterial(mesh.GetComponent<MeshRenderer>(), currentMat, 0);
		GetComponent<Animator>().SetTrigger("StopRocketBoost");
		maxYVelo = NORMAL_MAX_Y_VELO;
		jetPackForce = initalJetPackForce;
		IsUsingRocketBoost.Value = false;
	}

	public void ChangeSuit(string name){
		if(name == "BRONZE SUIT"){
			ChangeMaterial(mesh.GetComponent<MeshRenderer>(), bronzeMat, 0);
		}else if(name == "SILVER SUIT"){
			ChangeMaterial(mesh.GetComponent<MeshRenderer>(), silverMat, 0);
		}else if(name == "GOLD SUIT"){
			ChangeMaterial(mesh.GetComponent<MeshRenderer>(), goldMat, 0);
		}else if(name == "RUBY SUIT"){
			ChangeMaterial(mesh.GetComponent<MeshRenderer>(), rubyMat, 0);
		}else{
			// Any name that is not recognized gets the white material.
			ChangeMaterial(mesh.GetComponent<MeshRenderer>(), whiteMat, 0);
		}
		rubyGlow.SetActive(name == "RUBY SUIT");
	}

	private void ChangeMaterial(MeshRenderer meshRenderer, Material mat, int index){
		// Renderer.materials returns a copy of the array, so the changed array must be assigned
		// back for the change to take effect.
		Material[] newMaterials = meshRenderer.materials;
		newMaterials[index] = mat;
		meshRenderer.materials = newMaterials;
	}

	private void ChangeColor(Material mat, float r, float g, float b){
		mat.color = new Color(r / 255f, g / 255f, b / 255f);
	}
}
