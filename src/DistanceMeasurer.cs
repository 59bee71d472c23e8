/*
 * Computes and caches, for a cell of a fixed-size grid, the nearest match for each registered
 * measurement. A DistanceMeasurement gives a per-cell presence test, searched only within a square
 * window of radius 5 around the query cell; an ObjectDistanceMeasurement gives an object count and
 * a per-index distance, searched over all objects with no window. For each measurement, Measure
 * writes the best distance into a new T and, when something was found, passes the winning cell or
 * index to a second callback. A cell's result is reused until it is older than the timeout.
 */
using System.Collections.Generic;
using UnityEngine;

public class DistanceMeasurement<T>
{
    /// <summary>
    /// Returns true when cell (x, y) holds what this measurement looks for.
    /// </summary>
    public System.Func<int, int, bool> fnPresent;
    public System.Action<T, float> fnApply;
    public System.Action<int, int, T> fnApplyObject;

    public DistanceMeasurement(System.Func<int, int, bool> fnPresent, System.Action<T, float> fnApply,
        System.Action<int, int, T> fnApplyObject)
    {
        this.fnPresent = fnPresent;
        this.fnApply = fnApply;
        this.fnApplyObject = fnApplyObject;
    }
}

public class DistanceMeasurer<T> where T : class, IDistance, new()
{
    int sizeX, sizeY;
    private List<DistanceMeasurement<T>> _measurements = new List<DistanceMeasurement<T>>();
    private List<ObjectDistanceMeasurement<T>> _objectMeasurements = new List<ObjectDistanceMeasurement<T>>();

    private T[,] Array = null;

    /// <summary>
    /// The cell search covers at most an 11 by 11 window; matches further away are never found and
    /// their distance stays infinite.
    /// </summary>
    private int _radius = 5;


    public DistanceMeasurer(int x, int y)
    {
        Array = new T[x, y];
        sizeX = x;
        sizeY = y;
    }

    public void AddMeasurement(DistanceMeasurement<T> newMeasurement)
    {
        _measurements.Add(newMeasurement);
    }

    public void AddObjectMeasurement(ObjectDistanceMeasurement<T> newMeasurement)
    {
        _objectMeasurements.Add(newMeasurement);
    }

    public T Measure(int X, int Y, float timeOutTime = 20f)
    {
        // Reuses the cached entry while it is younger than the timeout, e.g. created at time 100
        // with timeout 20, it is reused at 115 and rebuilt at 121; X and Y are not bounds-checked.
        if (Array[X, Y] != null && Array[X, Y].TimeCreated > Time.time - timeOutTime)
        {
            return Array[X, Y];
        }

        int x, y, startingX, startingY, endingX, endingY;
        startingX = X - _radius;
        endingX = X + _radius;
        startingY = Y - _radius;
        endingY = Y + _radius;

        // Clamping truncates the window at grid edges, e.g. X = 2 gives startingX = -3, clamped to
        // 0.
        startingX = Mathf.Clamp(startingX, 0, sizeX - 1);
        endingX = Mathf.Clamp(endingX, 0, sizeX - 1);
        startingY = Mathf.Clamp(startingY, 0, sizeY - 1);
        endingY = Mathf.Clamp(endingY, 0, sizeY - 1);

        T newThing = new T();
        // Stored before the callbacks run; they fill this same object, so the cache ends up
        // holding the completed result.
        Array[X, Y] = newThing;


        float dis, cdIS;
        var nearestX = -1;
        var nearestY = -1;
        foreach (DistanceMeasurement<T> measurement in _measurements)
        {
            dis = float.PositiveInfinity;
            cdIS = float.PositiveInfinity;
            nearestX = -1;
            nearestY = -1;
            for (x = startingX; x <= endingX; x++)
            {
                for (y = startingY; y <= endingY; y++)
                {
                    if (measurement.fnPresent(x, y))
                    {
                        // Euclidean distance in cells; the strict < keeps the first hit among
                        // ties, scanning x in the outer loop and y in the inner one.
                        dis = new Vector2(x - X, y - Y).magnitude;
                        if (dis < cdIS)
                        {
                            cdIS = dis;
                            nearestX = x;
                            nearestY = y;
                        }
                    }
                }
            }

            // Always called, with infinity when no cell matched, while fnApplyObject below is only
            // called for a match.
            measurement.fnApply(newThing, cdIS);

            if (nearestX != -1 && nearestY != -1)
            {
                measurement.fnApplyObject(nearestX, nearestY, newThing);
            }
        }

        float ignoredDistance;
        int index;
        var dist = float.PositiveInfinity;
        foreach (ObjectDistanceMeasurement<T> objectMeasurement in _objectMeasurements)
        {
            var count = objectMeasurement.fnGetCount();
            dist = float.PositiveInfinity;
            ignoredDistance = float.PositiveInfinity;
            index = -1;

            // With a count of zero the distance stays infinite, fnApply receives infinity and
            // fnApplyObject is skipped.
            for (var i = 0; i < count; i++)
            {
                dist = objectMeasurement.fnGetDistance(i, X, Y);
                if (dist < ignoredDistance)
                {
                    ignoredDistance = dist;
                    index = i;
                }
            }

            objectMeasurement.fnApply(newThing, ignoredDistance);

            if (index != -1)
            {
                objectMeasurement.fnApplyObject(newThing, index);
            }
        }

        return newThing;
    }
}

public class ObjectDistanceMeasurement<T>
{
    public System.Func<int> fnGetCount;
    public System.Func<int, int, int, float> fnGetDistance;
    public System.Action<T, float> fnApply;
    public System.Action<T, int> fnApplyObject;

    public ObjectDistanceMeasurement(System.Func<int> fnGetCount, System.Func<int, int, int, float> fnGetDistance,
        System.Action<T, float> fnApply, System.Action<T, int> fnApplyObject)
    {
        this.fnGetCount = fnGetCount;
        this.fnGetDistance = fnGetDistance;
        this.fnApply = fnApply;
        this.fnApplyObject = fnApplyObject;
    }
}
