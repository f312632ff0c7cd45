// Stands in for the game's Facebook boundary FBManager: local users from FBLocalUsers.xml, app requests kept in memory for the whole process, dialogs that succeed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Facebook.Unity;
using UnityEngine;

public class FBManager
{
	class LocalUser
	{
		public string id;
		public string name;
		public bool appUser;
	}

	class SentRequest
	{
		public string to;
		public AppRequestsClass request;
	}

	// Which local user signs in next; from FB_LOCAL_USER or set by the host/tests. Empty means the first user of the file.
	public static string LocalUserId = Environment.GetEnvironmentVariable("FB_LOCAL_USER");

	// The local users' file, copied beside the game's assembly.
	public static string UsersFile = Path.Combine(AppContext.BaseDirectory, "FBLocalUsers.xml");

	// Posts, scores and events, for tests to read.
	public static readonly List<string> calls = new List<string>();

	static readonly List<SentRequest> requests = new List<SentRequest>();
	static int requestCount;
	static List<LocalUser> users;

	public bool haveReadFriendPermission;
	public bool isActiveAppDone;

	static List<LocalUser> Users
	{
		get
		{
			if (users == null)
			{
				users = new List<LocalUser>();
				if (File.Exists(UsersFile))
				{
					foreach (XElement user in XDocument.Load(UsersFile).Root.Elements("user"))
						users.Add(new LocalUser { id = (string)user.Attribute("id"), name = (string)user.Attribute("name"), appUser = (bool?)user.Attribute("appUser") ?? true });
				}
				else
				{
					Debug.LogError("Facebook stand-in: no local users file at " + UsersFile);
				}
			}
			return users;
		}
	}

	static LocalUser CurrentUser
	{
		get { return FB.IsLoggedIn ? Users.Find(u => u.id == AccessToken.CurrentAccessToken.UserId) : null; }
	}

	static List<LocalUser> Others
	{
		get
		{
			LocalUser me = CurrentUser;
			return me == null ? new List<LocalUser>() : Users.FindAll(u => u.id != me.id);
		}
	}

	public void Init(Action<bool> onInitComplete)
	{
		FB.Init(() =>
		{
			FB.ActivateApp();
			isActiveAppDone = true;
			onInitComplete(FB.IsLoggedIn);
		});
	}

	public bool IsUserLogedIn()
	{
		return FB.IsLoggedIn;
	}

	// Signs in the chosen local user (error code 2 if there is none); the friend list permission is granted.
	public void LogIn(Action<bool, int> callback)
	{
		LocalUser user = string.IsNullOrEmpty(LocalUserId) ? Users.FirstOrDefault() : Users.Find(u => u.id == LocalUserId);
		if (user == null)
		{
			PluginCallbacks.Later(() => callback(false, 2));
			return;
		}
		FB.StartSession(user.id, new string[] { "public_profile", "user_friends" });
		haveReadFriendPermission = true;
		PluginCallbacks.Later(() => callback(true, 0));
	}

	public void Logout()
	{
		FB.EndSession();
		haveReadFriendPermission = false;
	}

	public void CheckPermission(Action<bool> callback)
	{
		bool loggedIn = FB.IsLoggedIn;
		haveReadFriendPermission = loggedIn && AccessToken.CurrentAccessToken.Permissions.Contains("user_friends");
		PluginCallbacks.Later(() => callback(loggedIn));
	}

	public void Request_Permission(Action<bool> callback)
	{
		bool loggedIn = FB.IsLoggedIn;
		if (loggedIn)
		{
			FB.StartSession(AccessToken.CurrentAccessToken.UserId, new string[] { "public_profile", "user_friends" });
			haveReadFriendPermission = true;
		}
		PluginCallbacks.Later(() => callback(loggedIn));
	}

	public void Me(Action<MeClass> callback)
	{
		LocalUser me = CurrentUser;
		MeClass result = me == null ? null : new MeClass { me = me.id, name = me.name };
		PluginCallbacks.Later(() => callback(result));
	}

	public void GetFriend_Server(Action<List<FriendsClass>> callback)
	{
		List<FriendsClass> friends = Others.Select(u => new FriendsClass { uid = u.id, name = u.name, isAppUser = u.appUser }).ToList();
		PluginCallbacks.Later(() => callback(friends));
	}

	public void GetInvitableFriends(Action<List<InvitableFriends>> callback)
	{
		List<InvitableFriends> friends = Others.FindAll(u => !u.appUser).Select(u => new InvitableFriends { uid = u.id, name = u.name, url = "https://graph.facebook.com/" + u.id + "/picture" }).ToList();
		PluginCallbacks.Later(() => callback(friends));
	}

	// The requests sent to the signed-in user and not yet deleted.
	public void GetAppRequests(Action<List<AppRequestsClass>> callback)
	{
		LocalUser me = CurrentUser;
		List<AppRequestsClass> mine = me == null ? new List<AppRequestsClass>() : requests.FindAll(r => r.to == me.id).Select(r => r.request).ToList();
		PluginCallbacks.Later(() => callback(mine));
	}

	// Sends to the listed friends (comma separated), or, with none listed, to every friend not excluded, as if all were picked.
	public void SendAppRequest(string title, string message, string data, string to, string exclude, Action<bool, string[]> callback)
	{
		LocalUser me = CurrentUser;
		List<string> excluded = (exclude ?? string.Empty).Split(',').Select(s => s.Trim()).ToList();
		List<string> recipients = (to ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToList();
		if (recipients.Count == 0)
			recipients = Others.Select(u => u.id).Where(id => !excluded.Contains(id)).ToList();
		recipients = recipients.FindAll(id => me != null && Users.Exists(u => u.id == id && u.id != me.id));
		if (recipients.Count > 0)
		{
			requestCount++;
			foreach (string id in recipients)
			{
				AppRequestsClass request = new AppRequestsClass();
				request.reqId = requestCount + "_" + id;
				request.senderUid = me.id;
				request.senderName = me.name;
				request.data = data;
				request.message = message;
				request.createdTime = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss") + "+0000";
				requests.Add(new SentRequest { to = id, request = request });
			}
		}
		string[] sentTo = recipients.ToArray();
		PluginCallbacks.Later(() => callback(sentTo.Length > 0, sentTo));
	}

	// Forgets every app request: each test starts with Facebook's side empty, as it starts with a new game server.
	public static void ClearRequests()
	{
		requests.Clear();
	}

	public void DeleteRequests(string requestId)
	{
		requests.RemoveAll(r => r.request.reqId == requestId);
	}

	public void SetScore(int score, Action<bool> callback)
	{
		bool loggedIn = FB.IsLoggedIn;
		if (loggedIn)
			calls.Add("SetScore " + AccessToken.CurrentAccessToken.UserId + " " + score);
		PluginCallbacks.Later(() => callback(loggedIn));
	}

	public void PostDialog(string link, string description, string picture, string caption, Action<bool> callback)
	{
		calls.Add("PostDialog " + caption + ": " + description);
		PluginCallbacks.Later(() => callback(true));
	}

	public void AppLogEvent(float price, string itemName)
	{
		calls.Add("AppLogEvent " + itemName + " " + price);
	}
}
