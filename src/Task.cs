/*
 * Holds task definitions parsed with SimpleJSON: each Task reads type, cost and desc from its
 * node, and TaskList reads an island id and builds its tasks in array order.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class Task
{
    public int order { get; private set; } 
    public int type { get; private set; }       //奖励类型(1:Coin, 6:Ball, 7:Tool, 2:Skin, 3:PenColor, 4:Handpaint, 15:WithAD Coin)
    public int cost { get; private set; }       //奖励
    public string desc { get; private set; }    //描述

    public Task(int taskOrder, JSONNode jsonNode)
    {
        order = taskOrder;
        type = (int)jsonNode["type"];
        cost = (int)jsonNode["cost"];
        desc = (string)jsonNode["desc"];
    }
}

public class TaskList
{
    public int island { get; private set; } 
    public List<Task> tasks { get; private set; }

    public TaskList(JSONNode jsonNode)
    {
        tasks = new List<Task>();
        island = (int)jsonNode["island"];

        JSONArray jsonArray = jsonNode["task"].AsArray;
        if (jsonArray.Count > 0)
        {
            for (int i = 0; i < jsonArray.Count; ++i)
            {
                JSONNode aTaskJsonNode = jsonArray[i];
                // Order is the 1-based position in the array, which GetNextTask relies on to index
                // the list.
                tasks.Add(new Task(i + 1, aTaskJsonNode));
            }
        }
    }
}
