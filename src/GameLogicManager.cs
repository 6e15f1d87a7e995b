/*
 * Holds the player's persistent progress: high score, rounds played, selected suit and the
 * ruby-suit unlock. Awake loads these from PlayerPrefs, and each property setter writes them back.
 * Setters also drive side effects: a new high score is reported to the leaderboard, and
 * round-count milestones and the ruby unlock report achievements through GameServicesManager.
 * Setting a round score can cascade into HighScore and HasUnlockedRubySuit.
 */
using System;
using UnityEngine;

public class GameLogicManager : MonoBehaviour
{
	public static GameLogicManager instance = null;

    private string currentSuit = "Original Suit";

    private int highScore;
    private int roundScore;
    private int totalRoundsPlayed;
    private bool hasUnlockedRubySuit;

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

        // Missing keys read as 0, Original Suit and locked, so a first launch starts with zero
        // scores and the default suit.
        highScore = PlayerPrefs.GetInt("HighScore");
        totalRoundsPlayed = PlayerPrefs.GetInt("TotalRoundsPlayed");
        currentSuit = PlayerPrefs.GetString("CurrentSuit", "Original Suit");
        hasUnlockedRubySuit = PlayerPrefs.GetInt("HasUnlockedRubySuit", 0) == 1;
    }

    private void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated, checking achievements");
        } else {
            Debug.Log("Failed to authenticate");
        }
    }

    public int HighScore
    {
        get { return highScore; }
        set
        {
            // For 1234 the product is 1234000, and dividing by 1000 yields 1234, so the long sent
            // to the leaderboard equals the int being stored.
            long convertedValue = Convert.ToInt64(value * 1000) / 1000;

            GameServicesManager.instance.ReportHighscore(convertedValue);

            highScore = value;
        }
    }

    public int RoundScore
    {
        get { return roundScore; }
        set
        {
            roundScore = value;
            // Going through the HighScore property rather than the field is what reports the new
            // best to the leaderboard; the field is then persisted.
            if(roundScore > highScore)
            {
                HighScore = roundScore;
                PlayerPrefs.SetInt("HighScore", highScore);
            }

            // unlock ruby suit
            if (roundScore >= 1000 && !HasUnlockedRubySuit)
            {
                // The flag is checked first, so the unlock happens once per save; for example, a
                // 1200 round with the suit still locked sets it here, and the setter reports the
                // achievement.
                HasUnlockedRubySuit = true;
                // The native popup is built only outside the editor, and its completion handler
                // does nothing.
                if (!Application.isEditor)
                {
                    MobileNativeMessage msg = new MobileNativeMessage("Ruby suit unlocked!", "Congratulations! You have unlocked the ruby suit. Go to the suit selection menu and try it out!");
                    msg.OnComplete += ()=> {
                    };
                }
            }
        }
    }

    public int TotalRoundsPlayed
    {
        get { return totalRoundsPlayed; }
        set
        {
            // Only the highest tier reached is reported, and it is reported again on every later
            // set: 250 reports the hundred-round achievement, while 600 reports only the
            // five-hundred one.
            if(value >= 1000)
            {
                var achievementId = "ACHIEVEMENT_ID_THOUSAND_ROUNDS";

                GameServicesManager.instance.ReportAchievmentComplete(achievementId);
            }
            else if(value >= 500)
            {
                var achievementId = "ACHIEVEMENT_ID_FIVE_HUNDRED_ROUNDS";

                GameServicesManager.instance.ReportAchievmentComplete(achievementId);
            }
            else if(value >= 100)
            {
                var achievementId = "ACHIEVEMENT_ID_HUNDRED_ROUNDS";

                GameServicesManager.instance.ReportAchievmentComplete(achievementId);
            }


            totalRoundsPlayed = value;
            PlayerPrefs.SetInt("TotalRoundsPlayed", totalRoundsPlayed);
        }
    }

    public void IncrementTotalRoundsPlayed()
    {
        // Routes through the property so that milestones are checked and the count is saved on
        // every increment.
        TotalRoundsPlayed = TotalRoundsPlayed + 1;
    }

    public string CurrentSuit
    {
        get
        {
            return currentSuit;
        }
        set
        {
            currentSuit = value;
            PlayerPrefs.SetString("CurrentSuit", currentSuit);
        }
    }

    public bool HasUnlockedRubySuit
    {
        get
        {
            return hasUnlockedRubySuit;
        }
        set
        {
            // Compares against the saved flag rather than the field, so the achievement is
            // reported only when the value differs from what is stored, such as locked to
            // unlocked.
            if (value != (PlayerPrefs.GetInt("HasUnlockedRubySuit", 0) == 1))
            {
                var achievementId = "ACHIEVEMENT_ID_RUBY_SUIT";

                GameServicesManager.instance.ReportAchievmentComplete(achievementId);
            }

            hasUnlockedRubySuit = value;
            PlayerPrefs.SetInt("HasUnlockedRubySuit", hasUnlockedRubySuit ? 1 : 0);
        }
    }
}
