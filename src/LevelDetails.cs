/*
 * Serializable records for per-level progress. Each level_list_data holds one level's id, score,
 * ratings, status, retry count and four reward strings, and level_data wraps a list of them. The
 * parameterless constructors let serializers that require one, such as XmlSerializer, create
 * instances before filling the fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class level_list_data
{
    public int levelId;
    public int score;
    public int ratings;
    public int status;
    public string LC_reward_value;
    public string LF_reward_value;
    public string LC_reward_given;
    public string LF_reward_given;
    public int totalRetry;
    public level_list_data()
    {

    }

    public level_list_data(int _levelId, int _score, int _ratings, int _status, string _LC_reward_value, string _LF_reward_value, string _LC_reward_given,string _LF_reward_given,int _totalRetry)
    {
        levelId = _levelId;
        score = _score;
        ratings = _ratings;
        status = _status;
        LC_reward_value = _LC_reward_value;
        LC_reward_given = _LC_reward_given;
        LF_reward_given = _LF_reward_given;
        LF_reward_value = _LF_reward_value;
        totalRetry = _totalRetry;
    }
}

[System.Serializable]
public class level_data
{
    public List<level_list_data> mlist_levelDetails = new List<level_list_data>();
    public level_data()
    {

    }
}
