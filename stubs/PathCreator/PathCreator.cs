// Stand-in for the path tool's PathCreator component: the path is a polyline through its points, and
// CalculateEvenlySpacedPoints walks along it, giving a point every `spacing` of length from the first point on.
using System.Collections.Generic;
using UnityEngine;

public class PathCreator : MonoBehaviour
{
    public PathInfo pathInfo = new PathInfo();
}

[System.Serializable]
public class PathInfo
{
    public Vector2[] points = new Vector2[0];

    /// <summary>
    /// resolution is the number of samples per unit of length taken while walking; a polyline is exact at any value.
    /// </summary>
    public Vector2[] CalculateEvenlySpacedPoints(float spacing, float resolution = 1)
    {
        var spaced = new List<Vector2>();
        if (points.Length == 0) return spaced.ToArray();
        spaced.Add(points[0]);
        Vector2 last = points[0];
        float sinceLast = 0;
        for (int i = 1; i < points.Length; i++)
        {
            Vector2 from = points[i - 1];
            float length = Vector2.Distance(from, points[i]);
            float along = 0;
            // The tolerance keeps float rounding over many steps from losing a point that falls on a corner or the end.
            while (length - along >= spacing - sinceLast - 1e-4f)
            {
                along += spacing - sinceLast;
                last = from + (points[i] - from) * (along / length);
                spaced.Add(last);
                sinceLast = 0;
            }
            sinceLast += length - along;
        }
        return spaced.ToArray();
    }
}
