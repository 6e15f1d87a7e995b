// The host's part: builds the "Loading" and "InGame" scenes as Unity would load them from the scene
// files, every object and field wired as there; buttons call the public methods named in the design.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Engine keeps each builder by name and runs it on the frame after SceneManager.LoadSceneAsync
	/// names that scene.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Loading", BuildLoading);
		Engine.RegisterScene("InGame", BuildInGame);
	}

	/// <summary>
	/// The parent is set before the local position, so y is relative to the parent, or the world
	/// height when there is none.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, float y = 0f)
	{
		var obj = new GameObject(name);
		obj.transform.parent = parent;
		obj.transform.localPosition = new Vector3(0f, y, 0f);
		return obj;
	}

	static T Add<T>(string name, Transform parent = null, float y = 0f) where T : Component, new() => Obj(name, parent, y).AddComponent<T>();

	static Button Btn(string name, GameObject panel, UnityAction onClick = null)
	{
		var button = Add<Button>(name, panel.transform);
		if (onClick != null) button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>
	/// Both scenes get this panel; its inner panel starts inactive, so the LOADING... label stays
	/// out of Engine.Find and the status texts until Show(true).
	/// </summary>
	static void AddLoadingPanel(Transform canvas)
	{
		var loading = Add<LoadingPanel>("LoadingPanel", canvas);
		loading.panel = Obj("Panel", loading.transform);
		Add<Text>("Label", loading.panel.transform).text = "LOADING...";
		loading.panel.SetActive(false);
	}

	static void BuildLoading()
	{
		var canvas = Obj("Canvas").transform;
		AddLoadingPanel(canvas);
		// The version label lives on the canvas, while LoadSceneAsync sits on its own root object.
		Add<LoadSceneAsync>("LoadSceneAsync").versionText = Add<Text>("Version", canvas);
	}

	/// <summary>
	/// Each pick-up is a trigger box at height y, so the astronaut's box gets OnTriggerEnter from
	/// the engine's physics when they overlap.
	/// </summary>
	static void AddPickUp<T>(string name, float y) where T : PickUp, new()
	{
		var pickUp = Add<T>(name, null, y);
		pickUp.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		pickUp.gameObject.AddComponent<AudioSource>();
		Add<RotateMe>("Mesh", pickUp.transform);
	}

	static void BuildInGame()
	{
		var gsm = Add<GameStateManager>("GameStateManager");
		Add<GameLogicManager>("GameLogicManager");
		var sound = Add<SoundManager>("SoundManager");
		sound.gameObject.AddComponent<AudioSource>();
		// PlayFX picks clips by these names; a name not in the list gives a null clip.
		sound.clips = new[] { "ButtonClick", "JetpackThrustOnly", "GameOverSound", "PickUpRocketBoost", "PickUpRefuel" }.Select(n => new AudioClip { name = n }).ToArray();
		var services = Add<GameServicesManager>("GameServicesManager");
		Add<IAPManager>("IAPManager");
		Add<AdMobsManager>("AdMobsManager");
		var twitter = Add<TwitterManager>("TwitterManager");
		var tutorial = Add<TutorialManager>("TutorialManager");
		Add<ApplicationSettingsManager>("ApplicationSettingsManager");
		Add<EventSystem>("EventSystem");
		var canvas = Obj("Canvas").transform;
		AddLoadingPanel(canvas);

		// The astronaut.
		var astro = Obj("Astronaut");
		// Game.PrintStatus finds the astronaut by this tag.
		astro.tag = "Player";
		// Engine physics divides force by mass: an upward force of 1000 gives 10 per second
		// squared, just over gravity's 9.81.
		astro.AddComponent<Rigidbody>().mass = 100f;
		// This box, 1 wide and 2 tall, is what the trigger overlap tests use for the astronaut.
		astro.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
		astro.AddComponent<AudioSource>();
		astro.AddComponent<Animator>();
		var controller = astro.AddComponent<AstroController>();
		var mesh = Obj("Mesh", astro.transform);
		controller.mesh = mesh;
		controller.whiteMat = new Material("White");
		mesh.AddComponent<MeshRenderer>().materials = new[] { controller.whiteMat };
		controller.bronzeMat = new Material("Bronze");
		controller.silverMat = new Material("Silver");
		controller.goldMat = new Material("Gold");
		controller.rubyMat = new Material("Ruby");
		controller.astronaoutRocketBoostMat = new Material("RocketBoost");
		controller.rubyGlow = Obj("RubyGlow", astro.transform);
		controller.explosionAudioSource = Add<AudioSource>("Explosion", astro.transform);
		// Taken out of the scene list, the particles never update; KillMeOverTime rides on the
		// prefab so copies made by Instantiate carry it.
		controller.deadParticles = Engine.Prefab(new GameObject("DeadParticles"));
		controller.deadParticles.AddComponent<KillMeOverTime>();
		var visuals = astro.AddComponent<JetpackVisuals>();
		visuals.mesh = mesh;
		visuals.flameLight = Add<Light>("FlameLight", astro.transform);
		visuals.flameMesh = Obj("FlameMesh", astro.transform);
		visuals.smokeParticles = Add<ParticleSystem>("Smoke", astro.transform);

		// The world.
		var camera = Obj("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraScript>();
		var fade = camera.AddComponent<CameraFade>();
		fade.fadePanel = Add<Image>("Fade", canvas);
		// The fade panel starts as fully transparent black.
		fade.fadePanel.color = new Color(0f, 0f, 0f, 0f);
		Add<Light>("Spotlight").gameObject.AddComponent<SpotlightMainMenu>();
		var planets = Add<Planets>("Planets");
		planets.planet1 = Add<RotateMe>("Planet1", planets.transform).gameObject;
		planets.planet3 = Add<RotateMe>("Planet3", planets.transform).gameObject;
		var platform = Add<Platform>("Platform", null, -1.5f);
		platform.mesh = Obj("Mesh", platform.transform);
		AddPickUp<FuelRefill>("FuelRefill", 5f);
		AddPickUp<RocketBoost>("RocketBoost", 12f);
		// With the astronaut's 1 by 2 box, overlap needs |dx| under 30.5 and |dy| under 3, so the
		// astronaut triggers it between world heights -9 and -15.
		var fallout = Add<BoxCollider>("FalloutArea", null, -12f);
		fallout.isTrigger = true;
		fallout.size = new Vector3(60f, 4f, 10f);
		fallout.gameObject.AddComponent<FalloutArea>();
		var tutorialObjects = Add<TutorialObjects>("TutorialObjects");
		tutorialObjects.astro = Obj("Astro", tutorialObjects.transform);
		tutorialObjects.asteroid = Obj("Asteroid", tutorialObjects.transform);
		tutorialObjects.star = Obj("Star", tutorialObjects.transform);
		tutorialObjects.fuelRefill = Obj("FuelRefill", tutorialObjects.transform);
		tutorialObjects.rocketBoost = Obj("RocketBoost", tutorialObjects.transform);
		var selection = Add<AstronautSelection>("AstronautSelection");
		selection.eventTrigger = selection.gameObject.AddComponent<EventTrigger>();
		selection.rail = Obj("Rail", selection.transform).transform;
		// Each pair is a suit name and the rounds played that unlock it.
		var suits = new[] { ("ORIGINAL SUIT", 0), ("BRONZE SUIT", 10), ("SILVER SUIT", 25), ("GOLD SUIT", 50), ("RUBY SUIT", 0) };
		selection.astronautSuits = suits.Select((s, i) =>
		{
			var suit = Add<AstronautSelectionSuit>(s.Item1, selection.rail);
			// Suits are spaced 3 apart leftward along the rail: index 2 sits at x -6.
			suit.transform.localPosition = new Vector3(-3f * i, 0f, 0f);
			suit.name = s.Item1;
			suit.roundsPlayedToUnlock = s.Item2;
			return suit;
		}).ToArray();
		// Index 4 is the ruby suit; its rounds count is 0, and it alone gets a custom unlock
		// message.
		selection.astronautSuits[4].customUnlockMessage = "SCORE 1000 IN ONE ROUND TO UNLOCK THIS SUIT.";

		// One UI panel per state, holding its buttons.
		var panels = GameStateManager.STATE_NAMES.ToDictionary(s => s, s => Obj(s, canvas));
		Add<UIManager>("UIManager").panels = panels.Values.ToArray();
		var menu = panels["MainMenu"];
		// Play and Retry go through the camera fade, while Suits, Shop and Share switch the state
		// at once.
		Btn("Play", menu, () => fade.FadeAndChangeGameState("TapToFly"));
		Btn("Suits", menu, () => gsm.ChangeGameState("CharacterSelection"));
		// The state changes first, then the slides are shown with MainMenu as argument.
		Btn("Tutorial", menu, () => { gsm.ChangeGameState("TutorialSlides"); tutorial.ShowTutorialSlides("MainMenu"); });
		Btn("Achievements", menu, services.ShowAchievements);
		Btn("Leaderboard", menu, services.ShowLeaderboards);
		var ended = panels["InGameEnded"];
		Btn("Retry", ended, () => fade.FadeAndChangeGameState("TapToFly"));
		Btn("Menu", ended, () => fade.FadeAndChangeGameState("MainMenu"));
		// The state changes to ShareOnTwitter before the token request starts.
		Btn("Share", ended, () => { gsm.ChangeGameState("ShareOnTwitter"); twitter.RequestTwitterToken(); });
		Btn("Shop", ended, () => gsm.ChangeGameState("IAP"));

		var suitsPanel = panels["CharacterSelection"];
		var suitsUI = suitsPanel.AddComponent<CharacterSelectionUI>();
		suitsUI.astroController = controller;
		suitsUI.astronautSelection = selection;
		// ChangeSuit gets no listener here; the selection UI holds the button.
		suitsUI.changeSuitButton = Btn("ChangeSuit", suitsPanel);
		suitsUI.changeSuitButton.gameObject.AddComponent<Image>();
		suitsUI.changeSuitButton.gameObject.AddComponent<ChangeSuitButton>();
		Add<Image>("Image", suitsUI.changeSuitButton.transform);
		suitsUI.suitNameText = Add<Text>("SuitName", suitsPanel.transform);
		suitsUI.unlockText = Add<Text>("Unlock", suitsPanel.transform);
		Btn("SuitsBack", suitsPanel, suitsUI.OnBtMainMenu);

		var slidesPanel = panels["TutorialSlides"];
		var slides = slidesPanel.AddComponent<PageSlidePanel>();
		tutorial.pageSlidePanel = slides;
		// Back and Next get no listeners here; the slide panel holds them.
		slides.backButton = Btn("Back", slidesPanel);
		slides.nextButton = Btn("Next", slidesPanel);
		slides.nextButtonIcon = Add<Image>("Icon", slides.nextButton.transform);
		slides.nextButtonDefault = new Sprite("Next");
		slides.nextButtonConfirm = new Sprite("Confirm");
		slides.headerText = Add<Text>("Header", slidesPanel.transform);
		slides.breadText = Add<Text>("Body", slidesPanel.transform);

		var shop = panels["IAP"];
		var shopUI = shop.AddComponent<IAPUI>();
		shopUI.iapMessage = Add<Text>("Message", shop.transform);
		Btn("NoAds", shop, shopUI.OnBtnNoAds);
		Btn("Restore", shop, shopUI.OnBtnRestorePurchases);
		Btn("IAPBack", shop, shopUI.OnBtnBackToMenu);

		// Back from sharing returns to the ended screen with no fade.
		Btn("ShareBack", panels["ShareOnTwitter"], () => gsm.ChangeGameState("InGameEnded"));
	}
}
