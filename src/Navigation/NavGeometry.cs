/*
 * Provides static geometry helpers for navigation, most of them working in the XZ plane with
 * height ignored. TriArea2DXZ, a signed cross product, drives the nested Line class's crossing
 * test and intersection point. Line's Vector3 overloads reuse two shared static Line instances
 * instead of allocating. Other helpers clip a segment against a circle, detect overshooting a
 * target, estimate distances and test a rectangle against a circle.
 */
using UnityEngine;
using Navigation;

namespace Navigation
{
	class NavGeometry
	{
		#region Vector(screen position) Helper
		/// <summary>
		/// Returns (c-a).x*(b-a).z - (c-a).z*(b-a).x, which is twice the triangle's area, signed by
		/// winding; a=(0,0,0), b=(1,0,0), c=(0,0,1) gives -1, and swapping b and c gives +1.
		/// </summary>
		public static float TriArea2DXZ (Vector3 a, Vector3 b, Vector3 c)
		{
			float ax = b.x - a.x;
			float ay = b.z - a.z;
			Vector3 bx_cx = c - a;
			float bay = (bx_cx.x * ay - bx_cx.z * ax);
			return bay;
		}


		public class Line
		{
			public Vector3 p1;
			public Vector3 p2;

			public Line(Vector3 p1, Vector3 p2)
			{
				this.p1 = p1;
				this.p2 = p2;
			}

			/// <summary>
			/// Each Vector3 overload below overwrites these shared endpoints, so those calls
			/// allocate nothing; the initial endpoints never matter.
			/// </summary>
			private static readonly NavGeometry.Line tempCheckingLine1 = new NavGeometry.Line (Vector3.zero, Vector3.right);
			private static readonly NavGeometry.Line tempCheckingLine2 = new NavGeometry.Line (Vector3.zero, Vector3.left);
			public static bool IsTwoLineIntersect (Vector3 st1, Vector3 ed1, Vector3 st2, Vector3 ed2) {
				tempCheckingLine1.p1 = st1;
				tempCheckingLine1.p2 = ed1;
				tempCheckingLine2.p1 = st2;
				tempCheckingLine2.p2 = ed2;
				return IsTwoLineIntersect (tempCheckingLine1, tempCheckingLine2);
			}

			public static bool IsTwoLineIntersect (NavGeometry.Line line1, NavGeometry.Line line2)
			{
				// Bounding-box rejection on x and z comes first, so collinear but separated
				// segments, where every area below is zero, still return false.
				if (Mathf.Max (line1.p1.x, line1.p2.x) < Mathf.Min (line2.p1.x, line2.p2.x))
					return false;
				if (Mathf.Max (line2.p1.x, line2.p2.x) < Mathf.Min (line1.p1.x, line1.p2.x))
					return false;
				if (Mathf.Max (line1.p1.z, line1.p2.z) < Mathf.Min (line2.p1.z, line2.p2.z))
					return false;
				if (Mathf.Max (line2.p1.z, line2.p2.z) < Mathf.Min (line1.p1.z, line1.p2.z))
					return false;

				// Each segment's endpoints must lie on opposite sides of, or on, the other
				// segment's line; the 0.00001 tolerance lets touching endpoints count as crossing.
				if (TriArea2DXZ (line1.p1, line2.p1, line2.p2) * TriArea2DXZ (line1.p2, line2.p1, line2.p2) <= 0.00001f
				   && TriArea2DXZ (line2.p1, line1.p1, line1.p2) * TriArea2DXZ (line2.p2, line1.p1, line1.p2) <= 0.00001f)
				return true;
				return	false;
			}

			public static Vector3 GetLineIntersectionPt (Vector3 st1, Vector3 ed1, Vector3 st2, Vector3 ed2) {
				tempCheckingLine1.p1 = st1;
				tempCheckingLine1.p2 = ed1;
				tempCheckingLine2.p1 = st2;
				tempCheckingLine2.p2 = ed2;
				return GetLineIntersectionPt (tempCheckingLine1, tempCheckingLine2);
			}
			/// <summary>
			/// Intersects the infinite lines by weighting line1's endpoints with their signed areas
			/// against line2: line1 (0,0,0)-(2,0,0) and line2 (1,0,-1)-(1,0,1) give areas -2 and 2,
			/// so x = (-4 - 0)/(-4) = 1; y is always 0.
			/// </summary>
			public static Vector3 GetLineIntersectionPt (NavGeometry.Line line1, NavGeometry.Line line2) {
				Vector3 ret = Vector3.zero;
				float TriAreaP1 = NavGeometry.TriArea2DXZ (line1.p1, line2.p1, line2.p2);
				float TriAreaP2 = NavGeometry.TriArea2DXZ (line1.p2, line2.p1, line2.p2);

				// Equal areas mean the lines are parallel, and the origin is returned.
				if (Mathf.Abs (TriAreaP1 - TriAreaP2) < 0.00001f) {
					return Vector3.zero;
				}

				ret.x = (TriAreaP1 * line1.p2.x - TriAreaP2 * line1.p1.x) / (TriAreaP1  - TriAreaP2);
				ret.z = (TriAreaP1 * line1.p2.z - TriAreaP2 * line1.p1.z) / (TriAreaP1  - TriAreaP2);
				if (Mathf.Abs (ret.x) < 0.00001f) ret.x = 0;
				if (Mathf.Abs (ret.z) < 0.00001f) ret.z = 0;
				return ret;
			}

			/// <summary>
			/// Clamps in 3D: a point behind p2 gives p2, a projection reaching p1 gives p1, and
			/// otherwise the result is p2 plus the projected offset.
			/// </summary>
			public static Vector3 GetClosestPtOnLine (Line line, Vector3 pos)
			{
				Vector3 lineDir = line.p1 - line.p2;
				Vector3 POSdir = pos - line.p2;

				if (Vector3.Dot (lineDir, POSdir) <= 0)
					return line.p2;
				else {
					POSdir = Vector3.Project (POSdir, lineDir.normalized);

					if (POSdir.sqrMagnitude >= lineDir.sqrMagnitude)
						return line.p1;
					else
						return line.p2 + POSdir;
				}
			}
			public static Vector3 GetClosestPtOnLine (Vector3 st1, Vector3 ed1, Vector3 pos) {
				tempCheckingLine1.p1 = st1;
				tempCheckingLine1.p2 = ed1;
				return GetClosestPtOnLine (tempCheckingLine1, pos);
			}

			/// <summary>
			/// Squared perpendicular distance to the infinite line through p1 and p2, in 3D, not
			/// clamped to the ends.
			/// </summary>
			public static float GetSqrDistOnLine (Line line, Vector3 pos) {
				Vector3 lineDir = line.p2 - line.p1;
				Vector3 POSdir = pos - line.p1;
				Vector3 linePos = Vector3.Project (POSdir, lineDir.normalized);

				return (POSdir - linePos).sqrMagnitude;
			}

			public static float GetSqrDistOnLine (Vector3 st1, Vector3 ed1, Vector3 pos) {
				tempCheckingLine1.p1 = st1;
				tempCheckingLine1.p2 = ed1;
				return GetSqrDistOnLine (tempCheckingLine1, pos);
			}
		}

		#endregion
		/// <summary>
		/// float.Epsilon is the smallest positive float, so comparisons against it amount to exact
		/// equality checks.
		/// </summary>
		public static float floatEpsilon = float.Epsilon;
		public const float FltMax = 3.402823466E+38f;
		private const float TileWRatioH = 1.32f;

		/// <summary>
		/// Roots t are distances from st1 along the flattened unit direction, so hits keep st1's
		/// height; st1=(0,0,0), ed1=(10,0,0), c=(5,0,0) and radius 2 give discriminant 25-21=4, t =
		/// 3 and 7, and points (3,0,0) and (7,0,0).
		/// </summary>
		public static bool IntrSegment2Circle2 (Vector3 st1, Vector3 ed1, Vector3 c, float radius, out Vector3[] points)
		{
			#region source from wildmagic
			int nQuantity;
			Vector3 diff = st1 - c;
			Vector3 segDirection = ed1 - st1;
			// Direction and diff are both flattened, so differing heights between st1 and c
			// do not affect the discriminant.
			diff.y = 0;
			segDirection.y = 0;
			segDirection.Normalize ();
			float fDiscr, fA0 = diff.sqrMagnitude - radius * radius;
			float fB1 = Vector3.Dot (segDirection, diff);
			fDiscr = fB1 * fB1 - fA0;
			float[] afT = new float[ 2 ];
			if (fDiscr > floatEpsilon) {
				// line intersects circle in two points
				nQuantity = 2;
				fDiscr = Mathf.Sqrt (fDiscr);
				afT [ 0 ] = -fB1 - fDiscr;
				afT [ 1 ] = -fB1 + fDiscr;
			} else if (fDiscr < -floatEpsilon) {
				// line does not intersect circle
				nQuantity = 0;
			} else {
				// line is tangent to circle
				nQuantity = 1;
				afT [ 0 ] = -fB1;
			}

			bool b = (nQuantity != 0);

			float fFExtent = Vector3.Distance (ed1, st1);

			// points stays null when the line misses, but becomes an empty array when every hit
			// falls off the segment.
			points = null;
			if (b) {
				if (nQuantity == 1) {
					// t is measured from st1, so the accepted range runs from 0 to the segment
					// length.
					if (afT [ 0 ] < 0 || afT [ 0 ] > fFExtent) {
						nQuantity = 0;
					}
				} else {
					// For roots t0 < t1: a start inside the circle keeps only t1, and an end
					// inside keeps only t0. A segment wholly inside the circle, or wholly before
					// or after both hits, keeps none.
					if (afT [ 1 ] < 0 || afT [ 0 ] > fFExtent) {
						nQuantity = 0;
					} else if (afT [ 1 ] <= fFExtent) {
						if (afT [ 0 ] < 0) {
							nQuantity = 1;
							afT [ 0 ] = afT [ 1 ];
						} else {
							nQuantity = afT [0] >= 0 ? 2 : 0;
						}
					} else {
						if (afT [ 0 ] < 0) {
							nQuantity = 0;
						} else {
							nQuantity = 1;
						}
					}
				}

				points = new Vector3[nQuantity];

				for (int i = 0; i < nQuantity; i++) {
					points [ i ] = st1 + afT [ i ] * segDirection;
				}
			}
			return nQuantity > 0;
			#endregion
		}
		public static bool CheckReached (Vector3 prePos, Vector3 destPos, Vector3 currentPos)
		{
			if (Mathf.Abs (destPos.x - currentPos.x) < floatEpsilon && Mathf.Abs (destPos.z - currentPos.z) < floatEpsilon)
				return true;

			prePos.y = destPos.y = currentPos.y;
			// With y flattened, a negative dot product puts current and pre on opposite sides of
			// dest. Pre (0,0,0), dest (10,0,0) and current (11,0,0) give 1*-10 = -10, so the
			// target counts as passed.
			var delta = Vector3.Dot (currentPos - destPos, prePos - destPos);
			if (delta < 0) {
				return true;
			}

			return false;
		}

		#region standard algorithms

		/// <summary>
		/// Larger component times 0.960 plus smaller times 0.398; 3 and 4 give 3.84 + 1.194 = 5.034
		/// against an exact 5.
		/// </summary>
		public static float FastDistance (float dx, float dy)
		{
			// Normalize
			if (dx < 0) dx = -dx;
			if (dy < 0) dy = -dy;

			// From http://www.gamedev.net/community/forums/topic.asp?topic_id=180449
			// which is from the Graphics Gems book.
			float dx1, dy1;
			if (dx < dy) {
				dx1 = dx;
				dy1 = dy;
			} else {
				dx1 = dy;
				dy1 = dx;
			}

			return dy1 * 0.960f + dx1 * 0.398f;
		}

		public static float VeryFastDistance (float dx, float dy)
		{
			// Normalize
			if (dx < 0) dx = -dx;
			if (dy < 0) dy = -dy;
			return dx + dy;
		}

		public static bool NearEnoughWith2D (Vector3 a, Vector3 b, float distance) {
			a = a - b;
			a.y = 0;
			float dx = VeryFastDistance (a.x, a.z);
			// Manhattan length is at most about 1.41 times the Euclidean length, so exceeding
			// twice the distance proves the points are too far and skips the squared test.
			if (dx > (distance + distance))
				return false;
			return a.x * a.x + a.z * a.z < distance * distance;
		}

		/// <summary>
		/// lt must hold the smaller x and larger z, and rb the larger x and smaller z. Each edge is
		/// tested by perpendicular distance when the center lies within its span, and otherwise by
		/// that edge's two corners, ignoring height.
		/// </summary>
		public static bool checkRectCrossWithCircle2D (Vector3 lt, Vector3 rb, Vector3 o, float radius)
		{
			if (o.x > lt.x && o.x < rb.x && o.z < lt.z && o.z > rb.z)
				return true;

			bool IsCrossTwoLine_h1 = false;
			bool IsCrossTwoLine_h2 = false;
			bool IsCrossTwoLine_v1 = false;
			bool IsCrossTwoLine_v2 = false;
			if (o.x > lt.x && o.x < rb.x) {
				IsCrossTwoLine_h1 = (Mathf.Abs (o.z - lt.z) < radius);
				IsCrossTwoLine_h2 = (Mathf.Abs (o.z - rb.z) < radius);
			} else {
			    IsCrossTwoLine_h1 = NearEnoughWith2D (lt, o, radius) || NearEnoughWith2D (new Vector3 (rb.x, 0, lt.z), o, radius);
			    IsCrossTwoLine_h2 = NearEnoughWith2D (rb, o, radius) || NearEnoughWith2D (new Vector3 (lt.x, 0, rb.z), o, radius);
			}
                
			if (IsCrossTwoLine_h1 || IsCrossTwoLine_h2)
				return true;

			if (o.z < lt.z && o.z > rb.z) {
				IsCrossTwoLine_v1 = (Mathf.Abs (o.x - lt.x) < radius);
				IsCrossTwoLine_v2 = (Mathf.Abs (o.x - rb.x) < radius);
			} else {
			    IsCrossTwoLine_v1 = NearEnoughWith2D (lt, o, radius) || NearEnoughWith2D (new Vector3 (lt.x, 0, rb.z), o, radius);
			    IsCrossTwoLine_v2 = NearEnoughWith2D (rb, o, radius) || NearEnoughWith2D (new Vector3 (rb.x, 0, lt.z), o, radius);
			}
                
			if (IsCrossTwoLine_v1 || IsCrossTwoLine_v2)
				return true;

			return false;
		}
		#endregion
	}
}
