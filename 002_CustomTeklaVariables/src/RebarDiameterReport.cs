/*
 * Counts reinforcement bar pieces per diameter, split into a longitudinal set and a cross set.
 * SplitRebarGroups must run before the count methods, or they see empty sets. It groups pieces by
 * the direction of each piece's longest geometry side, and the group whose first piece shares the
 * longest piece's Direction becomes longitudinal. GetUsedAllDiameter merges both sets' counts.
 */
using CustomPropertiesDiameters;

using Tekla.Structures.Geometry3d;
using System;
using System.Linq;
using System.Collections.Generic;

internal class RebarDiameterReport : IMeshReportable
{
	private IEnumerable<BarPiece> crossPieces;
	private IEnumerable<BarPiece> longitudinalPieces;
	private List<BarPiece> pieces;

	/// <summary>
	/// A null list throws, and both sets start empty, so the count methods return empty maps until
	/// SplitRebarGroups runs.
	/// </summary>
	public RebarDiameterReport(List<BarPiece> pieces)
	{
		this.pieces = pieces ?? throw new ArgumentNullException(MessageStrings.bcn(33643));
		longitudinalPieces = new List<BarPiece>();
		crossPieces = new List<BarPiece>();
	}

	public void SplitRebarGroups()
	{
		var x = from r in pieces
			orderby r.Length descending
			select r;

		// Throws InvalidOperationException when pieces is empty; the piece with the largest Length
		// sets which Direction counts as the main direction.
		var reference = x.First();

		var groups = this.pieces.GroupBy(r => Tools.GetLongestRebarGeometrySide(r.Geometry), new LineSegmentDirectionComparer());

		// Only the first group whose first piece matches the reference Direction is kept; a missing
		// group gives an empty sequence.
		this.longitudinalPieces = (from p in groups
			where p.First().Direction.Equals(reference.Direction)
			select p).FirstOrDefault() ?? Enumerable.Empty<BarPiece>();

		// In the same way, only the first group that does not match becomes the cross set, and any
		// further groups fall into neither set.
		this.crossPieces = (from p in groups
			where !p.First().Direction.Equals(reference.Direction)
			select p).FirstOrDefault() ?? Enumerable.Empty<BarPiece>();
	}

	public Dictionary<double, int> GetUsedAllDiameter()
	{
		Dictionary<double, int> dictionary = GetUsedLongitudialDiameter();
		Dictionary<double, int> dictionary2 = GetUsedCrossDiameter();
		IEnumerable<KeyValuePair<double, int>> first = dictionary;
		// Counts for a diameter found in both sets are summed; for example, longitudinal {12:4,
		// 16:2} and cross {12:3} give {12:7, 16:2}.
		return (from item in first.Concat(dictionary2)
			group item by item.Key).ToDictionary((IGrouping<double, KeyValuePair<double, int>> item) => item.Key, (IGrouping<double, KeyValuePair<double, int>> item) => item.Sum((KeyValuePair<double, int> val) => val.Value));
	}

	public Dictionary<double, int> GetUsedCrossDiameter()
	{
		// Diameters are matched by exact double equality, so pieces of 10, 10 and 12 give {10:2,
		// 12:1}.
		return (from item in this.crossPieces
			group item by item.Diameter into item
			orderby item.Count() descending
			select item).ToDictionary((IGrouping<double, BarPiece> item) => item.Key, (IGrouping<double, BarPiece> item) => item.Count());
	}

	public Dictionary<double, int> GetUsedLongitudialDiameter()
	{
		return (from item in this.longitudinalPieces
			group item by item.Diameter into item
			orderby item.Count() descending
			select item).ToDictionary((IGrouping<double, BarPiece> item) => item.Key, (IGrouping<double, BarPiece> item) => item.Count());
	}
}
