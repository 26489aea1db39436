using System.IO;
using UnityEngine;

/// <summary>
/// Keeps one object as JSON in a file of Application.persistentDataPath.
/// </summary>
public static class CacheUtil<T> where T : class
{
    public static T Load(string file)
    {
        string path = GetPath(file);
        if (!File.Exists(path))
        {
            return null;
        }
        return JsonUtility.FromJson<T>(File.ReadAllText(path));
    }

    public static void Save(T data, string file)
    {
        File.WriteAllText(GetPath(file), JsonUtility.ToJson(data));
    }

    private static string GetPath(string file)
    {
        return Path.Combine(Application.persistentDataPath, file);
    }
}
