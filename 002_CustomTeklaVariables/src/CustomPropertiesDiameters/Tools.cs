/*
 * Provides static helpers for reading rebar sizes and diameters and for testing bar geometry
 * against planes. Diameter lookup works in two steps. GetSizeRebar first turns a size name into a
 * number, which serves as the fallback. A lazily built rebar catalog then supplies the nominal or
 * actual diameter from the first row matching the size and grade, depending on an advanced option
 * that is read only once. The geometry helpers compare vector directions, find the longest leg of
 * a rebar shape and measure point offsets from planes. The tolerances they use are shared static
 * state that callers assign.
 */
using Tekla.Structures.Catalogs;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using pelnovel.Extensions;
using static pelnovel.Constants;
using Tekla.Structures;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Windows.Forms;

namespace CustomPropertiesDiameters
{
	public static class Tools
	{
		#region Fields

		/// <summary>
		/// Both start at 0 and keep whatever a caller last assigned through the properties below.
		/// IsInPlane reads the first one on every call, so its result depends on that shared state.
		/// </summary>
		static double _barsInPlaneDistanceTolerance = default;
		static double _barsPlanessInMeshDistanceTolerance = default;

		#endregion

		#region Properties
		/// <summary>
		/// Rebar catalog item list
		/// </summary>
		public static readonly System.Lazy<List<RebarItem>> RebarCatalog = new System.Lazy<List<RebarItem>>(() => RebarCatalogList());

		/// <summary>
		/// Get settings from file "attributes.ini"
		/// </summary>
		public static readonly System.Lazy<bool> UseNominalDiameter = new System.Lazy<bool>(() => { string value = ""; TeklaStructuresSettings.GetAdvancedOption("XS_REBAR_USE_NOMINAL_DIAMETER", ref value); return value.Equals("TRUE"); });

		public static double BarsInPlaneDistanceTolerance { get => _barsInPlaneDistanceTolerance; set => _barsInPlaneDistanceTolerance = value; }
		public static double BarsPlanessInMeshDistanceTolerance { get => _barsPlanessInMeshDistanceTolerance; set => _barsPlanessInMeshDistanceTolerance = value; }

		#endregion

		#region Methods

		/// <summary>
		/// Check whether two vectors are parallel
		/// </summary>
		public static bool AreVectorsParallel(Vector vector1, Vector vector2)
		{
			if (vector1 is null) throw new ArgumentNullException(nameof(vector1));
			if (vector2 is null) throw new ArgumentNullException(nameof(vector2));

			// Normalizing ignores length, and the flipped first vector lets opposite directions
			// count too, e.g. (0,0,5) and (0,0,-2) are parallel.
			return vector1.GetNormal().Equals(vector2.GetNormal()) || (vector1 * -1).GetNormal().Equals(vector2.GetNormal());
		}

		/// <summary>
		/// Draw point text
		/// </summary>
		public static void DrawPoint(Point point, string text)
		{
			if (point is null) throw new ArgumentNullException(nameof(point));

			// A new drawer is created on each call, and the red text is drawn at the point in the
			// model view; no model object is created.
			var graph = new GraphicsDrawer();
			var col = new Color(1, 0, 0);
			graph.DrawText(point, text, col);
		}

		/// <summary>
		/// Get longest linesegment from Rebargeometry
		/// </summary>
		public static LineSegment GetLongestRebarGeometrySide(RebarGeometry rebarGeometry)
		{
			LineSegment longestSide = null;

			if (rebarGeometry != null)
			{
				ArrayList p = rebarGeometry.Shape.Points;
				// Starting at double.MinValue makes the first segment win. After that, a segment
				// replaces the current one only when it is longer by more than the Hundredths
				// tolerance, so near-equal lengths keep the earlier segment.
				double maxDist = double.MinValue;

				// Null geometry or fewer than two shape points returns null.
				if (p.Count >= 2)
				{
					// Consecutive points form the segments: for (0,0,0), (0,0,100), (0,300,100)
					// the lengths are 100 and 300, so the second pair is returned.
					for (int i = 0; i < p.Count - 1; i++)
					{
						var point1 = p[i] as Point;
						var point2 = p[i + 1] as Point;

						var dist = Distance.PointToPoint(point1, point2);

						if (dist.GreaterThan(maxDist, Tolerance.Hundredths))
						{
							maxDist = dist;
							longestSide = new LineSegment(point1, point2);
						}
					}
				}
			}

			return longestSide;
		}

		/// <summary>
		/// Get selected diameter type from file "attributes.ini"
		/// </summary>
		public static double GetRebarDiameter(string sizeRebar, string gradeRebar)
		{
			// Both lookups use the same lazily built catalog; the advanced option only decides
			// which diameter of the matching row is returned.
			return UseNominalDiameter.Value ? GetNominalDiameter(sizeRebar, gradeRebar, RebarCatalog.Value) : GetActualDiameter(sizeRebar, gradeRebar, RebarCatalog.Value);
		}

		/// <summary>
		/// Size extraction from model object
		/// </summary>
		public static string GetRebarSize(Reinforcement rebar)
		{
			string size = string.Empty;

			if (rebar is null) throw new ArgumentNullException(nameof(rebar));

			// Only RebarGroup and SingleRebar supply a size here; any other Reinforcement type
			// returns an empty string.
			if (rebar is RebarGroup part)
			{
				size = part?.Size;
			}
			else if (rebar is SingleRebar)
			{
				SingleRebar i = rebar as SingleRebar;

				size = (rebar is SingleRebar) ? i.Size : null;
			}

			return size;
		}


		/// <summary>
		/// Parsing text diameter from string size
		/// </summary>
		public static string GetSizeRebar(string sizeRebar)
		{
			string size = string.Empty;

			for (; ; )
			{
				// A fraction such as "1/2" is split on the slash and evaluated to "0.5"; any other
				// text is stripped to digits, so "D16" becomes "16". A zero denominator leaves the
				// result empty.
				if (sizeRebar.Contains("/"))
				{
					var s = sizeRebar.Split('/');

					var numerator = TextWithoutNotDigitalIgnoreFloat(s[0]);
					var denominator = TextWithoutNotDigitalIgnoreFloat(s[1]);

					// Parsing throws FormatException when no digits remain on a side after
					// stripping.
					var num = double.Parse(numerator, CultureInfo.InvariantCulture);
					var den = double.Parse(denominator, CultureInfo.InvariantCulture);

					if (den.IsNotZero(Tolerance.Hundredths))
						size = (num / den).ToString(CultureInfo.InvariantCulture);
				}
				else
				{
					size = TextWithoutNotDigitalIgnoreFloat(sizeRebar);
				}
				break;
			}


			return size;
		}

		/// <summary>
		/// Intersection bars in plane
		/// </summary>
		public static bool IsInPlane(GeometricPlane plane, LineSegment bar)
		{
			// Both end points must lie within BarsInPlaneDistanceTolerance of the plane, so a bar
			// that only crosses the plane at an angle fails the test.
			return IsPointNearPlane(plane, bar.Point1, BarsInPlaneDistanceTolerance) && IsPointNearPlane(plane, bar.Point2, BarsInPlaneDistanceTolerance);
		}

		/// <summary>
		/// Find point on the plane with parametrs distance tolerance
		/// </summary>
		public static bool IsPointNearPlane(GeometricPlane plane, Point point, double distanceTolerance)
		{
			if (plane is null) throw new ArgumentNullException(nameof(plane));
			if (point is null) throw new ArgumentNullException(nameof(point));

			// The dot product of the normal with the vector from the origin to the point is the
			// point's offset along the normal. This equals the distance when the normal has unit
			// length: normal (0,0,1), origin (0,0,0) and point (5,5,3) give 3.
			return Math.Abs(plane.Normal.Dot(new Vector(point - plane.Origin))).LessOrEqual(distanceTolerance, Tolerance.Hundredths);
		}
		#endregion

		#region Privates

		private static double GetActualDiameter(string sizeName, string grade, List<RebarItem> rebarItemList)
		{
			// The number parsed from the size name is returned when no catalog row matches on
			// exact size, grade and ReinforcingBar usage; the first matching row wins. An empty
			// parse result throws here.
			var diameter = double.Parse(GetSizeRebar(sizeName), CultureInfo.InvariantCulture);
			foreach (RebarItem item in rebarItemList)
			{
				if (sizeName == item.Size && grade == item.Grade && item.Usage == "ReinforcingBar")
				{
					diameter = item.ActualDiameter;
					break;
				}
			}
			return diameter;
		}

		private static double GetNominalDiameter(string sizeName, string grade, List<RebarItem> rebarItemList)
		{
			// The matching rules are the same as in GetActualDiameter; only the NominalDiameter
			// value is taken.
			var diameter = double.Parse(GetSizeRebar(sizeName), CultureInfo.InvariantCulture);
			foreach (RebarItem item in rebarItemList)
			{
				if (sizeName == item.Size && grade == item.Grade && item.Usage == "ReinforcingBar")
				{
					diameter = item.NominalDiameter;
					break;
				}
			}
			return diameter;
		}

		private static List<RebarItem> RebarCatalogList()
		{
			// Reads each catalog rebar item once, with list capacity taken from the iterator size;
			// items whose read throws are skipped and null entries are left out.
			CatalogHandler handler = new CatalogHandler();
			var iterator = handler.GetRebarItems();
			var matIterator = handler.GetMaterialItems();

			for (; ; )
			{
				var rebarList = new List<RebarItem>(iterator.GetSize());
				while (iterator.MoveNext())
				{
					try
					{
						if (iterator.Current != null)
							rebarList.Add(iterator.Current);
					}
					catch
					{

					}
				}
				return rebarList;
			}
		}

		private static string TextWithoutNotDigitalIgnoreFloat(string text)
		{
			// Keeps only digits and the invariant decimal point, e.g. "Ø12.5mm" becomes "12.5";
			// the backslash makes the dot literal inside the character class.
			return Regex.Replace(text, @"[^0-9\" + CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator + "]", string.Empty);
		}


		#endregion
	}
}
