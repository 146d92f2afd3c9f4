using System;
using UnityEngine;

public partial class BezierCurve
{
	public partial class Path
	{
		/// <summary>
		/// Where the segment p1-p2 crosses the circle (center, radius) on its way out of it: the point
		/// to place next. Returns how many crossings lie on the segment (1 or 2), with intersection1
		/// the outward one and intersection2 the inward one; 0 when the outward crossing lies beyond
		/// the segment (or the line only touches or misses the circle), so the path goes on with the
		/// next segment.
		/// </summary>
		private static int FindLineCircleIntersections(Vector3 center, float radius, Vector3 p1, Vector3 p2,
			out Vector3 intersection1, out Vector3 intersection2)
		{
			intersection1 = Vector3.zero;
			intersection2 = Vector3.zero;

			// Points p1 + t * (p2 - p1) at radius from center: a*t^2 + b*t + c = 0.
			Vector3 d = p2 - p1;
			Vector3 f = p1 - center;
			float a = Vector3.Dot(d, d);
			float b = 2 * Vector3.Dot(f, d);
			float c = Vector3.Dot(f, f) - radius * radius;
			float discriminant = b * b - 4 * a * c;

			if (a <= ALMOST_EQUAL_CONST * ALMOST_EQUAL_CONST || discriminant <= 0)
			{
				return 0;
			}

			float root = (float)Math.Sqrt(discriminant);
			float tOut = (-b + root) / (2 * a);
			float tIn = (-b - root) / (2 * a);

			if (tOut < 0 || tOut > 1)
			{
				return 0;
			}

			intersection1 = p1 + d * tOut;

			if (tIn < 0)
			{
				return 1;
			}

			intersection2 = p1 + d * tIn;
			return 2;
		}
	}
}
