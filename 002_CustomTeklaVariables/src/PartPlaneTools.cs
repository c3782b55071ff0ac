/*
 * Converts a part, given by its ID, into a position or a rotation angle measured in a reference
 * coordinate system belonging to the outermost assembly that contains it. Each public method
 * climbs from the part's assembly to the top assembly and takes that assembly's main part as the
 * reference. It then gets the reference system in one of two ways. It either reads nine cached
 * COORD_* style user properties from that main part, or it builds the system in Calc_pltCS from
 * the solid extents of every part in the assembly tree, and writes the result back as a cache when
 * the part carries Dir_Rotate. The point or axis is read while that system is active on a
 * SetPlane. SetPlane Begin and End calls are nested and must stay balanced, and the methods call
 * Select on model objects between steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Geometry3d;
using pelnovel;

/// <summary>
/// 最上位アセンブリの基準座標系を基準に、部材の座標・回転角度を計算するユーティリティクラス
/// </summary>
internal class PartPlaneTools
{
    #region 基準座標系での部材座標

    /// <summary>
    /// 自部材の中心（GLOBAL_CENTER）を、最上位アセンブリの基準座標系で表した座標を返す。
    /// </summary>
    /// <param name="partId">自部材ID</param>
    /// <returns>基準座標系での中心座標</returns>
    internal static Point GetAssemblyOriginPoint(int partId)
    {
        // Returns the default Point (0,0,0) when partId does not select a Part; otherwise the
        // result is the part's GLOBAL_CENTER read under the reference system.
        Model model = new Model();
        Point ptLocal = new Point();

        ModelObject selectedObject = model.SelectModelObject(new Identifier(partId));
        if (selectedObject is Part partA)
        {
            // GetAssembly gives the part's own assembly, and GetDrawingAssembly then climbs to the
            // outermost one. That assembly's main part anchors every coordinate below.
            Assembly topAssembly = partA.GetAssembly();

            // This method opens two Begin levels, this one and Begin(csRef), which the two End
            // calls at the end close.
            SetPlane setPlane = new SetPlane(model);
            setPlane.Begin();

            topAssembly.Select();
            topAssembly = PartPlaneTools.GetDrawingAssembly(topAssembly);
            topAssembly.Select();
            Part refPart = topAssembly.GetMainPart() as Part;
            refPart.Select();

            // 自部材のグローバル中心を取得
            partA.Select();
            // Each coordinate stays 0 if its GLOBAL_CENTER report property cannot be read.
            double gx = 0, gy = 0, gz = 0;
            partA.GetReportProperty("GLOBAL_CENTER_X", ref gx);
            partA.GetReportProperty("GLOBAL_CENTER_Y", ref gy);
            partA.GetReportProperty("GLOBAL_CENTER_Z", ref gz);
            Tekla.Structures.Geometry3d.Point localOrigin = new Tekla.Structures.Geometry3d.Point(gx, gy, gz);
            // localOrigin is handed to setPlane before any plane change, and the copy returned
            // from it is taken only after Begin(csRef).
            setPlane.Add(localOrigin);

            // 参照部材のCoordinateSystemをユーザー属性から取得
            CoordinateSystem csRef = new CoordinateSystem();
            string buf = string.Empty;
            // Only COORD_ORG_X decides the branch. If it reads, the other eight values are taken
            // as stored, and any that are missing keep their default component.
            if (refPart.GetUserProperty("COORD_ORG_X", ref csRef.Origin.X))
            {
                refPart.GetUserProperty("COORD_ORG_Y", ref csRef.Origin.Y);
                refPart.GetUserProperty("COORD_ORG_Z", ref csRef.Origin.Z);
                refPart.GetUserProperty("COORD_AX_X", ref csRef.AxisX.X);
                refPart.GetUserProperty("COORD_AX_Y", ref csRef.AxisX.Y);
                refPart.GetUserProperty("COORD_AX_Z", ref csRef.AxisX.Z);
                refPart.GetUserProperty("COORD_AY_X", ref csRef.AxisY.X);
                refPart.GetUserProperty("COORD_AY_Y", ref csRef.AxisY.Y);
                refPart.GetUserProperty("COORD_AY_Z", ref csRef.AxisY.Z);
            }
            else
            {
                // The reference part's local X axis picks the construction. Calc_pltCS gets
                // isXZDir true when Compare.ZR holds for AxisX.Z, and false when it holds for
                // AxisX.X. If neither holds, csRef stays the default-constructed system.
                CoordinateSystem csMain = refPart.GetCoordinateSystem();
                if (Compare.ZR(csMain.AxisX.Z))
                {
                    csRef = PartPlaneTools.Calc_pltCS(setPlane, topAssembly, csMain, localOrigin, true);
                }
                else if (Compare.ZR(csMain.AxisX.X))
                {
                    csRef = PartPlaneTools.Calc_pltCS(setPlane, topAssembly, csMain, localOrigin, false);
                }

                // Dir_Rotate is read only to test that the part has it, and buf is not used
                // afterwards. When it is present, csRef is stored in the nine properties, so a
                // later call on this reference part takes the cached branch above.
                if (partA.GetUserProperty("Dir_Rotate", ref buf))
                {
                    refPart.SetUserProperty("COORD_ORG_X", csRef.Origin.X);
                    refPart.SetUserProperty("COORD_ORG_Y", csRef.Origin.Y);
                    refPart.SetUserProperty("COORD_ORG_Z", csRef.Origin.Z);
                    refPart.SetUserProperty("COORD_AX_X", csRef.AxisX.X);
                    refPart.SetUserProperty("COORD_AX_Y", csRef.AxisX.Y);
                    refPart.SetUserProperty("COORD_AX_Z", csRef.AxisX.Z);
                    refPart.SetUserProperty("COORD_AY_X", csRef.AxisY.X);
                    refPart.SetUserProperty("COORD_AY_Y", csRef.AxisY.Y);
                    refPart.SetUserProperty("COORD_AY_Z", csRef.AxisY.Z);
                }
            }

            // The copy of localOrigin is made while csRef is the active plane.
            setPlane.Begin(csRef);
            ptLocal = new Point(localOrigin);
            setPlane.End();
            setPlane.End();
        }

        return ptLocal;
    }

    /// <summary>
    /// 自部材のソリッド頂点の平均座標を、最上位アセンブリの基準座標系で表した座標を返す。
    /// </summary>
    /// <param name="partId">自部材ID</param>
    /// <returns>基準座標系での中心座標</returns>
    internal static Point GetPartOriginPoint(int partId)
    {
        // Follows the same flow as GetAssemblyOriginPoint, but the point is the mean of the part's
        // solid vertices rather than its GLOBAL_CENTER report values.
        Model model = new Model();
        Point ptLocal = new Point();

        ModelObject selectedObject = model.SelectModelObject(new Identifier(partId));
        if (selectedObject is Part tempPart)
        {
            Assembly topAssembly = tempPart.GetAssembly();

            SetPlane setPlane = new SetPlane(model);
            setPlane.Begin();

            topAssembly.Select();
            topAssembly = PartPlaneTools.GetDrawingAssembly(topAssembly);
            topAssembly.Select();
            Part mainPart = topAssembly.GetMainPart() as Part;
            mainPart.Select();

            // 自部材のソリッド頂点の平均点
            CoordinateSystem csLocal = new CoordinateSystem();
            tempPart.Select();
            // The mean comes from GetSolidPoints, where a vertex counts once per face loop it
            // belongs to, so shared corners weigh more than they would in a plain corner average.
            Point localCenter = GetAveragePoint(GetSolidPoints(tempPart));
            setPlane.Add(localCenter);

            // 参照部材のCoordinateSystem
            string buf = string.Empty;
            if (mainPart.GetUserProperty("COORD_ORG_X", ref csLocal.Origin.X))
            {
                mainPart.GetUserProperty("COORD_ORG_Y", ref csLocal.Origin.Y);
                mainPart.GetUserProperty("COORD_ORG_Z", ref csLocal.Origin.Z);
                mainPart.GetUserProperty("COORD_AX_X", ref csLocal.AxisX.X);
                mainPart.GetUserProperty("COORD_AX_Y", ref csLocal.AxisX.Y);
                mainPart.GetUserProperty("COORD_AX_Z", ref csLocal.AxisX.Z);
                mainPart.GetUserProperty("COORD_AY_X", ref csLocal.AxisY.X);
                mainPart.GetUserProperty("COORD_AY_Y", ref csLocal.AxisY.Y);
                mainPart.GetUserProperty("COORD_AY_Z", ref csLocal.AxisY.Z);
            }
            else
            {
                // The same axis test as in GetAssemblyOriginPoint applies, but the solid-vertex
                // mean is passed to Calc_pltCS as the centre point.
                CoordinateSystem temCS = mainPart.GetCoordinateSystem();
                if (Compare.ZR(temCS.AxisX.Z))
                {
                    csLocal = Calc_pltCS(setPlane, topAssembly, temCS, localCenter, true);
                }
                else if (Compare.ZR(temCS.AxisX.X))
                {
                    csLocal = Calc_pltCS(setPlane, topAssembly, temCS, localCenter, false);
                }

                // Caches csLocal on the main part only when this part has Dir_Rotate; otherwise
                // the system is recomputed on every call.
                if (tempPart.GetUserProperty("Dir_Rotate", ref buf))
                {
                    mainPart.SetUserProperty("COORD_ORG_X", csLocal.Origin.X);
                    mainPart.SetUserProperty("COORD_ORG_Y", csLocal.Origin.Y);
                    mainPart.SetUserProperty("COORD_ORG_Z", csLocal.Origin.Z);
                    mainPart.SetUserProperty("COORD_AX_X", csLocal.AxisX.X);
                    mainPart.SetUserProperty("COORD_AX_Y", csLocal.AxisX.Y);
                    mainPart.SetUserProperty("COORD_AX_Z", csLocal.AxisX.Z);
                    mainPart.SetUserProperty("COORD_AY_X", csLocal.AxisY.X);
                    mainPart.SetUserProperty("COORD_AY_Y", csLocal.AxisY.Y);
                    mainPart.SetUserProperty("COORD_AY_Z", csLocal.AxisY.Z);
                }
            }

            setPlane.Begin(csLocal);
            ptLocal = new Point(localCenter);
            setPlane.End();
            setPlane.End();
        }

        return ptLocal;
    }

    /// <summary>
    /// 自部材の中心（GLOBAL_CENTER）を、最大X位置へ移動した基準座標系で表した座標を返す。
    /// </summary>
    /// <param name="partId">自部材ID</param>
    /// <returns>基準座標系での中心座標</returns>
    internal static Point GetAssemblyOriginPointAlternate(int partId)
    {
        // Follows the same flow as GetAssemblyOriginPoint with two differences. The nine cache
        // keys come from MessageStrings.bcn, and Calc_pltCS is called with isTop true, which moves
        // the computed origin along its X axis.
        Model model = new Model();
        Point ptLocal = new Point();

        ModelObject selectedObject = model.SelectModelObject(new Identifier(partId));
        if (selectedObject is Part partA)
        {
            Assembly topAssembly = partA.GetAssembly();

            SetPlane setPlane = new SetPlane(model);
            setPlane.Begin();

            topAssembly.Select();
            topAssembly = PartPlaneTools.GetDrawingAssembly(topAssembly);
            topAssembly.Select();
            Part refPart = topAssembly.GetMainPart() as Part;
            refPart.Select();

            // 自部材のグローバル中心を取得
            partA.Select();
            double gx = 0, gy = 0, gz = 0;
            partA.GetReportProperty("GLOBAL_CENTER_X", ref gx);
            partA.GetReportProperty("GLOBAL_CENTER_Y", ref gy);
            partA.GetReportProperty("GLOBAL_CENTER_Z", ref gz);
            Tekla.Structures.Geometry3d.Point localOrigin = new Tekla.Structures.Geometry3d.Point(gx, gy, gz);
            setPlane.Add(localOrigin);

            // 参照部材のCoordinateSystemをユーザー属性から取得
            CoordinateSystem csRef = new CoordinateSystem();
            string buf = string.Empty;
            // Reading and writing both use the same nine bcn keys in the same order. A system
            // cached here is therefore found again only under those keys, not under the COORD_*
            // names.
            if (refPart.GetUserProperty(MessageStrings.bcn(33295), ref csRef.Origin.X))
            {
                refPart.GetUserProperty(MessageStrings.bcn(33340), ref csRef.Origin.Y);
                refPart.GetUserProperty(MessageStrings.bcn(33321), ref csRef.Origin.Z);
                refPart.GetUserProperty(MessageStrings.bcn(33238), ref csRef.AxisX.X);
                refPart.GetUserProperty(MessageStrings.bcn(33218), ref csRef.AxisX.Y);
                refPart.GetUserProperty(MessageStrings.bcn(33230), ref csRef.AxisX.Z);
                refPart.GetUserProperty(MessageStrings.bcn(33274), ref csRef.AxisY.X);
                refPart.GetUserProperty(MessageStrings.bcn(33254), ref csRef.AxisY.Y);
                refPart.GetUserProperty(MessageStrings.bcn(33170), ref csRef.AxisY.Z);
            }
            else
            {
                CoordinateSystem csMain = refPart.GetCoordinateSystem();
                if (Compare.ZR(csMain.AxisX.Z))
                {
                    // The trailing true is isTop, so the returned origin sits at the assembly's
                    // maximum X inside the computed system, with axes rebuilt through points 100
                    // units along X and Y.
                    csRef = PartPlaneTools.Calc_pltCS(setPlane, topAssembly, csMain, localOrigin, true, true);
                }
                else if (Compare.ZR(csMain.AxisX.X))
                {
                    csRef = PartPlaneTools.Calc_pltCS(setPlane, topAssembly, csMain, localOrigin, false, true);
                }

                if (partA.GetUserProperty("Dir_Rotate", ref buf))
                {
                    refPart.SetUserProperty(MessageStrings.bcn(33295), csRef.Origin.X);
                    refPart.SetUserProperty(MessageStrings.bcn(33340), csRef.Origin.Y);
                    refPart.SetUserProperty(MessageStrings.bcn(33321), csRef.Origin.Z);
                    refPart.SetUserProperty(MessageStrings.bcn(33238), csRef.AxisX.X);
                    refPart.SetUserProperty(MessageStrings.bcn(33218), csRef.AxisX.Y);
                    refPart.SetUserProperty(MessageStrings.bcn(33230), csRef.AxisX.Z);
                    refPart.SetUserProperty(MessageStrings.bcn(33274), csRef.AxisY.X);
                    refPart.SetUserProperty(MessageStrings.bcn(33254), csRef.AxisY.Y);
                    refPart.SetUserProperty(MessageStrings.bcn(33170), csRef.AxisY.Z);
                }
            }

            setPlane.Begin(csRef);
            ptLocal = new Point(localOrigin);
            setPlane.End();
            setPlane.End();
        }

        return ptLocal;
    }

    #endregion

    #region 基準座標系での回転角度

    /// <summary>
    /// 基準座標系のX軸に対する自部材のX軸（コンタープレートは最長辺）の回転角度（度）を返す。
    /// </summary>
    /// <param name="partId">自部材ID</param>
    /// <param name="isReverse">true の場合 360 - 角度 を返す</param>
    internal static double GetRotationAngle(int partId, bool isReverse = false)
    {
        // The result is 0 when partId does not select a Part, or the stored or computed angle
        // otherwise, with isReverse applied in every case.
        Model model = new Model();
        double angle = 0d;

        ModelObject selectedObject = model.SelectModelObject(new Identifier(partId));
        if (selectedObject is Part)
        {
            // A value readable under the MessageStrings.bcn(33182) key skips all geometry. The
            // angle computed below is never written to that key.
            if (!selectedObject.GetUserProperty(MessageStrings.bcn(33182), ref angle))
            {
                Part partA = selectedObject as Part;
                Assembly topAssembly = partA.GetAssembly();

                SetPlane setPlane = new SetPlane(model);
                setPlane.Begin();

                topAssembly.Select();
                topAssembly = PartPlaneTools.GetDrawingAssembly(topAssembly);
                topAssembly.Select();
                Part refPart = topAssembly.GetMainPart() as Part;
                refPart.Select();

                // refPart (参照部材) の座標系
                CoordinateSystem temCS = new CoordinateSystem();
                partA.Select();
                // The solid-vertex mean serves only as the centre point that Calc_pltCS uses when
                // choosing among its candidate systems.
                Point localCenter = GetAveragePoint(GetSolidPoints(partA));
                setPlane.Add(localCenter);

                string temString = string.Empty;
                if (refPart.GetUserProperty("COORD_ORG_X", ref temCS.Origin.X))
                {
                    refPart.GetUserProperty("COORD_ORG_Y", ref temCS.Origin.Y);
                    refPart.GetUserProperty("COORD_ORG_Z", ref temCS.Origin.Z);
                    refPart.GetUserProperty("COORD_AX_X", ref temCS.AxisX.X);
                    refPart.GetUserProperty("COORD_AX_Y", ref temCS.AxisX.Y);
                    refPart.GetUserProperty("COORD_AX_Z", ref temCS.AxisX.Z);
                    refPart.GetUserProperty("COORD_AY_X", ref temCS.AxisY.X);
                    refPart.GetUserProperty("COORD_AY_Y", ref temCS.AxisY.Y);
                    refPart.GetUserProperty("COORD_AY_Z", ref temCS.AxisY.Z);
                }
                else
                {
                    CoordinateSystem temCS2 = refPart.GetCoordinateSystem();
                    if (Compare.ZR(temCS2.AxisX.Z))
                    {
                        temCS = Calc_pltCS(setPlane, topAssembly, temCS2, localCenter, true);
                    }
                    else if (Compare.ZR(temCS2.AxisX.X))
                    {
                        temCS = Calc_pltCS(setPlane, topAssembly, temCS2, localCenter, false);
                    }

                    if (partA.GetUserProperty("Dir_Rotate", ref temString))
                    {
                        refPart.SetUserProperty("COORD_ORG_X", temCS.Origin.X);
                        refPart.SetUserProperty("COORD_ORG_Y", temCS.Origin.Y);
                        refPart.SetUserProperty("COORD_ORG_Z", temCS.Origin.Z);
                        refPart.SetUserProperty("COORD_AX_X", temCS.AxisX.X);
                        refPart.SetUserProperty("COORD_AX_Y", temCS.AxisX.Y);
                        refPart.SetUserProperty("COORD_AX_Z", temCS.AxisX.Z);
                        refPart.SetUserProperty("COORD_AY_X", temCS.AxisY.X);
                        refPart.SetUserProperty("COORD_AY_Y", temCS.AxisY.Y);
                        refPart.SetUserProperty("COORD_AY_Z", temCS.AxisY.Z);
                    }
                }

                // Everything from here to the two End calls reads geometry in temCS, so temV is
                // that system's X axis.
                setPlane.Begin(temCS);
                Vector temV = new Vector(1, 0, 0);
                partA.Select();

                // コンタープレートの場合は最長辺の方向をX軸とする
                Vector axisXTemp;
                // For a contour plate, its longest contour edge stands in for the X axis. Other
                // parts use the X axis of their own coordinate system.
                if (partA is ContourPlate cpPart)
                {
                    axisXTemp = Get_Contour_AxisX(cpPart.Contour);
                }
                else
                {
                    axisXTemp = partA.GetCoordinateSystem().AxisX;
                }
                // Zeroing Z projects the axis onto the reference XY plane, so only the turn about
                // the reference Z axis is measured.
                axisXTemp.Z = 0d;

                angle = CalcAngle(temV, axisXTemp);
                setPlane.End();
                setPlane.End();
                // Selects the part again after both planes are closed.
                partA.Select();
            }
        }

        // Example: a stored or computed 30 becomes 330, and 0 becomes 360 because no wrap is
        // applied here.
        if (isReverse)
        {
            angle = 360d - angle;
        }

        return angle;
    }

    /// <summary>
    /// 基準ベクトルから対象ベクトルへの角度（0～360度）を返す
    /// </summary>
    private static double CalcAngle(Vector axisRef, Vector axisTarget)
    {
        // For axisRef (1,0,0) the perpendicular is (0,-1,0). The angle to it tells which side of
        // axisRef the target lies on, which GetAngleBetween alone cannot, since it only spans 0 to
        // 180.
        double perpAngle = new Vector(axisRef.Y, -axisRef.X, 0d).GetAngleBetween(axisTarget) * Constants.RAD_TO_DEG;
        double angle = axisRef.GetAngleBetween(axisTarget) * Constants.RAD_TO_DEG;
        double result;

        // Example with axisRef (1,0,0): a target (0,-1,0) lies 0 from the perpendicular and 90
        // from axisRef, and this branch turns that into 270. A target (0,1,0) lies 180 from the
        // perpendicular and is returned as 90 by the else branch.
        if (Compare.LE(perpAngle, 90d))
        {
            result = 360d - angle;
            // A target along axisRef would give 360, which is folded to 0 so that results stay
            // within 0 up to but not including 360.
            if (Compare.EQ(result, 360d))
            {
                result = 0d;
            }
        }
        else
        {
            if (Compare.EQ(angle, 180d))
            {
                angle = 360d - angle;
            }
            result = angle;
        }

        return result;
    }

    /// <summary>
    /// コンターの最長辺の方向ベクトルを返す
    /// </summary>
    private static Vector Get_Contour_AxisX(Contour contour)
    {
        Vector axisX = new Vector();
        // double.MinValue is the most negative double, below any edge length, so the first edge is
        // the starting candidate.
        double maxLength = double.MinValue;

        // An empty contour skips the loop and returns the default new Vector().
        for (int i = 0; i < contour.ContourPoints.Count; i++)
        {
            Point ptStart;
            Point ptEnd;
            // Edge i runs from point i to point i+1, and the last edge closes back to point 0, so
            // n contour points give n edges.
            if (i != contour.ContourPoints.Count - 1)
            {
                ptStart = contour.ContourPoints[i] as Point;
                ptEnd = contour.ContourPoints[i + 1] as Point;
            }
            else
            {
                ptStart = contour.ContourPoints[i] as Point;
                ptEnd = contour.ContourPoints[0] as Point;
            }

            double length = Geo.GetDistanceBeetveenTwoPoints3D(ptStart, ptEnd);
            if (Compare.GT(length, maxLength))
            {
                maxLength = length;
                // The direction is end minus start, so its sign follows the order of the contour
                // points.
                axisX = new Vector(ptEnd - ptStart);
            }
        }

        return axisX;
    }

    #endregion

    #region 以下は補助メソッド: バウンディングボックス取得やベクトル類の補助計算

    /// <summary>
    /// 点リストの平均座標を返す
    /// </summary>
    private static Point GetAveragePoint(List<Point> points)
    {
        Point center = new Point();
        double sumX = 0d;
        double sumY = 0d;
        double sumZ = 0d;

        // An empty list returns the default Point (0,0,0). Example: (0,0,0) and (2,4,6) average to
        // (1,2,3).
        if (points.Count > 0)
        {
            foreach (Point p in points)
            {
                sumX += p.X;
                sumY += p.Y;
                sumZ += p.Z;
            }
            sumX /= points.Count;
            sumY /= points.Count;
            sumZ /= points.Count;
            center = new Point(sumX, sumY, sumZ);
        }

        return center;
    }

    /// <summary>
    /// 部材ソリッドの全頂点を返す
    /// </summary>
    private static List<Point> GetSolidPoints(Part part)
    {
        List<Point> points = new List<Point>();
        // Walks face, then loop, then vertex of the NORMAL solid, skipping null faces and loops.
        Tekla.Structures.Solid.FaceEnumerator faceEnum = part.GetSolid(Solid.SolidCreationTypeEnum.NORMAL).GetFaceEnumerator();

        while (faceEnum.MoveNext())
        {
            Tekla.Structures.Solid.Face face = faceEnum.Current;
            if (face == null)
            {
                continue;
            }

            Tekla.Structures.Solid.LoopEnumerator loopEnum = face.GetLoopEnumerator();
            while (loopEnum.MoveNext())
            {
                Tekla.Structures.Solid.Loop loop = loopEnum.Current;
                if (loop == null)
                {
                    continue;
                }

                Tekla.Structures.Solid.VertexEnumerator vertexEnum = loop.GetVertexEnumerator();
                while (vertexEnum.MoveNext())
                {
                    Point vertex = vertexEnum.Current;
                    if (vertex != null)
                    {
                        // No de-duplication is done, so a corner shared by three faces is added
                        // three times.
                        points.Add(vertex);
                    }
                }
            }
        }

        return points;
    }

    /// <summary>
    /// アセンブリ全部材の範囲から基準座標系を組み立てる
    /// </summary>
    internal static CoordinateSystem Calc_pltCS(SetPlane setPlane, Assembly assembly, CoordinateSystem csp, Point orgPoint, bool isXZDir, bool isTop = false)
    {
        // csp is the reference main part's own system. Part extents are gathered under it so the
        // first axis choice follows that part's orientation.
        List<Part> partList = new List<Part>();
        setPlane.Begin(csp);
        // CollectParts fills partList depth-first, starting with the top assembly and its main
        // part.
        CollectParts(partList, assembly);

        AABB maxMinP = Calc_pltCS_Top_Cal_func(partList);
        Point ptMaxPart = maxMinP.MaxPoint;
        Point ptMinPart = maxMinP.MinPoint;

        Point ptB;
        // With isXZDir, ptB shares Y and Z with the max corner, so ptMaxPart − ptB spans only the
        // box's X extent.
        if (isXZDir)
        {
            ptB = new Point(ptMinPart.X, ptMaxPart.Y, ptMaxPart.Z);
        }
        else
        {
            // Otherwise ptA differs from the max corner only in Z and ptB only in Y. When
            // Compare.GE holds for the Z extent against the Y extent, ptA replaces ptB.
            Point ptA = new Point(ptMaxPart.X, ptMaxPart.Y, ptMinPart.Z);
            ptB = new Point(ptMaxPart.X, ptMinPart.Y, ptMaxPart.Z);
            if (Compare.GE(
                Geo.GetDistanceBeetveenTwoPoints3D(ptA, ptMaxPart),
                Geo.GetDistanceBeetveenTwoPoints3D(ptB, ptMaxPart)
            ))
            {
                ptB = ptA;
            }
        }

        // The three points are passed to setPlane, and v1 and v2 are formed only after this End.
        setPlane.Add(ptMaxPart, ptMinPart, ptB);
        setPlane.End();

        Point pt0 = new Point(0, 0, 0);
        // v1 becomes the trial X axis, with world-up (0,0,1) as Y. v2 is its reverse, offered to
        // Calc_func_pltCS_local as the alternative X direction.
        Vector v1 = new Vector(ptMaxPart - ptB);
        Vector v2 = new Vector(ptB - ptMaxPart);

        CoordinateSystem retCS = new CoordinateSystem(pt0, v1, new Vector(0, 0, 1));

        List<Point> solidPoints;
        // Yields four candidate origins on the min-Y face of the parts' box in retCS, plus two
        // extreme points per part for the containment test.
        List<Point> pointList = Calc_CSP_Cal_func(setPlane, retCS, partList, out solidPoints);
        // retCS is replaced only if some candidate passes Calc_func_pltCS_check.
        Calc_func_pltCS_local(setPlane, ref retCS, v2, pointList, solidPoints, orgPoint);

        if (isTop)
        {
            setPlane.Begin(retCS);
            // Only the X of the maximum corner is kept, so the new origin lies on retCS's X axis
            // at the far end of the parts.
            pt0 = new Point(Calc_pltCS_Top_Cal_func(partList).MaxPoint.X, 0, 0);
            Point ptT0 = new Point(pt0.X + 100, 0, 0);
            Point ptT1 = new Point(pt0.X, 100, 0);
            setPlane.Add(pt0, ptT0, ptT1);
            setPlane.End();

            // Axes are rebuilt from the points 100 units along X and Y, which set directions only;
            // the length 100 itself carries no meaning.
            retCS = new CoordinateSystem(pt0, new Vector(ptT0 - pt0), new Vector(ptT1 - pt0));
        }

        return retCS;
    }

    /// <summary>
    /// 候補原点ごとに2方向の座標系を試し、全頂点が正側に入るもののうち中心点のZが最大のものを採用する
    /// </summary>
    internal static void Calc_func_pltCS_local(SetPlane setp, ref CoordinateSystem csp, Vector axisYOrg, List<Point> pointList, List<Point> solidPoints, Point orgP)
    {
        List<Point> centerPointList = new List<Point>();
        List<Vector> axisXV = new List<Vector>();
        List<double> distX = new List<double>();
        // maxVal starts at -1, so an entry must exceed -1 to be picked. Ties keep the first
        // candidate because the test is strict.
        int maxIndex = -1;
        double maxVal = -1d;

        foreach (Point pt in pointList)
        {
            // Each candidate origin is tried with the current X axis and then with axisYOrg as X,
            // both keeping csp.AxisY, so four origins give up to eight candidates.
            CoordinateSystem testCS = new CoordinateSystem(pt, csp.AxisX, csp.AxisY);
            Calc_func_pltCS_check(setp, pt, testCS, solidPoints, centerPointList, axisXV, distX, orgP);
            testCS = new CoordinateSystem(pt, axisYOrg, csp.AxisY);
            Calc_func_pltCS_check(setp, pt, testCS, solidPoints, centerPointList, axisXV, distX, orgP);
        }

        // The three lists grow together in Calc_func_pltCS_check, so index k refers to the same
        // candidate in all of them.
        for (int k = 0; k < distX.Count; k++)
        {
            if (distX[k] > maxVal)
            {
                maxIndex = k;
                maxVal = distX[k];
            }
        }

        if (maxIndex > -1)
        {
            // The chosen system keeps csp.AxisY, so only its origin and X axis change.
            csp = new CoordinateSystem(centerPointList[maxIndex], axisXV[maxIndex], csp.AxisY);
        }
    }

    /// <summary>
    /// 座標系 csp で全頂点の X/Y/Z が 0 以上なら候補として登録する
    /// </summary>
    private static void Calc_func_pltCS_check(SetPlane setp, Point orgPoint, CoordinateSystem csp, List<Point> solidPoints, List<Point> centerPointList, List<Vector> axisXV, List<double> distX, Point centerPoint)
    {
        // The check reads solidPoints while csp is active and closes the plane before returning.
        setp.Begin(csp);
        // An empty solidPoints makes Enumerable.Min throw InvalidOperationException.
        if (Compare.GE(solidPoints.Min(p => p.X), 0d)
            && Compare.GE(solidPoints.Min(p => p.Y), 0d)
            && Compare.GE(solidPoints.Min(p => p.Z), 0d))
        {
            centerPointList.Add(orgPoint);
            axisXV.Add(csp.AxisX);
            // The score recorded for a passing candidate is the Z of centerPoint, not anything
            // about the candidate origin itself.
            distX.Add(centerPoint.Z);
        }
        setp.End();
    }

    /// <summary>
    /// 座標系 csp で見た部材範囲の下面側の頂点リストを返す
    /// </summary>
    private static List<Point> Calc_CSP_Cal_func(SetPlane setp, CoordinateSystem csp, List<Part> partList, out List<Point> solidPoints)
    {
        List<Point> temList = new List<Point>();
        setp.Begin(csp);
        // Both the box and solidPoints are computed while csp is active, and solidPoints is passed
        // to setp before the corner list is built.
        AABB aabb = Calc_pltCS_Cal_func(partList, out solidPoints);
        setp.Add(solidPoints);

        // The four corners all take the box's minimum Y, combining min and max X with min and max
        // Z.
        temList.Add(new Point(aabb.MinPoint.X, aabb.MinPoint.Y, aabb.MinPoint.Z));
        temList.Add(new Point(aabb.MinPoint.X, aabb.MinPoint.Y, aabb.MaxPoint.Z));
        temList.Add(new Point(aabb.MaxPoint.X, aabb.MinPoint.Y, aabb.MinPoint.Z));
        temList.Add(new Point(aabb.MaxPoint.X, aabb.MinPoint.Y, aabb.MaxPoint.Z));
        setp.Add(temList);
        setp.End();

        return temList;
    }

    /// <summary>
    /// アセンブリとそのサブアセンブリの部材を再帰的に集める
    /// </summary>
    private static void CollectParts(List<Part> partList, Assembly assembly)
    {
        // Sub-assemblies are fetched before Select, and each one is visited after its parent's
        // parts are added.
        ArrayList subAssemblies = assembly.GetSubAssemblies();
        assembly.Select();
        AddAssemblyParts(assembly, partList);

        foreach (Assembly subAssembly in subAssemblies)
        {
            CollectParts(partList, subAssembly);
        }
    }

    /// <summary>
    /// アセンブリのメイン部材と二次部材をリストに加える（重複なし）
    /// </summary>
    private static void AddAssemblyParts(Assembly assembly, List<Part> partList)
    {
        // Contains<ModelObject> is LINQ's Contains with the default equality for ModelObject. The
        // main part is added only if it is a Part.
        if (!partList.Contains<ModelObject>(assembly.GetMainPart()))
        {
            if (assembly.GetMainPart() is Part)
            {
                partList.Add(assembly.GetMainPart() as Part);
            }
        }

        // Secondaries that are not Part, for example other model object types, are skipped.
        foreach (ModelObject secondary in assembly.GetSecondaries())
        {
            if (secondary is Part && !partList.Contains<ModelObject>(secondary))
            {
                partList.Add(secondary as Part);
            }
        }
    }

    /// <summary>
    /// 最上位のアセンブリを返す
    /// </summary>
    private static Assembly GetDrawingAssembly(Assembly assembly)
    {
        assembly.Select();

        Assembly current;
        Assembly parent = assembly;
        // Climbs through GetAssembly until it yields null, and returns the last non-null assembly,
        // which may be the input itself.
        do
        {
            current = parent;
            parent = current.GetAssembly();
        }
        while (parent != null);

        return current;
    }

    /// <summary>
    /// 部材ソリッドの範囲から AABB を作り、各ソリッドの最大・最小点も返す
    /// </summary>
    internal static AABB Calc_pltCS_Cal_func(List<Part> partList, out List<Point> refOrgPoints)
    {
        AABB retAABB = new AABB();
        // The box starts inverted, with MaxValue minima and MinValue maxima, and that inverted box
        // is what an empty partList returns.
        retAABB.MinPoint = new Point(double.MaxValue, double.MaxValue, double.MaxValue);
        retAABB.MaxPoint = new Point(double.MinValue, double.MinValue, double.MinValue);
        refOrgPoints = new List<Point>();

        foreach (Part temPart in partList)
        {
            temPart.Select();
            Solid temSolid = temPart.GetSolid();
            // Two points are added per part, maximum then minimum, in partList order.
            refOrgPoints.Add(new Point(temSolid.MaximumPoint));
            refOrgPoints.Add(new Point(temSolid.MinimumPoint));

            // 各座標比較
            if (Compare.GT(temSolid.MaximumPoint.X, retAABB.MaxPoint.X)) retAABB.MaxPoint.X = temSolid.MaximumPoint.X;
            if (Compare.GT(temSolid.MaximumPoint.Y, retAABB.MaxPoint.Y)) retAABB.MaxPoint.Y = temSolid.MaximumPoint.Y;
            if (Compare.GT(temSolid.MaximumPoint.Z, retAABB.MaxPoint.Z)) retAABB.MaxPoint.Z = temSolid.MaximumPoint.Z;

            if (Compare.LT(temSolid.MinimumPoint.X, retAABB.MinPoint.X)) retAABB.MinPoint.X = temSolid.MinimumPoint.X;
            if (Compare.LT(temSolid.MinimumPoint.Y, retAABB.MinPoint.Y)) retAABB.MinPoint.Y = temSolid.MinimumPoint.Y;
            if (Compare.LT(temSolid.MinimumPoint.Z, retAABB.MinPoint.Z)) retAABB.MinPoint.Z = temSolid.MinimumPoint.Z;
        }

        return retAABB;
    }

    /// <summary>
    /// 部材ソリッドの範囲から AABB を作る
    /// </summary>
    internal static AABB Calc_pltCS_Top_Cal_func(List<Part> partList)
    {
        // Gives the same box as Calc_pltCS_Cal_func but without the per-part point list. Each part
        // is selected before its solid is read.
        AABB temAABB = new AABB();
        temAABB.MinPoint = new Point(double.MaxValue, double.MaxValue, double.MaxValue);
        temAABB.MaxPoint = new Point(double.MinValue, double.MinValue, double.MinValue);

        foreach (Part p in partList)
        {
            p.Select();
            Solid temSolid = p.GetSolid();

            if (Compare.GT(temSolid.MaximumPoint.X, temAABB.MaxPoint.X)) temAABB.MaxPoint.X = temSolid.MaximumPoint.X;
            if (Compare.GT(temSolid.MaximumPoint.Y, temAABB.MaxPoint.Y)) temAABB.MaxPoint.Y = temSolid.MaximumPoint.Y;
            if (Compare.GT(temSolid.MaximumPoint.Z, temAABB.MaxPoint.Z)) temAABB.MaxPoint.Z = temSolid.MaximumPoint.Z;

            if (Compare.LT(temSolid.MinimumPoint.X, temAABB.MinPoint.X)) temAABB.MinPoint.X = temSolid.MinimumPoint.X;
            if (Compare.LT(temSolid.MinimumPoint.Y, temAABB.MinPoint.Y)) temAABB.MinPoint.Y = temSolid.MinimumPoint.Y;
            if (Compare.LT(temSolid.MinimumPoint.Z, temAABB.MinPoint.Z)) temAABB.MinPoint.Z = temSolid.MinimumPoint.Z;
        }

        return temAABB;
    }

    #endregion
}
