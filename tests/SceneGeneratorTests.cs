/*
 * Checks SceneGenerator. Enabling it builds a center curve and two terrain curves running opposite
 * ways, and chains cloned terrain pieces along each side, each with a black background. It also
 * places killer clones and moves the start object. Disabling it removes every generated object and
 * curve. Prefabs sit under an inactive parent, and Alive finds live objects by name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneGeneratorTests : GameTest
{
    static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>
    /// The world position of the given point on the terrain's edge collider.
    /// </summary>
    static Vector3 Point(Transform terrain, int index)
    {
        var edge = terrain.GetComponentInChildren<EdgeCollider2D>();
        return edge.transform.TransformPoint(edge.points[index]);
    }

    /// <summary>
    /// Instantiate names clones "(Clone)". FindObjectsOfType skips inactive objects, so the
    /// templates are never counted.
    /// </summary>
    static Transform[] Alive(string name) => Object.FindObjectsOfType<Transform>().Where(t => t.name == name).ToArray();

    [Fact]
    public void GeneratorBuildsCurvesTerrainsBackgroundsAndKillersThenCleansUp()
    {
        var prefabs = new GameObject("prefabs").transform;
        prefabs.gameObject.SetActive(false);
        var terrain = Child("terrain", prefabs);
        // The edge runs from x = 0 to x = 3, so points 0 and 2 are its two ends.
        Child("edge", terrain.transform).AddComponent<EdgeCollider2D>().points = new[] { new Vector2(0, 0), new Vector2(1, 0.2f), new Vector2(3, 0) };
        var killer = Child("killer", prefabs);
        var pivot = Child("pivot", killer.transform).AddComponent<KillerGeneratorTransformer>();
        // Equal bounds fix the killer scale at 1.
        pivot.minScale = pivot.maxScale = 1;
        var black = new Material();
        var start = new GameObject("start");

        var generator = Make<SceneGenerator>(g =>
        {
            g.terrains = new[] { terrain };
            g.killers = new[] { killer };
            g.blackMaterial = black;
            g.start = start;
            g.countOfIterations = 50;
            g.killersProbability = 1;
            g.xScaleK = 1;
        });

        var center = generator.GetComponents<Curve>().Single(c => !(c is TerrainCurve));
        var sides = generator.GetComponents<TerrainCurve>();
        // 50 iterations give 52 vertices on the center curve and 54 on each side curve.
        Assert.Equal(52, center.vertexCount);
        Assert.Equal(new[] { 54, 54 }, sides.Select(s => s.vertexCount));
        Assert.True(sides[0].reverse && !sides[1].reverse);
        // The reversed side ends 5–15 above zero and the other ends 5–15 below.
        Assert.All(sides, s => Assert.InRange(s.GetLastHeight() * (s.reverse ? 1 : -1), 5f, 15f));
        // The start stands 0.5 left of the first point of the second side curve.
        Assert.Equal(sides[1].First.Value.x - 0.5f, start.transform.position.x);

        var terrains = Alive("terrain(Clone)");
        // Between 66 and 69 terrain pieces per side.
        Assert.InRange(terrains.Length, 2 * 66, 2 * 69);
        // Grouped by grandparent, which gives one group per side.
        var bySide = terrains.GroupBy(t => t.parent.parent).Select(g => g.ToArray()).ToArray();
        Assert.Equal(2, bySide.Length);
        // On one side each piece's first point meets the previous piece's last point within 0.01.
        // The other side chains the opposite way.
        for (int i = 1; i < bySide[0].Length; i++)
            Assert.InRange(Vector3.Distance(Point(bySide[0][i - 1], 0), Point(bySide[0][i], 2)), 0f, 0.01f);
        for (int i = 1; i < bySide[1].Length; i++)
            Assert.InRange(Vector3.Distance(Point(bySide[1][i - 1], 2), Point(bySide[1][i], 0)), 0f, 0.01f);
        var backgrounds = Alive("Black Background");
        Assert.Equal(terrains.Length, backgrounds.Length);
        Assert.All(backgrounds, b => Assert.Same(black, b.GetComponent<MeshRenderer>().sharedMaterial));
        // With killersProbability at 1, 19 killers are placed.
        Assert.Equal(19, Alive("killer(Clone)").Length);

        // Disabling plus one frame removes all clones, backgrounds and curve components.
        generator.enabled = false;
        Frames(1);
        Assert.Empty(Alive("terrain(Clone)"));
        Assert.Empty(Alive("killer(Clone)"));
        Assert.Empty(Alive("Black Background"));
        Assert.Empty(generator.GetComponents<Curve>());

        for (int i = 0; i < 5; i++) // the start stands at the bottom curve's first point on every generation
        {
            generator.enabled = true;
            Assert.Equal(generator.GetComponents<TerrainCurve>()[1].First.Value.x - 0.5f, start.transform.position.x);
            generator.enabled = false;
            Frames(1);
        }
    }
}
