/*
 * Grows a random 2D polyline one segment at a time and samples it as a smooth Catmull-Rom spline.
 * Each Generate turns the last direction by a random angle about z, steps a random length, adds
 * that length to fullLength and then fires onGrowth, so listeners can extend their own curves from
 * the new point and direction. OnEnable seeds two points and OnDisable clears the path, so
 * toggling the component restarts the curve.
 */
using System.Collections.Generic;
using UnityEngine;

public class Curve : MonoBehaviour
{
    public delegate void OnGrowthAction(Vector3 point, Vector3 dir, float length);


    public float minIterationLength;
    public float maxIterationLength;
    public float degree;

    public OnGrowthAction onGrowth;

    protected LinkedList<Vector3> path = new LinkedList<Vector3>();

    /// <summary>
    /// Sum of the lengths passed to AddLast. Points added straight to path, such as the seed
    /// points, are not counted.
    /// </summary>
    public float fullLength { get; private set; }

    public int vertexCount
    {
        get { return path.Count; }
    }

    public LinkedListNode<Vector3> First
    {
        get { return path.First; }
    }

    public LinkedListNode<Vector3> Last
    {
        get { return path.Last; }
    }

    protected virtual void OnEnable()
    {
        path.Clear();
        InitFirstPoints();
    }

    public virtual void Init(float minIterationLength, float maxIterationLength, float degree)
    {
        this.minIterationLength = minIterationLength;
        this.maxIterationLength = maxIterationLength;
        this.degree = degree;
    }

    protected virtual void InitFirstPoints()
    {
        path.AddLast(Vector3.zero);
        // A second seed point is needed because GetDir reads the last two points. It is added
        // directly, so fullLength stays 0.
        path.AddLast(path.Last.Value + transform.right * GenerateIterationLength());
    }

    public virtual void Generate()
    {
        var dir = GetDir();
        dir = Quaternion.Euler(new Vector3(0, 0, GenerateDegree())) * dir;

        var iterationLength = GenerateIterationLength();
        var point = path.Last.Value + dir * iterationLength;

        AddLast(point, iterationLength);

        // Listeners run after the point is stored, so they already see the updated fullLength.
        if (onGrowth != null && path.Count > 1)
            onGrowth.Invoke(point, dir, iterationLength);
    }

    protected void AddLast(Vector3 point, float length)
    {
        path.AddLast(point);
        fullLength += length;
    }

    public Vector3 GetDir()
    {
        return (path.Last.Value - path.Last.Previous.Value).normalized;
    }

    public float GenerateIterationLength()
    {
        return Random.Range(minIterationLength, maxIterationLength);
    }

    private float GenerateDegree()
    {
        return Random.Range(-degree, degree);
    }

    private void Draw(Vector3[] path, Color color, int detail)
    {
        var previous = Interp(path, 0);
        Gizmos.color = color;
        // Draws detail samples per input point; for example, 10 points with detail 1 give 10 line
        // segments over t from 0 to 1.
        var stepsCount = path.Length * detail;
        for (var i = 1; i <= stepsCount; i++)
        {
            var t = i / (float) stepsCount;
            var current = Interp(path, t);
            Gizmos.DrawLine(current, previous);
            previous = current;
        }
    }

    public void Draw(Color color, int detail)
    {
        // Interp needs at least four points.
        if (path.Count > 3)
        {
            var points = new Vector3[path.Count];
            path.CopyTo(points, 0);

            for (var i = 0; i < points.Length; i++)
                points[i] = ApplyTransform(transform, points[i]);

            Draw(points, color, detail);
        }
    }

    public Vector3 Interp(float t)
    {
        var points = new Vector3[path.Count];
        path.CopyTo(points, 0);

        return Interp(points, t);
    }

    /// <summary>
    /// Uniform Catmull-Rom over pts: n points give n-3 sections, and each section runs from
    /// pts[i+1] to pts[i+2], so t in [0,1] covers pts[1] to pts[n-2]. For example, with 6 points t
    /// = 0.5 gives 1.5: section 1, localT 0.5, midway between pts[2] and pts[3].
    /// </summary>
    protected Vector3 Interp(Vector3[] pts, float t)
    {
        var sections = pts.Length - 3;
        // Clamping index keeps t = 1 inside the last section with localT = 1 instead of reading
        // past the array.
        var index = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
        var localT = t * sections - index;
        var p0 = pts[index];
        var p1 = pts[index + 1];
        var p2 = pts[index + 2];
        var p3 = pts[index + 3];


        return .5f * (
                   (-p0 + 3f * p1 - 3f * p2 + p3) * (localT * localT * localT)
                   + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (localT * localT)
                   + (-p0 + p2) * localT
                   + 2f * p1
               );
    }


    /// <summary>
    /// Only translation is applied; the transform's rotation and scale are ignored.
    /// </summary>
    protected Vector3 ApplyTransform(Transform transform, Vector3 point)
    {
        point += transform.position;
        return point;
    }

    protected virtual void OnDisable()
    {
        path.Clear();
        fullLength = 0;
    }
}
