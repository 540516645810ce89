/*
 * Builds a route through the transforms in waypoint.elements and samples it by travelled distance.
 * CachePositionsAndDistances stores each point with its cumulative distance, plus one closing
 * entry that repeats the first point. GetRoutePosition wraps a distance, finds the segment that
 * holds it and interpolates linearly or with a Catmull-Rom spline. GetRouteRay turns two close
 * samples into a heading, and Repeat wraps by length, which GetRoutePosition resets on each call
 * from the loop flag.
 */
using System;
using UnityEngine;


public class WaypointPath : TalteBex.CacheBehaviour
{
    public WaypointElement waypoint = new WaypointElement();
    public bool curve = true;
    public bool loop = true;

    float length;
    public float Length { get { return length; } }

    Vector3[] cachePoints;
    float[] cacheDistances;
    int cacheLength;

    void Awake()
    {
        waypoint.path = this;
        if (waypoint.elements.Length > 1)
        {
            CachePositionsAndDistances();
        }
        // Needs at least two elements, since the caches are only built then; this sets the
        // closed-loop length until GetRoutePosition first resets it.
        length = cacheDistances[cacheDistances.Length-1];
    }

    public Ray GetRouteRay(float dist)
    {
        // The heading comes from the point 0.01 behind; at distance 0 that sample wraps to the
        // route's end.
        Vector3 a = GetRoutePosition(dist - 0.01f), b = GetRoutePosition(dist), c = b-a;
        return new Ray(b, c.normalized);
    }

    public float Repeat(float _f)
    {
        return Mathf.Repeat(_f, length);
    }

    public Vector3 GetRoutePosition(float _distance)
    {
        int p = 0;

        // With elements A, B, C the distances are 0, AB, AB+BC and AB+BC+CA; a loop uses the last,
        // an open route the one before it, ending at C.
        if (loop == true)
            length = cacheDistances[cacheDistances.Length - 1];
        else
            length = cacheDistances[cacheDistances.Length - 2];

        // The scan below stops at the first cached distance not less than _distance: with
        // distances 0, 4, 7, 12 and a distance of 5, p is 2, the segment runs from index 1 to 2,
        // and i is (5 - 4) / (7 - 4), about 0.33.
        _distance = Repeat(_distance);

        while (cacheDistances[p] < _distance) p++;

        // Wraps by element count, so at p 0 the segment starts at the last element and i comes out
        // 1, giving the first point.
        p1n = (p - 1 + cacheLength) % cacheLength;
        p2n = (p);
        i = Mathf.InverseLerp(cacheDistances[p1n], cacheDistances[p2n], _distance);  
        
        if (curve == true)
        {
            // Spline neighbours, wrapped by element count; at the closing entry p equals the
            // count, so with 3 elements p 3 takes P0 to P3 from indices 1, 2, 0, 1.
            p0n = (p - 2 + cacheLength) % cacheLength;
            p3n = (p + 1) % cacheLength;
            p2n = p2n % cacheLength;
            P0 = cachePoints[p0n];
            P1 = cachePoints[p1n];
            P2 = cachePoints[p2n];
            P3 = cachePoints[p3n];
            return CatmullRom(P0, P1, P2, P3, i);
        }

        return Vector3.Lerp(cachePoints[p1n], cachePoints[p2n], i);
    }

    [ContextMenu("Cache Positions And Distances")]
    public void CachePositionsAndDistances()
    {
        // Runs one entry past the element count, so the last entry repeats element 0 with the full
        // closed length; if a pair holds a null transform, that entry stays zero and adds no
        // distance.
        cacheLength = waypoint.elements.Length;
        cachePoints = new Vector3[waypoint.elements.Length + 1];
        cacheDistances = new float[waypoint.elements.Length + 1];

        float accumulateDistance = 0.0f;
        for (int i = 0; i < cachePoints.Length; ++i)
        {
            var t1 = waypoint.elements[(i + 0) % waypoint.elements.Length];
            var t2 = waypoint.elements[(i + 1) % waypoint.elements.Length];
            
            if (t1 != null && t2 != null)
            {
                Vector3 p1 = t1.position;
                Vector3 p2 = t2.position;

                cachePoints[i] = waypoint.elements[i % waypoint.elements.Length].position;
                cacheDistances[i] = accumulateDistance;

                accumulateDistance += (p1 - p2).magnitude;
            }
        }
    }

    /// <summary>
    /// Uniform Catmull-Rom: returns p1 at t 0 and p2 at t 1, with p0 and p3 shaping the tangents.
    /// </summary>
    Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        Vector3 constantTerm = (0.5f * 2f * p1);
        Vector3 linearTerm = 0.5f * (p2 - p0);
        Vector3 squareTerm = 0.5f * (2f * p0 - 5f * p1 + 4f * p2 - p3);
        Vector3 cubeTerm = 0.5f * (-p0 + 3f * p1 - 3f * p2 + p3);
        return constantTerm + (linearTerm * t) + (squareTerm * t * t) + (cubeTerm * t * t * t);
    }

    int Max(int _value, int _max)
    {
        if (_value > _max)
            return _max;
        return _value;
    }

    int Min(int _value, int _min)
    {
        if (_value < _min)
            return _min;
        return _value;
    }

    int Clamp(int _value, int _min, int _max)
    {
        if (_value < _min)
            return _min;
        else if (_value > _max)
            return _max;
        return _value;
    }

    /// <summary>
    /// Scratch values rewritten by every GetRoutePosition call.
    /// </summary>
    int p0n;
    int p1n;
    int p2n;
    int p3n;
    float i;

    Vector3 P0;
    Vector3 P1;
    Vector3 P2;
    Vector3 P3;
}

/// <summary>
/// Serialized list of route transforms; WaypointPath.Awake points path back at its owner.
/// </summary>
[Serializable]
public class WaypointElement
{
    public WaypointPath path;
    public Transform[] elements;
}
