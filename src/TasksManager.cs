/*
 * A lazily created singleton that loads per-island task lists from a Resources JSON file and
 * tracks progress through one persisted completed-task order. GetNextTask looks up the current
 * island's list and returns the task after the last completed one. CompleteTask updates both the
 * static field and CPlayerPrefs.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class TasksManager
{

    private static TasksManager instance;

    public Dictionary<int, TaskList> islandTasksDict = new Dictionary<int, TaskList>();

    public static int completedTaskOrder;

    public static TasksManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TasksManager();
            }

            return instance;
        }
    }


    private TasksManager()
    {
        LoadConfig();

        // A default of 0 means no task is completed yet, so the first task is next.
        completedTaskOrder = CPlayerPrefs.GetInt("completed_task_order", 0);
    }

    public void LoadConfig()
    {
        string fileName = "Configs/Tasks/task_list";
        TextAsset textAsset = Resources.Load<TextAsset>(fileName);
        JSONNode jsonNode = JSON.Parse(textAsset.text);
        if (jsonNode != null)
        {
            JSONArray jsonArray = jsonNode["list"].AsArray;
            if (jsonArray != null && jsonArray.Count > 0)
            {
                foreach (var item in jsonArray.Children)
                {
                    TaskList taskList = new TaskList(item);
                    // Keyed by island; a duplicate island id makes Dictionary.Add throw.
                    islandTasksDict.Add(taskList.island, taskList);
                }
            }
        }
    }

    public TaskList GetTaskList(int island)
    {
        if (islandTasksDict.ContainsKey(island))
        {
            return islandTasksDict[island];
        }

        return null;
    }

    public void CompleteTask(Task task)
    {
        completedTaskOrder = task.order;
        CPlayerPrefs.SetInt("completed_task_order", task.order);
    }

    public Task GetNextTask()
    {
        // Example: completed order 2 gives next order 3, which is list index 2. Past the end of
        // the list, or for an island with no list, the result is null.
        int nextTaskOrder = completedTaskOrder + 1;

        TaskList taskList = GetTaskList(GameRecord.currentIsland);
        if (taskList != null)
        {
            List<Task> tasks = taskList.tasks;
            if (tasks != null && nextTaskOrder <= tasks.Count)
            {
                return tasks[nextTaskOrder - 1];
            }
        }

        return null;
    }

}
