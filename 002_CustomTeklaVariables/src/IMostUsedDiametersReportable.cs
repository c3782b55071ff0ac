/// <summary>
/// Gives the most used diameter of all, cross and longitudinal bars.
/// </summary>
interface IMostUsedDiametersReportable
{
    double GetMostUsedAllDiameter();

    double GetMostUsedCrossDiameter();

    double GetMostUsedLongitudialDiameter();
}
