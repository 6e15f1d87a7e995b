using UnityEngine;
using Twitter;
using UniRx;

/// <summary>
/// Single scene-wide instance that drives the three-step flow: request token, PIN exchange, then
/// post.
/// </summary>
public class TwitterManager : MonoBehaviour
{
	AccessTokenResponse accessTokenResponse;
	public static TwitterManager instance = null;
	public string consumerKey = "YOUR_CONSUMER_KEY";
	public string consumerSecret = "YOUR_CONSUMER_SECRET";

	public ReactiveProperty<Twitter.RequestTokenResponse> requestTokenResponse = new ReactiveProperty<RequestTokenResponse> ();

	public ReactiveProperty<bool> postTweetSuccess = new ReactiveProperty<bool>();

	void Awake()
	{
		// The first instance wins; any later copy destroys its own GameObject so it cannot replace
		// the shared instance.
		if(instance == null)
		{
			instance = this;
		}
		else if(instance != this)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// 1. Request Twitter Token to log user
	/// </summary>
	public void RequestTwitterToken(){		
		StartCoroutine(API.GetRequestToken(consumerKey, consumerSecret, OnRequestTokenCallback));


	}

	void OnRequestTokenCallback(bool success, RequestTokenResponse response)
	{
		if (success) {
			string msg = "OnRequestTokenCallback - succeeded";
			msg += "\n    Token : " + response.Token;
			Debug.Log(msg);

			// Kept so PostTweet can exchange the user's PIN against this token after the
			// authorization page is used.
			requestTokenResponse.Value = response;
			API.OpenAuthorizationPage(response.Token);
		} else {
			Debug.Log("OnRequestTokenCallback - failed.");

		}
	}

	/// <summary>
	/// 2. Exchanges the pin entered by the user for an access token and posts the score.
	/// </summary>
	public void PostTweet(string pin){
		// Step 1 must have succeeded first; otherwise this only logs, posts nothing and leaves
		// postTweetSuccess unchanged.
		if (string.IsNullOrEmpty (consumerKey) || string.IsNullOrEmpty (consumerSecret) || requestTokenResponse.Value == null) {
			Debug.Log("Request token not found.");
			return;
		}

		StartCoroutine(API.GetAccessToken(consumerKey, consumerSecret, requestTokenResponse.Value.Token, pin, OnAccessTokenCallback));
	}

	void OnAccessTokenCallback(bool success, AccessTokenResponse response)
	{
		if (success) {
			accessTokenResponse = response;
			// "F0" prints the score with no decimal places.
			string tweet = "I just scored " + GameLogicManager.instance.RoundScore.ToString("F0") + " points playing #TheAstro";
			StartCoroutine(API.PostTweet(tweet,
				consumerKey, consumerSecret, accessTokenResponse, OnPostTweet));
		} else {
			Debug.Log("OnAccessTokenCallback - failed.");
			OnPostTweet(false);
		}
	}

	/// <summary>
	/// 3. Result of Post Tweet
	/// </summary>
	/// <param name="success">If set to <c>true</c> success.</param>
	void OnPostTweet(bool success)
	{
		// Force notify makes subscribers hear every result, even the same value twice in a row.
		postTweetSuccess.SetValueAndForceNotify(success);
	}



}
