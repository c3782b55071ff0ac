/*
 * Selects the model objects behind the report grid's selected rows and zooms the model view to
 * them. For each row, an identifier is looked up in the active model. A found object is selected,
 * and its box is either zoomed to at once or merged into a running box through ExpandBounds. A row
 * with no model object is handled by its header text: coordinates are read from a grid cell or
 * from the SQLite database, and a marker beam is inserted there, recorded in createdBeams and
 * selected instead. GetWeldBounds, GetPolygonWeldBounds and GetAssemblyBounds turn welds and
 * assemblies into min/max corner points. After the loop, the combined box is zoomed to and model
 * changes are committed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;
using Tekla.Structures;
using Tekla.Structures.Dialog;
using Tekla.Structures.Dialog.UIControls;
using System.Security.Permissions;
using Microsoft.Win32;
using System.Globalization;
using System.Resources;
using System.Data.SQLite;
using ModelObjectSelector = Tekla.Structures.Model.UI.ModelObjectSelector;

internal partial class ReportForm : Form
{
    /// <summary>
    /// selectedCount should equal reportGrid.SelectedRows.Count, because rows are read by position
    /// up to it. Zero or a negative value does nothing at all.
    /// </summary>
    private void SelectGridObjects(int selectedCount)
    {
        // One selector serves every row. Each Select call below passes the whole list gathered so
        // far, so the last call selects every object found.
        ModelObjectSelector b = new ModelObjectSelector();
        if (selectedCount > 0)
        {
            ArrayList objects = new ArrayList();
            // Runs before this call adds any new beam to createdBeams.
            DeleteCreatedBeams();
            // pt1 and pt2 are the running lower and upper corners across all rows. They stay null
            // until ExpandBounds first sets them, and the final zoom checks for that.
            Point pt1 = null;
            Point pt2 = null;
            for (int i = 0; i < selectedCount; i++)
            {
                // min and max are new for each row, so one row's box never carries into the next.
                // The bound helpers write into their fields.
                Point min = new Point();
                Point max = new Point();
                // n is the grid row index. It is used to pick the model identifier from
                // columnIndexes.
                int n = reportGrid.SelectedRows[i].Index;
                // Any exception while handling one row shows the warning and the loop moves on, so
                // a single bad row doesn't stop the others.
                try
                {
                    Identifier id = new Identifier();
                    // With an empty columnIndexes, the identifier keeps the ID its constructor
                    // gave it.
                    if (columnIndexes.Count > 0)
                    {
                        id.ID = columnIndexes[n];
                    }
                    // A null result means the row has no model object. Such a row is then sorted
                    // by its header text in the branches further down.
                    ModelObject o = ActiveModel.SelectModelObject(id);
                    if (o != null)
                    {
                        objects.Add(o);
                        // The kind is chosen by comparing ToString with decoded names. Each branch
                        // casts to the type it handles, then either zooms at once or merges its
                        // box into pt1/pt2.
                        if (o.ToString() == StringTable.Decode(71455)) //BoltArray Object
                        {
                            BoltArray Ba = o as BoltArray;
                            // Select re-reads the bolt group from the model before its positions
                            // are used.
                            Ba.Select();
                            // GetBoundingBox fills min and max from the bolt positions.
                            GetBoundingBox(ref min, ref max, Ba.BoltPositions);
                            // The immediate zoom happens only for a single selected row with the
                            // option box checked. In every other case the box is merged, and the
                            // merged box is used after the loop.
                            if (selectedCount == 1 && optionCheckBox.Checked)
                                ViewHandler.ZoomToBoundingBox(new AABB(min, max));
                            else
                                ExpandBounds(ref pt1, ref pt2, min, max);
                        }
                        else if (o.ToString() == StringTable.Decode(71480)) //BoltCircle Object
                        {
                            BoltCircle Bc = o as BoltCircle;
                            Bc.Select();
                            GetBoundingBox(ref min, ref max, Bc.BoltPositions);
                            if (selectedCount == 1 && optionCheckBox.Checked)
                                ViewHandler.ZoomToBoundingBox(new AABB(min, max));
                            else
                                ExpandBounds(ref pt1, ref pt2, min, max);
                        }
                        else if (o.ToString() == StringTable.Decode(71642)) //BoltXYList Object
                        {
                            BoltXYList Bx = o as BoltXYList;
                            Bx.Select();
                            GetBoundingBox(ref min, ref max, Bx.BoltPositions);
                            if (selectedCount == 1 && optionCheckBox.Checked)
                                ViewHandler.ZoomToBoundingBox(new AABB(min, max));
                            else
                                ExpandBounds(ref pt1, ref pt2, min, max);
                        }
                        else if (o.ToString() == StringTable.Decode(6380)) //Beam Object
                        {
                            Beam bm = o as Beam;
                            // The solid's minimum and maximum points give the part's axis-aligned
                            // box.
                            Solid sld = bm.GetSolid();
                            if (selectedCount == 1 && optionCheckBox.Checked)
                                ViewHandler.ZoomToBoundingBox(new AABB(sld.MinimumPoint, sld.MaximumPoint));
                            else
                                ExpandBounds(ref pt1, ref pt2, sld.MinimumPoint, sld.MaximumPoint);
                        }
                        else if (o.ToString() == StringTable.Decode(6176)) //PolyBeam Object
                        {
                            PolyBeam pBm = o as PolyBeam;
                            Solid sld = pBm.GetSolid();
                            if (selectedCount == 1 && optionCheckBox.Checked)
                                ViewHandler.ZoomToBoundingBox(new AABB(sld.MinimumPoint, sld.MaximumPoint));
                            else
                                ExpandBounds(ref pt1, ref pt2, sld.MinimumPoint, sld.MaximumPoint);
                        }
                        else if (o.ToString() == StringTable.Decode(6336)) //ContourPlate Object
                        {
                            ContourPlate cp = o as ContourPlate;
                            Solid sld = cp.GetSolid();
                            if (selectedCount == 1 && optionCheckBox.Checked)
                                ViewHandler.ZoomToBoundingBox(new AABB(sld.MinimumPoint, sld.MaximumPoint));
                            else
                                ExpandBounds(ref pt1, ref pt2, sld.MinimumPoint, sld.MaximumPoint);
                        }
                        else if (o.ToString() == StringTable.Decode(71556)) //Assembly Object
                        {
                            Assembly oa = o as Assembly;
                            // The assembly box covers its main part and every measured part in its
                            // subassembly tree.
                            GetAssemblyBounds(ref min, ref max, oa);
                            if (selectedCount == 1 && optionCheckBox.Checked)
                                ViewHandler.ZoomToBoundingBox(new AABB(min, max));
                            else
                                ExpandBounds(ref pt1, ref pt2, min, max);
                        }
                        else if (o.ToString() == StringTable.Decode(71588)) //Weld Object
                        {
                            Weld w = o as Weld;
                            // The weld box is a flat rectangle around the weld origin; see
                            // GetWeldBounds.
                            GetWeldBounds(ref min, ref max, w);
                            if (selectedCount == 1 && optionCheckBox.Checked)
                                ViewHandler.ZoomToBoundingBox(new AABB(min, max));
                            else
                                ExpandBounds(ref pt1, ref pt2, min, max);
                        }
                        else if (o.ToString() == StringTable.Decode(71608)) //PolygonWeld Object
                        {
                            PolygonWeld w = o as PolygonWeld;
                            // The polygon weld box is the per-axis minimum and maximum of its
                            // polygon points.
                            GetPolygonWeldBounds(ref min, ref max, w);
                            if (selectedCount == 1 && optionCheckBox.Checked)
                                ViewHandler.ZoomToBoundingBox(new AABB(min, max));
                            else
                                ExpandBounds(ref pt1, ref pt2, min, max);
                        }
                        else if (o.ToString() == StringTable.Decode(67675)) //ReferenceModel Object
                        { }
                        else if (o.GetType() == typeof(RebarGroup))//RebarGroup Object
                        {
                            RebarGroup r = o as RebarGroup;
                            // Rebar groups use their start and end points as the two box corners.
                            if (selectedCount == 1 && optionCheckBox.Checked)
                                ViewHandler.ZoomToBoundingBox(new AABB(r.StartPoint, r.EndPoint));
                            else
                                ExpandBounds(ref pt1, ref pt2, r.StartPoint, r.EndPoint);
                        }
                        else if (o.GetType() == typeof(RebarMesh))//RebarMesh Object
                        {

                            RebarMesh r = o as RebarMesh;
                            if (selectedCount == 1 && optionCheckBox.Checked)
                                ViewHandler.ZoomToBoundingBox(new AABB(r.StartPoint, r.EndPoint));
                            else
                                ExpandBounds(ref pt1, ref pt2, r.StartPoint, r.EndPoint);
                        }
                        else if (o.GetType() == typeof(SingleRebar))//SingleRebar Object
                        {
                            SingleRebar r = o as SingleRebar;

                            // The box spans the first and last points of the rebar polygon; points
                            // between them are not considered.
                            if (selectedCount == 1 && optionCheckBox.Checked)
                                ViewHandler.ZoomToBoundingBox(new AABB(r.Polygon.Points[0] as Point, r.Polygon.Points[(r.Polygon.Points.Count) - 1] as Point));
                            else
                                ExpandBounds(ref pt1, ref pt2, r.Polygon.Points[0] as Point, r.Polygon.Points[(r.Polygon.Points.Count) - 1] as Point);
                        }
                    }
                    else if (mainForm.csLocalization.GetText(StringTable.Decode(19569)) == reportGrid.SelectedRows[i].HeaderCell.Value.ToString())
                    {
                        // ind becomes the index of the first column whose header matches the
                        // localized text. It remains -100 if no column matches.
                        int ind = -100;
                        for (int j = 0; j < reportGrid.Columns.Count; j++)
                        {
                            if (reportGrid.Columns[j].HeaderCell.Value.ToString() == mainForm.csLocalization.GetText(StringTable.Decode(69960)))
                            {
                                ind = j;
                                break;
                            }
                        }
                        double dblMinX;
                        double dblMinY;
                        double dblMinZ;
                        double dblMaxX;
                        double dblMaxY;
                        double dblMaxZ;
                        Point dblMax;
                        Beam Beam;
                        Solid bSolid;
                        CultureInfo invariantCulture = new CultureInfo(StringTable.Decode(6498));
                        // The cell holds two bracketed triples separated by a space, for example
                        // "(1,2,3) (4,5,6)". strs[0] is "(1,2,3)", and dropping its first and last
                        // characters leaves "1,2,3".
                        String[] strs = reportGrid.SelectedRows[i].Cells[ind].Value.ToString().Split(' ');
                        string str1 = strs[0].Remove(0, 1);
                        str1 = str1.Remove(str1.Length - 1, 1);
                        string str2 = strs[1].Remove(0, 1);
                        str2 = str2.Remove(str2.Length - 1, 1);

                        string[] strs1 = str1.Split(',');
		        
                        // Each component is parsed with the fixed culture built above, not the
                        // current thread culture.
                        dblMinX = Double.Parse(strs1[0], invariantCulture);
                        dblMinY = Double.Parse(strs1[1], invariantCulture);
                        dblMinZ = Double.Parse(strs1[2], invariantCulture);

                        string[] strs2 = str2.Split(',');
		
                        dblMaxX = Double.Parse(strs2[0], invariantCulture);
                        dblMaxY = Double.Parse(strs2[1], invariantCulture);
                        dblMaxZ = Double.Parse(strs2[2], invariantCulture);

                        Point dblMin = new Point(dblMinX, dblMinY, dblMinZ);
                        dblMax = new Point(dblMaxX, dblMaxY, dblMaxZ);
                        // The beam runs from the parsed min point to the parsed max point. Its
                        // profile and class come from decoded strings, and middle plane and depth
                        // center the profile on the line between the two points.
                        Beam = new Beam(dblMin, dblMax);
                        Beam.Profile.ProfileString = StringTable.Decode(60181);
                        Beam.Class = StringTable.Decode(60196); Beam.Position.Plane = Position.PlaneEnum.MIDDLE; Beam.Position.Depth = Position.DepthEnum.MIDDLE;
                       
                        createdBeams.Add(Beam);
                        // Insert gives the beam the Identifier that is used below to select it
                        // from the model.
                        Beam.Insert();
                        bSolid = Beam.GetSolid();
                        if (selectedCount == 1 && optionCheckBox.Checked)
                            ViewHandler.ZoomToBoundingBox(new AABB(bSolid.MinimumPoint, bSolid.MaximumPoint));
                        else
                            ExpandBounds(ref pt1, ref pt2, bSolid.MinimumPoint, bSolid.MaximumPoint);

                        // The inserted beam is read back through its identifier and selected in
                        // place of the missing row object.
                        objects.Add(ActiveModel.SelectModelObject(Beam.Identifier));
                    }
                    else if (mainForm.csLocalization.GetText(StringTable.Decode(41403)) == reportGrid.SelectedRows[i].HeaderCell.Value.ToString())
                    {
                        // Same column search as the first header branch, but here the cell holds
                        // only one point.
                        int ind = -100;
                        for (int j = 0; j < reportGrid.Columns.Count; j++)
                        {
                            if (reportGrid.Columns[j].HeaderCell.Value.ToString() == mainForm.csLocalization.GetText(StringTable.Decode(69960)))
                            {
                                ind = j;
                                break;
                            }
                        }
                        CultureInfo invariantCulture = new CultureInfo(StringTable.Decode(6498));
                        // This cell holds one bracketed triple such as "(10,20,30)", which is
                        // stripped to "10,20,30" before splitting.
                        string Cordinates = reportGrid.SelectedRows[i].Cells[ind].Value.ToString().Remove(0, 1);
                        Cordinates = Cordinates.Remove(Cordinates.Length - 1, 1);

                        string[] CdList = Cordinates.Split(',');

                        double dblMinX = Double.Parse(CdList[0], invariantCulture);
                        double dblMinY = Double.Parse(CdList[1], invariantCulture);
                        double dblMinZ = Double.Parse(CdList[2], invariantCulture);
                        Point dblMin = new Point(dblMinX, dblMinY, dblMinZ);
                        // With only one point, the second end is placed 500 units higher in Z so
                        // the beam has length. For example, (10,20,30) gives an end at
                        // (10,20,530).
                        Point dblMax = new Point(dblMinX, dblMinY, dblMinZ + 500.0);
                        Beam Beam = new Beam(dblMin, dblMax);
                        Beam.Profile.ProfileString = StringTable.Decode(60181); Beam.Class = StringTable.Decode(60196); Beam.Position.Plane = Position.PlaneEnum.MIDDLE; Beam.Position.Depth = Position.DepthEnum.MIDDLE;

                     
                        createdBeams.Add(Beam);
                        Beam.Insert();

                        Solid bSolid = Beam.GetSolid();
                        if (selectedCount == 1 && optionCheckBox.Checked)
                            ViewHandler.ZoomToBoundingBox(new AABB(bSolid.MinimumPoint, bSolid.MaximumPoint));
                        else
                            ExpandBounds(ref pt1, ref pt2, bSolid.MinimumPoint, bSolid.MaximumPoint);

                        objects.Add(ActiveModel.SelectModelObject(Beam.Identifier));
                    }
                    else if (mainForm.csLocalization.GetText(StringTable.Decode(19731)) == reportGrid.SelectedRows[i].HeaderCell.Value.ToString())
                    {
                        // Same handling as the first header branch: two bracketed triples, and a
                        // beam between them.
                        int ind = -100;
                        for (int j = 0; j < reportGrid.Columns.Count; j++)
                        {
                            if (reportGrid.Columns[j].HeaderCell.Value.ToString() == mainForm.csLocalization.GetText(StringTable.Decode(69960)))
                            {
                                ind = j;
                                break;
                            }
                        }
                        CultureInfo invariantCulture = new CultureInfo(StringTable.Decode(6498));

                        string[] strs = reportGrid.SelectedRows[i].Cells[ind].Value.ToString().Split(' ');
                        string str1 = strs[0].Remove(0, 1);
                        str1 = str1.Remove(str1.Length - 1, 1);
                        string str2 = strs[1].Remove(0, 1);
                        str2 = str2.Remove(str2.Length - 1, 1);

                        string[] strs1 = str1.Split(',');

                        double dblMinX = Double.Parse(strs1[0], invariantCulture);
                        double dblMinY = Double.Parse(strs1[1], invariantCulture);
                        double dblMinZ = Double.Parse(strs1[2], invariantCulture);

                        string[] strs2 = str2.Split(',');

                        double dblMaxX = Double.Parse(strs2[0], invariantCulture);
                        double dblMaxY = Double.Parse(strs2[1], invariantCulture);
                        double dblMaxZ = Double.Parse(strs2[2], invariantCulture);

                        Point dblMin = new Point(dblMinX, dblMinY, dblMinZ);
                        Point dblMax = new Point(dblMaxX, dblMaxY, dblMaxZ);
                        Beam Beam = new Beam(dblMin, dblMax);
                        Beam.Profile.ProfileString = StringTable.Decode(60181); Beam.Class = StringTable.Decode(60196); Beam.Position.Plane = Position.PlaneEnum.MIDDLE; Beam.Position.Depth = Position.DepthEnum.MIDDLE;

                     
                        createdBeams.Add(Beam);
                        Beam.Insert();
                        Solid bSolid = Beam.GetSolid();
                        if (selectedCount == 1 && optionCheckBox.Checked)
                            ViewHandler.ZoomToBoundingBox(new AABB(bSolid.MinimumPoint, bSolid.MaximumPoint));
                        else
                            ExpandBounds(ref pt1, ref pt2, bSolid.MinimumPoint, bSolid.MaximumPoint);

                        objects.Add(ActiveModel.SelectModelObject(Beam.Identifier));
                    }
                    else if (mainForm.csLocalization.GetText(StringTable.Decode(51219)) == reportGrid.SelectedRows[i].HeaderCell.Value.ToString())
                    {
                        // The row identifier, as text, becomes part of the second query.
                        string strIndex = id.ID.ToString();

                        SQLiteCommand myCommand = new SQLiteCommand();
                        // The connection is opened outside the try. The finally below closes it
                        // however this branch exits, including when an exception passes to the
                        // outer catch.
                        DatabaseConnection.Open();
                        try
                        {
                        myCommand.Connection = DatabaseConnection;

                        myCommand.CommandText = StringTable.Decode(1084);
                        List<int> seList = new List<int>();

                        try
                        {
                            // Errors while reading the first query are swallowed, leaving seList
                            // with whatever rows were read before the failure.
                            SQLiteDataReader dr = myCommand.ExecuteReader();
                            while (dr.Read())
                            {
                                seList.Add(dr.GetInt32(0));
                            }
                            dr.Close();
                        }
                        catch
                        {
                        }
                        // se is a position in seList, not a stored value. seList[se] goes into the
                        // next query, so se must be below seList.Count or the indexing throws to
                        // the outer catch.
                        int se = mainForm.GetOldSessionIndex();

                        List<double> Cd = new List<double>();
                        SQLiteCommand cmdtxt2 = new SQLiteCommand();
                        cmdtxt2.Connection = DatabaseConnection;
                        // The query text is built by joining decoded fragments with the identifier
                        // and the selected session value.
                        cmdtxt2.CommandText = StringTable.Decode(67590) + strIndex + StringTable.Decode(67786) + seList[se];

                        try
                        {
                            SQLiteDataReader dr1 = cmdtxt2.ExecuteReader();
                            while (dr1.Read())
                            {
                                // Each result row adds three doubles in order. Only the first
                                // row's three values are used below.
                                Cd.Add(dr1.GetDouble(0));
                                Cd.Add(dr1.GetDouble(1));
                                Cd.Add(dr1.GetDouble(2));
                            }
                            dr1.Close();
                        }
                        catch
                        { }

                        // If no rows were read, Cd[0] throws. The finally closes the connection,
                        // and the outer catch then shows the warning.
                        Point dblMin = new Point(Cd[0], Cd[1], Cd[2]);
                        // As in the single-point grid branch, the marker beam's far end is 500
                        // units above the point in Z.
                        Point dblMax = new Point(Cd[0], Cd[1], Cd[2] + 500.0);
                        Beam Beam = new Beam(dblMin, dblMax);
                        Beam.Profile.ProfileString = StringTable.Decode(60181); Beam.Class = StringTable.Decode(60196); Beam.Position.Plane = Position.PlaneEnum.MIDDLE; Beam.Position.Depth = Position.DepthEnum.MIDDLE;

                     
                        createdBeams.Add(Beam);
                        Beam.Insert();

                        Solid bSolid = Beam.GetSolid();
                        if (selectedCount == 1 && optionCheckBox.Checked)
                            ViewHandler.ZoomToBoundingBox(new AABB(bSolid.MinimumPoint, bSolid.MaximumPoint));
                        else
                            ExpandBounds(ref pt1, ref pt2, bSolid.MinimumPoint, bSolid.MaximumPoint);

                        objects.Add(ActiveModel.SelectModelObject(Beam.Identifier));
                        }
                        finally
                        {
                            DatabaseConnection.Close();
                        }
                    }
                    else
                    {
                        // A row that is neither a model object nor one of the recognized header
                        // kinds only produces this warning.
                        System.Windows.Forms.MessageBox.Show(mainForm, mainForm.csLocalization.GetText(StringTable.Decode(67813)), StringTable.Decode(93), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // Called on every loop pass with the growing list, so the selection builds up
                    // row by row.
                    b.Select(objects);
                }
                catch
                {
                    // The same warning text as for an unrecognized row, so a failed row and an
                    // unknown row look alike to the user.
                    System.Windows.Forms.MessageBox.Show(mainForm, mainForm.csLocalization.GetText(StringTable.Decode(67813)), StringTable.Decode(93), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            // The combined box is zoomed to only when several rows were selected and the option is
            // checked. pt1 and pt2 stay null if no row reached ExpandBounds.
            if (selectedCount > 1 && optionCheckBox.Checked && pt1 != null && pt2 != null)
            {
                ViewHandler.ZoomToBoundingBox(new AABB(pt1, pt2));
            }
            try
            {
                // Commits the marker beams inserted above. Any failure here is ignored.
                ActiveModel.CommitChanges();
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Builds a flat box around the weld origin: X spans origin ± num1, Y spans origin ± num2, and
    /// Z stays at the origin's Z for both corners. For example, origin (100,200,0) with num1 3 and
    /// num2 4 gives pt1 (97,196,0) and pt2 (103,204,0).
    /// </summary>
    private void GetWeldBounds(ref Point pt1, ref Point pt2, Weld o)
    {
        // The current work plane is saved so it can be restored. Leaving the weld's plane active
        // would make later coordinates local to the weld.
        TransformationPlane currentTransformationPlane = this.ActiveModel.GetWorkPlaneHandler().GetCurrentTransformationPlane();
        TransformationPlane transformationPlane = new TransformationPlane(o.GetCoordinateSystem());
        this.ActiveModel.GetWorkPlaneHandler().SetCurrentTransformationPlane(transformationPlane);
        // Select re-reads the weld so that its coordinate system is reported in the plane that was
        // just set.
        o.Select();
        // num1 is the X component of the X axis and num2 the Y component of the Y axis, both read
        // while the weld's own plane is active. They serve as the box half-widths.
        double num1 = o.GetCoordinateSystem().AxisX.X;
        double num2 = o.GetCoordinateSystem().AxisY.Y;
        this.ActiveModel.GetWorkPlaneHandler().SetCurrentTransformationPlane(currentTransformationPlane);
        // Selecting again after the plane is restored makes the origin come back in the restored
        // plane's coordinates.
        o.Select();
        Point origin = new Point(o.GetCoordinateSystem().Origin);
        pt1 = new Point(origin);
        pt2 = new Point(origin);
        pt1.X = pt1.X - num1;
        pt1.Y = pt1.Y - num2;
        pt2.X = pt2.X + num1;
        pt2.Y = pt2.Y + num2;
    }

    /// <summary>
    /// pt1 and pt2 must be non-null, because their fields are written rather than the references
    /// replaced; an empty polygon leaves them unchanged. The first point seeds both corners, and
    /// each later point lowers pt1 or raises pt2 on each axis. For example, (0,5,1) then (3,2,4)
    /// gives pt1 (0,2,1) and pt2 (3,5,4).
    /// </summary>
    private void GetPolygonWeldBounds(ref Point pt1, ref Point pt2, PolygonWeld o)
    {
        ArrayList points = o.Polygon.Points;
        for (int index = 0; index < points.Count; index++)
        {
            Point point = points[index] as Point;
            if (index == 0)
            {
                pt1.X = point.X;
                pt1.Y = point.Y;
                pt1.Z = point.Z;
                pt2.X = point.X;
                pt2.Y = point.Y;
                pt2.Z = point.Z;
            }
            else
            {
                if (pt1.X > point.X)
                    pt1.X = point.X;
                if (pt1.Y > point.Y)
                    pt1.Y = point.Y;
                if (pt1.Z > point.Z)
                    pt1.Z = point.Z;
                if (pt2.X < point.X)
                    pt2.X = point.X;
                if (pt2.Y < point.Y)
                    pt2.Y = point.Y;
                if (pt2.Z < point.Z)
                    pt2.Z = point.Z;
            }
        }
    }

    /// <summary>
    /// Starts from the main part's solid box and widens it over the secondaries and the whole
    /// subassembly tree. Only objects whose ToString matches one of the three part names also
    /// tested in SelectGridObjects are measured. Any exception leaves pt1 and pt2 as they were
    /// passed in.
    /// </summary>
    private void GetAssemblyBounds(ref Point pt1, ref Point pt2, Assembly o)
    {
        try
        {
            Solid solid = (o.GetMainPart() as Part).GetSolid();
            double x1 = solid.MinimumPoint.X;
            double y1 = solid.MinimumPoint.Y;
            double z1 = solid.MinimumPoint.Z;
            double x2 = solid.MaximumPoint.X;
            double y2 = solid.MaximumPoint.Y;
            double z2 = solid.MaximumPoint.Z;
            ArrayList bList = new ArrayList();
            bList.AddRange(o.GetSecondaries());
            ArrayList aList = new ArrayList();
            aList.AddRange(o.GetSubAssemblies());
            // After this call, bList also holds the secondaries and main parts of every nested
            // subassembly.
            this.CollectAssemblyParts(ref aList, ref bList);
            for (int index = 0; index < bList.Count; ++index)
            {
                ModelObject modelObject = bList[index] as ModelObject;
                // Other objects in the list are skipped, because only these are cast to Part to
                // get a solid.
                if (modelObject.ToString() == StringTable.Decode(6380) || modelObject.ToString() == StringTable.Decode(6176) || modelObject.ToString() == StringTable.Decode(6336))
                {
                    Solid solid2 = (modelObject as Part).GetSolid();
                    if (x1 > solid2.MinimumPoint.X)
                        x1 = solid2.MinimumPoint.X;
                    if (y1 > solid2.MinimumPoint.Y)
                        y1 = solid2.MinimumPoint.Y;
                    if (z1 > solid2.MinimumPoint.Z)
                        z1 = solid2.MinimumPoint.Z;
                    if (x2 < solid2.MaximumPoint.X)
                        x2 = solid2.MaximumPoint.X;
                    if (y2 < solid2.MaximumPoint.Y)
                        y2 = solid2.MaximumPoint.Y;
                    if (z2 < solid2.MaximumPoint.Z)
                        z2 = solid2.MaximumPoint.Z;
                }
            }
            // The results are written into the fields of the passed-in points, so both must be
            // non-null.
            pt1.X = x1;
            pt1.Y = y1;
            pt1.Z = z1;
            pt2.X = x2;
            pt2.Y = y2;
            pt2.Z = z2;
        }
        catch
        {
        }
    }

    /// <summary>
    /// Walks the subassembly tree breadth-first, using aList as a queue. The head's secondaries and
    /// main part are appended to bList, its subassemblies go to the tail of aList, and then the
    /// head is removed. aList is empty on return.
    /// </summary>
    private void CollectAssemblyParts(ref ArrayList aList, ref ArrayList bList)
    {
        while (aList.Count > 0)
        {
            Assembly assembly = aList[0] as Assembly;
            ArrayList secondaries = assembly.GetSecondaries();
            bList.AddRange(secondaries);
            bList.Add(assembly.GetMainPart());
            aList.AddRange(assembly.GetSubAssemblies());
            aList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Grows the running box pt1..pt2 to include min..max. A null corner is first set from the
    /// given point, so the first call simply copies the box. For example, pt1 (0,0,0) and pt2
    /// (10,10,10) with min (-5,2,3) and max (8,12,15) give pt1 (-5,0,0) and pt2 (10,12,15).
    /// </summary>
    private void ExpandBounds(ref Point pt1, ref Point pt2, Point min, Point max)
    {
        if (pt1 == null)
        {
            pt1 = new Point();
            pt1.X = min.X;
            pt1.Y = min.Y;
            pt1.Z = min.Z;
        }
        if (pt2 == null)
        {
            pt2 = new Point();
            pt2.X = max.X;
            pt2.Y = max.Y;
            pt2.Z = max.Z;
        }
        if (pt1.X > min.X)
            pt1.X = min.X;
        if (pt1.Y > min.Y)
            pt1.Y = min.Y;
        if (pt1.Z > min.Z)
            pt1.Z = min.Z;
        if (pt2.X < max.X)
            pt2.X = max.X;
        if (pt2.Y < max.Y)
            pt2.Y = max.Y;
        // The early return acts like the other checks: Z is raised only when max.Z is larger.
        if (pt2.Z >= max.Z)
            return;
        pt2.Z = max.Z;
    }
}
