// Stand-in for the Twitter posting plug-in (Twitter): no network. Tokens are made up per request; an
// access token needs a request token that was issued and a non-empty PIN; a posted tweet is kept and
// logged.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Twitter
{
	public class RequestTokenResponse
	{
		public string Token, TokenSecret;
	}

	public class AccessTokenResponse
	{
		public string Token, TokenSecret;
	}

	public static class API
	{
		private static readonly HashSet<string> issuedRequestTokens = new HashSet<string>();
		private static readonly HashSet<string> issuedAccessTokens = new HashSet<string>();
		public static readonly List<string> Tweets = new List<string>();

		/// <summary>
		/// Tokens are local random hex strings, not issued by Twitter; the consumer key and secret
		/// passed to these calls are ignored.
		/// </summary>
		private static string NewToken() => Guid.NewGuid().ToString("N");

		public static IEnumerator GetRequestToken(string consumerKey, string consumerSecret, Action<bool, RequestTokenResponse> callback)
		{
			yield return null;
			var response = new RequestTokenResponse { Token = NewToken(), TokenSecret = NewToken() };
			issuedRequestTokens.Add(response.Token);
			callback(true, response);
		}

		public static void OpenAuthorizationPage(string requestToken) => Debug.Log("Twitter: authorization page opened for " + requestToken);

		public static IEnumerator GetAccessToken(string consumerKey, string consumerSecret, string requestToken, string pin, Action<bool, AccessTokenResponse> callback)
		{
			yield return null;
			if (string.IsNullOrEmpty(pin) || !issuedRequestTokens.Remove(requestToken))
			{
				Debug.Log("Twitter: access token refused");
				callback(false, null);
				yield break;
			}
			var response = new AccessTokenResponse { Token = NewToken(), TokenSecret = NewToken() };
			issuedAccessTokens.Add(response.Token);
			callback(true, response);
		}

		public static IEnumerator PostTweet(string text, string consumerKey, string consumerSecret, AccessTokenResponse response, Action<bool> callback)
		{
			yield return null;
			bool success = response != null && issuedAccessTokens.Contains(response.Token);
			if (success)
			{
				Tweets.Add(text);
				Debug.Log("Twitter: posted \"" + text + "\"");
			}
			callback(success);
		}
	}
}
