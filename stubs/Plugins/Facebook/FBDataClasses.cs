// Stands in for the data classes of the game's Facebook boundary (FBManager): the shapes FacebookHelper reads.
public class MeClass
{
	public string me;
	public string name;
}

public class FriendsClass
{
	public string uid;
	public string name;
	public bool isAppUser;
}

public class InvitableFriends
{
	public string uid;
	public string name;
	public string url;
}

public class AppRequestsClass
{
	public string reqId;
	public string senderUid;
	public string senderName;
	public string data;
	public string message;
	public string createdTime;
}
