/// <summary>
/// An analysis of reinforcements that counts their diameters when AnalyseMeshes runs.
/// </summary>
interface IMeshComputable : IMeshReportable
{
    void AnalyseMeshes();
}
