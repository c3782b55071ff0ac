/*
 * Derives end-section distances of a beam from the faces of its solid that the uncut RAW solid
 * does not cover. CalculateSectionBounds zeros sixteen outputs, turns the solid's faces into
 * polygons, keeps those SelectOuterPolygons returns, and groups them with GroupConnectedPolygons
 * into sets of two or three touching faces. Per group it picks a section direction and calls
 * MeasureEndFaces. That method chooses which four outputs to fill from the group's X half and from
 * whether the solid lies above it. MeasureDistances then intersects the planes of the group's
 * extreme faces to find one point and measures from it.
 */
using System;
using System.Collections.Generic;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Solid;
using Polygon = Tekla.Structures.Model.Polygon;

namespace pelnovel
{
	public static partial class CustomProperties
	{
		/// <summary>
		/// Each CalculateSectionBounds call zeros all outputs, so a property no face group reaches
		/// stays 0.
		/// </summary>
		internal class ProfileExtractor
		{
			public double ProfileX { get; private set; }
			public double ProfileY { get; private set; }
			public double ProfileZ { get; private set; }
			public double UpperLeftX { get; private set; }
			public double UpperRightX { get; private set; }
			public double UpperLeftY { get; private set; }
			public double UpperRightY { get; private set; }
			public double LowerLeftX { get; private set; }
			public double LowerLeftY { get; private set; }
			public double LowerRightX { get; private set; }
			public double LowerRightY { get; private set; }
			public double TopDistance { get; private set; }
			public double BottomDistance { get; private set; }
			public double SideDistance { get; private set; }
			public double AltDistance { get; private set; }
			public double ExtentDistance { get; private set; }
			public void CalculateSectionBounds(Beam beam)
			{
				ProfileX = 0;
				ProfileY = 0;
				ProfileZ = 0;
				UpperLeftX = 0;
				UpperRightX = 0;
				UpperLeftY = 0;
				UpperRightY = 0;
				LowerLeftX = 0;
				LowerLeftY = 0;
				LowerRightX = 0;
				LowerRightY = 0;
				TopDistance = 0;
				BottomDistance = 0;
				SideDistance = 0;
				AltDistance = 0;
				ExtentDistance = 0;
				// The solid and its faces are read between this Begin and the End at the bottom;
				// each group opens its own nested pair inside.
				SetPlane beamPlane = new SetPlane(new Model());
				beamPlane.Begin(beam.GetCoordinateSystem());
				Tekla.Structures.Model.Solid solid = beam.GetSolid();
				Point max = new Point(solid.MaximumPoint);
				Point min = new Point(solid.MinimumPoint);
				List<Polygon> faces = ConvertFacesToPolygons(solid.GetFaceEnumerator());
				List<Polygon> outerFaces = SelectOuterPolygons(faces, beam);
				// Groups that fall into the same X half and the same above/below case write the
				// same four properties, so the last such group wins.
				foreach (List<Polygon> group in GroupConnectedPolygons(outerFaces, min, max))
				{
					Vector direction = GetSectionDirection(beam, group);
					SetPlane groupPlane = new SetPlane(new Model());
					groupPlane.Add(group);
					groupPlane.Add(min, max);
					// The group is viewed in the plane spanned by X and the direction from
					// GetSectionDirection, which is either Y or Z.
					groupPlane.Begin(new CoordinateSystem(new Point(), new Vector(100, 0, 0), direction));
					MeasureEndFaces(beam, group, min, max);
					groupPlane.End();
				}
				beamPlane.End();
			}
			/// <summary>
			/// Origin at the second point, X toward the first and Y toward the third; returns null
			/// for two points or fewer.
			/// </summary>
			public CoordinateSystem GetPolygonCoordinateSystem(Polygon polygon)
			{
				CoordinateSystem coordinateSystem = null;
				if (polygon.Points.Count > 2)
				{
					Point origin = polygon.Points[1] as Point;
					Vector axisX = new Vector((polygon.Points[0] as Point) - (polygon.Points[1] as Point));
					Vector axisY = new Vector((polygon.Points[2] as Point) - (polygon.Points[1] as Point));
					coordinateSystem = new CoordinateSystem(origin, axisX, axisY);
				}
				return coordinateSystem;
			}
			/// <summary>
			/// Keeps the faces that are not covered by a face of the uncut RAW solid, meaning
			/// surfaces made by cuts. A face parallel to the beam axis is kept only if its plane
			/// meets the solid.
			/// </summary>
			public List<Polygon> SelectOuterPolygons(List<Polygon> polygons, Part part)
			{
				List<Polygon> d = new List<Polygon>();
				// RAW faces are converted once and checked against every candidate polygon.
				List<Polygon> m = ConvertFacesToPolygons(part.GetSolid(Tekla.Structures.Model.Solid.SolidCreationTypeEnum.RAW).GetFaceEnumerator());
				foreach (Polygon x in polygons)
				{
					bool isCovered = false;
					SetPlane setPlane = new SetPlane(new Model());
					setPlane.Add(m.ToArray());
					setPlane.Add(x);
					// Each candidate gets its own SetPlane on its own plane, with all RAW faces
					// registered, so the covering test runs while that plane is active.
					setPlane.Begin(GetPolygonCoordinateSystem(x));
					GeometricPlane polygonPlane = GetPolygonPlane(x);
					foreach (Polygon face in m)
					{
						GeometricPlane facePlane = GetPolygonPlane(face);
						// A RAW face covers the candidate when the planes are parallel, the
						// distance from the face's first point to the candidate plane passes
						// Compare.LT against 1, and every candidate vertex passes IsPolygonInside
						// for that face.
						if (Parallel.PlaneToPlane(polygonPlane, facePlane) && Compare.LT(Distance.PointToPlane(face.Points[0] as Point, polygonPlane), 1) && IsPolygonInside(x, face))
						{
							isCovered = true;
						}
					}
					setPlane.End();
					if (!isCovered)
					{
						GeometricPlane plane = GetPolygonPlane(x);
						if (!Parallel.LineToPlane(new Line(new Point(), new Vector(100, 0, 0)), plane) || IntersectsSolid(x, part))
						{
							d.Add(x);
						}
					}
				}
				return d;
			}
			/// <summary>
			/// Only the first loop of each face is read, and any further loops are ignored.
			/// Collinear points are removed before the size check, so a face reduced to two points
			/// is dropped.
			/// </summary>
			public List<Polygon> ConvertFacesToPolygons(Tekla.Structures.Solid.FaceEnumerator faces)
			{
				List<Polygon> polygons = new List<Polygon>();
				while (faces.MoveNext())
				{
					Tekla.Structures.Solid.LoopEnumerator loops = faces.Current.GetLoopEnumerator();
					if (loops.MoveNext())
					{
						Tekla.Structures.Solid.VertexEnumerator vertices = loops.Current.GetVertexEnumerator();
						Polygon polygon = new Polygon();
						while (vertices.MoveNext())
						{
							polygon.Points.Add(vertices.Current);
						}
						RemoveCollinearPoints(polygon);
						if (polygon.Points.Count > 2)
						{
							polygons.Add(polygon);
						}
					}
				}
				return polygons;
			}
			/// <summary>
			/// Casts a segment 100000 each way along Y through the group's mean point; if
			/// LineIntersect returns any entry on the beam, the direction becomes Z instead of Y.
			/// </summary>
			private Vector GetSectionDirection(Beam beam, List<Polygon> polygons)
			{
				Point center = GetCenter(polygons);
				Vector direction = new Vector(0, 100, 0); Vector offset = new Vector(0, 100000, 0);
				Intersect.LineSolidIntersect lineIntersect = new Intersect.LineSolidIntersect(new Model());
				if (lineIntersect.LineIntersect(beam, new LineSegment(center - offset, center + offset), Tekla.Structures.Model.Solid.SolidCreationTypeEnum.HIGH_ACCURACY).Count > 0)
				{
					direction = new Vector(0, 0, 100);
				}
				return direction;
			}
			/// <summary>
			/// Each call on a group fills four of the sixteen outputs. The first out value of each
			/// MeasureDistances call is the distance to the Z plane and the second the distance to
			/// the X end plane.
			/// </summary>
			private void MeasureEndFaces(Beam beam, List<Polygon> polygons, Point min, Point max)
			{
				double middleX = (min.X + max.X) / 2;
				double first, second;
				GeometricPlane minXPlane = new GeometricPlane(min, new Vector(100, 0, 0));
				GeometricPlane minYPlane = new GeometricPlane(min, new Vector(0, 100, 0));
				GeometricPlane minZPlane = new GeometricPlane(min, new Vector(0, 0, 100));
				GeometricPlane maxXPlane = new GeometricPlane(max, new Vector(100, 0, 0));
				GeometricPlane maxYPlane = new GeometricPlane(max, new Vector(0, 100, 0));
				GeometricPlane maxZPlane = new GeometricPlane(max, new Vector(0, 0, 100));
				Point center = GetCenter(polygons);
				// A segment from the group center straight up to Z 10000; Solid.Intersect returns
				// its crossings with the beam solid.
				LineSegment upward = new LineSegment(center, new Point(center.X, center.Y, 10000));
				System.Collections.ArrayList intersections = beam.GetSolid().Intersect(upward);
				// A center at or before middleX uses the min-X end plane, otherwise the max-X one;
				// within each half, the max-Y side plane is measured first, then the min-Y one.
				if (Compare.LE(center.X, middleX))
				{
					// When the upward segment meets the solid, the highest face by mean Z is used
					// (lowestZ false); otherwise the lowest.
					if (intersections.Count > 0)
					{
						MeasureDistances(polygons, minXPlane, maxYPlane, minZPlane, out first, out second, false, false);
						ProfileX = first;
						ProfileY = second;
						MeasureDistances(polygons, minXPlane, minYPlane, minZPlane, out first, out second, false, false);
						LowerLeftY = first;
						LowerRightX = second;
					}
					else
					{
						MeasureDistances(polygons, minXPlane, maxYPlane, maxZPlane, out first, out second, true, false);
						ProfileZ = first;
						UpperLeftX = second;
						MeasureDistances(polygons, minXPlane, minYPlane, maxZPlane, out first, out second, true, false);
						LowerRightY = first;
						TopDistance = second;
					}
				}
				else
				{
					if (intersections.Count > 0)
					{
						MeasureDistances(polygons, maxXPlane, maxYPlane, minZPlane, out first, out second, false, true);
						UpperRightX = first;
						UpperLeftY = second;
						MeasureDistances(polygons, maxXPlane, minYPlane, minZPlane, out first, out second, false, true);
						BottomDistance = first;
						SideDistance = second;
					}
					else
					{
						MeasureDistances(polygons, maxXPlane, maxYPlane, maxZPlane, out first, out second, true, true);
						UpperRightY = first;
						LowerLeftX = second;
						MeasureDistances(polygons, maxXPlane, minYPlane, maxZPlane, out first, out second, true, true);
						AltDistance = first;
						ExtentDistance = second;
					}
				}
			}
			/// <summary>
			/// Intersects the plane of the face with extreme mean Z with that of the face with
			/// extreme mean X, then meets that line with sidePlane. Distances from that point to
			/// heightPlane and endPlane are returned. Both stay 0 when PlaneToPlane gives no line
			/// or LineToPlane gives no point.
			/// </summary>
			private void MeasureDistances(List<Polygon> polygons, GeometricPlane endPlane, GeometricPlane sidePlane, GeometricPlane heightPlane, out double heightDistance, out double endDistance, bool lowestZ, bool lowestX)
			{
				heightDistance = 0;
				endDistance = 0;
				Polygon zPolygon = GetExtremeZPolygon(polygons, lowestZ);
				Polygon xPolygon = GetExtremeXPolygon(polygons, lowestX);
				GeometricPlane zPlane = GetPolygonPlane(zPolygon);
				Line line = Intersection.PlaneToPlane(GetPolygonPlane(xPolygon), zPlane);
				if (line == null)
				{
					return;
				}
				Point point = Intersection.LineToPlane(line, sidePlane);
				if (point != null)
				{
					heightDistance = Distance.PointToPlane(point, heightPlane);
					endDistance = Distance.PointToPlane(point, endPlane);
				}
			}
			/// <summary>
			/// Ranks polygons by the mean X of their vertices, lowest when findMinimum is set,
			/// highest otherwise; it strips collinear points from each polygon in place and returns
			/// null for an empty list.
			/// </summary>
			private Polygon GetExtremeXPolygon(List<Polygon> polygons, bool findMinimum)
			{
				Polygon result = null;
				double extreme = double.MinValue;
				if (findMinimum)
				{
					extreme = double.MaxValue;
				}
				foreach (Polygon polygon in polygons)
				{
					double average = 0;
					RemoveCollinearPoints(polygon);
					foreach (Point point in polygon.Points)
					{
						average += point.X;
					}
					average /= polygon.Points.Count;
					if ((Compare.GT(average, extreme) && !findMinimum) || (Compare.LT(average, extreme) && findMinimum))
					{
						extreme = average;
						result = polygon;
					}
				}
				return result;
			}
			/// <summary>
			/// Same ranking as GetExtremeXPolygon, on the mean Z of the vertices.
			/// </summary>
			private Polygon GetExtremeZPolygon(List<Polygon> polygons, bool findMinimum)
			{
				Polygon result = null;
				double extreme = double.MinValue;
				if (findMinimum)
				{
					extreme = double.MaxValue;
				}
				foreach (Polygon polygon in polygons)
				{
					double average = 0;
					RemoveCollinearPoints(polygon);
					foreach (Point point in polygon.Points)
					{
						average += point.Z;
					}
					average /= polygon.Points.Count;
					if ((Compare.GT(average, extreme) && !findMinimum) || (Compare.LT(average, extreme) && findMinimum))
					{
						extreme = average;
						result = polygon;
					}
				}
				return result;
			}
			/// <summary>
			/// A plain mean of every vertex of every polygon, so a vertex shared by two faces
			/// counts twice: two quads give a sum over 8 points divided by 8. The groups passed in
			/// always hold points.
			/// </summary>
			private Point GetCenter(List<Polygon> polygons)
			{
				Point center = new Point();
				int count = 0;
				foreach (Polygon polygon in polygons)
				{
					foreach (Point point in polygon.Points)
					{
						center += point;
						count++;
					}
				}
				center.X /= count;
				center.Y /= count;
				center.Z /= count;
				return center;
			}
			/// <summary>
			/// Each pass seeds a group with the first remaining polygon and calls
			/// CollectConnectedPolygon twice, each call adding at most one polygon, so groups end
			/// with two or three members.
			/// </summary>
			private List<List<Polygon>> GroupConnectedPolygons(List<Polygon> polygons, Point min, Point max)
			{
				List<List<Polygon>> groups = new List<List<Polygon>>();
				List<Polygon> remaining = new List<Polygon>();
				remaining.AddRange(polygons);
				while (remaining.Count > 0)
				{
					List<Polygon> group = new List<Polygon>();
					group.Add(remaining[0]);
					remaining.RemoveAt(0);
					CollectConnectedPolygon(ref group, ref remaining, min, max);
					// A seed with no neighbour has already left remaining, so it never joins a
					// later group.
					if (group.Count <= 1)
					{
						continue;
					}
					CollectConnectedPolygon(ref group, ref remaining, min, max);
					// In a three-face group, a face whose plane normal X passes Compare.NZ and
					// that has a vertex passing Compare.EQ with min.X or max.X is removed; the
					// index steps back after removal so the next face is not skipped.
					if (group.Count == 3)
					{
						for (int index = 0; index < group.Count; index++)
						{
							Polygon polygon = group[index];
							if (Compare.NZ(GetPolygonPlane(polygon).Normal.X))
							{
								foreach (Point point in polygon.Points)
								{
									if (Compare.EQ(point.X, min.X) || Compare.EQ(point.X, max.X))
									{
										group.RemoveAt(index);
										index--;
										break;
									}
								}
							}
						}
					}
					if (group.Count > 1)
					{
						groups.Add(group);
					}
				}
				return groups;
			}
			/// <summary>
			/// Scans remaining in order and moves the first polygon that SharesPointsWithinRange
			/// with any group member; added ends the scan after one move.
			/// </summary>
			private void CollectConnectedPolygon(ref List<Polygon> group, ref List<Polygon> remaining, Point min, Point max)
			{
				bool added = false;
				for (int remainingIndex = 0; remainingIndex < remaining.Count && !added; remainingIndex++)
				{
					for (int groupIndex = 0; groupIndex < group.Count; groupIndex++)
					{
						if (SharesPointsWithinRange(group[groupIndex], remaining[remainingIndex], min, max))
						{
							group.Add(remaining[remainingIndex]);
							remaining.RemoveAt(remainingIndex);
							added = true;
							break;
						}
					}
				}
			}
			/// <summary>
			/// shares is recomputed for each point the two polygons have in common, and the loop
			/// stops at the first one failing the Compare.GE/LE test against min.X and max.X. The
			/// result is false when no point is shared or any shared point fails, and true
			/// otherwise.
			/// </summary>
			private bool SharesPointsWithinRange(Polygon first, Polygon second, Point min, Point max)
			{
				bool shares = false;
				foreach (Point point in second.Points)
				{
					if (first.Points.Contains(point))
					{
						shares = Compare.GE(point.X, min.X) && Compare.LE(point.X, max.X);
						if (!shares)
						{
							break;
						}
					}
				}
				return shares;
			}
			/// <summary>
			/// True only when every vertex of inner passes Geo.IsPointInsidePolygon2D against
			/// outer; an inner polygon with no points counts as inside.
			/// </summary>
			private bool IsPolygonInside(Polygon inner, Polygon outer)
			{
				bool isInside = true;
				foreach (Point point in inner.Points)
				{
					if (!Geo.IsPointInsidePolygon2D(outer, point, true))
					{
						isInside = false;
						break;
					}
				}
				return isInside;
			}
			/// <summary>
			/// Uses only the first three vertices and reports whether Intersect.IntersectAllFaces
			/// returns any entry for the part's solid.
			/// </summary>
			private bool IntersectsSolid(Polygon polygon, Part part)
			{
				Point first = polygon.Points[0] as Point;
				Point second = polygon.Points[1] as Point;
				Point third = polygon.Points[2] as Point;
				return Intersect.IntersectAllFaces(part.GetSolid(), first, second, third).Count > 0;
			}
			/// <summary>
			/// Built on the same three points as GetPolygonCoordinateSystem; null for two points or
			/// fewer.
			/// </summary>
			private GeometricPlane GetPolygonPlane(Polygon polygon)
			{
				GeometricPlane plane = null;
				if (polygon.Points.Count > 2)
				{
					Point origin = polygon.Points[1] as Point;
					Vector axisX = new Vector((polygon.Points[0] as Point) - (polygon.Points[1] as Point));
					Vector axisY = new Vector((polygon.Points[2] as Point) - (polygon.Points[1] as Point));
					plane = new GeometricPlane(origin, axisX, axisY);
				}
				return plane;
			}
			/// <summary>
			/// Walks vertex triples cyclically and deletes the middle one when Compare.LT(distance
			/// to the segment joining its neighbours, 1) holds; the index then stays put so the new
			/// triple at that start is checked. Example: for (0,0,0), (50,0.5,0), (100,0,0) the
			/// middle point lies 0.5 from the segment.
			/// </summary>
			private void RemoveCollinearPoints(Polygon polygon)
			{
				int index = 0;
				while (index < polygon.Points.Count)
				{
					int next = (index + 1) % polygon.Points.Count;
					int afterNext = (index + 2) % polygon.Points.Count;
					Point current = polygon.Points[index] as Point;
					Point middle = polygon.Points[next] as Point;
					Point last = polygon.Points[afterNext] as Point;
					LineSegment segment = new LineSegment(current, last);
					if (Compare.LT(Distance.PointToLineSegment(middle, segment), 1))
					{
						polygon.Points.RemoveAt(next);
						index--;
					}
					index++;
				}
			}
		}
	}
}
