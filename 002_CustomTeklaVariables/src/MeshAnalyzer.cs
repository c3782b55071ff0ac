/*
 * Splits loose reinforcement into mesh layers and counts bar diameters for each mesh.
 * Reinforcements are queued with AddReinforcement, then AnalyseMeshes runs a fixed pipeline. Bar
 * pieces are collected and given diameters, and bars judged alike are split into planes built from
 * pairs of their segments. Each bar is then claimed by one plane, matching layers are grouped into
 * a mesh, and each mesh becomes a report. The GetUsed methods merge the diameter counts of those
 * reports, so they return empty dictionaries until AnalyseMeshes has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using pelnovel.Extensions;
using CustomPropertiesDiameters;
using Tekla.Structures.Geometry3d;

/// <summary>
/// Acts both as the pipeline and as a report itself, exposing the summed counts of the reports it
/// builds.
/// </summary>
internal class MeshAnalyzer : RebarInfoCollector, IMeshComputable, IMeshReportable
    {
        /// <summary>
        /// Holds one report per mesh found. Nothing clears it, so a second AnalyseMeshes call adds
        /// new reports to those of the first.
        /// </summary>
        private readonly List<IMeshReportable> reportables;

        /// <summary>
        /// Holds the layers of the last analysis; each group has a plane and at least one bar.
        /// </summary>
        private List<PlaneGroup> planeGroups;
        private List<BarPiece> bars;
        private List<Tekla.Structures.Model.Reinforcement> reinforcements;

        /// <summary>
        /// The tolerances are static on Tools, so creating an analyzer resets them for every other
        /// user of Tools too.
        /// </summary>
        public MeshAnalyzer()
        {
            this.reinforcements = new List<Tekla.Structures.Model.Reinforcement>();
            this.bars = new List<BarPiece>();
            this.planeGroups = new List<PlaneGroup>();
            reportables = new List<IMeshReportable>();
            Tools.BarsInPlaneDistanceTolerance = 2;
            Tools.BarsPlanessInMeshDistanceTolerance = 1;
        }

        public void AddReinforcement(Tekla.Structures.Model.Reinforcement reinforcement)
        {
            if (reinforcement == null)
            {
                throw new ArgumentNullException("reinforcement");
            }
            // The check compares exact types, so only objects whose runtime type is exactly
            // RebarMesh are skipped; any other reinforcement is queued.
            if (reinforcement.GetType().Equals(typeof (Tekla.Structures.Model.RebarMesh)))
            {
                return;
            }
            this.reinforcements.Add(reinforcement);
        }

        public void AnalyseMeshes()
        {
            // The order matters: diameters are set on the collected pieces, layers are built from
            // them, and reports are built from the layers.
            this.bars = this.CollectRebarInfos(this.reinforcements);
            this.AssignDiameters();
            this.CollectPlaneGroups();
            this.BuildReports();
        }

        public Dictionary<double, int> GetUsedAllDiameter()
        {
            // Flattens the per-mesh dictionaries and sums counts per diameter; for example, {12:4,
            // 16:2} and {12:3} give {12:7, 16:2}.
            return reportables.SelectMany(a => a.GetUsedAllDiameter())
                .GroupBy(a => a.Key, (a, b) => new {Key = a, Value = b.Sum(c => c.Value)})
                .ToDictionary(a => a.Key, a => a.Value);
        }

        public Dictionary<double, int> GetUsedCrossDiameter()
        {
            return reportables.SelectMany(a => a.GetUsedCrossDiameter())
                .GroupBy(a => a.Key, (a, b) => new {Key = a, Value = b.Sum(c => c.Value)})
                .ToDictionary(a => a.Key, a => a.Value);
        }

        public Dictionary<double, int> GetUsedLongitudialDiameter()
        {
            return reportables.SelectMany(a => a.GetUsedLongitudialDiameter())
                .GroupBy(a => a.Key, (a, b) => new {Key = a, Value = b.Sum(c => c.Value)})
                .ToDictionary(a => a.Key, a => a.Value);
        }

        private void BuildReports()
        {
            // Skips grouping when no layer was found, for example when every bar group held a
            // single bar and so yielded no plane.
            if (planeGroups.Count > 0)
            {
                this.GroupPlaneGroups().ForEach(this.BuildReport);
            }
        }

        private void AssignDiameters()
        {
            // Overwrites the Diameter of every piece, looked up from its parent reinforcement's
            // size and grade.
            this.bars.ForEach(x => x.Diameter = Tools.GetRebarDiameter(Tools.GetRebarSize(x.Reinforcement), x.Reinforcement.Grade));
        }

        private void CollectPlaneGroups()
        {
            this.planeGroups.Clear();
            // Bars are grouped by BarPieceComparer and larger groups are handled first;
            // ToDictionary throws if two groups share an equal key.
            this.bars.GroupBy<BarPiece, BarPiece>(x => x, new BarPieceComparer()).OrderByDescending<IGrouping<BarPiece, BarPiece>, int>(x => x.Count<BarPiece>()).ToDictionary<IGrouping<BarPiece, BarPiece>, BarPiece, IGrouping<BarPiece, BarPiece>>(x => x.Key, x => x).ForEach<KeyValuePair<BarPiece, IGrouping<BarPiece, BarPiece>>>(this.CollectPlaneGroupsOfBar);
        }

        private void CollectPlaneGroupsOfBar(KeyValuePair<BarPiece, IGrouping<BarPiece, BarPiece>> x)
        {
            // Groups the bars judged alike into planes, then gives each bar to one plane.
            IEnumerable<Tekla.Structures.Geometry3d.LineSegment> enumerable = x.Value.Select<BarPiece, Tekla.Structures.Geometry3d.LineSegment>(d => d.Segment);
            List<Tekla.Structures.Geometry3d.GeometricPlane> planes = this.FindPlanes(enumerable.ToList<Tekla.Structures.Geometry3d.LineSegment>());
            // Sorting and then reversing puts the planes in descending order under
            // PlaneNormalComparer. This order decides ties later.
            planes.Sort(new PlaneNormalComparer());
            planes.Reverse();
            List<PlaneGroup> list = new List<PlaneGroup>();
            // This first, non-exclusive pass lets a bar count toward every plane it lies in. It is
            // used only to measure how many bars each plane can hold.
            list.AddRange(this.AssignToPlanes(planes, x.Value.ToList<BarPiece>()));
            // OrderByDescending is stable, so planes with equal counts keep the order from the
            // reversed sort.
            list = (from y in list orderby y.Items.Count descending select y).ToList<PlaneGroup>();
            List<PlaneGroup> list2 = new List<PlaneGroup>();
            // The exclusive pass gives each bar to the fullest plane that contains it. For
            // example, if plane B holds 5 bars and plane A holds 3, a bar lying in both goes to B.
            list2.AddRange(this.AssignToPlanesExclusive(list.Select<PlaneGroup, GeometricPlane>(l => l.Plane).ToList<GeometricPlane>(), x.Value.ToList<BarPiece>()));
            this.planeGroups.AddRange(list2);
        }

        private void BuildReport(IGrouping<PlaneGroup, PlaneGroup> group)
        {
            // The reference layer is the group holding the bar with the largest Length; layers whose
            // first bar has the same Direction as the reference's first bar are taken as longitudinal,
            // every other layer as cross bars.
            PlaneGroup referenceGroup = Enumerable.First((from c in @group
                                                          orderby c.Items.Max(z => z.Length) descending
                                                          select c));
            RebarDiameterReport2 item = new RebarDiameterReport2();
            // Items is never empty, because AssignToPlanes creates groups only when they have
            // bars, so First and Max are safe here. Direction is compared with Equals, with no
            // tolerance.
            item.LongitudinalBars.AddRange(from a in @group
                where a.Items.First<BarPiece>().Direction.Equals(referenceGroup.Items.First<BarPiece>().Direction)
                select a);
            item.CrossBars.AddRange(@group.Where<PlaneGroup>(a => !item.LongitudinalBars.Contains(a)));
            item.Consolidate();
            this.reportables.Add(item);
        }

        /// <summary>
        /// Tries every ordered pair of distinct segments, so n segments give n·(n−1) candidates. A
        /// single segment gives no plane.
        /// </summary>
        private List<Tekla.Structures.Geometry3d.GeometricPlane> FindPlanes(List<Tekla.Structures.Geometry3d.LineSegment> segments)
        {
            List<Tekla.Structures.Geometry3d.GeometricPlane> result = new List<Tekla.Structures.Geometry3d.GeometricPlane>();
            for (int i = 0; i < segments.Count; i++)
            {
                for (int j = 0; j < segments.Count; j++)
                {
                    Tekla.Structures.Geometry3d.LineSegment segment = segments[i];
                    Tekla.Structures.Geometry3d.LineSegment segment2 = segments[j];
                    if (i != j)
                    {
                        // The plane passes through segment i's start and is spanned by its
                        // direction and by the offset to segment j's start.
                        Tekla.Structures.Geometry3d.GeometricPlane plane = new Tekla.Structures.Geometry3d.GeometricPlane(segments[i].Point1, new Vector(segment.Point2 - segment.Point1), new Vector(segment.Point1 - segment2.Point1));
                        bool flag = result.Contains<Tekla.Structures.Geometry3d.GeometricPlane>(plane, new PlaneToleranceComparer());
                        // A zero normal means the two spanning vectors define no plane, such as
                        // when segment j starts on segment i's line. The duplicate check runs
                        // before normalizing, so it compares against the unnormalized normal.
                        if (!plane.Normal.Equals(new Vector()) && !flag)
                        {
                            // Only unit normals are stored, so later comparisons and IsInPlane get
                            // normalized planes.
                            plane.Normal = plane.Normal.GetNormal();
                            result.Add(plane);
                        }
                    }
                }
            }
            return result;
        }

        private List<PlaneGroup> AssignToPlanes(List<Tekla.Structures.Geometry3d.GeometricPlane> planes, List<BarPiece> barPieces) 
        {
            return this.AssignToPlanes(planes, barPieces, false);
        }

        private List<PlaneGroup> AssignToPlanes(List<Tekla.Structures.Geometry3d.GeometricPlane> planes, List<BarPiece> barPieces, bool exclusive)
        {
            if (planes == null)
            {
                throw new ArgumentNullException("lDirectionPlane");
            }
            if (barPieces == null)
            {
                throw new ArgumentNullException("lReinforcingBars");
            }
            List<PlaneGroup> list = new List<PlaneGroup>();
            List<int> list2 = new List<int>();
            foreach (Tekla.Structures.Geometry3d.GeometricPlane plane in planes)
            {
                List<BarPiece> collection = new List<BarPiece>();
                for (int i = 0; i < barPieces.Count; i++)
                {
                    // In exclusive mode, bar indices already claimed by an earlier plane are
                    // skipped, so planes earlier in the list win. In non-exclusive mode, list2 is
                    // filled but never read.
                    if (!exclusive || !list2.Contains(i))
                    {
                        BarPiece item = barPieces[i];
                        if (CustomPropertiesDiameters.Tools.IsInPlane(plane, item.Segment))
                        {
                            collection.Add(item);
                            list2.Add(i);
                        }
                    }
                }
                // Planes that hold no bars are dropped, which keeps every PlaneGroup non-empty.
                if (collection.Count > 0)
                {
                    PlaneGroup item = new PlaneGroup(plane, collection);
                    list.Add(item);
                }
            }
            return list;
        }

        private System.Collections.Generic.List<PlaneGroup> AssignToPlanesExclusive(System.Collections.Generic.List<Tekla.Structures.Geometry3d.GeometricPlane> planes, System.Collections.Generic.List<BarPiece> barPieces)
        {
            return this.AssignToPlanes(planes, barPieces, true);
        }

        private System.Collections.Generic.List<IGrouping<PlaneGroup, PlaneGroup>> GroupPlaneGroups() 
        {
            // Layers that PlaneGroupComparer treats as equal form one grouping, and each grouping
            // becomes one mesh report.
            return planeGroups.GroupBy<PlaneGroup, PlaneGroup>(a => a, new PlaneGroupComparer()).ToList<IGrouping<PlaneGroup, PlaneGroup>>();
        }
    }
