/*
 * Serializable containers. player_list_Data pairs an int health value with a float points value,
 * and playerData holds a list of those entries that starts empty rather than null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class player_list_Data
{
    public int health_data;
    public float points_data;
    public player_list_Data()
    {
    }

    public player_list_Data(int _health, float _point)
    {
        health_data = _health;
        points_data = _point;
    }
}

[System.Serializable]
public class playerData
{
    public List<player_list_Data> player_list_data_list = new List<player_list_Data>();
    public playerData()
    {
    }
}
