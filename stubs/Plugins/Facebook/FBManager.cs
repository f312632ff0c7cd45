// Stands in for the game's Facebook boundary FBManager: local users from FBLocalUsers.xml, app requests kept in FBAppRequests.xml beside it for every later run, dialogs that succeed.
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

	// Which local user signs in next; from FB_LOCAL_USER or set by the host/tests. Empty means the first user of the file.
	public static string LocalUserId = Environment.GetEnvironmentVariable("FB_LOCAL_USER");

	// The local users' file, copied beside the game's assembly.
	public static string UsersFile = Path.Combine(AppContext.BaseDirectory, "FBLocalUsers.xml");

	// Posts, scores and events, for tests to read.
	public static readonly List<string> calls = new List<string>();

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

	// Facebook's side of the app requests: a file beside the users' file, so a later run of the game finds what an earlier one sent.
	static string RequestsFile
	{
		get { return Path.Combine(Path.GetDirectoryName(UsersFile), "FBAppRequests.xml"); }
	}

	static XDocument LoadRequests()
	{
		return File.Exists(RequestsFile) ? XDocument.Load(RequestsFile) : new XDocument(new XElement("requests", new XAttribute("count", 0)));
	}

	static AppRequestsClass Read(XElement r)
	{
		return new AppRequestsClass { reqId = (string)r.Attribute("reqId"), senderUid = (string)r.Attribute("senderUid"), senderName = (string)r.Attribute("senderName"), data = (string)r.Attribute("data"), message = (string)r.Attribute("message"), createdTime = (string)r.Attribute("createdTime") };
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
		List<AppRequestsClass> mine = me == null ? new List<AppRequestsClass>() : LoadRequests().Root.Elements("request").Where(r => (string)r.Attribute("to") == me.id).Select(Read).ToList();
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
			XDocument requests = LoadRequests();
			int requestCount = (int)requests.Root.Attribute("count") + 1;
			requests.Root.SetAttributeValue("count", requestCount);
			foreach (string id in recipients)
			{
				requests.Root.Add(new XElement("request", new XAttribute("to", id), new XAttribute("reqId", requestCount + "_" + id),
					new XAttribute("senderUid", me.id), new XAttribute("senderName", me.name), new XAttribute("data", data ?? string.Empty),
					new XAttribute("message", message ?? string.Empty), new XAttribute("createdTime", DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss") + "+0000")));
			}
			requests.Save(RequestsFile);
		}
		string[] sentTo = recipients.ToArray();
		PluginCallbacks.Later(() => callback(sentTo.Length > 0, sentTo));
	}

	// Forgets every app request: each test starts with Facebook's side empty, as it starts with a new game server.
	public static void ClearRequests()
	{
		File.Delete(RequestsFile);
	}

	public void DeleteRequests(string requestId)
	{
		XDocument requests = LoadRequests();
		requests.Root.Elements("request").Where(r => (string)r.Attribute("reqId") == requestId).Remove();
		requests.Save(RequestsFile);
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
