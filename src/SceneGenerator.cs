/*
 * Builds a level on enable. It adds a center Curve, two TerrainCurves and a KillersGenerator to
 * this object, configures them from the inspector fields, then steps the center curve
 * countOfIterations times. Each step fires the center's onGrowth, so both terrain curves add
 * offset points and the killer generator may spawn hazards. Afterwards the terrain curves lay
 * prefab pieces and black backgrounds along their splines. Disabling destroys the added
 * components.
 */
using UnityEngine;

public class SceneGenerator : MonoBehaviour
{
    //Dependecies

    public GameObject[] terrains;

    public Material blackMaterial;
    public GameObject[] killers;

    //object
    [Header("Start")] public GameObject start;

    private Curve center;
    private TerrainCurve top;
    private TerrainCurve bottom;
    private KillersGenerator killersGenerator;

    //Heigth
    [Header("Height")] [Range(3, 20)] public float minHeight = 5.0f;
    [Range(3, 20)] public float maxHeight = 15.0f;
    public float heightStepMaxDiff = 0.5f;

    //Iterations
    [Header("Iterations")] public int countOfIterations = 2000;
    [Range(1, 100)] public float iterationLength = 4;
    [Range(0, 50)] public float degree = 8;


    [Header("Terrain Parts")] [Range(1, 100)]
    public float minTerrainLength = 2;

    [Range(1, 100)] public float maxTerrainLength = 4;
    public float minYScale = 0.5f;
    public float maxYScale = 1.5f;
    [Range(0.1f, 1.9f)] public float xScaleK = 1.3f;

    [Header("Black Background")] public float blackBackgroundHeight = 80f;

    [Header("Killers Parts")] [Range(0, 0.5f)]
    public float killersFrequency = 0.1f;

    [Range(0, 1f)] public float killersProbability = 0.5f;
    [Range(0, 5f)] public float killersHeightOffset = 1.5f;

    private int madeSteps = 1;
    protected Quaternion perpendicular = Quaternion.Euler(new Vector3(0, 0, 90));


    private void OnEnable()
    {
        InitObjects();
        UpdateObjectsData();
        GenerateCurves(countOfIterations);
    }

    void OnDrawGizmos()
    {
        if (center != null) center.Draw(Color.white, 1);
        if (top != null) top.Draw(Color.green, 1);
        if (bottom != null) bottom.Draw(Color.red, 1);
    }

    /// <summary>
    /// AddComponent runs each component's Awake and OnEnable at once. Disabling straight after lets
    /// OnEnable run again, with configured values, when UpdateObjectsData re-enables it.
    /// </summary>
    private void InitObjects()
    {
        Debug.Log("Generator: init objects");
        center = gameObject.AddComponent<Curve>();
        center.enabled = false;

        top = gameObject.AddComponent<TerrainCurve>();
        top.enabled = false;

        bottom = gameObject.AddComponent<TerrainCurve>();
        bottom.enabled = false;

        killersGenerator = gameObject.AddComponent<KillersGenerator>();
        killersGenerator.enabled = false;

        // Set before Init because TerrainCurve.Init passes blackMaterial on to its background
        // generator.
        top.blackMaterial = blackMaterial;
        bottom.blackMaterial = blackMaterial;
    }


    private void UpdateObjectsData()
    {
        Debug.Log("Generator: update objects data");
        // reverse flips the top pieces and backgrounds relative to the bottom ones.
        top.reverse = true;
        top.Init(center, terrains, minHeight, maxHeight, heightStepMaxDiff, minTerrainLength, maxTerrainLength, 0f);
        top.xScaleK = xScaleK;

        // Negated heights put the bottom points on the other side of the center, between
        // -maxHeight and -minHeight.
        bottom.Init(center, terrains, -maxHeight, -minHeight, heightStepMaxDiff, minTerrainLength, maxTerrainLength, 0f);
        bottom.xScaleK = xScaleK;

        killersGenerator.center = center;
        killersGenerator.top = top;
        killersGenerator.bottom = bottom;
        killersGenerator.killersFrequency = killersFrequency;
        killersGenerator.killersProbability = killersProbability;
        killersGenerator.killersHeightOffset = killersHeightOffset;
        killersGenerator.killers = killers;

        // Equal min and max make every center step exactly iterationLength long.
        center.Init(iterationLength, iterationLength, degree);


        // Enable order sets the onGrowth subscription order: top and bottom grow before the killer
        // generator reacts, so it sees their new points.
        top.enabled = true;
        bottom.enabled = true;
        center.enabled = true;
        killersGenerator.enabled = true;

        // The bottom curve's seed points exist only after it was enabled above.
        var pos = bottom.First.Value;
        pos.x -= start.transform.localScale.x / 2;

        start.transform.position = pos;
    }

    public void GenerateCurves(int stepsCount)
    {
        Debug.Log("Generator: genereting curves...");
        for (var i = 0; i < stepsCount; i++)
        {
            center.Generate();
            madeSteps++;
        }

        // Must be set before GenerateFull, which copies it into the background generator for each
        // piece.
        top.blackBackgroundHeight = blackBackgroundHeight;
        top.GenerateFull();

        bottom.blackBackgroundHeight = blackBackgroundHeight;
        bottom.GenerateFull();
    }

    private void OnDisable()
    {
        // Destroy takes effect at the end of the frame; each component's OnDisable then clears its
        // own objects and unsubscribes.
        Destroy(top);
        Destroy(bottom);
        Destroy(center);
        Destroy(killersGenerator);
    }
}
