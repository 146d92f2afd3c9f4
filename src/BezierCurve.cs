/*
 * Builds cubic Bezier paths from this object to each curve in next, in the editor as well as in
 * play mode. Each Update first sizes the list of Path objects to match next, then computes a start
 * point on a circle around this object and makes sure a start magnet handle exists. Each Path then
 * places its end point and end magnet on the target's circle, samples the curve and, if asked,
 * lays out point objects along it. The magnet handles act as the two middle control points. Their
 * positions are copied into serialized fields after every Update, so handles moved by hand come
 * back when the helper objects are rebuilt on enable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public partial class BezierCurve : MonoBehaviour
{
	/// <summary>
	/// Name of the child that parents all magnet handles; ClearOldData deletes children with this
	/// name.
	/// </summary>
	private const string MAGNET_NAME = "MagnetPoints";
	private const float ALMOST_EQUAL_CONST = 0.001f;

	[Space]
	public int approximationDetail = 15;
	/// <summary>
	/// Spacing passed to the point-placement routine when generatePoint is on.
	/// </summary>
	public float distanceBetweenPoints = 2f;
	/// <summary>
	/// Radius of the circle around this object (position plus centerOffset); outgoing paths start
	/// on it and incoming paths end on it.
	/// </summary>
	public float circleSize = 5f;
	/// <summary>
	/// How far a magnet handle sits beyond its path end, along the outward direction.
	/// </summary>
	public float magnet = 5f;
	[Space] public Vector3 centerOffset = Vector3.zero;

	/// <summary>
	/// One Path per entry of next, at the same index. It is private and not serialized by Unity, so
	/// it starts empty after a reload and UpdateSize refills it.
	/// </summary>
	private List<Path> nextPathes = new List<Path>();

	public bool generatePoint;
	/// <summary>
	/// Prefab instantiated for each generated point.
	/// </summary>
	public GameObject pointObject;

	[Space]
	private Transform startMagnet;
	public BezierCurve previous;
	[HeavyDutyInspector.ReorderableArray]
	public BezierCurve[] next;
	
	[Space] 
	[HeavyDutyInspector.Button("Default Magnet", "DefaultMagnet")]
	public bool buttonDefaultMagnet;
	
	[Space]
	public Vector3 startMagnetPosition;
	/// <summary>
	/// Entry i belongs to next[i]; a zero entry means the default position is used.
	/// </summary>
	public List<Vector3> endMagnetPositions;

	private Vector3 start;
	/// <summary>
	/// Root that parents the start and end magnet handles.
	/// </summary>
	private GameObject magnetPoints;

	private void OnEnable()
	{
		// The untracked PathFrom and MagnetPoints children left in the scene are removed by name
		// before UpdateSize builds new ones, so they are not duplicated.
		ClearOldData();
		UpdateSize();
	}

	/// <summary>
	/// The end list is rebuilt in path order, and left as it is when there are no paths.
	/// </summary>
	private void SaveMagnet()
	{
		if (startMagnet != null)
		{
			startMagnetPosition = startMagnet.position;
		}

		if (nextPathes.Count > 0)
		{
			if (endMagnetPositions == null)
			{
				endMagnetPositions = new List<Vector3>();
			}
			
			endMagnetPositions.Clear();
			
			foreach (Path path in nextPathes)
			{
				endMagnetPositions.Add(path.endMagnet.position);
			}
		}
	}
	
	/// <summary>
	/// Inspector button action: moves the start handle and every end handle back to its computed
	/// position, discarding manual moves. UpdateStartPoint runs first because it creates
	/// magnetPoints, which each path uses as parent.
	/// </summary>
	public void DefaultMagnet()
	{
		UpdateStartPoint(true);

		foreach (Path path in nextPathes)
		{
			path.DefaultMagnet(magnetPoints.transform);
		}
	}

	private void ClearOldData()
	{
		foreach (Path path in nextPathes)
		{
			path.Destroy();
		}

		nextPathes.Clear();

		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject child = transform.GetChild(i).gameObject;

			if (child.name.Equals(Path.NAME))
			{
				DestroyImmediate(child);
				// Destroying a child shifts the later children down one index, so the index steps
				// back to check the same slot again.
				i--;
			}
			else if (child.name.Equals(MAGNET_NAME))
			{
				DestroyImmediate(child);
				i--;
			}
		}
	}

	/// <summary>
	/// Makes nextPathes and endMagnetPositions as long as next. Missing Paths and zero positions
	/// are appended; surplus entries are removed from the tail, with Paths destroyed first so their
	/// objects go too. Then every Path gets its target and parent. Example: with 2 entries in next
	/// and 4 paths, paths 3 and 2 are destroyed and RemoveRange(2, 2) drops them.
	/// </summary>
	private void UpdateSize()
	{
		if (next.Length > nextPathes.Count)
		{
			for (int i = nextPathes.Count; i < next.Length; i++)
			{
				nextPathes.Add(new Path());
			}
		}
		
		if (next.Length > endMagnetPositions.Count)
		{
			for (int i = endMagnetPositions.Count; i < next.Length; i++)
			{
				endMagnetPositions.Add(Vector3.zero);
			}
		}

		if (next.Length < nextPathes.Count)
		{
			for (int i = nextPathes.Count - 1; i >= next.Length; i--)
			{
				nextPathes[i].Destroy();
			}

			nextPathes.RemoveRange(next.Length, nextPathes.Count - next.Length);
		}

		if (next.Length < endMagnetPositions.Count)
		{
			endMagnetPositions.RemoveRange(next.Length, endMagnetPositions.Count - next.Length);
		}

		for (int i = 0; i < next.Length; i++)
		{
			nextPathes[i].RefreshData(pointObject, transform, next[i]);
		}
	}

	private void UpdateMagnetPointsRoot()
	{
		if (magnetPoints == null)
		{
			magnetPoints = new GameObject(MAGNET_NAME);
			magnetPoints.transform.SetParent(transform);
			magnetPoints.transform.localPosition = Vector3.zero;
			magnetPoints.transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// With force false the handle is only created if missing; with force true it is also
	/// re-parented and moved to its computed default.
	/// </summary>
	private void UpdateStartPoint(bool force)
	{
		UpdateMagnetPointsRoot();
		
		if (startMagnet == null)
		{
			startMagnet = new GameObject("StartMagnet").transform;
			startMagnet.SetParent(magnetPoints.transform);
			startMagnet.position = Vector3.zero == startMagnetPosition ? CalcStartMagnetPoint() : startMagnetPosition;
			startMagnet.localScale = Vector3.one;
		}

		if (force)
		{
			startMagnet.SetParent(magnetPoints.transform);
			startMagnet.position = CalcStartMagnetPoint();
			startMagnet.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Sizing runs first so that nextPathes[i] and endMagnetPositions[i] exist for every next[i].
	/// </summary>
	private void Update()
	{
		UpdateSize();

		if (next.Length > 0)
		{
			start = CalcStartPoint();

			UpdateStartPoint(false);

			for (int i = 0; i < next.Length; i++)
			{
				nextPathes[i].Update(start, startMagnet.position, distanceBetweenPoints, approximationDetail,
					magnetPoints.transform, generatePoint, endMagnetPositions[i]);
			}

			Path.DebugDrawPoint(startMagnet.position, Color.green, 1.5f);
		}

		// Runs after the paths update, so handles created this frame are saved too.
		SaveMagnet();
	}

	#region helper

	/// <summary>
	/// Returns the position of bezierCurve in next, or -1 if it is absent.
	/// </summary>
	private int FindIndex(BezierCurve bezierCurve)
	{
		for (int i = 0; i < next.Length; i++)
		{
			if (next[i] == bezierCurve)
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Without previous, the start lies circleSize along +X from the center: position (0,0,0), zero
	/// offset and circleSize 5 give (5,0,0). With previous, it lies on this circle in the direction
	/// away from the end point of the previous curve's path to this one.
	/// </summary>
	private Vector3 CalcStartPoint()
	{
		if (previous == null)
		{
			return transform.position + centerOffset + new Vector3(circleSize, 0, 0);
		}

		// Makes sure previous has a Path for this curve, with target and parent set, before its
		// end point is read.
		previous.UpdateSize();

		return transform.position + centerOffset +
		       (transform.position - previous.nextPathes[previous.FindIndex(this)].CalcEndPoint()).normalized *
		       circleSize;
	}

	/// <summary>
	/// Pushes the start point outward by magnet. With no previous, start (5,0,0) and magnet 5 give
	/// (10,0,0); otherwise the push follows the direction from the previous path's end point.
	/// </summary>
	private Vector3 CalcStartMagnetPoint()
	{
		if (previous == null)
		{
			return CalcStartPoint() + new Vector3(1, 0, 0) * magnet;
		}

		return CalcStartPoint() + (CalcStartPoint() - previous.nextPathes[previous.FindIndex(this)].CalcEndPoint())
			.normalized * magnet;
	}

	#endregion

	[Serializable]
	public partial class Path
	{
		public const string NAME = "PathFrom";

		/// <summary>
		/// Child object that holds this path's generated points, named NAME.
		/// </summary>
		public GameObject pathFrom;

		public Vector3 end;

		public Transform endMagnet;
		private GameObject pointObject;
		private BezierCurve target;
		private Transform parent;

		/// <summary>
		/// Must run before Update or CalcEndPoint, which read target and parent.
		/// </summary>
		public void RefreshData(GameObject pointObject, Transform parent, BezierCurve target)
		{
			this.pointObject = pointObject;
			this.target = target;
			this.parent = parent;

			if (pathFrom == null)
			{
				pathFrom = new GameObject(NAME);

				pathFrom.transform.SetParent(parent);
				pathFrom.transform.localPosition = Vector3.zero;
				pathFrom.transform.localScale = Vector3.one;
			}
		}

		public void DefaultMagnet(Transform magnetPoints)
		{
			// A zero position with force true moves the handle to its computed default.
			UpdateEndPoint(magnetPoints, Vector3.zero, true);
		}

		private void UpdateEndPoint(Transform magnetPoints, Vector3 endMagnetPosition, bool force)
		{
			if (endMagnet == null)
			{
				endMagnet = new GameObject("EndMagnet").transform;
				endMagnet.SetParent(magnetPoints);
				endMagnet.position = Vector3.zero == endMagnetPosition ? CalcEndMagnetPoint() : endMagnetPosition;
				endMagnet.localScale = Vector3.one;
			}

			if (force)
			{
				endMagnet.SetParent(magnetPoints);
				endMagnet.position = CalcEndMagnetPoint();
				endMagnet.localScale = Vector3.one;
			}
		}

		/// <summary>
		/// start, startMagnet, the end magnet and end are the four control points of the cubic
		/// curve, in that order.
		/// </summary>
		public void Update(Vector3 start, Vector3 startMagnet, float distanceBetweenPoints, float approximationDetail,
			Transform magnetPoints, bool generatePoint, Vector3 endMagnetPosition)
		{
			UpdateEndPoint(magnetPoints, endMagnetPosition, false);

			end = CalcEndPoint();

			List<Vector3> path = CalcPath(start, startMagnet, endMagnet.position, end, approximationDetail);

			if (generatePoint)
			{
				UpdatePoints(path, distanceBetweenPoints);
			}
			else
			{
				DestroyPoints();
			}

			DebugDrawPath(path);

			DebugDrawPoint(endMagnet.position, Color.cyan, 1.5f);
		}

		/// <summary>
		/// Places points one after another from the curve start. Each call receives the last placed
		/// point, distanceBetweenPoints and the current polyline segment. A zero result moves on to
		/// the next segment; any other result places a point at intersection1 and searches again
		/// from that point. Existing children are reused by index.
		/// </summary>
		private void UpdatePoints(List<Vector3> path, float distanceBetweenPoints)
		{
			int currentPoint = 0;

			UpdatePoint(path[0], currentPoint++);

			int nextPointIndex = 0;

			while (nextPointIndex < path.Count - 1)
			{
				Vector3 prevSpawnedPoint = pathFrom.transform.GetChild(currentPoint - 1).position;

				int intersections = FindLineCircleIntersections(
					prevSpawnedPoint, distanceBetweenPoints,
					path[nextPointIndex], path[nextPointIndex + 1],
					out Vector3 intersection1, out Vector3 intersection2
				);

				if (intersections == 0)
				{
					nextPointIndex++;
				}

				if (intersections == 1)
				{
					UpdatePoint(intersection1, currentPoint++);
				}

				if (intersections == 2)
				{
					UpdatePoint(intersection1, currentPoint++);
				}
			}

			// Removes children left from an earlier, longer layout; each DestroyImmediate lowers
			// childCount, so the loop ends.
			while (currentPoint < pathFrom.transform.childCount)
			{
				DestroyImmediate(pathFrom.transform.GetChild(currentPoint).gameObject);
			}
		}

		private GameObject CreatePoint(Transform parent, Vector3 position)
		{
			GameObject point = Instantiate(pointObject, position, Quaternion.identity);

			point.transform.SetParent(parent);
			point.transform.localScale = Vector3.one;

			return point;
		}

		/// <summary>
		/// Moves an existing child, or instantiates a new one when childIndex is past the last
		/// child, so points are not recreated every frame.
		/// </summary>
		private void UpdatePoint(Vector3 position, int childIndex)
		{
			if (childIndex < pathFrom.transform.childCount)
			{
				pathFrom.transform.GetChild(childIndex).position = position;
			}
			else
			{
				CreatePoint(pathFrom.transform, position);
			}
		}

		#region math

		/// <summary>
		/// Samples at t = i / (approximationDetail - 1). The divisor is a float, so the division is
		/// not integer division, and t runs from 0 to 1: the first sample is p0 and the last is p3.
		/// With 15 samples, t steps by 1/14.
		/// </summary>
		protected List<Vector3> CalcPath(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float approximationDetail)
		{
			List<Vector3> path = new List<Vector3>();

			for (int i = 0; i <= approximationDetail - 1; i++)
			{
				float stepPercent = i / (approximationDetail - 1);

				path.Add(CalcPoint(stepPercent, p0, p1, p2, p3));
			}

			return path;
		}

		/// <summary>
		/// Cubic Bezier in Bernstein form; at t = 0.5 the weights are 0.125, 0.375, 0.375 and
		/// 0.125.
		/// </summary>
		private Vector3 CalcPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
		{
			float u = 1.0f - t;
			float tt = t * t;
			float uu = u * u;
			float uuu = uu * u;
			float ttt = tt * t;

			Vector3 point = uuu * p0; //first term
			point += 3 * uu * t * p1; //second term
			point += 3 * u * tt * p2; //third term
			point += ttt * p3; //fourth term

			return point;
		}

		/// <summary>
		/// Pushes the end point outward, away from the target's start point, by target.magnet.
		/// </summary>
		public Vector3 CalcEndMagnetPoint()
		{
			Vector3 cacheEndPoint = CalcEndPoint();

			return cacheEndPoint +
			       (cacheEndPoint - target.CalcStartPoint()).normalized * target.magnet;
		}

		/// <summary>
		/// Point on the target's circle that faces this curve's object. With the target at
		/// (10,0,0), the parent at the origin, circleSize 5 and zero offset, the direction is
		/// (-1,0,0) and the end is (5,0,0).
		/// </summary>
		public Vector3 CalcEndPoint()
		{
			return target.transform.position + target.centerOffset +
			       (parent.position - target.transform.position).normalized * target.circleSize;
		}

		#endregion

		private void DestroyPoints()
		{
			// Always takes child 0, because DestroyImmediate shifts the remaining children down.
			while (pathFrom.transform.childCount > 0)
			{
				DestroyImmediate(pathFrom.transform.GetChild(0).gameObject);
			}
		}

		public void Destroy()
		{
			DestroyPoints();

			DestroyImmediate(pathFrom);

			// Cleared so the next RefreshData builds a new PathFrom object.
			pathFrom = null;
		}

		/// <summary>
		/// Draws red segments between consecutive points; the first point only sets previous.
		/// </summary>
		public static void DebugDrawPath(List<Vector3> path)
		{
			int i = 0;

			Vector3 previous = Vector3.zero;

			foreach (Vector3 point in path)
			{
				if (i > 0)
				{
					Debug.DrawLine(previous, point, Color.red);
				}

				previous = point;
				i++;
			}
		}

		/// <summary>
		/// Draws a cross of the given size in the XY plane.
		/// </summary>
		public static void DebugDrawPoint(Vector3 point, Color color, float size)
		{
			Debug.DrawLine(point - new Vector3(size / 2, 0, 0), point + new Vector3(size / 2, 0, 0), color);
			Debug.DrawLine(point - new Vector3(0, size / 2, 0), point + new Vector3(0, size / 2, 0), color);
		}
	}
}
