/*
 * Plain data holder pairing a friend id and profile image URL with a mode id and time scope.
 */
using UnityEngine;

public class FriendsImages
{
		public string id = string.Empty;
		public string profileUrl = string.Empty;
		public int modeid;
		public int timeScope;

		public FriendsImages(string _id,string _profileUrl, int _modeid, int _timeScope)
		{
				id = _id;
				profileUrl = _profileUrl;
				modeid = _modeid;
				timeScope = _timeScope;
		}

}
