/*
 * Plain data holders for level outcomes, each with auto-properties and a constructor that fills
 * every property in parameter order. LevelFailedData and LevelRescueData also carry a list of
 * objectiveStatus entries and a remaining-objectives string.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameClasses {

	
}

public class LevelCompleteData
{
    public int levelNo
    {
        get;
        set;
    }
    public int score
    {
        get;
        set;
    }
    public int time
    {
        get;
        set;
    }
    public int ratings
    {
        get;
        set;
    }
    public int rewards
    {
        get;
        set;
    }
    /// <summary>
    /// Leaves every int at 0.
    /// </summary>
    public LevelCompleteData()
    {
		
    }
    public LevelCompleteData(int _levelNo, int _score, int _time,int _ratings, int _rewards)
    {
        this.levelNo = _levelNo;
        this.score = _score;
        this.time = _time;
        this.ratings = _ratings;
        this.rewards = _rewards;
    }
}

/// <summary>
/// objCounter is a string, so counts arrive already formatted. With no parameterless constructor,
/// all three values must be given.
/// </summary>
public class objectiveStatus{
	
	public string objName
	{
		get;
		set;
	}
	public string objCounter
	{
		get;
		set;
	}
	public bool objStatus
	{
		get;
		set;
	}
	
	
	
	public objectiveStatus(string objName, string objCounter, bool objStatus)
	{
		this.objName = objName;
		this.objCounter = objCounter;
		this.objStatus = objStatus;
	}
	
}


public class LevelFailedData
{
    public int levelNo
    {
        get;
        set;
    }
    public int score
    {
        get;
        set;
    }
    public string reason
    {
        get;
        set;
    }
    public int rewards
    {
        get;
        set;
    }
    public List<objectiveStatus> objectives
    {
        get;
        set;
    }
    public string remainingObjString
    {
        get;
        set;
    }
    /// <summary>
    /// Leaves objectives and the strings null, so readers must check them before use.
    /// </summary>
    public LevelFailedData()
    {

    }
    public LevelFailedData(int _levelNo, int _score, string _reason, int _rewards, List<objectiveStatus> _objectives, string _remainingObjString)
    {
        this.levelNo = _levelNo;
        this.score = _score;
        this.reason = _reason;
        this.rewards = _rewards;
        // The list is stored by reference, so later changes to the caller's list show here.
        this.objectives = _objectives;
        this.remainingObjString = _remainingObjString;
    }
}

public class LevelRescueData
{
    public int levelNo
    {
        get;
        set;
    }
    
    public int score
	{
		get;
		set;
	}
    
    public int rescueID
    {
        get;
        set;
    }

    public List<objectiveStatus> objectives
    {
        get;
        set;
    }
    public string remainingObjString
    {
        get;
        set;
    }
    public LevelRescueData()
    {
		
    }
    public LevelRescueData(int _levelNo ,int _score, int _rescueID, List<objectiveStatus> _objectives, string _remainingObjString)
    {
        this.levelNo = _levelNo;
		this.score = _score;
        this.rescueID = _rescueID;
        // The list is stored by reference, as in LevelFailedData.
        this.objectives = _objectives;
        this.remainingObjString = _remainingObjString;
    }
}
