/*
 * Builds dark filler meshes behind a run of terrain pieces. Each Generate call turns one begin/end
 * pair into a child quad whose local x runs along the pair and whose height extends to one side.
 * From the second call on, the quad also gets a wedge triangle reaching back to the previous
 * quad's outer corner, so no gap shows where pieces meet at an angle. `last` carries the previous
 * MeshFilter between calls, so pairs must arrive in path order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

class BlackBackgroundGenerator : MonoBehaviour
{
    /// <summary>
    /// When set, the quad's origin sits at path[0] and x runs toward path[1]. Otherwise the origin
    /// is path[1] and x runs back toward path[0], which puts the height on the opposite side of the
    /// path.
    /// </summary>
    public bool reverse;
    public float height;

    public Material blackMaterial;

    /// <summary>
    /// Corners recorded only for the per-frame markers drawn in Update.
    /// </summary>
    private LinkedList<Vector3> startVertexes = new LinkedList<Vector3>();
    private LinkedList<Vector3> endVertexes = new LinkedList<Vector3>();

    private MeshFilter last;


    public void Generate(Vector2[] path)
    {
        var meshRenderer = new GameObject("Black Background").AddComponent<MeshRenderer>();

        meshRenderer.lightProbeUsage = LightProbeUsage.Off;
        meshRenderer.receiveShadows = false;
        meshRenderer.shadowCastingMode = ShadowCastingMode.Off;
        meshRenderer.reflectionProbeUsage = ReflectionProbeUsage.Off;
        meshRenderer.sharedMaterial = blackMaterial;
        meshRenderer.sharedMaterials = new[] {blackMaterial};

        var rightPoint = path[reverse ? 1 : 0];
        var leftPoint = path[reverse ? 0 : 1];

        var meshFilter = meshRenderer.gameObject.AddComponent<MeshFilter>();
        meshFilter.mesh = new Mesh();


        meshRenderer.transform.position = new Vector3(leftPoint.x, leftPoint.y, transform.position.z);
        // Aligning local x with the segment makes the mesh's (width, 0) corner land exactly on the
        // other endpoint.
        meshRenderer.transform.right = (rightPoint - leftPoint).normalized;

        GenerateMesh(meshFilter, Vector2.Distance(rightPoint, leftPoint));
        meshRenderer.transform.parent = transform;

        last = meshFilter;
    }


    private void GenerateMesh(MeshFilter meshFilter, float width)
    {
        // Unity's object truth test is false when last was never set or has been destroyed, so
        // after the child quads are cleared the next quad starts a fresh chain without a wedge.
        if (last)
        {
            // Takes the previous quad's outer corner at the point the two pieces share. That is
            // vertex 3 (width, height) when x runs begin to end, and vertex 2 (0, height)
            // otherwise, because the origin then sits at the end.
            var lastStartVertex = last.transform.TransformPoint(reverse ? last.mesh.vertices[3] : last.mesh.vertices[2]);
            var localPoint = meshFilter.transform.InverseTransformPoint(lastStartVertex);
            startVertexes.AddLast(lastStartVertex);
            endVertexes.AddLast(meshFilter.transform.TransformPoint(localPoint));

            meshFilter.mesh.vertices = new[]
            {
                new Vector3(0, 0),
                new Vector3(width, 0),
                new Vector3(0, height),
                new Vector3(width, height),
                localPoint
            };

            // The third triangle joins this quad's outer and base corners at the shared point
            // (vertices 2 and 0 when reverse, 3 and 1 otherwise) to the previous outer corner,
            // covering the wedge between neighbouring quads.
            if (reverse)
                meshFilter.mesh.triangles = new[]
                {
                    2, 3, 1
                    ,
                    1, 0, 2
                    ,
                    2, 0, 4
                };
            else
                meshFilter.mesh.triangles = new[]
                {
                    0, 2, 1
                    ,1, 2, 3
                    ,3, 4, 1
                };
        }
        else
        {
            // First quad of a chain: a plain width-by-height rectangle with no wedge.
            meshFilter.mesh.vertices = new[]
            {
                new Vector3(0, 0),
                new Vector3(width, 0),
                new Vector3(0, height),
                new Vector3(width, height)
            };

            meshFilter.mesh.triangles = new[]
            {
                0, 2, 1
                , 1, 2, 3
            };
        }
    }

    private void Update()
    {
        foreach (var vertex in startVertexes)
            DrawUtils.DrawPlus(new Vector2(vertex.x, vertex.y), Color.magenta, 3);

        foreach (var vertex in endVertexes)
            DrawUtils.DrawPlus(new Vector2(vertex.x, vertex.y), Color.green, 2);
    }
}
