/*
 * Wraps the Prime31 Twitter plugin behind callbacks. The constructor subscribes to the static
 * TwitterManager events and initialises TwitterCombo with the app key and secret. Each public
 * action stores its completion callback in a field and then starts the plugin call, and the event
 * handlers later decide which stored callback to fire. Request finish and fail events carry no
 * link to the request, so the handlers serve the first non-null callback in a fixed order: post
 * dialog, post request, follow status, make follow. That callback is then cleared. The login
 * callback is kept between calls. UnregisterDelegates detaches the static event subscriptions.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;
using LannoLin.JSON;



public class TWManager 
{
	/// <summary>
	/// Kept after use, so later loginSucceeded or loginFailed events still report to it.
	/// </summary>
	System.Action<bool>  loginCallbackInstance;
	System.Action<bool>  postDialogHandlerInstance;
	System.Action<bool>  postRequestHandlerInstance;
	System.Action<bool>  followeUsStatusCallback;
	System.Action<bool>  makeFollowUsCallback;
	
	
	public string TWUserName=string.Empty;
	
	# region Constructor
	public TWManager()
	{
		RegisterDelegates();
		Init();		
	}
	#endregion
	
	# region Register Delegates
	void RegisterDelegates()
	{
		TwitterManager.loginSucceededEvent += loginSucceeded;
		TwitterManager.loginFailedEvent += loginFailed;
		TwitterManager.requestDidFinishEvent += requestDidFinishEvent;
		TwitterManager.requestDidFailEvent += requestDidFailEvent;
		TwitterManager.tweetSheetCompletedEvent += tweetSheetCompletedEvent;
	}
	
	//Unregister Delegates
	public void UnregisterDelegates()
	{
		TwitterManager.loginSucceededEvent -= loginSucceeded;
		TwitterManager.loginFailedEvent -= loginFailed;
		TwitterManager.requestDidFinishEvent -= requestDidFinishEvent;
		TwitterManager.requestDidFailEvent -= requestDidFailEvent;
		TwitterManager.tweetSheetCompletedEvent -= tweetSheetCompletedEvent;
	}
	#endregion
	
	# region Tw Init
	void Init()
	{
		TwitterCombo.init( Constants.TWITTERAPPKEY, Constants.TWITTERAPPSECRET );
	}
	#endregion
	
	# region LOGIN
	/// LOGIN
	public void Login(System.Action<bool> isLoggedIn)
	{	
		// A null argument keeps the previously stored login callback.
		if(isLoggedIn != null)
		{	
			loginCallbackInstance = isLoggedIn;
		}
		if( TwitterCombo.isLoggedIn() )
		{
			TWUserName = TwitterCombo.loggedInUsername();
			LogMsg( "Successfully logged in to Twitter: " + TWUserName );	
			loginCallbackInstance(true);
		}
		else
		{
			// The outcome arrives later through loginSucceeded or loginFailed.
			TwitterCombo.showLoginDialog();
		}		
	}
	#endregion
	
	# region Logout
	public void Logout()
	{
		TwitterCombo.logout();
	}
	#endregion
	
	# region isUserLoggin
	public bool isUserLoggin()
	{
		return TwitterCombo.isLoggedIn();
	}
	#endregion
	
	#region PostDialog
	public void PostDialog( string Messages="" , System.Action<bool> completionHandler =null)
	{
		// Replaces any handler still waiting. Its result comes from requestDidFinishEvent or
		// requestDidFailEvent.
		postDialogHandlerInstance = completionHandler;
		LogMsg("requestDidFinishEvent ::::  "+Messages);	
		TwitterCombo.postStatusUpdate( Messages );
	}
		
	
	public void PostDialog( string Messages ,string imgPath, System.Action<bool> completionHandler)
	{	
		postDialogHandlerInstance = completionHandler;
		TwitterCombo.postStatusUpdate( Messages,imgPath );
	}
	#endregion
	
	#region PostRequest
	public void PostRequest(string MethodType , string Query,Dictionary<string, string> dict, System.Action<bool> completionHandler)
	{	
		postRequestHandlerInstance = completionHandler;
		TwitterCombo.performRequest(MethodType, Query,dict );		
	}
	#endregion
	
	# region Follow us
	
	public void FollowUsStatus(System.Action<bool> completionHandler)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("screen_name", "LannoLin");
		
		followeUsStatusCallback=completionHandler;
		// The response is read by JsonResult, which fires and clears followeUsStatusCallback.
		TwitterCombo.performRequest("GET", "1.1/friendships/lookup.json", dict);
				
	}
	public void MakeFollowUs(System.Action<bool> completionHandler)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("follow", "true");
		dict.Add("screen_name", "LannoLin");
		
		makeFollowUsCallback=completionHandler;
		TwitterCombo.performRequest("POST", "1.1/friendships/create.json", dict);
				
	}
	#endregion
	
	# region Delegates 
	
	private void loginSucceeded( string username )
	{
		if(loginCallbackInstance != null)
		{
			LogMsg( "Successfully logged in to Twitter: " + username );
			TWUserName = username.ToString();
			loginCallbackInstance(true);
		}		
	}
	
	private void loginFailed( string error )
	{
		if(loginCallbackInstance != null)
		{
			LogMsg( "Twitter login failed: " + error );	
			loginCallbackInstance(false);	
		}		
	}
	
	/// <summary>
	/// Only one pending callback is failed per event, chosen in the same order as in
	/// requestDidFinishEvent.
	/// </summary>
	private void requestDidFailEvent( string error )
	{
		LogMsg( "requestDidFailEvent: " + error );
		
		if(postDialogHandlerInstance != null){
			postDialogHandlerInstance(false);	
			postDialogHandlerInstance = null;
		}else if(postRequestHandlerInstance != null)
		{
			postRequestHandlerInstance(false);	
			postRequestHandlerInstance = null;
		}else if(followeUsStatusCallback !=null)
		{
			followeUsStatusCallback(false);	
			followeUsStatusCallback = null;
		}else if(makeFollowUsCallback !=null)
		{
			makeFollowUsCallback(false);	
			makeFollowUsCallback = null;
		}
	}
	
	
	private void requestDidFinishEvent( object result )
	{
		LogMsg( "requestDidFinishEvent :::: 152152 " );
		// A null result counts as a failure for whichever callback is pending.
		if( result != null )
		{
			Utils.logObject( result );
			if(postDialogHandlerInstance != null){
				postDialogHandlerInstance(true);	
				postDialogHandlerInstance = null;
			}else if(postRequestHandlerInstance != null)
			{
				postRequestHandlerInstance(true);	
				postRequestHandlerInstance = null;
			}else if(followeUsStatusCallback !=null)
			{
				// The follow status callback is not cleared here, because JsonResult fires and
				// clears it.
				LogMsg(result.ToString());	
				JsonResult(result);
			}else if(makeFollowUsCallback !=null)
			{
				makeFollowUsCallback(true);	
				makeFollowUsCallback = null;
			}
			
		}
		else
		{
			if(postDialogHandlerInstance != null){
				postDialogHandlerInstance(false);	
				postDialogHandlerInstance = null;
			}else if(postRequestHandlerInstance != null)
			{
				postRequestHandlerInstance(false);	
				postRequestHandlerInstance = null;
			}else if(followeUsStatusCallback !=null)
			{
				followeUsStatusCallback(false);	
				followeUsStatusCallback = null;
			}else if(makeFollowUsCallback !=null)
			{
				makeFollowUsCallback(false);	
				makeFollowUsCallback = null;
			}
		}
	}
	
	
	void tweetSheetCompletedEvent( bool didSucceed )
	{
		LogMsg( "tweetSheetCompletedEvent didSucceed: " + didSucceed );
	}
	#endregion
	
	/// <summary>
	/// Re-encodes the result to JSON, parses it as an array and takes the first element's
	/// "connections" value. That value is split on double quotes, and the piece at index 1 is its
	/// first listed connection. For example, ["following","followed_by"] splits into "[",
	/// "following", ",", and so on, giving "following" and a true result. Connections listed after
	/// the first are not checked.
	/// </summary>
	void JsonResult(object result)
	{
		string ParseJsonstr = Json.jsonEncode(result);
		
		JSONArray arr = JSONArray.Parse(ParseJsonstr);
		
		JSONObject obj = JSONObject.Parse(arr[0].ToString());
		
		string friendship = obj.GetValue("connections").ToString();
		
		LogMsg(friendship.ToString());
		
		// returns "following" as "connections"
		if(friendship.Split('"')[1] == "following")
		{
			followeUsStatusCallback(true);
		}
		else
		{
			followeUsStatusCallback(false);
		}
		
		followeUsStatusCallback = null;	
	}
	 
	/// <summary>
	/// The body is empty, so every message passed here is discarded.
	/// </summary>
	public void LogMsg(string msg)
	{
	}
}
