// Stands in for Prime31's Twitter plugin (TwitterCombo, TwitterManager): a local user signs in, posts and requests report success on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class TwitterManager : MonoBehaviour
	{
		public static event Action<string> loginSucceededEvent;
		public static event Action<string> loginFailedEvent;
		public static event Action<object> requestDidFinishEvent;
		public static event Action<string> requestDidFailEvent;
		public static event Action<bool> tweetSheetCompletedEvent;

		internal static void LoginSucceeded(string username)
		{
			if (loginSucceededEvent != null)
				loginSucceededEvent(username);
		}

		internal static void RequestDidFinish(object result)
		{
			if (requestDidFinishEvent != null)
				requestDidFinishEvent(result);
		}

		internal static void RequestDidFail(string error)
		{
			if (requestDidFailEvent != null)
				requestDidFailEvent(error);
		}
	}

	public static class TwitterCombo
	{
		// The local account that signs in; the host or tests may change it.
		public static string LocalUserName = "local_player";

		// What the local account has done, for tests to read.
		public static readonly List<string> posts = new List<string>();

		static bool loggedIn;
		static bool following;

		public static void init(string consumerKey, string consumerSecret)
		{
		}

		public static bool isLoggedIn()
		{
			return loggedIn;
		}

		public static string loggedInUsername()
		{
			return loggedIn ? LocalUserName : string.Empty;
		}

		public static void showLoginDialog()
		{
			loggedIn = true;
			string name = LocalUserName;
			PluginCallbacks.Later(() => TwitterManager.LoginSucceeded(name));
		}

		public static void logout()
		{
			loggedIn = false;
		}

		public static void postStatusUpdate(string status)
		{
			postStatusUpdate(status, null);
		}

		public static void postStatusUpdate(string status, string pathToImage)
		{
			if (!loggedIn)
			{
				PluginCallbacks.Later(() => TwitterManager.RequestDidFail("not logged in"));
				return;
			}
			posts.Add(status);
			Dictionary<string, object> tweet = new Dictionary<string, object>();
			tweet["text"] = status;
			PluginCallbacks.Later(() => TwitterManager.RequestDidFinish(tweet));
		}

		// Answers the two friendship calls the game makes; any other request just succeeds.
		public static void performRequest(string methodType, string path, Dictionary<string, string> parameters)
		{
			if (!loggedIn)
			{
				PluginCallbacks.Later(() => TwitterManager.RequestDidFail("not logged in"));
				return;
			}
			object result = new Dictionary<string, object>();
			if (path.Contains("friendships/create"))
			{
				following = true;
			}
			else if (path.Contains("friendships/lookup"))
			{
				Dictionary<string, object> friendship = new Dictionary<string, object>();
				friendship["screen_name"] = parameters != null && parameters.ContainsKey("screen_name") ? parameters["screen_name"] : string.Empty;
				friendship["connections"] = new List<object> { following ? "following" : "none" };
				result = new List<object> { friendship };
			}
			PluginCallbacks.Later(() => TwitterManager.RequestDidFinish(result));
		}
	}
}
