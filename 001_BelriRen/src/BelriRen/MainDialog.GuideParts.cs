/*
 * Works out, for each selected part, which snake part it lies along and how far along it, then
 * filters and lists the results in the dialog's grid. ComputeSnakes, FilterPartPositions and
 * CollectObjects take a BackgroundWorker and a progress counter `num`, passed by ref, so one
 * running count carries across every call that reports progress. The worker's job is started by
 * OnRunClicked, which first copies the combo and text-box choices into fields. RefreshResults and
 * the Apply, Remove and search handlers then work on the grid and on modelTools, which holds the
 * listed parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

using pelnovel;

using Tekla.Structures.Dialog;
using Tekla.Structures.Model;
using Tekla.Structures.Geometry3d;

namespace BelriRen
{
    public partial class MainDialog : ApplicationFormBase
    {
        void ComputeSnakes(List<PartPosition> selectedparts, Dictionary<int, ModelObject> snakePartsInModel, BackgroundWorker worker, ref int num, DoWorkEventArgs e)
        {
            // Runs backwards so RemoveAt(i) never shifts an item that has not been checked yet. A
            // selected part is dropped when it is itself a snake part, or when it is an assembly
            // whose main part is one.
            for (int i = selectedparts.Count - 1; i > -1; i--)
            {
                foreach (ModelObject snakePartInModel in snakePartsInModel.Values)
                {
                    if (selectedparts[i].partObject.Identifier.ID == snakePartInModel.Identifier.ID)
                    {
                        selectedparts.RemoveAt(i);
                        break;
                    }
                    else if (selectedparts[i].partObject is Assembly)
                    {
                        if ((selectedparts[i].partObject as Assembly).GetMainPart().Identifier.ID == snakePartInModel.Identifier.ID)
                        {
                            selectedparts.RemoveAt(i);
                            break;
                        }
                    }
                }
            }
            // c is the position of the current snake in the enumeration of
            // snakePartsInModel.Values, and it is stored in numberOfSnake. It starts at -1 and is
            // raised at the top of each pass, so the first snake gets 0.
            int c = -1;

            foreach (ModelObject snakePartInModel in snakePartsInModel.Values)
            {
                c++;
                Part snakePart = snakePartInModel as Part;
                List<List<LineSegment>> lines = new List<List<LineSegment>>();
                // Only an exact Beam takes this branch. Any other part is cast to PolyBeam, split
                // into temporary beams and read segment by segment, and those beams are deleted
                // once their edges are taken. Every entry of lines therefore holds the five edges
                // that GetBoundingEdges returns.
                if (snakePart.GetType() == typeof(Beam))
                {
                    lines.Add(GetBoundingEdges(snakePartInModel as Beam));
                }

                else 
                {
                    List<Beam> beams = SplitPolyBeamIntoBeams(snakePartInModel as PolyBeam);

                    foreach (Beam beam in beams) { lines.Add(GetBoundingEdges(beam)); }

                    for (int i = 0; i < beams.Count; i++)
                    {
                        beams[i].Delete();
                    }
                }


                // In Horizontal mode a later segment is kept only if its first edge, measured
                // against the first edge of segment 0, rounds to about 0, 90, 180, 270 or 360
                // degrees as tested by Compare. Segment 0 is always kept because the loop stops at
                // i > 0. For example, a segment at 45 degrees is removed and one at 90 degrees is
                // kept.
                if (lines.Count > 1 && snakeMode == Mode.Horizontal)
                {
                    LineSegment l1 = lines[0][0];

                    for (int i = lines.Count - 1; i > 0; i--)
                    {
                        double rangle = (pelnovel.Geo.VectorAngle(l1.Point1, l1.Point2, lines[i][0].Point1, lines[i][0].Point2) * pelnovel.Constants.RAD_TO_DEG);
                        rangle = Math.Round(rangle, 0);
                        if (!(Compare.GT(rangle, -1) && Compare.LT(rangle, 1)))
                        {
                            if (!(Compare.GT(rangle, 89) && Compare.LT(rangle, 91)))
                            {
                                if (!(Compare.GT(rangle, 179) && Compare.LT(rangle, 181)))
                                {
                                    if (!(Compare.GT(rangle, 269) && Compare.LT(rangle, 271)))
                                    {
                                        if (!(Compare.GT(rangle, 359) && Compare.LT(rangle, 361)))
                                        {
                                            lines.RemoveAt(i);
                                            continue;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                else if (lines.Count > 1 && snakeMode == Mode.Vertical)
                {
                    // In Vertical mode every odd-indexed segment is removed. Five segments 0 to 4
                    // leave 0, 2 and 4.
                    for (int i = lines.Count - 1; i > 0; i--)
                    {
                        if (i % 2 != 0)
                        {
                            lines.RemoveAt(i);
                        }
                    }
                }


                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }


                // Each still unassigned part (numberOfSnake == -1) is tested against the current
                // snake. A part that was matched to an earlier snake is skipped, so the first
                // snake that hits a part keeps it.
                for (int j = 0; j < selectedparts.Count; j++)
                {
                    if (worker.CancellationPending)
                    {
                        ResetPartPositions(selectedparts);
                        e.Cancel = true;
                        return;
                    }

                    PartPosition selectedpart = selectedparts[j];

                    if (selectedpart.numberOfSnake == -1)
                    {
                        // snakedPart and profilePoints are built once per part and reused for
                        // every later snake. A real Part is used as it is. Any other object gets a
                        // box beam that is inserted into the model.
                        if (selectedpart.snakedPart == null)
                        {
                            try
                            {
                                if (selectedpart.partObject as Part != null)
                                {
                                    selectedpart.profilePoints = Intersect.GetPartFacesPoints(selectedpart.partObject as Part, Solid.SolidCreationTypeEnum.FITTED);
                                    selectedpart.snakedPart = selectedpart.partObject as Part;
                                }
                                else
                                {
                                    AABB aabb = GetBoundingBox(selectedpart.partObject);
                                    Beam b = new Beam();
                                    // The beam runs from the middle of the box's low-Y bottom edge
                                    // to the middle of its high-Y bottom edge, so it lies along Y
                                    // at minimum Z, centred in X. Its profile puts the Z extent
                                    // (p1 to p5) first and the X extent (p1 to p2) second, both
                                    // rounded to whole units.
                                    Point p1 = new Point(aabb.MinPoint.X, aabb.MinPoint.Y, aabb.MinPoint.Z);
                                    Point p2 = new Point(aabb.MaxPoint.X, aabb.MinPoint.Y, aabb.MinPoint.Z);
                                    Point p3 = new Point(aabb.MaxPoint.X, aabb.MaxPoint.Y, aabb.MinPoint.Z);
                                    Point p4 = new Point(aabb.MinPoint.X, aabb.MaxPoint.Y, aabb.MinPoint.Z);
                                    Point p5 = new Point(aabb.MinPoint.X, aabb.MinPoint.Y, aabb.MaxPoint.Z);
                                    b.StartPoint = pelnovel.Geo.GetCenterPoint3D(p1, p2);
                                    b.EndPoint = pelnovel.Geo.GetCenterPoint3D(p3, p4);
                                    b.Position.Depth = Position.DepthEnum.FRONT;
                                    b.Class = ResourceLookup.LookupString(11507);
                                    double length = Math.Round(pelnovel.Geo.GetDistanceBeetveenTwoPoints3D(p1, p2), 0);
                                    double height = Math.Round(pelnovel.Geo.GetDistanceBeetveenTwoPoints3D(p1, p5), 0);
                                    b.Profile.ProfileString = height.ToString(CultureInfo.InvariantCulture) + ResourceLookup.LookupString(11511) + length.ToString(CultureInfo.InvariantCulture);
                                    if (b.Insert())
                                    {
                                        selectedpart.profilePoints = Intersect.GetPartFacesPoints(b, Solid.SolidCreationTypeEnum.FITTED);
                                        selectedpart.snakedPart = b;
                                    }
                                    else
                                    {
                                        // If the box beam cannot be inserted or the faces cannot
                                        // be read, the part is removed and j is stepped back so
                                        // the next part is not skipped. The rest of this pass is
                                        // skipped for the removed item.
                                        selectedparts.RemoveAt(j);
                                        j--;
                                        continue;
                                    }
                                }
                            }
                            catch
                            {
                                selectedparts.RemoveAt(j);
                                j--;
                                continue;
                            }
                        }

                        // When the part is the snake itself, it sits at distance 0 on that snake,
                        // and snakeLine is left unchanged.
                        if (selectedpart.partObject.Identifier.ID == snakePartInModel.Identifier.ID)
                        {
                            selectedpart.numberOfSnake = c;
                            selectedpart.distanceOfSnake = 0;
                        }


                        else
                        {
                            // Segments are scanned in order, and within a segment its edges in
                            // order. The first edge that crosses the part's solid settles the
                            // assignment. The distance is measured from that edge's start to the
                            // first intersection point, plus the full length of the edge with the
                            // same index in every earlier segment. For example, if segment 0's
                            // edge is 3000 long and segment 1's is 2000, a hit 500 into segment 2
                            // gives 5500. Indexing by edgeIndex works because every segment has
                            // the same five edges.
                            for (int pointList = 0; pointList < lines.Count; pointList++)
                            {
                                if (worker.CancellationPending)
                                {
                                    ResetPartPositions(selectedparts);
                                    e.Cancel = true;
                                    return;
                                }

                                List<LineSegment> line = lines[pointList];

                                for (int edgeIndex = 0; edgeIndex < line.Count; edgeIndex++)
                                {
                                    LineSegment point = line[edgeIndex];
                                    ArrayList coords = selectedpart.snakedPart.GetSolid().Intersect(point.Point1, point.Point2);

                                    if (coords.Count > 0)
                                    {
                                        selectedpart.numberOfSnake = c;
                                        selectedpart.distanceOfSnake = pelnovel.Geo.GetDistanceBeetveenTwoPoints3D(point.Point1, coords[0] as Point);
                                        selectedpart.snakeLine = point;
                                        if (pointList > 0)
                                        {
                                            for (int pointListInside = pointList - 1; pointListInside >= 0; pointListInside--)
                                            {
                                                LineSegment point2 = lines[pointListInside][edgeIndex];
                                                selectedpart.distanceOfSnake += pelnovel.Geo.GetDistanceBeetveenTwoPoints3D(point2.Point1, point2.Point2);
                                            }
                                        }

                                        break;
                                    }
                                }

                                // A hit makes distanceOfSnake a finite sum, so it is no longer
                                // double.MaxValue and the segment loop stops. Without a hit the
                                // next segment is tried.
                                if (selectedpart.distanceOfSnake != double.MaxValue)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    // Progress rises once per part per snake and once more per snake. That is
                    // snakes × (parts + 1) steps in all, counted on the list after the snake parts
                    // were removed.
                    worker.ReportProgress(num++);
                }
                worker.ReportProgress(num++);
            }

            // After sorting, parts that no edge of any snake crossed still have numberOfSnake -1.
            // They are removed, and i is stepped back so the next item is not skipped.
            SortPartPositions(selectedparts);

            for (int i = 0; i < selectedparts.Count; i++)
            {
                if (selectedparts[i].numberOfSnake == -1)
                {
                    selectedparts.RemoveAt(i);
                    i--;
                }

                if (worker.CancellationPending)
                {
                    ResetPartPositions(selectedparts);
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns true when p1's solid meets its snake line at least as many times as p2's does.
        /// It also returns true if anything throws, for example when a part has no snakedPart or
        /// snakeLine.
        /// </summary>
        bool HasMoreIntersections(PartPosition p1, PartPosition p2)
        {
            try
            {
                // The lines are built from new copies of each point, so changing them does not
                // move the points stored in snakeLine.
                LineSegment rotationLine1 = new LineSegment(new Point(p1.snakeLine.Point1), new Point(p1.snakeLine.Point2));
                LineSegment rotationLine2 = new LineSegment(new Point(p2.snakeLine.Point1), new Point(p2.snakeLine.Point2));

                // ray1 and ray2 refer to the same LineSegment objects as rotationLine1 and
                // rotationLine2. Setting Point2 below therefore changes the segments that are
                // intersected next.
                LineSegment ray1 = rotationLine1;
                LineSegment ray2 = rotationLine2;

                ray1.Point2 = pelnovel.Geo.MovePointOnLine(rotationLine1.Point2, rotationLine1.Point1, 10000);
                ray2.Point2 = pelnovel.Geo.MovePointOnLine(rotationLine2.Point2, rotationLine2.Point1, 10000);

                ArrayList coords1 = p1.snakedPart.GetSolid().Intersect(rotationLine1.Point1, rotationLine1.Point2);
                ArrayList coords2 = p2.snakedPart.GetSolid().Intersect(rotationLine2.Point1, rotationLine2.Point2);
                return coords1.Count >= coords2.Count;
            }
            catch { }
            return true;
        }

        /// <summary>
        /// Returns five segments for the beam's solid, with bounds taken in the beam's own
        /// coordinate system set up through SetPlane. The first four run along local X at the four
        /// combinations of minimum and maximum Y and Z: the box's long edges. The fifth joins
        /// (maxX, midY, midZ) to (minX, midY, midZ). That is the centre line, and it runs the
        /// opposite way from the other four.
        /// </summary>
        List<LineSegment> GetBoundingEdges(Beam beam)
        {
            List<LineSegment> lines = new List<LineSegment>();

            SetPlane s = new SetPlane(model);
            s.Begin(beam.GetCoordinateSystem());

            // Select re-reads the beam after the plane change, so GetSolid reports MinimumPoint
            // and MaximumPoint in the beam's local axes.
            beam.Select();

            Solid s1 = (beam as Part).GetSolid();

            Point p1 = new Point(s1.MinimumPoint.X, s1.MinimumPoint.Y, s1.MinimumPoint.Z);
            Point p2 = new Point(s1.MaximumPoint.X, s1.MinimumPoint.Y, s1.MinimumPoint.Z);

            lines.Add(new LineSegment(new Point(p1), new Point(p2)));

            p1 = new Point(s1.MinimumPoint.X, s1.MaximumPoint.Y, s1.MinimumPoint.Z);
            p2 = new Point(s1.MaximumPoint.X, s1.MaximumPoint.Y, s1.MinimumPoint.Z);

            lines.Add(new LineSegment(new Point(p1), new Point(p2)));

            p1 = new Point(s1.MinimumPoint.X, s1.MaximumPoint.Y, s1.MaximumPoint.Z);
            p2 = new Point(s1.MaximumPoint.X, s1.MaximumPoint.Y, s1.MaximumPoint.Z);

            lines.Add(new LineSegment(new Point(p1), new Point(p2)));

            p1 = new Point(s1.MinimumPoint.X, s1.MinimumPoint.Y, s1.MaximumPoint.Z);
            p2 = new Point(s1.MaximumPoint.X, s1.MinimumPoint.Y, s1.MaximumPoint.Z);

            lines.Add(new LineSegment(new Point(p1), new Point(p2)));

            p1 = new Point(s1.MaximumPoint.X, s1.MaximumPoint.Y, s1.MaximumPoint.Z);
            p2 = new Point(s1.MaximumPoint.X, s1.MinimumPoint.Y, s1.MinimumPoint.Z);

            Point pmx = pelnovel.Geo.GetCenterPoint3D(p1, p2);

            p1 = new Point(s1.MinimumPoint.X, s1.MaximumPoint.Y, s1.MaximumPoint.Z);
            p2 = new Point(s1.MinimumPoint.X, s1.MinimumPoint.Y, s1.MinimumPoint.Z);

            Point pmn = pelnovel.Geo.GetCenterPoint3D(p1, p2);

            lines.Add(new LineSegment(new Point(pmx), new Point(pmn)));

            // Every segment's two points are passed to s before End, so End can handle them along
            // with the plane it restores. Select is then called again so the beam is read in the
            // restored plane.
            foreach (LineSegment line in lines)
            {
                s.Add(new Point[] { line.Point1, line.Point2 });
            }

            s.End();

            beam.Select();
            return lines;
        }

        /// <summary>
        /// Adds the given objects to the grid. They go after the last selected row, or at the end
        /// of the grid when nothing is selected, and the row at rowIndex is then selected and
        /// scrolled into view.
        /// </summary>
        void RefreshResults(List<ModelObject> objects)
        {
            this.isLoading = true;
            int start = GetAttributeValue<int>(this.startTextBox);
            int step = GetAttributeValue<int>(this.stepTextBox);

            // A step below 1 is raised to 1, so the numbers given by AddPart never stand still or
            // run backwards.
            if (step < 1)
            {
                step = 1;
            }

            int rowIndex = 0;

            this.UpdateSelectedRows(this.resultGrid);

            if (resultGrid.SelectedRows.Count > 0)
            {
                rowIndex = selectedRows[selectedRows.Count - 1] + 1;
            }
            else if (resultGrid.SelectedRows.Count == 0)
            {
                rowIndex = resultGrid.RowCount;
            }

            this.controlBinder.ReadValues();

            // MatchedIndexes is cleared first, so RefreshRowsWithRepetitions only sees rows that
            // matched during this call.
            this.modelTools.MatchedIndexes.Clear();

            // Reverses the caller's list in place before adding. AddPart moves rowIndex through
            // its ref argument, and only parts for which it returns a record count toward the
            // weight shown in the status label.
            objects.Reverse();
            List<PartRecord> added = new List<PartRecord>();

            foreach (ModelObject selectedPart in objects)
            {
                PartRecord part = this.modelTools.AddPart(selectedPart, start, step, ref rowIndex, scopeCombo.SelectedIndex == 0, this.controlBinder);
                if (part != null) added.Add(part);
            }

            this.countStatusLabel.Text = this.modelTools.SumWeightOf(added).ToString() + ResourceLookup.LookupString(12118);

            RefreshRowsWithRepetitions(modelTools.MatchedIndexes);

            if (resultGrid.RowCount > 0 && rowIndex >= 0)
            {
                resultGrid.Rows[0].Selected = false;
                resultGrid.Rows[rowIndex].Selected = true;
                resultGrid.FirstDisplayedScrollingRowIndex = rowIndex;
            }
        }

        /// <summary>
        /// Every step of the enumerator reports progress, including null items and items whose
        /// reading throws. num therefore rises by exactly the number of steps, which matches the
        /// GetSize totals added to the progress maximum.
        /// </summary>
        void CollectObjects(ModelObjectEnumerator childs, List<ModelObject> parts, BackgroundWorker worker, ref int num)
        {
            while (childs.MoveNext())
            {
                try
                {
                    if (childs.Current != null)
                    {
                        parts.Add(childs.Current);
                    }
                }
                catch { }
                worker.ReportProgress(num++);
            }
        }

        /// <summary>
        /// Each part is refreshed with Select and keyed by its ID. If an ID appears twice, the
        /// first object is kept.
        /// </summary>
        void SelectSnakes(List<ModelObject> parts)
        {
            SnakesForSelecting.Clear();

            foreach (ModelObject part in parts)
            {
                part.Select();
                if (!SnakesForSelecting.ContainsKey(part.Identifier.ID))
                {
                    SnakesForSelecting.Add(part.Identifier.ID, part);
                }
            }
        }

        /// <summary>
        /// Keeps a child only if its runtime type is exactly one of the listed types, because
        /// GetType is compared with == rather than tested with is. Children whose reading throws
        /// are skipped.
        /// </summary>
        List<ModelObject> GetFilteredChildren(Tekla.Structures.Model.Component component)
        {
            List<ModelObject> ret = new List<ModelObject>();
 
            ModelObjectEnumerator childs = component.GetChildren();

            while (childs.MoveNext())
            {
                try
                {
                    ModelObject existsChild = childs.Current;

                    if (existsChild != null)
                    {
                        Type T = childs.Current.GetType();
                        if (T == typeof(Beam) || T == typeof(ContourPlate) || T == typeof(PolyBeam) || T == typeof(Assembly) || T == typeof(Part) ||
                            T == typeof(Reinforcement) || T == typeof(RebarGroup) || T == typeof(RebarMesh) || T == typeof(SingleRebar) || T == typeof(Brep))
                        {
                            ret.Add(childs.Current);
                        }
                    }
                }
                catch { }
            }
            return ret;
        }

        /// <summary>
        /// Applies the type and name filter to positions. With Only, the list is replaced with just
        /// the members whose ID is found in the filtered model objects. With any other filter
        /// except All, those members are removed instead. All leaves positions untouched. The total is
        /// added to amount and sent to the progress bar before collecting, so the bar's maximum
        /// covers every object the loops below will report.
        /// </summary>
        void FilterPartPositions(ref List<PartPosition> positions, ref int num, ref int amount, BackgroundWorker worker)
        {
            // With None, neither positions nor amount changes, and no progress is reported.
            if (typeFilter == TypeFilters.None)
            {
                return;
            }

            ModelObjectSelector selector = model.GetModelObjectSelector();
            // All twelve queries use the same nameFilter. The counts are read from each enumerator
            // with GetSize before any of them is walked.
            ModelObjectEnumerator selectedBeams = selector.GetFilteredObjectsWithType(ModelObject.ModelObjectEnum.BEAM, nameFilter);
            ModelObjectEnumerator selectedBeamsPolyBeams = selector.GetFilteredObjectsWithType(ModelObject.ModelObjectEnum.POLYBEAM, nameFilter);
            ModelObjectEnumerator selectedBeamsContourPlate = selector.GetFilteredObjectsWithType(ModelObject.ModelObjectEnum.CONTOURPLATE, nameFilter);
            ModelObjectEnumerator selectedObjects41 = selector.GetFilteredObjectsWithType((ModelObject.ModelObjectEnum)41, nameFilter);
            ModelObjectEnumerator selectedObjects28 = selector.GetFilteredObjectsWithType((ModelObject.ModelObjectEnum)28, nameFilter);
            ModelObjectEnumerator selectedObjects42 = selector.GetFilteredObjectsWithType((ModelObject.ModelObjectEnum)42, nameFilter);
            ModelObjectEnumerator selectedObjects29 = selector.GetFilteredObjectsWithType((ModelObject.ModelObjectEnum)29, nameFilter);
            ModelObjectEnumerator selectedObjects11 = selector.GetFilteredObjectsWithType((ModelObject.ModelObjectEnum)11, nameFilter);
            ModelObjectEnumerator selectedObjects10 = selector.GetFilteredObjectsWithType((ModelObject.ModelObjectEnum)10, nameFilter);
            ModelObjectEnumerator selectedObjects12 = selector.GetFilteredObjectsWithType((ModelObject.ModelObjectEnum)12, nameFilter);
            ModelObjectEnumerator selectedObjects47 = selector.GetFilteredObjectsWithType((ModelObject.ModelObjectEnum)47, nameFilter);
            ModelObjectEnumerator selectedObjects52 = selector.GetFilteredObjectsWithType((ModelObject.ModelObjectEnum)52, nameFilter);

            int countOfParts = selectedBeams.GetSize() + selectedBeamsPolyBeams.GetSize() + selectedBeamsContourPlate.GetSize() + selectedObjects41.GetSize() + selectedObjects28.GetSize() + selectedObjects42.GetSize();
            int countOfParts1 = selectedObjects29.GetSize() + selectedObjects11.GetSize() + selectedObjects10.GetSize() + selectedObjects12.GetSize();
            int countOfParts2 = selectedObjects47.GetSize() + selectedObjects52.GetSize();

            int totalCountOfParts = countOfParts + countOfParts1 + countOfParts2;

            amount += totalCountOfParts;
            Invoke(SetProgressDelegate, amount);

            List<ModelObject> selectedParts = new List<ModelObject>(totalCountOfParts);

            this.CollectObjects(selectedBeams, selectedParts, worker, ref num);
            this.CollectObjects(selectedBeamsPolyBeams, selectedParts, worker, ref num);
            this.CollectObjects(selectedBeamsContourPlate, selectedParts, worker, ref num);
            this.CollectObjects(selectedObjects41, selectedParts, worker, ref num);
            this.CollectObjects(selectedObjects28, selectedParts, worker, ref num);
            this.CollectObjects(selectedObjects42, selectedParts, worker, ref num);
            this.CollectObjects(selectedObjects29, selectedParts, worker, ref num);
            this.CollectObjects(selectedObjects11, selectedParts, worker, ref num);
            this.CollectObjects(selectedObjects10, selectedParts, worker, ref num);
            this.CollectObjects(selectedObjects12, selectedParts, worker, ref num);
            this.CollectObjects(selectedObjects47, selectedParts, worker, ref num);
            this.CollectObjects(selectedObjects52, selectedParts, worker, ref num);

            // The sort and match below pair each model result with at most one position. Positions
            // that find no match are left out of the new list.
            if (typeFilter == TypeFilters.Only)
            {
                List<PartPosition> selectedParts2 = new List<PartPosition>(positions.Count);

                // Both lists are sorted by ID and each matched model object is removed. This keeps
                // the order by ID, and a duplicate ID in positions matches only as many times as it
                // appears in the model results.
                selectedParts.Sort(CompareModelObjectsById);
                positions.Sort(ComparePartPositionsById);

                for (int i = 0; i < positions.Count; i++)
                {
                    for (int j = 0; j < selectedParts.Count; j++)
                    {
                        if (selectedParts[j].Identifier.ID == positions[i].partObject.Identifier.ID)
                        {
                            selectedParts2.Add(positions[i]);
                            selectedParts.RemoveAt(j);
                            break;
                        }
                    }
                }

                positions = selectedParts2;
            }
            else
            {
                for (int i = 0; i < positions.Count; i++)
                {
                    for (int j = 0; j < selectedParts.Count; j++)
                    {
                        if (selectedParts[j].Identifier.ID == positions[i].partObject.Identifier.ID)
                        {
                            positions.RemoveAt(i);
                            i--;
                            selectedParts.RemoveAt(j);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A value of 0 or less is replaced by 100, so the bar always gets a positive range.
        /// </summary>
        void InitProgress(int value)
        {
            if (value <= 0)
            {
                value = 100;
            }
            this.addingParts.SetUp(0, value);
        }

        /// <summary>
        /// Each call creates a new PartPicker bound to this form. Its PickSnakes method does the
        /// snake selection.
        /// </summary>
        void ShowPrimaryDialog()
        {
            PartPicker picker = new PartPicker(this);
            picker.PickSnakes();
        }

        void ShowSecondaryDialog()
        {
            PartPicker picker = new PartPicker(this);
            picker.PickParts();
        }

        /// <summary>
        /// Copies the filter, size, range, name, scope and mode choices into fields on the UI
        /// thread before RunWorkerAsync starts. These fields are updated even when the worker is
        /// busy, but then no new run is started.
        /// </summary>
        private void OnRunClicked(object sender, EventArgs e)
        {
            this.isLoading = true;
            EndGridEdits();
            this.controlBinder.ReadValues();

            filterIndices.Clear();
            filterIndices.Add(firstFilterCombo.SelectedIndex);
            filterIndices.Add(secondFilterCombo.SelectedIndex);
            filterIndices.Add(thirdFilterCombo.SelectedIndex);

            sizeIndex = sizeCombo.SelectedIndex;
            rangeIndex = rangeCombo.SelectedIndex;
            nameFilter = nameFilterCombo.SelectedItem as string;

            // Scope index 0 means children are included. The same index decides the flag that
            // RefreshResults passes to AddPart.
            if (scopeCombo.SelectedIndex == 0)
            {
                includeChildren = true;
            }
            else
            {
                includeChildren = false;
            }

            selectedMode = modeCombo.SelectedIndex;

            if (calcWorker.IsBusy)
            {
                return;
            }

            addingParts.Show();
            calcWorker.RunWorkerAsync(this);
        }

        /// <summary>
        /// Temporary states are cleared only when isReady is set. Index 0 activates the first
        /// action, and any other index activates the second.
        /// </summary>
        private void OnActionSelected(object sender, EventArgs e)
        {
            if (isReady)
            {
                modelTools.ClearTemporaryStates();
            }

            if (actionCombo.SelectedIndex == 0)
            {
                ActivateFirstAction();
            }
            else
            {
                ActivateSecondAction();
            }
        }

        private void OnApplySelected(object sender, EventArgs e)
        {
            this.isLoading = true;
            EndGridEdits();
            UpdateSelectedRows(resultGrid);
            this.controlBinder.ReadValues();

            // Attributes are applied to the rows in the order UpdateSelectedRows left them in
            // selectedRows.
            for (int i = 0; i < selectedRows.Count; i++)
            {
                modelTools.ApplyAttributes(controlBinder, selectedRows[i]);
            }
        }

        private void OnRemoveSelected(object sender, EventArgs e)
        {
            this.isLoading = true;
            EndGridEdits();

            int i = 0;
            UpdateSelectedRows(resultGrid);

            // lastIndex keeps the last selected row index from before removal, and is -1 when
            // nothing was selected.
            int lastIndex = -1;
            if (selectedRows.Count > 0)
            {
                lastIndex = selectedRows[selectedRows.Count - 1];
            }

            // The row at index 0 of selectedRows is always the one handled and removed, so the
            // loop ends once the list is empty.
            while (i < selectedRows.Count)
            {
                modelTools.RemovePartAt(selectedRows[i]);
                selectedRows.RemoveAt(i);
            }

            RefreshRows(true);

            // Selection moves to the row now at the old last index, or to the last row when that
            // index is past the end. For example, if five rows remain and lastIndex was 6, row 4
            // is selected. A lastIndex of 0 or -1 leaves the selection as it is.
            if (resultGrid.RowCount > 0)
            {
                if (lastIndex > 0 && lastIndex < resultGrid.RowCount)
                {
                    resultGrid.Rows[0].Selected = false;
                    resultGrid.Rows[lastIndex].Selected = true;
                    if (!resultGrid.Rows[lastIndex].Displayed)
                    {
                        resultGrid.FirstDisplayedScrollingRowIndex = lastIndex;
                    }
                }
                else if (lastIndex >= resultGrid.RowCount)
                {
                    resultGrid.Rows[0].Selected = false;
                    resultGrid.Rows[resultGrid.RowCount - 1].Selected = true;
                    if (!resultGrid.Rows[resultGrid.RowCount - 1].Displayed)
                    {
                        resultGrid.FirstDisplayedScrollingRowIndex = resultGrid.RowCount - 1;
                    }
                }
            }

            // The position label shows the highest number left after the removal.
            positionStatusLabel.Text = modelTools.GetMaxNumber().ToString();
        }

        private void OnSearchTextChanged(object sender, EventArgs e)
        {
            ApplyNumericEdit(searchTextBox.Text, -1);
        }
    }
}
