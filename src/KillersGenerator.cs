/*
 * Places hazard prefabs along the top and bottom terrain curves while the center curve grows. On
 * each center growth it advances a spawn cursor by 1 / killersFrequency once the center has
 * outgrown it, then rolls killersProbability. On success it instantiates a random prefab on a
 * random side at the matching spline position, randomly scaled and turned to follow the path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each killer prefab needs one of these on a child. Its local position marks the point that sits
/// on the terrain, and minScale/maxScale bound the random size.
/// </summary>
public class KillerGeneratorTransformer : MonoBehaviour
{
    [Range(0.01f, 5)] public float minScale;
    [Range(0.01f, 5)] public float maxScale;
}

public class KillersGenerator : MonoBehaviour
{
    public Curve center;
    public TerrainCurve top;
    public TerrainCurve bottom;
    public GameObject[] killers;
    public float killersFrequency;
    public float killersProbability;
    public float killersHeightOffset;


    /// <summary>
    /// Center length up to which spawn slots have been used.
    /// </summary>
    private float lastLength;


    private GameObject killersDummy;
    private LinkedList<GameObject> currentKillers = new LinkedList<GameObject>();
    private LinkedList<Vector3> vertexes = new LinkedList<Vector3>();

    private void Clear()
    {
        foreach (var o in currentKillers)
            Destroy(o);

        currentKillers.Clear();
    }

    protected void OnEnable()
    {
        Clear();

        if (center != null)
            center.onGrowth += OnGrowth;

        killersDummy = new GameObject("Killers Dummy");
        killersDummy.transform.parent = transform;
    }

    private void OnGrowth(Vector3 point, Vector3 dir, float length)
    {
        // For example, frequency 0.1 gives step 10; with 4-unit center segments, the first slot
        // opens when fullLength reaches 12 at the third growth. At most one slot opens per growth.
        // A frequency of 0 makes step infinite, so nothing spawns.
        var step = 1f / killersFrequency;

        // Four top points are needed before Interp can be called.
        if (center.fullLength - lastLength - step > 0 && top.vertexCount > 3)
        {
            lastLength += step;

            var isNewKiller = UnityEngine.Random.Range(0f, 1f) < killersProbability && killers.Length > 0;

            if (isNewKiller)
            {
                var killer = GenerateKiller(lastLength, dir);
                currentKillers.AddLast(killer);
            }
        }
    }

    private GameObject GenerateKiller(float lastLength, Vector3 dir)
    {
        var isTop = UnityEngine.Random.Range(0, 2) == 0;
        // The center's length fraction is reused as t on the side curve, placing the killer
        // roughly beside the current center segment.
        var point = isTop ? top.Interp(lastLength / center.fullLength) : bottom.Interp(lastLength / center.fullLength);
        vertexes.AddLast(point);

        var dummy = new GameObject("Killer Dummy");
        
        var killerPrefab = killers[UnityEngine.Random.Range(0, killers.Length)];
        var killerGO = Instantiate(killerPrefab, point, Quaternion.identity);

        var transformer = killerGO.GetComponentInChildren<KillerGeneratorTransformer>();

        // Shifting by the marker's local offset puts the marker, not the prefab root, at point;
        // the dummy is then created there so the rotation pivots around that spot.
        killerGO.transform.position -= transformer.transform.localPosition;
        killerGO.transform.localScale *= UnityEngine.Random.Range(transformer.minScale, transformer.maxScale);

        dummy.transform.position = transformer.transform.position;
        killerGO.transform.parent = dummy.transform;

        dummy.transform.position = point;
        // Bottom killers face -dir, which turns them 180 degrees relative to top ones.
        dummy.transform.right = isTop ? dir : -dir;

        dummy.transform.parent = killersDummy.transform;

        return killerGO;
    }

    private void Update()
    {
        foreach (var vertex in vertexes)
            DrawUtils.DrawPlus(new Vector2(vertex.x, vertex.y), Color.blue, 2f);
    }

    protected void OnDisable()
    {
        Clear();

        if (center != null)
            center.onGrowth -= OnGrowth;

        Destroy(killersDummy);
    }
}
