/*
 * Turns Tekla Structures model objects into SQL text and passes each statement to ExecuteSql.
 * Rebar meshes, rebar groups, bolt arrays and bolt circles each get one record, built by filling a
 * string-table template with String.Format. List-valued properties are flattened into pipe- or
 * space-separated strings, and points are written as "(x|y|z)" with dots as decimal separators.
 * Each record writer first calls BuildReportLines or BuildSelectionStrings; the code relies on
 * these to fill the shared selectedNames list, which decides whether AppendReportProperties adds
 * user-chosen report properties. Parameterless writers run fixed string-table statements and
 * swallow every error, and ComputeSolidCentroid accumulates a part's solid vertex coordinates into
 * caller-owned totals while passing the vertices through the shared planeSetter.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Tekla.Structures.Dialog;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Solid;
using T3D = Tekla.Structures.Geometry3d;
using TSM = Tekla.Structures.Model;
using pelnovel;
using Tekla.Structures.Model;
using System.Data.SQLite;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        #region Metods
        /// <summary>
        /// Walks every face, loop and vertex of the part's solid. Each non-null vertex adds its
        /// coordinates to p_sx, p_sy and p_sz and one to contPoints. These totals are added to, not
        /// reset, so a caller must zero them to measure a single part. A vertex shared by several
        /// faces is visited once per face: for a plain box solid whose six faces each have one
        /// four-vertex loop, contPoints grows by 24, not 8.
        /// </summary>
        private void ComputeSolidCentroid(ref double p_sx, ref double p_sy, ref double p_sz, ref int contPoints, Part item, ref Point centerGeo)
        {


            #region CalculateCentroide

            // Holds only this call's vertices, apart from the ref totals, so centerGeo below
            // reflects this part alone even when the totals already held caller values.
            ArrayList vertexList = new ArrayList();
            FaceEnumerator faceEnum = item.GetSolid().GetFaceEnumerator();

            while (faceEnum.MoveNext())
            {
                Face current = faceEnum.Current;
                var centroidTop = current;

                // A null face or loop is skipped without ending the walk over the remaining faces.
                if (centroidTop == null) continue;

                LoopEnumerator eSubFace2 = centroidTop.GetLoopEnumerator();
                while (eSubFace2.MoveNext())
                {
                    Loop l = eSubFace2.Current;
                    if (l != null)
                    {
                        var vertexEnumerator = l.GetVertexEnumerator();
                        while (vertexEnumerator.MoveNext())
                        {
                            Point point = vertexEnumerator.Current;

                            // Only non-null points are stored, which lets the later loop cast
                            // entries back to Point and read them without a null check.
                            if (point != null)
                            {
                                p_sx += point.X;
                                p_sy += point.Y;
                                p_sz += point.Z;

                                vertexList.Add(point);

                                contPoints++;
                            }
                        }
                    }
                }
            }
            // The collected vertices go to the shared planeSetter, and Begin receives the part's
            // coordinate system after Add. End and RemoveAllPoints run only after the summing loop
            // below, in that order.
            var cs = item.GetCoordinateSystem();
            planeSetter.Add(vertexList);
            planeSetter.Begin(cs);

            // Re-sums the coordinates from vertexList rather than reading the ref totals, because
            // those may already include values passed in by the caller.
            double x = 0;
            double y = 0;
            double z = 0;

            for (int i = 0; i < vertexList.Count; i++)
            {
                Point p = vertexList[i] as Point;
                x += p.X;
                y += p.Y;
                z += p.Z;
            }

            planeSetter.End();
            planeSetter.RemoveAllPoints();
            // centerGeo gets plain coordinate totals with no division by the vertex count. For
            // example, a cube from (0,0,0) to (2,2,2) visited 24 times as above has 12 visits at x
            // = 2, so X becomes 24.
            centerGeo.X = x;
            centerGeo.Y = y;
            centerGeo.Z = z;

            #endregion

        }

        /// <summary>
        /// Runs one string-table statement through ExecuteSql. The empty catch discards any
        /// exception, so the caller gets no sign of a failure and carries on.
        /// </summary>
        private void WriteBanner()
        {
            try
            {
                ExecuteSql(StringTable.Decode(20158));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same pattern: a single string-table statement, with every exception discarded.
        /// </summary>
        private void WriteTrailer()
        {
            try
            {
                ExecuteSql(StringTable.Decode(16434));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs three string-table statements in order. If one throws, the later ones in the block
        /// are skipped and the exception is discarded.
        /// </summary>
        private void WriteDetails()
        {
            try
            {
                string sql = StringTable.Decode(17379);
                ExecuteSql(sql);
                ExecuteSql(StringTable.Decode(17940));
                ExecuteSql(StringTable.Decode(17977));
            }
            catch
            {
            }
        }

        /// <summary>
        /// One string-table statement, with failures swallowed like the other parameterless
        /// writers.
        /// </summary>
        private void WriteSummary()
        {
            try
            {
                ExecuteSql(StringTable.Decode(18156));
            }
            catch
            {
            }
        }

        /// <summary>
        /// One string-table statement; any exception is discarded.
        /// </summary>
        private void WriteTotals()
        {
            try
            {
                ExecuteSql(StringTable.Decode(31504));
            }
            catch
            {
            }
        }

        /// <summary>
        /// One string-table statement; any exception is discarded, so calling order alone decides
        /// what reaches ExecuteSql.
        /// </summary>
        private void WriteClosing()
        {
            try
            {
                ExecuteSql(StringTable.Decode(32640));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes one rebar mesh record. Cross and longitudinal distances are grouped by
        /// GroupEqualValues, radii by an inline run-length loop, and polygon points and on-plane
        /// offsets are joined with "|". The values fill the template in the order of the index
        /// comment below, with centroidesGeo at {40} and the selected property values at {41}.
        /// Grouping and joining run outside the try, so a parse failure there propagates to the
        /// caller instead of showing a message box.
        /// </summary>
        private void WriteRebarMeshRecord(Tekla.Structures.Model.RebarMesh rmesh, int centroidesGeo)
        {
            // Fills {4} (CrossDistances). stringLongitudinalDistances below fills {21}.
            string p_countBarPathern = GroupEqualValues(rmesh.CrossDistances);

            string p_countBarPathern2 = string.Empty;

            string stringLongitudinalDistances = GroupEqualValues(rmesh.LongitudinalDistances);

            string stringCrossDistances = string.Empty;

            string stringRadiusValues = string.Empty;

            // Length of the current run of equal radii. It starts at 1 because the first value of
            // a run counts itself.
            int contDuplicateRadius = 1;


            #region RadiusValues
            // Same run-length grouping as GroupEqualValues, but inline. i runs one past the end,
            // where v becomes Double.MaxValue so the last run is always written. For example,
            // radii 20, 20, 40 give "2:20|40", and an empty list gives an empty string.
            for (int i = 0; i <= rmesh.RadiusValues.Count; i++)
            {
                if (i > 0)
                {
                    // v is the current radius and v2 the previous one; only v2 is ever written.
                    double v = (i == rmesh.RadiusValues.Count) ? Double.MaxValue : Double.Parse(rmesh.RadiusValues[i].ToString());
                    double v2 = Double.Parse(rmesh.RadiusValues[i - 1].ToString());

                    if (Compare.EQ(v, v2))
                    {
                        contDuplicateRadius++;
                    }
                    else
                    {
                        if (contDuplicateRadius > 1)
                        {
                            // Rounds to three decimals and replaces any comma with a dot, so a
                            // locale that prints 12,346 still yields 12.346.
                            stringRadiusValues += contDuplicateRadius + ":" + Math.Round(v2, 3).ToString().Replace(',', '.');

                        }
                        else
                        {
                            stringRadiusValues += Math.Round(v2, 3).ToString().Replace(',', '.');
                        }

                        // Adds a separator after every written run except the one written at the
                        // sentinel step, so there is no trailing "|".
                        if (i + 1 <= rmesh.RadiusValues.Count) stringRadiusValues += "|";

                        contDuplicateRadius = 1;
                    }

                }
            }
            #endregion


            #region Points

            // Each polygon point becomes "(x|y|z)" rounded to three decimals, and points are
            // joined with "|", e.g. "(0|0|0)|(1000|0|0)". Despite its variable name, this string
            // fills {27} (Polygon).
            for (int i = 0; i < rmesh.Polygon.Points.Count; i++)
            {
                Point p = rmesh.Polygon.Points[i] as Point;

                string localPolygon = "(" + Math.Round(p.X, 3).ToString().Replace(',', '.') + "|" + Math.Round(p.Y, 3).ToString().Replace(',', '.') + "|" + Math.Round(p.Z, 3).ToString().Replace(',', '.') + ")";

                stringCrossDistances += localPolygon;

                if (i + 1 < rmesh.Polygon.Points.Count) stringCrossDistances += "|";
            }

            #endregion

            #region OnPlaneOffsets

            // On-plane offsets are joined with "|" using their own ToString, without rounding or
            // comma replacement; the result fills {26}.
            for (int i = 0; i < rmesh.OnPlaneOffsets.Count; i++)
            {
                p_countBarPathern2 += rmesh.OnPlaneOffsets[i].ToString();
                if (i + 1 < rmesh.OnPlaneOffsets.Count) p_countBarPathern2 += "|";
            }

            #endregion OnPlaneOffsets

            RevisionReportParser loc = new RevisionReportParser(this);

            var ListProperties = string.Empty;
            var ListFormulaProperties = string.Empty;


            // Runs before selectedNames is read; the code relies on it to leave there the names of
            // report properties to add.
            BuildReportLines(true, true);

            if (selectedNames.Count > 0)
            {
                // Fills both strings by ref. ListFormulaProperties goes in front of the SQL text
                // and ListProperties into the last placeholder; with no selected names both stay
                // empty.
                AppendReportProperties(rmesh, selectedNames, Environment.NewLine, ref ListFormulaProperties, ref ListProperties);
            }

            //[0]=ID
            //[1]=CatalogName
            //[2]=Class
            //[3]=CrossBarsLocation
            //[4]=CrossDistances
            //[5]=CrossSize
            //[6]=CutByFatherPartCuts
            //[7]=EndFromPlaneOffset
            //[8]=EndHook.Shape
            //[9]=EndHook.Angle
            //[10]=EndHook.Length
            //[11]=EndHook.Radius
            //[12]=EndPoint
            //[13]=EndPointOffsetType
            //[14]=EndPointOffsetValue
            //[15]=FatherID
            //[16]=FromPlaneOffset
            //[17]=Grade
            //[18]=LeftOverhangCross
            //[19]=LeftOverhangLongitudinal
            //[20]=Length
            //[21]=LongitudinalDistances
            //[22]=LongitudinalSize
            //[23]=LongitudinalSpacingMethod
            //[24]=MeshType
            //[25]=Name
            //[26]=OnPlaneOffsets
            //[27]=Polygon
            //[28]=RadiusValues
            //[29]=RightOverhangCross
            //[30]=RightOverhangLongitudinal
            //[31]=StartFromPlaneOffset
            //[32]=StartHook.Shape
            //[33]=StartHook.Angle
            //[34]=StartHook.Length
            //[35]=StartHook.Radius
            //[36]=StartPoint
            //[37]=StartPointOffsetType
            //[38]=StartPointOffsetValue
            //[39]=Width
            //[41]=propriedades e valores
            try
            {
                // The statement starts with ListFormulaProperties and a closing parenthesis,
                // followed by the formatted template. Start and end points are built inline in the
                // same "(x|y|z)" three-decimal form as the polygon.
                string sql = "" + ListFormulaProperties + ")";
                sql += String.Format(StringTable.Decode(30084),

                                           rmesh.Identifier.ID,
                                           rmesh.CatalogName,
                                           rmesh.Class,
                                           rmesh.CrossBarLocation,
                                           p_countBarPathern,
                                           rmesh.CrossSize,
                                           rmesh.CutByFatherPartCuts,
                                           rmesh.EndFromPlaneOffset,
                                           rmesh.EndHook.Shape,
                                           rmesh.EndHook.Angle,
                                           rmesh.EndHook.Length,
                                           rmesh.EndHook.Radius,
                                           "(" + Math.Round(rmesh.EndPoint.X, 3).ToString().Replace(',', '.') + "|" + Math.Round(rmesh.EndPoint.Y, 3).ToString().Replace(',', '.') + "|" + Math.Round(rmesh.EndPoint.Z, 3).ToString().Replace(',', '.') + ")",
                                           rmesh.EndPointOffsetType,
                                           rmesh.EndPointOffsetValue,
                                           rmesh.Father.Identifier.ID,
                                           rmesh.FromPlaneOffset,
                                           rmesh.Grade,
                                           rmesh.LeftOverhangCross,
                                           rmesh.LeftOverhangLongitudinal,
                                           rmesh.Length,
                                           stringLongitudinalDistances,
                                           rmesh.LongitudinalSize,
                                           rmesh.LongitudinalSpacingMethod,
                                           rmesh.MeshType,
                                           rmesh.Name,
                                           p_countBarPathern2,
                                           stringCrossDistances,
                                           stringRadiusValues,
                                           rmesh.RightOverhangCross,
                                           rmesh.RightOverhangLongitudinal,
                                           rmesh.StartFromPlaneOffset,
                                           rmesh.StartHook.Shape,
                                           rmesh.StartHook.Angle,
                                           rmesh.StartHook.Length,
                                           rmesh.StartHook.Radius,
                                           "(" + Math.Round(rmesh.StartPoint.X, 3).ToString().Replace(',', '.') + "|" + Math.Round(rmesh.StartPoint.Y, 3).ToString().Replace(',', '.') + "|" + Math.Round(rmesh.StartPoint.Z, 3).ToString().Replace(',', '.') + ")",
                                           rmesh.StartPointOffsetType,
                                           rmesh.StartPointOffsetValue,
                                           rmesh.Width,
                                           centroidesGeo,
                                           ListProperties
                                           );

                // If formatting or reading a mesh property throws, ExecuteSql is skipped and the
                // exception text appears in a message box. The method then returns normally.
                ExecuteSql(sql);
            }
            catch (Exception e) { MessageBox.Show(e.ToString()); }
        }


        /// <summary>
        /// Writes one rebar group record the same way as the mesh writer. Spacings grouped by
        /// GroupEqualValues fill {16}, grouped radii {27}, the localized label {28}, contPoints
        /// {29} and the selected property values {30}.
        /// </summary>
        private void WriteRebarGroupRecord(Tekla.Structures.Model.RebarGroup rGroup, int contPoints, bool refBar)
        {

            string p_countBarPathern = GroupEqualValues(rGroup.Spacings);
            string stringRadiusValues = string.Empty;
            int contDuplicateRadius = 1;

            #region RadiusValues
            // Same run-length grouping of radii as in WriteRebarMeshRecord. For example, radii 30,
            // 30, 30 give "3:30": the run grows to 3 and is written only at the sentinel step.
            for (int i = 0; i <= rGroup.RadiusValues.Count; i++)
            {
                if (i > 0)
                {
                    double v = (i == rGroup.RadiusValues.Count) ? Double.MaxValue : Double.Parse(rGroup.RadiusValues[i].ToString());
                    double v2 = Double.Parse(rGroup.RadiusValues[i - 1].ToString());

                    if (Compare.EQ(v, v2))
                    {
                        contDuplicateRadius++;
                    }
                    else
                    {
                        if (contDuplicateRadius > 1)
                        {
                            stringRadiusValues += contDuplicateRadius + ":" + Math.Round(v2, 3).ToString().Replace(',', '.');

                        }
                        else
                        {
                            stringRadiusValues += Math.Round(v2, 3).ToString().Replace(',', '.');
                        }

                        if (i + 1 <= rGroup.RadiusValues.Count) stringRadiusValues += "|";

                        contDuplicateRadius = 1;
                    }
                }
            }
            #endregion


            // refBar only chooses which localized label goes into {28}; the rest of the record is
            // identical in both cases.
            var _keyBar = refBar ? csLocalization.GetText("cbs_checkbox_rebar1") : csLocalization.GetText("cbs_checkbox_rebargroup");

            RevisionReportParser loc = new RevisionReportParser(this);

            var ListProperties = string.Empty;
            var ListFormulaProperties = string.Empty;

            // Called before selectedNames is checked, as in the mesh writer.
            BuildReportLines(true, true);

            if (selectedNames.Count > 0)
            {
                AppendReportProperties(rGroup, selectedNames, Environment.NewLine, ref ListFormulaProperties, ref ListProperties);
            }
            try
            {


                // Same layout as the mesh statement: formula text, a closing parenthesis, then the
                // formatted template with points in "(x|y|z)" form.
                string sql = "" + ListFormulaProperties + ")";
                sql += string.Format(StringTable.Decode(26809),

                                        rGroup.Identifier.ID,
                                        rGroup.Class,
                                        rGroup.EndFromPlaneOffset,
                                        rGroup.EndHook.Shape,
                                        rGroup.EndHook.Angle,
                                        rGroup.EndHook.Length,
                                        rGroup.EndHook.Radius,
                                        "(" + Math.Round(rGroup.EndPoint.X, 3).ToString().Replace(',', '.') + "|" + Math.Round(rGroup.EndPoint.Y, 3).ToString().Replace(',', '.') + "|" + Math.Round(rGroup.EndPoint.Z, 3).ToString().Replace(',', '.') + ")",
                                        rGroup.EndPointOffsetType,
                                        rGroup.EndPointOffsetValue,
                                        rGroup.ExcludeType,
                                        rGroup.Father.Identifier.ID,
                                        rGroup.FromPlaneOffset,
                                        rGroup.Grade,
                                        rGroup.Name,
                                        rGroup.Size,
                                        p_countBarPathern,
                                        rGroup.SpacingType,
                                        rGroup.StartFromPlaneOffset,
                                        rGroup.StartHook.Shape,
                                        rGroup.StartHook.Angle,
                                        rGroup.StartHook.Length,
                                        rGroup.StartHook.Radius,
                                        "(" + Math.Round(rGroup.StartPoint.X, 3).ToString().Replace(',', '.') + "|" + Math.Round(rGroup.StartPoint.Y, 3).ToString().Replace(',', '.') + "|" + Math.Round(rGroup.StartPoint.Z, 3).ToString().Replace(',', '.') + ")",
                                        rGroup.StartPointOffsetType,
                                        rGroup.StartPointOffsetValue,
                                        rGroup.StirrupType,
                                        stringRadiusValues,
                                        _keyBar,
                                        contPoints,
                                        ListProperties
                                        );

                // A failure here or in formatting shows the exception in a message box and skips
                // only this group's record.
                ExecuteSql(sql);

            }
            catch (Exception e) { MessageBox.Show(e.ToString()); }


        }
        /// <summary>
        /// Groups consecutive values that Compare.EQ treats as equal into "count:value" entries
        /// joined by "|". Single values are written bare, and all values are rounded to three
        /// decimals with dots. Example: 100, 100, 100, 200 give "3:100|200"; 50 alone gives "50";
        /// an empty list returns an empty string. Only neighbours merge, so 100, 200, 100 gives
        /// "100|200|100". Entries are parsed from their ToString text, so each must be numeric
        /// text.
        /// </summary>
        private string GroupEqualValues(System.Collections.ArrayList array)
        {
            string countBarPathern = string.Empty;

            int contDuplicateBars = 1;

            for (int j = 0; j <= array.Count; j++)
            {
                if (j > 0)
                {
                    double dist = Double.Parse(array[j - 1].ToString());

                    // The sentinel past the end won't match a real distance, so the run still open
                    // at the last step is always written.
                    double dist2 = (j == array.Count) ? Double.MaxValue : Double.Parse(array[j].ToString());

                    if (Compare.EQ(dist, dist2))
                    {
                        contDuplicateBars++;
                    }
                    else
                    {
                        if (contDuplicateBars > 1)
                        {
                            countBarPathern += contDuplicateBars + ":" + Math.Round(dist, 3).ToString().Replace(',', '.');
                        }
                        else
                        {
                            countBarPathern += Math.Round(dist, 3).ToString().Replace(',', '.');
                        }

                        // Holds for every run written before the sentinel step, so entries are
                        // separated but no trailing "|" is added.
                        if (j + 1 <= array.Count) countBarPathern += "|";

                        contDuplicateBars = 1;
                    }
                }

            }
            return countBarPathern;
        }
        /// <summary>
        /// Writes one bolt array record. The three p_s values are sums of the FirstPosition and
        /// SecondPosition coordinates, not halved: first (0,0,0) and second (1000,0,0) give p_sx
        /// 1000. They fill {25} to {27}, and FirstPosition alone fills {34} to {36}, all rounded to
        /// six decimals with dots.
        /// </summary>
        private void WriteBoltArrayRecord(TSM.BoltArray bArray, int centroides)
        {
            double p_sx = bArray.FirstPosition.X + bArray.SecondPosition.X;
            double p_sy = bArray.FirstPosition.Y + bArray.SecondPosition.Y;
            double p_sz = bArray.FirstPosition.Z + bArray.SecondPosition.Z;


            #region otherPartsToBolt
            // -100 marks an unused slot. It stays when the bolt has fewer than three other parts
            // or an entry isn't a Part, because the index or null access then throws and the empty
            // catch keeps the default.
            int otherBolt1 = -100;
            int otherBolt2 = -100;
            int otherBolt3 = -100;

            var otherPartsToBolt = bArray.GetOtherPartsToBolt();

            // Each slot has its own try, so a failure reading one slot doesn't skip the others.
            try
            {
                otherBolt1 = (otherPartsToBolt[0] as Part).Identifier.ID;
            }
            catch
            {
            }

            try
            {
                otherBolt2 = (otherPartsToBolt[1] as Part).Identifier.ID;
            }
            catch
            {
            }

            try
            {
                otherBolt3 = (otherPartsToBolt[2] as Part).Identifier.ID;
            }
            catch
            {
            }

            #endregion otherPartsToBolt

            #region BoltsDistances
            string boltDistancesX = string.Empty;
            string boltDistancesY = string.Empty;

            // Counter holds the number of BoltDistX values for this object
            int count = bArray.GetBoltDistXCount();
            // Counter holds the number of BoltDistY values for this object
            int count2 = bArray.GetBoltDistYCount();
            // Counter is a loop counter used to iterate through BoltDistX values
            for (int counter = 0; counter < count; counter++)
            {
                // GetBoltDistX requires an index argument indicating which value of BoltDistX to return
                double distVal = bArray.GetBoltDistX(counter);

                // Distances are joined with single spaces using default ToString, without rounding
                // or comma replacement. For example, 50 and 100 give "50 100"; X fills {7} and Y
                // fills {8}.
                boltDistancesX += distVal.ToString();
                if (counter + 1 < count) boltDistancesX += " ";
            }
            for (int counter = 0; counter < count2; counter++)
            {
                double distVal = bArray.GetBoltDistY(counter);

                boltDistancesY += distVal.ToString();
                if (counter + 1 < count2) boltDistancesY += " ";
            }
            #endregion BoltsDistances

            #region BoltLength
            double boltLength = 0;
            // The boolean result isn't checked. boltLength starts at 0 and {4} gets whatever value
            // the call leaves there.
            bArray.GetReportProperty("BOLT_LENGTH", ref boltLength);

            #endregion BoltLength

            // Select runs before the report-property block, and its result isn't checked.
            bArray.Select();

            try
            {
                RevisionReportParser loc = new RevisionReportParser(this);
                var ListProperties = string.Empty;
                var ListFormulaProperties = string.Empty;


                // The bolt writers call BuildSelectionStrings rather than BuildReportLines before
                // reading selectedNames.
                BuildSelectionStrings(true, true);

                if (selectedNames.Count > 0)
                {
                    AppendReportProperties(bArray, selectedNames, Environment.NewLine, ref ListFormulaProperties, ref ListProperties);
                }

                // Same statement layout as the rebar writers. Each boolean flag is written as TRUE
                // or FALSE. The bolted part IDs fill {28} and {29}, the other parts {30} to {32},
                // centroides {33} and the property values {37}.
                string sql = "" + ListFormulaProperties + ")";

                sql += String.Format(StringTable.Decode(27422),
                                                                bArray.Identifier.ID,
                                                                bArray.BoltSize,
                                                                bArray.BoltStandard,
                                                                bArray.BoltType,
                                                                boltLength,
                                                                bArray.BoltPositions.Count,
                                                                StringTable.Decode(27843),
                                                                boltDistancesX,
                                                                boltDistancesY,
                                                                bArray.Tolerance,
                                                                bArray.HoleType,
                                                                bArray.SlottedHoleX,
                                                                bArray.SlottedHoleY,
                                                                bArray.RotateSlots,
                                                                bArray.Bolt ? "TRUE" : "FALSE",
                                                                bArray.Washer1 ? "TRUE" : "FALSE",
                                                                bArray.Hole1 ? "TRUE" : "FALSE",
                                                                bArray.Hole2 ? "TRUE" : "FALSE",
                                                                bArray.Hole3 ? "TRUE" : "FALSE",
                                                                bArray.Hole4 ? "TRUE" : "FALSE",
                                                                bArray.Hole5 ? "TRUE" : "FALSE",
                                                                bArray.Washer2 ? "TRUE" : "FALSE",
                                                                bArray.Washer3 ? "TRUE" : "FALSE",
                                                                bArray.Nut1 ? "TRUE" : "FALSE",
                                                                bArray.Nut2 ? "TRUE" : "FALSE",
                                                                Math.Round(p_sx, 6).ToString().Replace(',', '.'),
                                                                Math.Round(p_sy, 6).ToString().Replace(',', '.'),
                                                                Math.Round(p_sz, 6).ToString().Replace(',', '.'),
                                                                bArray.PartToBoltTo.Identifier.ID,
                                                                bArray.PartToBeBolted.Identifier.ID,
                                                                otherBolt1,
                                                                otherBolt2,
                                                                otherBolt3,
                                                                centroides,
                                                                Math.Round(bArray.FirstPosition.X, 6).ToString().Replace(',', '.'),
                                                                Math.Round(bArray.FirstPosition.Y, 6).ToString().Replace(',', '.'),
                                                                Math.Round(bArray.FirstPosition.Z, 6).ToString().Replace(',', '.'),
                                                                 ListProperties


                    );

                // Skipped when anything above in the try throws; the exception is then shown in a
                // message box instead.
                ExecuteSql(sql);

            }
            catch (Exception e) { MessageBox.Show(e.ToString()); }
        }

        /// <summary>
        /// Writes one bolt circle record with the same steps as WriteBoltArrayRecord, but without
        /// X/Y distance lists. NumberOfBolts fills {5} and Diameter {7}, which moves the later
        /// fields down by one: the summed positions are {24} to {26}, centroides {32} and the
        /// property values {36}.
        /// </summary>
        private void WriteBoltCircleRecord(TSM.BoltCircle circle, int centroides)
        {
            double p_sx = circle.FirstPosition.X + circle.SecondPosition.X;
            double p_sy = circle.FirstPosition.Y + circle.SecondPosition.Y;
            double p_sz = circle.FirstPosition.Z + circle.SecondPosition.Z;

            #region otherPartsToBolt
            // Same -100 defaults and per-slot tries as in WriteBoltArrayRecord, so a short or
            // non-Part list leaves its slots at -100.
            int otherBolt1 = -100;
            int otherBolt2 = -100;
            int otherBolt3 = -100;

            var otherPartsToBolt = circle.GetOtherPartsToBolt();

            try
            {
                otherBolt1 = (otherPartsToBolt[0] as Part).Identifier.ID;
            }
            catch
            {
            }

            try
            {
                otherBolt2 = (otherPartsToBolt[1] as Part).Identifier.ID;
            }
            catch
            {
            }

            try
            {
                otherBolt3 = (otherPartsToBolt[2] as Part).Identifier.ID;
            }
            catch
            {
            }

            #endregion otherPartsToBolt

            #region BoltLength
            double boltLength = 0;
            // Unchecked read: boltLength starts at 0 and {4} gets whatever the call leaves there.
            circle.GetReportProperty("BOLT_LENGTH", ref boltLength);

            #endregion BoltLength

            // As in the array writer, Select runs before the report-property block and its result
            // is ignored.
            circle.Select();

            try
            {
                RevisionReportParser loc = new RevisionReportParser(this);
                var ListProperties = string.Empty;
                var ListFormulaProperties = string.Empty;

                // Must run before selectedNames is checked, because the following condition
                // depends on what it leaves there.
                BuildSelectionStrings(true, true);

                if (selectedNames.Count > 0)
                {
                    AppendReportProperties(circle, selectedNames, Environment.NewLine, ref ListFormulaProperties, ref ListProperties);
                }

                string sql = "" + ListFormulaProperties + ")";

                // {6} comes from the string table rather than from the circle, as in the array
                // writer.
                sql += string.Format(StringTable.Decode(28067),
                                                                    circle.Identifier.ID,
                                                                    circle.BoltSize,
                                                                    circle.BoltStandard,
                                                                    circle.BoltType,
                                                                    boltLength,
                                                                    circle.NumberOfBolts,
                                                                    StringTable.Decode(28488),
                                                                    circle.Diameter,
                                                                    circle.Tolerance,
                                                                    circle.HoleType,
                                                                    circle.SlottedHoleX,
                                                                    circle.SlottedHoleY,
                                                                    circle.RotateSlots,
                                                                    circle.Bolt ? "TRUE" : "FALSE",
                                                                    circle.Washer1 ? "TRUE" : "FALSE",
                                                                    circle.Hole1 ? "TRUE" : "FALSE",
                                                                    circle.Hole2 ? "TRUE" : "FALSE",
                                                                    circle.Hole3 ? "TRUE" : "FALSE",
                                                                    circle.Hole4 ? "TRUE" : "FALSE",
                                                                    circle.Hole5 ? "TRUE" : "FALSE",
                                                                    circle.Washer2 ? "TRUE" : "FALSE",
                                                                    circle.Washer3 ? "TRUE" : "FALSE",
                                                                    circle.Nut1 ? "TRUE" : "FALSE",
                                                                    circle.Nut2 ? "TRUE" : "FALSE",
                                                                    Math.Round(p_sx, 6).ToString().Replace(',', '.'),
                                                                    Math.Round(p_sy, 6).ToString().Replace(',', '.'),
                                                                    Math.Round(p_sz, 6).ToString().Replace(',', '.'),
                                                                    circle.PartToBoltTo.Identifier.ID,
                                                                    circle.PartToBeBolted.Identifier.ID,
                                                                    otherBolt1,
                                                                    otherBolt2,
                                                                    otherBolt3,
                                                                    centroides,
                                                                    Math.Round(circle.FirstPosition.X, 6).ToString().Replace(',', '.'),
                                                                    Math.Round(circle.FirstPosition.Y, 6).ToString().Replace(',', '.'),
                                                                    Math.Round(circle.FirstPosition.Z, 6).ToString().Replace(',', '.'),
                                                                     ListProperties
                        );

                // On any failure in this try, the exception is shown in a message box and only
                // this circle's record is skipped.
                ExecuteSql(sql);

            }            catch (Exception e) { MessageBox.Show(e.ToString()); }



        }

        #endregion
    }
}
