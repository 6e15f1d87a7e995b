/*
 * Drives the menu screens through clicks and drags and checks what they show and which game state
 * follows. The screens tested are the suit carousel, the tutorial pages, the shop, sharing on
 * Twitter, the game services, the order of the camera fade events, the rotating planets and the
 * page dots. Texts gathers every label on screen into one string, so a test can look for a message
 * wherever it appears. Tests that need progress seed PlayerPrefs before Start.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : GameTest
{
	/// <summary>
	/// Joins the text of every Text with " | ", so Contains finds a message in any label.
	/// </summary>
	static string Texts => string.Join(" | ", Engine.Find<Text>().Select(t => t.text));
	static ChangeSuitButton ChangeSuit => Engine.Find<ChangeSuitButton>()[0];

	[Fact]
	public void SuitsSwipeSnapAndChoose()
	{
		// Ten rounds are too few for the suit that needs 25, but they unlock the bronze suit.
		PlayerPrefs.SetInt("TotalRoundsPlayed", 10);
		Start("click Suits");
		Assert.Equal(5, Engine.Find<AstronautSelectionSuit>().Count);
		Assert.Contains("ORIGINAL SUIT", Texts);

		// A drag of -4 moves on one suit, and the rail snaps to x 6.
		Do("drag -4");
		Assert.Equal(6f, Engine.Find<AstronautSelection>()[0].rail.localPosition.x, 0.001f);
		Assert.Contains("PLAY 25 ROUNDS TO UNLOCK THIS SUIT. \nYOU HAVE PLAYED 10 ROUNDS.", Texts);
		// The suit is locked, so ChangeSuit is inactive, and clicking it leaves the screen open.
		Assert.False(ChangeSuit.IsActive);
		Do("click ChangeSuit");
		Assert.Equal("CharacterSelection", State);

		Do("drag -4");
		Assert.Contains("SCORE 1000 IN ONE ROUND TO UNLOCK THIS SUIT.", Texts);

		// Dragging back reaches the bronze suit, which 10 rounds unlock, so ChangeSuit is active.
		Do("drag 4", "drag 1");
		Assert.Contains("BRONZE SUIT", Texts);
		Assert.True(ChangeSuit.IsActive);
		Do("click ChangeSuit");
		Assert.Equal("MainMenu", State);
		// Choosing a suit saves its name and swaps the astronaut's material.
		Assert.Equal("BRONZE SUIT", PlayerPrefs.GetString("CurrentSuit"));
		Assert.Equal("Bronze", Astro.mesh.GetComponent<MeshRenderer>().materials[0].name);

		Do("click Suits", "click SuitsBack");
		Assert.Equal("MainMenu", State);
	}

	[Fact]
	public void TutorialStepsThroughFivePagesAndReturns()
	{
		Start("click Tutorial");
		var tutorial = Engine.Find<TutorialObjects>()[0];
		var slides = Engine.Find<PageSlidePanel>()[0];
		Assert.Equal("TutorialSlides", State);
		Assert.Equal("ONE TAP PLAY", slides.headerText.text);
		Assert.True(tutorial.astro.activeSelf);
		// The first page has no Back button, so the click is skipped and printed.
		Assert.Contains("Skipped: no button Back", Do("click Back"));

		// Four clicks on Next reach the fifth and last page, where the Next icon becomes Confirm.
		Do("click Next", "click Next", "click Next", "click Next");
		Assert.Equal("REACH FOR THE STARS", slides.headerText.text);
		Assert.True(tutorial.star.activeSelf && !tutorial.astro.activeSelf);
		Assert.Equal("Confirm", slides.nextButtonIcon.sprite.name);
		Do("click Back");
		Assert.Equal("ROCKET BOOST", slides.headerText.text);
		Assert.True(tutorial.rocketBoost.activeSelf);

		// From page four, one Next reaches the last page and the next one goes back to the main
		// menu, hiding the tutorial objects.
		Do("click Next", "click Next");
		Assert.Equal("MainMenu", State);
		Assert.False(tutorial.star.activeSelf);
	}

	[Fact]
	public void ShopDeclinesUnpaidBuysWhenApprovedAndClearsOnLeaving()
	{
		// A round is played first, so leaving the shop returns to InGameEnded.
		Start("click Play", "hold 1.5", "wait 5", "click Shop");
		var shop = Engine.Find<IAPUI>()[0];
		Assert.Equal("IAP", State);
		Do("click NoAds");
		Assert.Contains("SOMETHING WENT WRONG TRYING TO PROCESS PURCHASE.", Texts);
		Assert.False(IAPManager.instance.HasPurchasedNoAds());
		// The platform reads as Android, so a restore is refused there.
		Assert.Contains("RestorePurchases FAIL. Not supported on this platform.", Do("click Restore"));

		UnityPurchasing.ApproveNextPurchase();
		Do("click NoAds");
		Assert.Contains("YOUR PURCHASE WAS SUCCESSFULLY PROCESSED.", Texts);
		Assert.True(IAPManager.instance.HasPurchasedNoAds());
		Do("click IAPBack");
		Assert.Equal("InGameEnded", State);
		// Leaving the shop clears its message.
		Assert.Equal("", shop.iapMessage.text);
	}

	[Fact]
	public void ShareTweetsTheRoundScoreWithAPin()
	{
		// A pin typed before any sign-in has no request token to match.
		string output = Start("pin 1234");
		Assert.Contains("Request token not found.", output);
		Assert.Contains("Twitter: authorization page opened", Do("click Play", "hold 1.5", "wait 5", "click Share"));
		Assert.Equal("ShareOnTwitter", State);
		var results = new List<bool>();
		TwitterManager.instance.postTweetSuccess.Subscribe(results.Add);
		// An empty pin posts nothing and leaves two false results.
		Assert.DoesNotContain("Twitter: posted", Do("pin"));
		Assert.Equal(new[] { false, false }, results);

		output = Do("pin 1234");
		// The tweet carries the score of the round just played.
		Assert.Contains("Twitter: posted \"I just scored " + GameLogicManager.instance.RoundScore + " points playing #", output);
		Assert.True(TwitterManager.instance.postTweetSuccess.Value);
	}

	[Fact]
	public void GameServicesSignInAndShowWhatWasReported()
	{
		// Clicking Achievements signs in first. Only the welcome achievement has been reported,
		// and no score has been reported yet.
		string output = Start("click Achievements", "click Leaderboard");
		Assert.Contains("Play Games: signed in", output);
		Assert.Contains("Play Games: achievements [ACHIEVEMENT_ID_WELCOME_TRAVELLER]", output);
		Assert.Contains("Play Games: leaderboard []", output);
	}

	[Fact]
	public void FadeChangesStateWhileOpaque()
	{
		Start();
		var seen = new List<string>();
		// Records the fade event with the current state and the previous state at the moment it
		// fires. The first entry, None, is the value current at subscription.
		Engine.Find<CameraFade>()[0].CameraFadeEvent.Subscribe(e => seen.Add(e + " " + State + " " + GameStateManager.instance.PreviousGameState?.name));
		Do("click Play");
		// The state changes from MainMenu to TapToFly between FadeInComplete and StartFadeOut,
		// that is while the screen is fully covered.
		Assert.Equal(new[] { "None MainMenu ", "StartFadeIn MainMenu ", "FadeInComplete MainMenu ", "StartFadeOut TapToFly MainMenu", "FadeOutComplete TapToFly MainMenu" }, seen);
	}

	[Fact]
	public void RotateMeTurnsUntilStopped()
	{
		Start();
		var planet = Engine.Find<Planets>()[0].planet1.GetComponent<RotateMe>();
		float z = planet.transform.localEulerAngles.z;
		Do("wait 1");
		// The planet turns 80 degrees a second about z.
		Assert.Equal(z + 80f, planet.transform.localEulerAngles.z, 0.1f);
		planet.StopRotation();
		Do("wait 1");
		// After StopRotation the angle holds for another second.
		Assert.Equal(z + 80f, planet.transform.localEulerAngles.z, 0.1f);
	}

	[Fact]
	public void PageDotActivateSetsOnlyAlpha()
	{
		var dot = new GameObject("Dot");
		dot.AddComponent<Image>().color = new Color(0.2f, 0.4f, 0.6f);
		// Activate(false) sets alpha to 0.23 and leaves red, green and blue alone, and
		// Activate(true) sets alpha to 1.
		dot.AddComponent<PageSlidePanelDot>().Activate(false);
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.23f), dot.GetComponent<Image>().color);
		dot.GetComponent<PageSlidePanelDot>().Activate(true);
		Assert.Equal(1f, dot.GetComponent<Image>().color.a);
	}
}
