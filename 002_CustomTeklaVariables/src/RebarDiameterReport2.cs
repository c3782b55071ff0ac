/*
 * Holds three lists of plane groups for a rebar mesh report: longitudinal, cross and combined.
 * Callers fill the first two, then call Consolidate, which moves both into the combined list when
 * either side has fewer than two bars in total. The Get methods build diameter histograms with the
 * most frequent diameter first, and GetUsedAllDiameter returns whichever histogram has the highest
 * top count.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CustomPropertiesDiameters;

internal class RebarDiameterReport2 : IMeshReportable
{
	#region Fields
	List<PlaneGroup> _crossBarsGroup;
	List<PlaneGroup> _longiBarsGroup;
	List<PlaneGroup> _reportBarsGroup;

	#endregion

	#region Constructor
	/// <summary>
	/// All three lists must exist, because every other member uses them without null checks.
	/// </summary>
	public RebarDiameterReport2()
	{
		LongitudinalBars = new List<PlaneGroup>();
		CrossBars = new List<PlaneGroup>();
		CombinedBars = new List<PlaneGroup>();
	}

	#endregion

	#region Properties
	public static int MinCrossBars => 2;
	public static int MinLongitudinalBars => 2;
	public List<PlaneGroup> CrossBars { get => _crossBarsGroup; set => _crossBarsGroup = value; }
	public bool HasCombinedBars => _reportBarsGroup.Count() > 0;
	public List<PlaneGroup> LongitudinalBars { get => _longiBarsGroup; set => _longiBarsGroup = value; }
	public List<PlaneGroup> CombinedBars { get => _reportBarsGroup; set => _reportBarsGroup = value; }

	#endregion

	#region Methods
	public void Consolidate()
	{
		ProcessReportedBars();
	}

	public Dictionary<double, int> GetUsedAllDiameter()
	{
		// Entries are added in descending count order, so FirstOrDefault below takes the most
		// frequent diameter; an empty histogram gives a count of 0.
		var allCounts = _reportBarsGroup
			.
			SelectMany(b => b.Items)
			.
			GroupBy(bar => bar.Diameter)
			.
			OrderByDescending(group => group.Count())
			.
			ToDictionary(list => list.Key, list => list.Count());

		var longitudinalCounts = GetUsedLongitudialDiameter();
		var crossCounts = GetUsedCrossDiameter();



		Dictionary<double, int> larger = new Dictionary<double, int>();
		var topAll = allCounts.FirstOrDefault();
		var topLongitudinal = longitudinalCounts.FirstOrDefault();

		// Example: combined {12:5}, longitudinal {16:3} and cross {10:7}; 5 > 3 keeps combined,
		// then 5 > 7 fails, so cross is returned. Ties go to longitudinal in the first test and to
		// cross in the second.
		larger = topAll.Value > topLongitudinal.Value ? allCounts : longitudinalCounts;

		var topLarger = larger.FirstOrDefault();
		var topCross = crossCounts.FirstOrDefault();

		return topLarger.Value > topCross.Value ? larger : crossCounts;
	}


	public Dictionary<double,int> GetUsedCrossDiameter()
	{
		var crossCounts = new Dictionary<double, int>();
		var c = _crossBarsGroup.Count;
		// The loop body runs at most once; with no groups the empty dictionary is returned.
		for (int i = 0; i < c; i++)
		{
			crossCounts = _crossBarsGroup
				.
				SelectMany(b => b.Items)
				.
				GroupBy(bar => bar.Diameter)
				.
				OrderByDescending(group => group.Count())
				.
				ToDictionary(list => list.Key, list => list.Count());
			break;
		}


		return crossCounts;

	}

	public Dictionary<double,int> GetUsedLongitudialDiameter()
	{
		var longitudinalCounts = new Dictionary<double, int>();
		// Same pattern as the cross histogram: at most one pass, empty result for no groups.
		for (int i = 0; i < _longiBarsGroup.Count; i++)
		{
			longitudinalCounts = _longiBarsGroup
			.
			SelectMany(b => b.Items)
			.
			GroupBy(bar => bar.Diameter)
			.
			OrderByDescending(group => group.Count())
			.
			ToDictionary(list => list.Key, list => list.Count());
			break;
		}

		return longitudinalCounts;
	}

	/// <summary>
	/// Clears the lists in place, so references obtained through the getters become empty as well.
	/// </summary>
	public void ClearAll()
	{
		_longiBarsGroup.Clear();
		_crossBarsGroup.Clear();
		_reportBarsGroup.Clear();
	}

	#endregion

	#region Privates
	void ProcessReportedBars()
	{
		var firstCounter = _longiBarsGroup.SelectMany(g => g.Items).Count();
		var secondCounter = _crossBarsGroup.SelectMany(g => g.Items).Count();

		// Example: 1 longitudinal bar and 6 cross bars trigger the move. Only the longitudinal
		// list is cleared afterwards, so the cross groups stay in both lists.
		if (firstCounter < MinLongitudinalBars || secondCounter < MinCrossBars)
		{
			_reportBarsGroup.AddRange(_longiBarsGroup);
			_reportBarsGroup.AddRange(_crossBarsGroup);
			_longiBarsGroup.Clear();
		}
	}
	#endregion
}
