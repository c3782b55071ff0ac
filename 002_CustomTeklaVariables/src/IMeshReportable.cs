using System.Collections.Generic;

/// <summary>
/// Gives the diameter counts (diameter, number of bars) that an analysis found.
/// </summary>
interface IMeshReportable
{
    Dictionary<double, int> GetUsedAllDiameter();

    Dictionary<double, int> GetUsedCrossDiameter();

    Dictionary<double, int> GetUsedLongitudialDiameter();
}
