/*
 * Wraps Google Play Games behind Unity's Social API. Awake registers the singleton, activates Play
 * Games and starts a coroutine that waits for Social.Active before signing in. The first
 * authentication callback, whatever its outcome, loads the player's achievement ids into a cached
 * list and reports the welcome achievement. Achievement, leaderboard and UI calls check
 * authentication first; if it is absent, they authenticate and retry the action only on success,
 * and otherwise do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GameServicesManager : MonoBehaviour
{
    public const string Highscore_TheAstro = "Highscore_TheAstro";
    public const string WelcomeTraveller_TheAstro = "WelcomeTraveller_TheAstro";
    public const string BronzeSuit_TheAstro = "BronzeSuit_TheAstro";
    public const string SilverSuit_TheAstro = "SilverSuit_TheAstro";
    public const string GoldSuit_TheAstro = "GoldSuit_TheAstro";
    public const string RubySuit_TheAstro = "RubySuit_TheAstro";

    /// <summary>
    /// Cached achievement ids; this stays null until the first LoadAchievements callback, and
    /// LoginAndRetrieveAchievements uses that to decide whether to load.
    /// </summary>
    List<string> achievements;

    public static GameServicesManager instance = null;

    // Use this for initialization
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
            .Build();

        // Activation makes Play Games the active Social platform, which the coroutine below waits
        // for.
        PlayGamesPlatform.InitializeInstance(config);
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();

        StartCoroutine(TrySignIn());
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    IEnumerator TrySignIn()
    {
        // Polls once per frame until a social platform is active.
        while (Social.Active == null)
        {
            yield return null;
        }

        // The no-op callback means the result of the startup sign-in is ignored.
        LoginAndRetrieveAchievements((b) => { });
    }

    public void LoginAndRetrieveAchievements(Action<bool> callback)
    {
        Social.localUser.Authenticate(delegate (bool success)
        {
            //Retrieve user's achievements
            if (achievements == null)
            {
                // Loading happens only on the first authentication callback; later calls skip
                // straight to the callback.
                Social.LoadAchievements(delegate (IAchievement[] achievementsRetrieved)
                {
                    // A null result leaves an empty list instead, so later Add calls have a list
                    // to append to.
                    if (achievementsRetrieved != null)
                    {
                        achievements = achievementsRetrieved.Select(x => x.id).ToList();
                    }
                    else
                    {
                        achievements = new List<string>();
                    }

                    string achId = "ACHIEVEMENT_ID_WELCOME_TRAVELLER";
                    ReportAchievmentComplete(achId);

                    // The caller hears about the login only after the list is loaded and the
                    // welcome achievement is reported.
                    callback(success);
                });
            }
            else
            {
                callback(success);
            }
        });
    }

    public void ShowAchievements()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Social.localUser.Authenticate(loginSuccess =>
            {
                if (loginSuccess)
                {
                    Social.ShowAchievementsUI();
                }
                else
                {
                    // Something went wrong.
                }
            });
        }
    }

    public void ShowLeaderboards()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            Social.localUser.Authenticate(loginSuccess =>
            {
                if (loginSuccess)
                {
                    Social.ShowLeaderboardUI();
                }
                else
                {
                    // Something went wrong.
                }
            });
        }
    }

    public void ReportAchievmentComplete(string achievementId)
    {
        // The string invalid is treated as a marker and ignored.
        if (achievementId == "invalid")
        {
            return;
        }

        if (Social.localUser.authenticated)
        {
            // The id is appended to the cache whether or not the report succeeded.
            Social.ReportProgress(achievementId, 100, success =>
            {
                // handle success or failure
                achievements.Add(achievementId);
            });
        }
        else
        {
            Social.localUser.Authenticate(loginSuccess =>
            {
                if (loginSuccess)
                {
                    Social.ReportProgress(achievementId, 100, success =>
                    {
                        // handle success or failure
                        achievements.Add(achievementId);
                    });
                }
                else
                {
                    // Something went wrong.
                }
            });
        }
    }

    public void ReportHighscore(long val)
    {
        // Both the authenticated path and the login-first path report to this one leaderboard.
        var board = "LEADERBOARD_ID_HIGHSCORE";

        if (Social.localUser.authenticated)
        {
            Social.ReportScore(val, board, success => {
                // handle success or failure
            });
        }
        else
        {
            Social.localUser.Authenticate(loginSuccess =>
            {
                if (loginSuccess)
                {
                    Social.ReportScore(val, board, success => {
                        // handle success or failure
                    });
                }
                else
                {
                    // Something went wrong.
                }
            });
        }
    }
}
