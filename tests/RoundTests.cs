/*
 * Plays whole rounds through the host's commands ("click", "hold" for held thrust, "wait") and
 * checks the game state, the score, fuel, the rocket boost, the saved progress and the ads.
 * GameTest clears PlayerPrefs for each test and resets the store connection in Start, so every
 * test begins as a new install unless it seeds PlayerPrefs before calling Start. Many checks
 * search the console text that the engine prints, such as "Sound: ...", "Animator ...: ..." and
 * "Ad: ...". Some checks read components through Engine.Find and singleton instances.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class RoundTests : GameTest
{
	/// <summary>
	/// Takes the first CameraScript that Engine.Find returns.
	/// </summary>
	static Vector3 CameraPosition => Engine.Find<CameraScript>()[0].transform.position;

	[Fact]
	public void StartShowsTheVersionThenTheMainMenu()
	{
		string output = Start();
		Assert.Contains("Status: loading | texts: LOADING... | v" + Application.version, output);
		// Application.version comes from the version of the Assembly-CSharp assembly, so this pins
		// that build version to 1.0.0.
		Assert.Equal("v1.0.0", "v" + Application.version);
		Assert.Equal("MainMenu", State);
		Assert.True(Engine.Find<SpotlightMainMenu>()[0].GetComponent<Light>().enabled);
		Assert.False(Engine.Find<Platform>()[0].mesh.activeSelf);
		Assert.False(Astro.mesh.activeSelf);
	}

	[Fact]
	public void ARoundEndsBelowTheScreenAndRetryPlaysAgain()
	{
		// Play, then three seconds of thrust, then eight seconds to fall until the round ends.
		string output = Start("click Play", "hold 3", "wait 8");
		Assert.Matches("State: MainMenu(.|\n)*State: TapToFly(.|\n)*State: InGamePlaying(.|\n)*State: InGameEnded", output);
		Assert.True(Astro.HighestYPos.Value > 20f);
		// The round score is the floor of the highest Y reached, so 23.7 gives 23.
		Assert.Equal(Mathf.FloorToInt(Astro.HighestYPos.Value), GameLogicManager.instance.RoundScore);
		Assert.Equal(1, GameLogicManager.instance.TotalRoundsPlayed);
		Assert.Contains("StopRocketBoost", output);
		Assert.True(Astro.CurrentYPos.Value > -9f, "died at the screen's bottom, above the fallout area");
		Assert.Equal(-3.48f, CameraPosition.y, 0.01f);

		// Retry puts the astronaut back at Y 0 with a full tank of 100.
		Do("click Retry");
		Assert.Equal("TapToFly", State);
		Assert.Equal(0f, Astro.transform.position.y);
		Assert.Equal(100f, Astro.Fuel.Value);
	}

	[Fact]
	public void HoldStartsOnlyAfterASecondThenThrustIsCappedAndReleaseFalls()
	{
		// A tenth of a second of holding still leaves TapToFly, and the further 0.5 seconds below
		// starts the round.
		Start("click Play", "hold 0.1");
		Assert.Equal("TapToFly", State);

		Do("hold 0.5");
		Assert.Equal("InGamePlaying", State);
		float fuel = Astro.Fuel.Value;
		Do("hold 0.2");
		// 0.2 seconds of thrust burns 1 fuel, so a second burns 5.
		Assert.Equal(fuel - 1f, Astro.Fuel.Value, 0.01f);
		var body = Astro.GetComponent<Rigidbody>();
		Do("hold 0.3");
		// Capped at 9 in FixedUpdate; the physics step then adds one step of thrust (0.3).
		Assert.Equal(9f, body.velocity.y, 0.31f);
		Do("wait 1");
		float falling = body.velocity.y;
		Do("wait 0.2");
		// Once the button is released the velocity is negative and keeps dropping, so the
		// astronaut falls faster and faster.
		Assert.True(body.velocity.y < falling && falling < 0);
	}

	[Fact]
	public void FalloutAreaKillsAShortHopAndTheExplosionGoesAway()
	{
		// A short hop that ends the round inside the fallout area, between Y -14 and -8, which is
		// lower than the death at the screen's bottom in the test above.
		Start("click Play", "wait 0.3", "hold 0.3", "wait 3");
		Assert.Equal("InGameEnded", State);
		Assert.InRange(Astro.CurrentYPos.Value, -14f, -8f);
		Assert.Equal(1, GameLogicManager.instance.TotalRoundsPlayed);
		// The explosion is a clone of DeadParticles, and it is gone five seconds later.
		Assert.NotNull(Find("DeadParticles(Clone)"));
		Do("wait 5");
		Assert.Null(Find("DeadParticles(Clone)"));
	}

	[Fact]
	public void ProgressIsSavedReadBackAndReported()
	{
		// Seeded before Start so that the game reads them when it loads: 99 rounds and the gold
		// suit.
		PlayerPrefs.SetInt("TotalRoundsPlayed", 99);
		PlayerPrefs.SetString("CurrentSuit", "GOLD SUIT");
		Start();
		Assert.Equal("Gold", Astro.mesh.GetComponent<MeshRenderer>().materials[0].name);

		Do("click Play", "hold 3", "wait 8");
		int score = GameLogicManager.instance.RoundScore;
		Assert.Equal(score, PlayerPrefs.GetInt("HighScore"));
		// This round raises the count from 99 to 100, which reports the hundred-rounds
		// achievement.
		Assert.Equal(100, PlayerPrefs.GetInt("TotalRoundsPlayed"));
		Assert.Contains(("LEADERBOARD_ID_HIGHSCORE", (long)score), PlayGamesPlatform.Instance.scores);
		Assert.Contains("ACHIEVEMENT_ID_HUNDRED_ROUNDS", PlayGamesPlatform.Instance.achievements);

		// What Die does with a round of 1000 or more: the ruby suit unlocks once.
		GameLogicManager.instance.RoundScore = 1000;
		// A second score above 1000 must not show the popup again, so the output holds it exactly
		// once.
		GameLogicManager.instance.RoundScore = 1200;
		Assert.Equal(1, Count(Do(), "Popup: Ruby suit unlocked!"));
		Assert.True(GameLogicManager.instance.HasUnlockedRubySuit);
		Assert.Contains("ACHIEVEMENT_ID_RUBY_SUIT", PlayGamesPlatform.Instance.achievements);
	}

	[Fact]
	public void FuelRefillFillsTheTankOnce()
	{
		// After 0.3 seconds of waiting, one second of thrust reaches the refill.
		string output = Start("click Play", "wait 0.3", "hold 1");
		Assert.Contains("Sound: PickUpRefuel", output);
		Assert.True(Astro.Fuel.Value > 96f, "without the refill it would be 95");
		Assert.False(Engine.Find<FuelRefill>()[0].transform.Find("Mesh").gameObject.activeSelf);
		// The output of both rounds together holds one pickup, so the refill is not taken again
		// after Retry.
		output += Do("wait 5", "click Retry", "hold 2");
		Assert.Equal(1, Count(output, "PickUpRefuel"));
	}

	[Fact]
	public void RocketBoostLastsTenSecondsOfPlay()
	{
		// Three seconds of thrust are enough to start the rocket boost.
		string output = Start("click Play", "hold 3");
		var smoke = Astro.GetComponent<JetpackVisuals>().smokeParticles;
		Assert.Contains("Animator Astronaut: StartRocketBoost", output);
		// The boost raises the speed cap from 9 to 10.8 and sets the jetpack force to 3000.
		Assert.Equal(10.8f, Astro.maxYVelo, 0.001f);
		Assert.Equal(3000f, Astro.jetPackForce, 0.01f);
		Assert.Equal(70f, Engine.Find<Camera>()[0].fieldOfView);
		Assert.Equal((0.8f, 140f, 2f), (smoke.startLifetime, smoke.emission.rate.constant, smoke.shape.angle));
		Color tint = Astro.astronaoutRocketBoostMat.color;
		float fuel = Astro.Fuel.Value;
		// During the boost, thrust burns no fuel and the boost material's tint changes.
		Do("hold 0.5");
		Assert.Equal(fuel, Astro.Fuel.Value);
		Assert.NotEqual(tint, Astro.astronaoutRocketBoostMat.color);

		// Nine more seconds outlast the ten-second boost while the round goes on, so the cap, the
		// field of view and the smoke are set back to their normal values.
		output = Do("hold 9");
		Assert.Contains("Animator Astronaut: StopRocketBoost", output);
		Assert.Equal("InGamePlaying", State);
		Assert.Equal(9f, Astro.maxYVelo);
		Assert.Equal(60f, Engine.Find<Camera>()[0].fieldOfView);
		Assert.Equal((0.3f, 60f, 17f), (smoke.startLifetime, smoke.emission.rate.constant, smoke.shape.angle));

		// A boost that ends before the camera has zoomed out still zooms back.
		Astro.IsUsingRocketBoost.Value = true;
		Do("wait 0.2");
		Astro.IsUsingRocketBoost.Value = false;
		Do("wait 1");
		Assert.Equal(60f, Engine.Find<Camera>()[0].fieldOfView);
	}

	[Fact]
	public void AdsShowAfterRoundsUnlessNoAdsIsOwned()
	{
		// Eight rounds already played: the first round of this test shows the banner, and the next
		// one loads and shows an interstitial without the banner.
		PlayerPrefs.SetInt("TotalRoundsPlayed", 8);
		string output = Start("click Play", "hold 1.5", "wait 5");
		Assert.Contains("Ad: banner ADMOB_BANNER_AD_UNIT_ID shown", output);
		output = Do("click Retry", "hold 1.5", "wait 5");
		Assert.Contains("Ad: interstitial ADMOB_INTERSTITIAL_AD_UNIT_ID loading", output);
		Assert.Contains("Ad: interstitial ADMOB_INTERSTITIAL_AD_UNIT_ID shown", output);
		Assert.DoesNotContain("banner ADMOB_BANNER_AD_UNIT_ID shown", output);
		Assert.False(LoadingPanel.instance.panel.activeSelf);

		// The approval makes the NoAds purchase succeed, and the round after it shows no banner.
		UnityPurchasing.ApproveNextPurchase();
		Do("click Shop", "click NoAds");
		Assert.True(IAPManager.instance.HasPurchasedNoAds());
		output = Do("click IAPBack", "click Retry", "hold 1.5", "wait 5");
		Assert.DoesNotContain("ADMOB_BANNER_AD_UNIT_ID shown", output);
	}
}
