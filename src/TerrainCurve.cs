/*
 * Builds one side wall of the level. For each center growth it adds a point offset sideways by a
 * random-walk height. GenerateFull then walks the resulting spline, laying terrain prefabs end to
 * end with a black background quad behind each. Heights start at 0, then move by at most
 * heightStepMaxDiff per point and are clamped to [minHeight, maxHeight]. Init must run before
 * enabling, because OnEnable seeds points from the configured lengths and heights and subscribes
 * to center.onGrowth.
 */
using System.Collections.Generic;
using UnityEngine;

public class TerrainCurve : Curve
{
    /// <summary>
    /// Number of points with real heights seeded before any center growth.
    /// </summary>
    public const int PRE_TERRAINS_COUNT = 2;


    public Curve center;

    public bool reverse;

    private GameObject[] terrains;

    [Header("Black Background")] public float blackBackgroundHeight;
    public Material blackMaterial;

    /// <summary>
    /// Curve length already covered by placed terrain pieces; the next piece starts there.
    /// </summary>
    private float fullTerrainLength;

    private BlackBackgroundGenerator blackBackgroundGenerator;

    [Header("Height")] public float minHeight = 5.0f;
    public float maxHeight = 15.0f;
    public float heightStepMaxDiff = 0.5f;
    /// <summary>
    /// One height per path point, kept in step with path by Grow.
    /// </summary>
    private LinkedList<float> height = new LinkedList<float>();

    private LinkedList<TerrainEntity> terrainsCreated = new LinkedList<TerrainEntity>();

    private GameObject terrainDummy;


    [Header("Terrain")] public float xScaleK = 1;

    protected Quaternion perpendicular = Quaternion.Euler(new Vector3(0, 0, 90));

    private LinkedList<Vector2> begins = new LinkedList<Vector2>();
    private LinkedList<Vector2> ends = new LinkedList<Vector2>();

    private void Awake()
    {
        // Created in Awake so that Init, called after AddComponent, can hand it the material. It
        // is offset by -0.5 on z.
        blackBackgroundGenerator = new GameObject("BlackBackgroundGnerator").AddComponent<BlackBackgroundGenerator>();
        blackBackgroundGenerator.transform.position += new Vector3(0, 0, -0.5f);
        blackBackgroundGenerator.transform.parent = transform;
    }

    protected override void OnEnable()
    {
        // Clearing before base.OnEnable restarts the height list empty, in step with the path that
        // base clears.
        Clear();
        base.OnEnable();

        if (center != null)
            center.onGrowth += OnGrowth;

        terrainDummy = new GameObject("Terrain Dummy");
        terrainDummy.transform.parent = transform;
    }

    private void Clear()
    {
        fullTerrainLength = 0;
        height.Clear();

        foreach (var terrainEntity in terrainsCreated)
            Destroy(terrainEntity.terrain);

        terrainsCreated.Clear();

        // Removes background quads left by earlier GenerateFull calls.
        foreach (Transform background in blackBackgroundGenerator.transform)
            Destroy(background.gameObject);
    }

    public void Init(Curve center, GameObject[] terrains, float minHeight, float maxHeight, float heightStepMaxDiff, float minIterationLength, float maxIterationLength, float degree)
    {
        this.center = center;
        this.terrains = terrains;
        this.minHeight = minHeight;
        this.maxHeight = maxHeight;
        this.heightStepMaxDiff = heightStepMaxDiff;
        blackBackgroundGenerator.blackMaterial = blackMaterial;
        base.Init(minIterationLength, maxIterationLength, degree);
    }

    /// <summary>
    /// Example with right = (1,0,0), heights 5..15, iterationLength 3 and a first point at (-4,0):
    /// two points at (-4,0) with height 0, then (-1,5) because the first step from 0 is clamped up
    /// to 5, then (2, 5 to 5.5). fullLength becomes 6. The duplicated first point is a control
    /// point, so the spline starts at (-4,0).
    /// </summary>
    protected override void InitFirstPoints()
    {
        var iterationLength = GenerateIterationLength();
        var firstPoint = GetFirstPoint();


        Grow(firstPoint, transform.right, 0, 0);
        Grow(firstPoint, transform.right, 0, 0);

        for (var i = 0; i < PRE_TERRAINS_COUNT; i++)
            Grow(firstPoint + transform.right * iterationLength * (i + 1), transform.right, iterationLength, GenerateNextHeight());
    }

    public Vector3 GetFirstPoint()
    {
        // Two random step lengths behind the origin, so the wall starts before the center curve's
        // first point.
        return Vector3.zero - transform.right * GenerateIterationLength() * 2;
    }

    private void OnGrowth(Vector3 point, Vector3 dir, float length)
    {
        Grow(point, dir, length, GenerateNextHeight());
    }

    /// <summary>
    /// perpendicular turns dir 90 degrees counter-clockwise about z. A positive height therefore
    /// moves the point left of the direction of travel, and a negative one right. length goes into
    /// fullLength, keeping it comparable to the center's length.
    /// </summary>
    public void Grow(Vector3 point, Vector3 dir, float length, float height)
    {
        this.height.AddLast(height);

        var perpendicularDir = perpendicular * dir;
        var addon = point + perpendicularDir * height;

        AddLast(addon, length);
    }

    public void GenerateFull()
    {
        var points = new Vector3[path.Count];
        path.CopyTo(points, 0);

        // The do-while places at least one piece even when the curve is short.
        do
        {
            var background = GenerateTerrain(points);

            blackBackgroundGenerator.reverse = reverse;
            blackBackgroundGenerator.height = blackBackgroundHeight;
            blackBackgroundGenerator.Generate(background);
        } while (CanContinue());
    }

    public bool CanContinue()
    {
        // Stops once less than one maximum step of uncovered curve remains, or when the path is
        // too short to interpolate.
        return fullLength - fullTerrainLength > maxIterationLength && path.Count > 3;
    }

    private Vector2[] GenerateTerrain(Vector3[] path)
    {
        var terrain = terrains[Random.Range(0, terrains.Length)];


        terrain = Instantiate(terrain, Vector3.zero, Quaternion.identity);
        var collider = terrain.GetComponentInChildren<EdgeCollider2D>();

        var localBegin = collider.points[0];
        // For EdgeCollider2D, edgeCount is points.Length - 1, so this reads the last point. The
        // piece length is its straight begin-to-end span, scaled to world units.
        var localEnd = collider.points[collider.edgeCount];
        var terrainLength = Vector2.Distance(localBegin, localEnd) * collider.transform.lossyScale.x;

        // Each piece covers the next terrainLength as a fraction of fullLength. For example, with
        // fullLength 100, 20 already placed and a 10-unit piece, t runs from 0.2 to 0.3. Its begin
        // equals the previous piece's end, which the background wedges rely on.
        var beginInterp = fullLength == 0 ? 0 : fullTerrainLength / fullLength;
        var endInterp = (fullTerrainLength + terrainLength) / fullLength;


        var begin = ApplyTransform(transform, Interp(path, beginInterp));
        var end = ApplyTransform(transform, Interp(path, endInterp));

        begins.AddLast(begin);
        ends.AddLast(end);

        ApplyTerrainTransform(terrain, begin, end, terrainLength, collider, xScaleK);

        terrainsCreated.AddLast(new TerrainEntity(terrain));

        fullTerrainLength += terrainLength;

        return new Vector2[] {begin, end};
    }

    /// <summary>
    /// Marks each piece's begin and end every frame.
    /// </summary>
    private void Update()
    {
        foreach (var vector3 in begins)
            DrawUtils.DrawPlus(vector3, Color.yellow, 2f);

        foreach (var vector3 in ends)
            DrawUtils.DrawPlus(vector3, Color.cyan, 1f);
    }

    /// <summary>
    /// Moves the piece so its anchor (first collider point, or last when reverse) sits at a new
    /// dummy's origin. It rotates the dummy so x points along the chord (end to begin when reverse,
    /// turning the piece over), places it at begin and stretches x to fit. For example, a 10-unit
    /// piece over a 9-unit chord with xScaleK 1.3 gets x scale 0.9 × 1.3 = 1.17.
    /// </summary>
    private void ApplyTerrainTransform(GameObject terrain, Vector3 begin, Vector3 end, float terrainLength, EdgeCollider2D collider, float xScaleK)
    {
        terrain.transform.position = Vector3.zero;
        var localBegin = collider.points[reverse ? collider.edgeCount : 0];

        // Both coordinates are scaled by lossyScale.x.
        var localBeginPoint = new Vector3(localBegin.x, localBegin.y) * collider.transform.lossyScale.x;

        var terrainDummy = new GameObject("terrain dummy");

        terrain.transform.parent = terrainDummy.transform;
        terrain.transform.position = -localBeginPoint;

        terrainDummy.transform.rotation = Quaternion.FromToRotation(Vector3.right, reverse ? (begin - end).normalized : (end - begin).normalized);
        terrainDummy.transform.position = begin;

        var scale = terrainDummy.transform.localScale;
        var localScaleK = Vector2.Distance(begin, end) / terrainLength;


        scale.x *= localScaleK * xScaleK;
        terrainDummy.transform.localScale = scale;

        terrainDummy.transform.parent = this.terrainDummy.transform;
    }

    private float GenerateNextHeight()
    {
        // Random walk: the next height is drawn within heightStepMaxDiff of the last one, then
        // clamped. For example, last 14.8, diff 0.5 and a draw of 15.2 give 15. At least one
        // height must already be stored.
        return GeneratorUtils.Range(minHeight, maxHeight, Random.Range(height.Last.Value - heightStepMaxDiff, height.Last.Value + heightStepMaxDiff));
    }

    protected override void OnDisable()
    {
        Clear();

        if (center != null)
            center.onGrowth -= OnGrowth;

        Destroy(terrainDummy);
    }

    /// <summary>
    /// Valid only after seeding, since the list is empty before that.
    /// </summary>
    public float GetLastHeight()
    {
        return height.Last.Value;
    }
}

/// <summary>
/// Wrapper kept for each placed piece so Clear can destroy it.
/// </summary>
public class TerrainEntity
{
    public GameObject terrain;

    public TerrainEntity(GameObject terrain)
    {
        this.terrain = terrain;
    }
}
