/*
 * Analyses one RebarMesh. AddReinforcement stores the mesh, and AnalyseMeshes turns it into bar
 * pieces with the inherited CollectRebarInfos, then builds a RebarDiameterReport and splits its
 * groups. The diameter getters read from that report.
 */
using System;
using System.Collections.Generic;
using Tekla.Structures.Model;
using CustomPropertiesDiameters;
using Tekla.Structures.Geometry3d;

class RebarMeshAnalysis : RebarInfoCollector, IMeshComputable, IMeshReportable
{
    private RebarMesh rebarMesh;
    private RebarDiameterReport report;
    private List<BarPiece> barPieces;

    public void AddReinforcement(Reinforcement mesh)
    {
        if (mesh == null)
        {
            throw new ArgumentNullException(MessageStrings.bcn(33638));
        }

        // The exact-type check ignores any other reinforcement and leaves the stored mesh
        // unchanged.
        if (mesh.GetType().Equals(typeof(RebarMesh)))
        {
            rebarMesh = mesh as RebarMesh;
        }
    }

    public void AnalyseMeshes()
    {
        var reinforcements = new List<Reinforcement>();

        reinforcements.Add(rebarMesh);

        barPieces = CollectRebarInfos(reinforcements);

        report = new RebarDiameterReport(barPieces);

        report.SplitRebarGroups();
    }

    public Dictionary<double, int> GetUsedAllDiameter()
    {
        // Returns null until AnalyseMeshes has built the report.
        return report?.GetUsedAllDiameter();
    }

    public Dictionary<double, int> GetUsedCrossDiameter()
    {
        return report?.GetUsedCrossDiameter();
    }

    public Dictionary<double, int> GetUsedLongitudialDiameter()
    {
        return report?.GetUsedLongitudialDiameter();
    }
}
