/*
 * Reports reinforcement bar diameters for one Tekla part, chosen by identifier or from the current
 * selection. Analyse registers the part with a SetPlane and begins work in the part's coordinate
 * system. It then sorts the part's reinforcements into mesh computables, asks each to analyse
 * itself, and ends the plane even if that fails. The diameter getters merge the per-computable
 * counts by diameter, so results reflect the last part analysed. The most-used getters read the
 * first key of those merged tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;
using CustomPropertiesDiameters;
using pelnovel;

class PartDiameterReport : IMeshReportable, IMostUsedDiametersReportable
{
    /// <summary>
    /// Rebuilt on each analysis, with one entry per RebarMesh plus at most one shared analyzer for
    /// groups and single bars.
    /// </summary>
    private List<IMeshComputable> meshComputables;
    private Model model;
    private Part analysedPart;

    public PartDiameterReport()
    {
        // Because the list starts empty, the diameter getters return empty tables and the
        // most-used getters return 0 before any part is analysed.
        meshComputables = new List<IMeshComputable>();
    }

    public Part AnalysedPart
    {
        get
        {
            return analysedPart;
        }
        private set
        {
            analysedPart = value;
        }
    }

    /// <summary>
    /// Returns true when AnalysedPart is set. A missing identifier or a non-part object leaves
    /// Analyse uncalled. AnalysedPart is set before collection, so errors during mesh analysis
    /// still give true.
    /// </summary>
    public bool AnalysePart(int id)
    {
        model = new Model();

        var part = model.SelectModelObject(new Identifier(id)) as Part;

        if (part != null)
        {
            Analyse(part);
        }

        return AnalysedPart != null;
    }

    public bool AnalyseSelectedPart()
    {
        model = new Model();

        var selectedObjects = new Tekla.Structures.Model.UI.ModelObjectSelector().GetSelectedObjects();

        // Only the first Part in the selection is analysed; other objects are skipped and the loop
        // stops after it.
        while (selectedObjects.MoveNext())
        {
            var part = selectedObjects.Current as Part;

            if (part != null)
            {
                Analyse(part);

                break;
            }
        }

        return AnalysedPart != null;
    }

    public double GetMostUsedAllDiameter()
    {
        double diameter = 0;

        try
        {
            // An empty table yields the default pair, whose key is 0. Any exception, such as a
            // computable returning null before its analysis ran, is caught and also leaves 0.
            diameter = GetUsedAllDiameter().FirstOrDefault().Key;
        }
        catch (Exception exception)
        {
            exception.ToString();
        }

        return diameter;
    }

    public double GetMostUsedCrossDiameter()
    {
        double diameter = 0;

        try
        {
            // Falls back to 0 in the same way as the all-diameter variant.
            diameter = GetUsedCrossDiameter().FirstOrDefault().Key;
        }
        catch (Exception exception)
        {
            exception.ToString();
        }

        return diameter;
    }

    public double GetMostUsedLongitudialDiameter()
    {
        double diameter = 0;

        try
        {
            diameter = GetUsedLongitudialDiameter().FirstOrDefault().Key;
        }
        catch (Exception exception)
        {
            exception.ToString();
        }

        return diameter;
    }

    public Dictionary<double, int> GetUsedAllDiameter()
    {
        // Sums counts per diameter across all computables, then inserts entries by descending
        // total. For example, {10:4, 12:2} and {10:1, 16:6} give 16:6, 10:5, 12:2, so
        // GetMostUsedAllDiameter reads 16.
        return meshComputables.SelectMany(meshComputable => meshComputable.GetUsedAllDiameter())
                                        .GroupBy(
                                            keyValuePair => keyValuePair.Key,
                                            (diameter, keyValuePair) => new { Diameter = diameter, Amount = keyValuePair.Sum(x => x.Value) }
                                        )
                                        .OrderByDescending(group => group.Amount)
                                        .ToDictionary(
                                            dimAmount => dimAmount.Diameter,
                                            dimAmount => dimAmount.Amount
                                        );
    }

    public Dictionary<double, int> GetUsedCrossDiameter()
    {
        return meshComputables.SelectMany(meshComputable => meshComputable.GetUsedCrossDiameter())
                                        .GroupBy(
                                            keyValuePair => keyValuePair.Key,
                                            (diameter, keyValuePair) => new { Diameter = diameter, Amount = keyValuePair.Sum(x => x.Value) }
                                        )
                                        .OrderByDescending(group => group.Amount)
                                        .ToDictionary(
                                            dimAmount => dimAmount.Diameter,
                                            dimAmount => dimAmount.Amount
                                        );
    }

    public Dictionary<double, int> GetUsedLongitudialDiameter()
    {
        return meshComputables.SelectMany(meshComputable => meshComputable.GetUsedLongitudialDiameter())
                                        .GroupBy(
                                            keyValuePair => keyValuePair.Key,
                                            (diameter, keyValuePair) => new { Diameter = diameter, Amount = keyValuePair.Sum(x => x.Value) }
                                        )
                                        .OrderByDescending(group => group.Amount)
                                        .ToDictionary(
                                            dimAmount => dimAmount.Diameter,
                                            dimAmount => dimAmount.Amount
                                        );
    }

    private void AnalyseAllMeshes()
    {
        // Each computable must analyse before its diameter getters hold data.
        meshComputables.ForEach(meshComputable => meshComputable.AnalyseMeshes());
    }

    private void Analyse(Part part)
    {
        if (part == null)
        {
            throw new ArgumentNullException(MessageStrings.bcn(33651));
        }

        var setPlane = new SetPlane(model);

        setPlane.Add(part);

        // Set before Begin and CollectMeshes, because CollectMeshes reads the reinforcements of
        // AnalysedPart.
        AnalysedPart = part;

        setPlane.Begin(part.GetCoordinateSystem());

        // Exceptions from collection or analysis are caught and not rethrown, and finally ends the
        // plane in every case.
        try
        {
            CollectMeshes();

            AnalyseAllMeshes();
        }
        catch (Exception exception)
        {
            exception.ToString();
        }
        finally
        {
            setPlane.End();
        }
    }

    private void CollectMeshes()
    {
        var reinforcements = AnalysedPart.GetReinforcements();

        // Clearing drops the computables of a previously analysed part.
        meshComputables.Clear();

        var rebarAnalysis = new MeshAnalyzer();
        var noRebars = true;

        while (reinforcements.MoveNext())
        {
            // Groups and single bars share one MeshAnalyzer, each RebarMesh gets its own
            // RebarMeshAnalysis, and other reinforcement types are ignored.
            if (reinforcements.Current is RebarGroup)
            {
                rebarAnalysis.AddReinforcement(reinforcements.Current as Reinforcement);

                noRebars = false;
            }
            else if (reinforcements.Current is SingleRebar)
            {
                rebarAnalysis.AddReinforcement(reinforcements.Current as Reinforcement);

                noRebars = false;
            }
            else if (reinforcements.Current is RebarMesh)
            {
                var meshAnalysis = new RebarMeshAnalysis();

                meshAnalysis.AddReinforcement(reinforcements.Current as RebarMesh);

                meshComputables.Add(meshAnalysis);
            }
        }

        // The shared analyzer is added once, and only if a group or single bar was found. For
        // example, two groups, one single bar and two meshes give three computables.
        if (!noRebars)
        {
            meshComputables.Add(rebarAnalysis);
        }
    }
}
