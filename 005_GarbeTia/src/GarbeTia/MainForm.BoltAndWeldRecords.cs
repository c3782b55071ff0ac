/*
 * Reads bolt groups, single welds and polygon welds from the Tekla model and turns each one into a
 * SQL text that ExecuteSql runs, one object per call. The text is built from StringTable
 * fragments, user-defined attribute text from AppendReportProperties, and object values converted
 * to strings. Each report method first calls Select so the object is read from the model, then
 * fills the shared selectedNames list before AppendReportProperties uses it. The weld methods
 * switch the model's work plane so coordinates are read in known planes, and put the caller's
 * plane back afterwards. Three geometry helpers return, through ref parameters, the point sums,
 * the point count, the start and end points and the bounding box of a beam, contour plate or poly
 * beam. Any exception while a report is being built or run is shown in a message box and is not
 * rethrown.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Linq;


using System.Data.SQLite;

using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Dialog;

using pelnovel;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        #region toolClasses

        /// <summary>
        /// Builds one record for a bolt group and runs it through ExecuteSql; id is passed through
        /// unchanged into the record next to the bolt's own model ID.
        /// </summary>
        private void ReportBoltGroup(BoltXYList bolt, int id)
        {
            double midPointX = 0.0;
            double midPointY = 0.0;
            double midPointZ = 0.0;

            // -100 is what a part ID column gets when the bolt has fewer than three other parts;
            // the try blocks below keep this value when an index is missing or the entry is not a
            // Part.
            int part1ID = -100;
            int part2ID = -100;
            int part3ID = -100;

            // The spacing lists are joined with single spaces and no leading separator, for
            // example distances 50 and 75 give "50 75"; numbers use the current culture's
            // ToString.
            string boltDistanceX = string.Empty;
            string boltDistanceY = string.Empty;

            double angle = 0.0;

            int distX = bolt.GetBoltDistXCount();
            int distY = bolt.GetBoltDistYCount();
            for (int i = 0; i < distX; i++)
            {
                double x = bolt.GetBoltDistX(i);
                boltDistanceX = boltDistanceX + (i > 0 ? " " : string.Empty) + x.ToString();
            }
            for (int i = 0; i < distY; i++)
            {
                double y = bolt.GetBoltDistY(i);
                boltDistanceY = boltDistanceY + (i > 0 ? " " : string.Empty) + y.ToString();
            }

            // Each index has its own try so a missing entry only affects its own column. For
            // example, a bolt with two other parts fills part1ID and part2ID and leaves part3ID at
            // -100.
            ArrayList otherParts = bolt.GetOtherPartsToBolt();
            try
            {
                part1ID = (otherParts[0] as Part).Identifier.ID;
            }
            catch
            {
            }
            try
            {
                part2ID = (otherParts[1] as Part).Identifier.ID;
            }
            catch
            {
            }
            try
            {
                part3ID = (otherParts[2] as Part).Identifier.ID;
            }
            catch
            {
            }

            // The BOLT_LENGTH report property is read into angle, which then fills the fifth
            // placeholder ({4}) of the format; angle keeps 0.0 if the property is not returned.
            bolt.GetReportProperty("BOLT_LENGTH", ref angle);

            // These are the sums of the two end positions, not halved, so first (0,0,0) and second
            // (0,0,100) give midPointZ 100.
            midPointX = bolt.FirstPosition.X + bolt.SecondPosition.X;
            midPointY = bolt.FirstPosition.Y + bolt.SecondPosition.Y;
            midPointZ = bolt.FirstPosition.Z + bolt.SecondPosition.Z;
            // Select refreshes the bolt from the model before its properties are read into the
            // record below.
            bolt.Select();

            try
            {
                #region pre
                RevisionReportParser SetTPO = new RevisionReportParser(this);

                string UDA_Property = string.Empty;
                string isUDA = string.Empty;

                // selectedNames must be filled before AppendReportProperties runs; when it is
                // empty, UDA_Property and isUDA stay empty strings and the record is built without
                // attribute text.
                BuildSelectionStrings(true, true);
                if (selectedNames.Count > 0)
                    AppendReportProperties(bolt, selectedNames, "BoltGroup", ref UDA_Property, ref isUDA);
                #endregion

                // The UDA text is placed between two decoded fragments to form the record's
                // prefix, and the formatted values are appended after it. The runs of commas in
                // the format leave empty fields, so each value lands at a fixed position in the
                // comma-separated list.
                string retline = StringTable.Decode(27069) + UDA_Property + StringTable.Decode(29521);
                retline = retline + string.Format(
                "{0},,,,,,,,{1},{2},,{3},,{4},,,,,,,,,{5},{6},{7},,,,,,,,,,,,,,,,,,,{8},,,,{9},{10},{11},,{12},{13},{14}",

                bolt.Identifier.ID, bolt.BoltSize, bolt.BoltStandard, bolt.BoltType.ToString(), angle.ToString(), bolt.BoltPositions.Count, "00.00.00",

                boltDistanceX,

                boltDistanceY,

                bolt.Tolerance,

                bolt.HoleType.ToString(),

                bolt.SlottedHoleX,

                bolt.SlottedHoleY,

                bolt.RotateSlots.ToString(),

                bolt.Bolt == true ? StringTable.Decode(10447) : StringTable.Decode(10444),
                bolt.Washer1 == true ? StringTable.Decode(10447) : StringTable.Decode(10444),
                bolt.Hole1 == true ? StringTable.Decode(10447) : StringTable.Decode(10444),
                bolt.Hole2 == true ? StringTable.Decode(10447) : StringTable.Decode(10444),
                bolt.Hole3 == true ? StringTable.Decode(10447) : StringTable.Decode(10444),
                bolt.Hole4 == true ? StringTable.Decode(10447) : StringTable.Decode(10444),
                bolt.Hole5 == true ? StringTable.Decode(10447) : StringTable.Decode(10444),
                bolt.Washer2 == true ? StringTable.Decode(10447) : StringTable.Decode(10444),
                bolt.Washer3 == true ? StringTable.Decode(10447) : StringTable.Decode(10444),
                bolt.Nut1 == true ? StringTable.Decode(10447) : StringTable.Decode(10444),
                bolt.Nut2 == true ? StringTable.Decode(10447) : StringTable.Decode(10444),

                Math.Round(midPointX, 6).ToString().Replace(',', '.'),

                Math.Round(midPointY, 6).ToString().Replace(',', '.'),

                Math.Round(midPointZ, 6).ToString().Replace(',', '.'),

                bolt.PartToBoltTo.Identifier.ID,

                bolt.PartToBeBolted.Identifier.ID,

                part1ID,

                part2ID,

                part3ID,

                id,

                Math.Round(bolt.FirstPosition.X, 6).ToString().Replace(',', '.'),

                Math.Round(bolt.FirstPosition.Y, 6).ToString().Replace(',', '.'),

                Math.Round(bolt.FirstPosition.Z, 6).ToString().Replace(',', '.'),

                isUDA);
                
                // The finished text goes straight to ExecuteSql; a failure there is caught below
                // and only reported to the user.
                ExecuteSql(retline);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Fills the ref outputs from a beam's two end points plus the bounding box of its solid.
        /// Every output is overwritten rather than added to, so values passed in by the caller are
        /// discarded.
        /// </summary>
        private void CollectBeamGeometry(Beam beam1, ref double sumX,
            ref double sumY, ref double sumZ, ref int pointCount, ref double startX, ref double startY, ref double startZ, ref double endX, ref double endY, ref double endZ, ref double minX,
            ref double minY, ref double minZ, ref double maxX, ref double maxY, ref double maxZ)
        {
            bool selected = beam1.Select();

            // The sums and a count of 2 give the mean point. For example, start (0,0,0) and end
            // (6000,0,0) give sumX 6000 and a mean X of 3000.
            sumX = beam1.StartPoint.X + beam1.EndPoint.X;
            sumY = beam1.StartPoint.Y + beam1.EndPoint.Y;
            sumZ = beam1.StartPoint.Z + beam1.EndPoint.Z;

            pointCount = 2;

            startX = beam1.StartPoint.X;
            startY = beam1.StartPoint.Y;
            startZ = beam1.StartPoint.Z;

            endX = beam1.EndPoint.X;
            endY = beam1.EndPoint.Y;
            endZ = beam1.EndPoint.Z;

            // The solid's minimum and maximum points give the axis-aligned bounding box in the
            // current work plane.
            Solid sol0 = beam1.GetSolid();

            minX = sol0.MinimumPoint.X;
            minY = sol0.MinimumPoint.Y;
            minZ = sol0.MinimumPoint.Z;

            maxX = sol0.MaximumPoint.X;
            maxY = sol0.MaximumPoint.Y;
            maxZ = sol0.MaximumPoint.Z;
        }

        /// <summary>
        /// Uses the plate's contour points: the first point is the start, the point farthest from
        /// it is the end, and all points are added to the sums. Unlike the beam version, the sums
        /// add onto whatever the caller passed in.
        /// </summary>
        private void CollectContourPlateGeometry(
            ContourPlate cPlate1, ref double sumX, ref double sumY, ref double sumZ, ref int pointCount, ref double startX, ref double startY, ref double startZ, ref double endX,
            ref double endY, ref double endZ, ref double minX, ref double minY, ref double minZ, ref double maxX, ref double maxY, ref double maxZ)
        {
            bool selected = cPlate1.Select();

            ArrayList ppoints = cPlate1.Contour.ContourPoints;
            // max starts at 0, so a point must be strictly farther than any earlier one to become
            // the end. If every point coincides with the first, endX/endY/endZ keep the caller's
            // values.
            double max = 0.0;

            Solid sol0 = cPlate1.GetSolid();

            for (int i = 0; i < ppoints.Count; i++)
            {
                ContourPoint point = ppoints[i] as ContourPoint;

                // The start is set on the first pass, before any distance is measured, so every
                // later distance is taken from point 0.
                if (i == 0)
                {
                    startX = point.X;
                    startY = point.Y;
                    startZ = point.Z;
                }

                // For the contour (0,0,0),(100,0,0),(100,50,0),(0,50,0) the distances are 0, 100,
                // about 111.8 and 50, so the end becomes (100,50,0). Compare.GT compares within
                // Tekla's geometric tolerance, so a tie with the current maximum does not replace
                // it.
                double distance = Distance.PointToPoint(new Point(startX, startY, startZ), point);

                if (Compare.GT(distance, max))
                {
                    endX = point.X;
                    endY = point.Y;
                    endZ = point.Z;

                    max = distance;
                }

                // The totals are accumulated in the ref variables, so callers that reuse them
                // across objects get a running total.
                sumX = sumX + point.X;
                sumY = sumY + point.Y;
                sumZ = sumZ + point.Z;
            }


            minX = sol0.MinimumPoint.X;
            minY = sol0.MinimumPoint.Y;
            minZ = sol0.MinimumPoint.Z;

            maxX = sol0.MaximumPoint.X;
            maxY = sol0.MaximumPoint.Y;
            maxZ = sol0.MaximumPoint.Z;

            // pointCount is the number of contour points, matching the number of terms added to
            // each sum.
            pointCount = ppoints.Count;
        }

        /// <summary>
        /// Like the contour plate version, except the end is simply the second contour point
        /// instead of the farthest one; the sums also add onto the caller's values.
        /// </summary>
        private void CollectPolyBeamGeometry(
            PolyBeam polyBeam1, ref double sumX, ref double sumY, ref double sumZ, ref int pointCount, ref double startX, ref double startY, ref double startZ, ref double endX,
            ref double endY, ref double endZ, ref double minX, ref double minY, ref double minZ, ref double maxX, ref double maxY, ref double maxZ)
        {
            bool selected = polyBeam1.Select();

            ArrayList ppoints = polyBeam1.Contour.ContourPoints;
            Solid sol0 = polyBeam1.GetSolid();


            for (int i = 0; i < ppoints.Count; i++)
            {
                ContourPoint point = ppoints[i] as ContourPoint;

                if (i == 0)
                {
                    startX = point.X;
                    startY = point.Y;
                    startZ = point.Z;
                }

                // With a single contour point this branch never runs, so the end keeps whatever
                // the caller passed in.
                if (i == 1)
                {
                    endX = point.X;
                    endY = point.Y;
                    endZ = point.Z;
                }

                sumX = sumX + point.X;
                sumY = sumY + point.Y;
                sumZ = sumZ + point.Z;
            }


            minX = sol0.MinimumPoint.X;
            minY = sol0.MinimumPoint.Y;
            minZ = sol0.MinimumPoint.Z;

            maxX = sol0.MaximumPoint.X;
            maxY = sol0.MaximumPoint.Y;
            maxZ = sol0.MaximumPoint.Z;

            pointCount = ppoints.Count;
        }

        /// <summary>
        /// Builds one record for a polygon weld. The weld origin is read in the global plane, and
        /// its polygon point sums are taken twice: once in the global plane and once in the weld's
        /// own coordinate system.
        /// </summary>
        private void ReportPolygonWeld(PolygonWeld pWeld1, int id)
        {
            double sumX = 0.0;
            double sumY = 0.0;
            double sumZ = 0.0;

            double sumX2 = 0.0;
            double sumY2 = 0.0;
            double sumZ2 = 0.0;

            // The caller's plane is captured before the try, so the final restore runs even when
            // the catch handles an exception.
            TransformationPlane savedPlane = model.GetWorkPlaneHandler().GetCurrentTransformationPlane();

            try
            {
                #region pointCalc
                #region coordinateFix
                // A default TransformationPlane is the global coordinate system; Select is called
                // after switching so the origin and points are read in global coordinates.
                TransformationPlane localPlane = new TransformationPlane();
                model.GetWorkPlaneHandler().SetCurrentTransformationPlane(localPlane);

                pWeld1.Select();
                CoordinateSystem cs1 = pWeld1.GetCoordinateSystem();
                double weldOrigoX = cs1.Origin.X;
                double weldOrigoY = cs1.Origin.Y;
                double weldOrigoZ = cs1.Origin.Z;
                #endregion

                // Global-coordinate sums of the polygon points; the matching count is written to
                // the record as Polygon.Points.Count.
                for (int i = 0; i < pWeld1.Polygon.Points.Count; i++)
                {
                    Point point = pWeld1.Polygon.Points[i] as Point;

                    sumX = sumX + point.X;
                    sumY = sumY + point.Y;
                    sumZ = sumZ + point.Z;
                }

                // planeSetter.Begin switches to the weld's own coordinate system, and the weld is
                // selected again because Tekla returns coordinates in the plane that is current
                // when the object is read.
                planeSetter.Begin(pWeld1.GetCoordinateSystem());

                pWeld1.Select();

                for (int i = 0; i < pWeld1.Polygon.Points.Count; i++)
                {
                    Point point = pWeld1.Polygon.Points[i] as Point;

                    sumX2 = sumX2 + point.X;
                    sumY2 = sumY2 + point.Y;
                    sumZ2 = sumZ2 + point.Z;
                }

                // planeSetter.End is reached only on the normal path; the work plane is restored
                // again after the catch.
                planeSetter.End();
                #endregion

                #region 
                // Values are copied into locals so the argument list of the format call below
                // reads in column order.
                double angleAbove = pWeld1.AngleAbove;
                double angleBelow = pWeld1.AngleBelow;
                bool aroundWeld = pWeld1.AroundWeld;
                bool connectAssemblies = pWeld1.ConnectAssemblies;
                string contourAbove = pWeld1.ContourAbove.ToString();
                string contourBelow = pWeld1.ContourBelow.ToString();
                double effectiveThroatAbove = pWeld1.EffectiveThroatAbove;
                double effectiveThroatBelow = pWeld1.EffectiveThroatBelow;
                string electrodeClassification = pWeld1.ElectrodeClassification.ToString();
                double electrodeCoefficient = pWeld1.ElectrodeCoefficient;
                double electrodeStrength = pWeld1.ElectrodeStrength;
                string finishAbove = pWeld1.FinishAbove.ToString();
                string finishBelow = pWeld1.FinishBelow.ToString();
                int idNum = pWeld1.Identifier.ID;

                // position1 receives the MASS report property. position2 is never assigned, so it
                // is written as 0.
                double position1 = 0.0;
                double position2 = 0.0;

                pWeld1.GetReportProperty("MASS", ref position1);

                int mainObject = pWeld1.MainObject.Identifier.ID;
                int secondaryObject = pWeld1.SecondaryObject.Identifier.ID;
                string nDTInspection = pWeld1.NDTInspection.ToString();
                double pitchAbove = pWeld1.PitchAbove;
                double pitchBelow = pWeld1.PitchBelow;
                string prefixAboveLine = pWeld1.PrefixAboveLine;
                string prefixBelowLine = pWeld1.PrefixBelowLine;
                string processType = pWeld1.ProcessType.ToString();
                string referenceText = pWeld1.ReferenceText;
                double rootFaceAbove = pWeld1.RootFaceAbove;
                double rootFaceBelow = pWeld1.RootFaceBelow;
                double rootOpeningAbove = pWeld1.RootOpeningAbove;
                double rootOpeningBelow = pWeld1.RootOpeningBelow;
                bool shopWeld = pWeld1.ShopWeld;
                double sizeAbove = pWeld1.SizeAbove;
                double sizeBelow = pWeld1.SizeBelow;
                
                string typeAbove = string.Empty;

                string typeAbove1 = pWeld1.TypeAbove.ToString();
                string typeBelow = pWeld1.TypeBelow.ToString();
                int weldNumber = pWeld1.WeldNumber;
                string weldNumberPrefix = pWeld1.WeldNumberPrefix;

                // weight receives the CODITEM report property as text and stays empty if the
                // property is not returned.
                string weight = string.Empty;

                pWeld1.GetReportProperty("CODITEM", ref weight);

                #region UDA
                RevisionReportParser SetTPO = new RevisionReportParser(this); 

                string UDA_Property = string.Empty;
                string isUDA = string.Empty;

                // selectedNames is rebuilt here before the attribute lookup, in the same way as in
                // ReportWeld.
                BuildRevisionList(true, true);
                if (selectedNames.Count > 0) 
                    AppendReportProperties(pWeld1, selectedNames, StringTable.Decode(1233), ref UDA_Property, ref isUDA);
                #endregion
                #endregion


                // The UDA text becomes part of the composite format string itself, so braces
                // inside it would be read as placeholders. The first argument is a decoded tag;
                // ReportWeld passes a different one with the same template. Each number is rounded
                // to six decimals, then passed through the same pair of decoded strings with
                // Replace.
                string retline = string.Format(
                StringTable.Decode(28507) + UDA_Property + StringTable.Decode(25001),

                StringTable.Decode(25542),

                weight,

                Math.Round(angleAbove, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(angleBelow, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                aroundWeld.ToString(),

                connectAssemblies.ToString(),

                contourAbove,

                contourBelow,

                Math.Round(effectiveThroatAbove, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(effectiveThroatBelow, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                electrodeClassification,

                Math.Round(electrodeCoefficient, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                electrodeStrength.ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                finishAbove,

                finishBelow,

                idNum,

                Math.Round(position1, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(position2, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                mainObject,

                secondaryObject,

                nDTInspection,

                Math.Round(pitchAbove, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(pitchBelow, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                prefixAboveLine,

                prefixBelowLine,

                processType,

                referenceText,

                Math.Round(rootFaceAbove, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(rootFaceBelow, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(rootOpeningAbove, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(rootOpeningBelow, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                shopWeld.ToString(),

                Math.Round(sizeAbove, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(sizeBelow, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                typeAbove,

                typeAbove1,

                typeBelow,

                weldNumber,

                weldNumberPrefix,

                Math.Round(weldOrigoX, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(weldOrigoY, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(weldOrigoZ, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(sumX, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(sumY, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(sumZ, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(sumX2, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(sumY2, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(sumZ2, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                pWeld1.Polygon.Points.Count,

                id,

                isUDA);
                // Runs the text built above; an exception from here or from any earlier step is
                // caught below and shown to the user.
                ExecuteSql(retline);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }

            // Puts back the plane captured at the start, after both the normal path and the
            // handled exception.
            model.GetWorkPlaneHandler().SetCurrentTransformationPlane(savedPlane);
        }

        /// <summary>
        /// Builds a record for a single weld using the same template as ReportPolygonWeld, with the
        /// weld origin read in global coordinates.
        /// </summary>
        private void ReportWeld(Weld weld1, int id)
        {
            try
            {
                // Unlike the polygon version, the saved plane is fetched inside the try, so it is
                // only restored on the normal path.
                TransformationPlane savedPlane = model.GetWorkPlaneHandler().GetCurrentTransformationPlane();

                TransformationPlane localPlane = new TransformationPlane();
                bool done = model.GetWorkPlaneHandler().SetCurrentTransformationPlane(localPlane);

                weld1.Select();

                CoordinateSystem cs1 = weld1.GetCoordinateSystem();

                double weldOrigoX = cs1.Origin.X;
                double weldOrigoY = cs1.Origin.Y;
                double weldOrigoZ = cs1.Origin.Z;

                // The caller's plane is restored right after the origin is read, and the weld is
                // selected again so the remaining properties are read in that plane.
                model.GetWorkPlaneHandler().SetCurrentTransformationPlane(savedPlane);
                weld1.Select();


                #region 
                double angleAbove = weld1.AngleAbove;
                double angleBelow = weld1.AngleBelow;
                bool aroundWeld = weld1.AroundWeld;
                bool connectAssemblies = weld1.ConnectAssemblies;
                string contourAbove = weld1.ContourAbove.ToString();
                string contourBelow = weld1.ContourBelow.ToString();
                double effectiveThroatAbove = weld1.EffectiveThroatAbove;
                double effectiveThroatBelow = weld1.EffectiveThroatBelow;
                string electrodeClassification = weld1.ElectrodeClassification.ToString();
                double electrodeCoefficient = weld1.ElectrodeCoefficient;
                double electrodeStrength = weld1.ElectrodeStrength;
                string finishAbove = weld1.FinishAbove.ToString();
                string finishBelow = weld1.FinishBelow.ToString();
                int idNum = weld1.Identifier.ID;

                double height = 0.0;
                double length = 0.0;

                // height receives the WELD_LENGTH report property and length receives
                // WELD_SECTION_AREA; both stay 0 if the property is not returned.
                weld1.GetReportProperty("WELD_LENGTH", ref height);
                weld1.GetReportProperty("WELD_SECTION_AREA", ref length);

                int mainObject = weld1.MainObject.Identifier.ID;
                int secondaryObject = weld1.SecondaryObject.Identifier.ID;
                string nDTInspection = weld1.NDTInspection.ToString();
                double pitchAbove = weld1.PitchAbove;
                double pitchBelow = weld1.PitchBelow;
                string prefixAboveLine = weld1.PrefixAboveLine;
                string prefixBelowLine = weld1.PrefixBelowLine;
                string processType = weld1.ProcessType.ToString();
                string referenceText = weld1.ReferenceText;
                double rootFaceAbove = weld1.RootFaceAbove;
                double rootFaceBelow = weld1.RootFaceBelow;
                double rootOpeningAbove = weld1.RootOpeningAbove;
                double rootOpeningBelow = weld1.RootOpeningBelow;
                bool shopWeld = weld1.ShopWeld;
                double sizeAbove = weld1.SizeAbove;
                double sizeBelow = weld1.SizeBelow;

                // In both weld methods an empty string is written before the actual TypeAbove
                // text, so the two records keep the same column order.
                string typeAbove1 = string.Empty; 

                string typeAbove = weld1.TypeAbove.ToString();
                string typeBelow = weld1.TypeBelow.ToString();
                int weldNumber = weld1.WeldNumber;
                string weldNumberPrefix = weld1.WeldNumberPrefix;

                string weight = string.Empty;

                weld1.GetReportProperty("CODITEM", ref weight);


                #region UDA
                RevisionReportParser SetTPO = new RevisionReportParser(this); 

                string UDA_Property = string.Empty;
                string isUDA = string.Empty;

                BuildRevisionList(true, true);
                if (selectedNames.Count > 0)
                    AppendReportProperties(weld1, selectedNames, StringTable.Decode(1233), ref UDA_Property, ref isUDA);
                #endregion

                #endregion


                // Same template and tag pattern as the polygon weld. The seven zeros fill the
                // positions where the polygon weld writes its six point sums and its point count.
                string retline = string.Format(
                StringTable.Decode(28507) + UDA_Property + StringTable.Decode(25001),

                StringTable.Decode(25580),

                weight,

                Math.Round(angleAbove, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(angleBelow, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                aroundWeld.ToString(),

                connectAssemblies.ToString(),

                contourAbove,

                contourBelow,

                Math.Round(effectiveThroatAbove, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(effectiveThroatBelow, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                electrodeClassification,

                Math.Round(electrodeCoefficient, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                electrodeStrength.ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                finishAbove,

                finishBelow,

                idNum,

                Math.Round(height, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(length, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                mainObject,

                secondaryObject,

                nDTInspection,

                Math.Round(pitchAbove, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(pitchBelow, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                prefixAboveLine,

                prefixBelowLine,

                processType,

                referenceText,

                Math.Round(rootFaceAbove, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(rootFaceBelow, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(rootOpeningAbove, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(rootOpeningBelow, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                shopWeld.ToString(),

                Math.Round(sizeAbove, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(sizeBelow, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                typeAbove1,

                typeAbove,

                typeBelow,

                weldNumber,

                weldNumberPrefix,

                Math.Round(weldOrigoX, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(weldOrigoY, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                Math.Round(weldOrigoZ, 6).ToString().Replace(StringTable.Decode(20156), StringTable.Decode(7786)),

                0, 0, 0, 0, 0, 0, 0,

                id,

                isUDA);
                // Runs the weld text; any failure while building or running it goes to the message
                // box below.
                ExecuteSql(retline);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }



        #endregion

    }
}
