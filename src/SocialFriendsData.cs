/*
 * Data holder for one friend entry with id, name, level, mode id and time scope, plus either a
 * profile URL or a loaded photo texture.
 */
using UnityEngine;

public class SocialFriendsData  {

		public double level;
		public string id;
		public string name;
		public string profileUrl;
		public Texture2D photoTexture;
	public bool isImageLoaded;
		public int ModeId;
	public int timeScope;

		public SocialFriendsData(string _id, string _name, double _level,string _profileUrl,int _modeId,int _timeScope)
		{
				id = _id;
				name = _name;
				level = _level;
				profileUrl = _profileUrl;
				ModeId = _modeId;
				timeScope = _timeScope;
		}

		/// <summary>
		/// Sets no profileUrl, which stays null, and takes the photo and loaded flag directly.
		/// </summary>
		public SocialFriendsData(string _id, string _name, double _level, bool _isImageLoaded,Texture2D _photo,int _modeId,int _timeScope)
		{
				id = _id;
				name = _name;
				level = _level;
				isImageLoaded = _isImageLoaded;
				photoTexture = _photo;
			ModeId = _modeId;
			timeScope = _timeScope;
		}

}
