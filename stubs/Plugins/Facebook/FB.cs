// Stands in for the Facebook SDK for Unity parts the code uses (FB, FacebookGameObject, ComponentFactory, LoginResult, Utilities, CanvasFacebook, MiniJSON): a local session, nothing dials out.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		const string SessionKey = "FBStandInSessionUser";

		public static readonly List<string> calls = new List<string>();

		public static bool IsInitialized { get; private set; }

		// The session is kept in the player's saved data, as the SDK keeps its token between runs.
		public static bool IsLoggedIn
		{
			get
			{
				string userId = PlayerPrefs.GetString(SessionKey, string.Empty);
				// A restored session is always given public_profile and user_friends, whatever was
				// granted before; the SDK restores the saved token with its own permissions.
				if (userId == string.Empty)
					AccessToken.CurrentAccessToken = null;
				else if (AccessToken.CurrentAccessToken == null || AccessToken.CurrentAccessToken.UserId != userId)
					StartSession(userId, new string[] { "public_profile", "user_friends" });
				return AccessToken.CurrentAccessToken != null;
			}
		}

		public static void Init(Action onInitComplete)
		{
			IsInitialized = true;
			if (onInitComplete != null)
				PluginCallbacks.Later(onInitComplete);
		}

		public static void ActivateApp()
		{
			calls.Add("ActivateApp");
		}

		internal static void StartSession(string userId, IEnumerable<string> permissions)
		{
			AccessToken.CurrentAccessToken = new AccessToken("local-token-" + userId, userId, DateTime.UtcNow.AddDays(60), permissions);
			PlayerPrefs.SetString(SessionKey, userId);
		}

		internal static void EndSession()
		{
			AccessToken.CurrentAccessToken = null;
			PlayerPrefs.DeleteKey(SessionKey);
		}

		public abstract class CompiledFacebookLoader : MonoBehaviour
		{
			protected abstract FacebookGameObject FBGameObject { get; }
		}
	}

	public interface IFacebook
	{
	}

	public class FacebookGameObject : MonoBehaviour
	{
		public IFacebook Facebook { get; set; }
	}

	public static class ComponentFactory
	{
		public enum IfNotExist
		{
			AddNew
		}

		// The SDK's components live on one object that survives scene loads.
		public static T GetComponent<T>(IfNotExist ifNotExist = IfNotExist.AddNew) where T : MonoBehaviour
		{
			GameObject holder = GameObject.Find("UnityFacebookSDKPlugin");
			if (holder == null)
			{
				holder = new GameObject("UnityFacebookSDKPlugin");
				UnityEngine.Object.DontDestroyOnLoad(holder);
			}
			T component = holder.GetComponent<T>();
			// ifNotExist is ignored and a missing component is always added, where the SDK can
			// return null instead.
			if (component == null)
				component = holder.AddComponent<T>();
			return component;
		}
	}

	public class LoginResult
	{
		public const string UserIdKey = "user_id";
		public const string ExpirationTimestampKey = "expiration_timestamp";
		public const string PermissionsKey = "permissions";
		public const string AccessTokenKey = "access_token";
	}

	public static class Utilities
	{
		public static long TotalSeconds(DateTime dateTime)
		{
			return (long)(dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		}
	}
}

namespace Facebook.Unity.Canvas
{
	public class CanvasFacebook : IFacebook
	{
	}

	public class CanvasFacebookGameObject : FacebookGameObject
	{
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		public static string Serialize(object obj)
		{
			return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
		}
	}
}
