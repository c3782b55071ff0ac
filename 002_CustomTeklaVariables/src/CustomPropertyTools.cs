using System;
using System.Collections.Generic;
using System.Linq;
using static pelnovel.Constants;
using pelnovel.Extensions;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

/// <summary>
/// Class for grouping denoting groups of parallel planes. Stores plane and list of all rebars which can be in plane.
/// </summary>
internal class PlaneGroup
{
    //Plane coresponding to the group.
    private GeometricPlane plane;
    //All rebars belonging to the group.
    private List<BarPiece> allRebarsinGroup;

    /// <summary>
    /// Initializes a new instance of the <see cref="PlaneGroup"/> class.
    /// </summary>
    /// <param name="plane">The plane.</param>
    /// <param name="allRebarsinGroup">All rebarsin group.</param>
    public PlaneGroup(GeometricPlane plane, List<BarPiece> allRebarsinGroup)
    {
        if (plane == null)
        {
            throw new ArgumentNullException("plane");
        }

        if (allRebarsinGroup == null)
        {
            throw new ArgumentNullException("allRebarsinGroup");
        }

        this.Items = allRebarsinGroup;
        this.Plane = plane;
    }

    /// <summary>
    /// Gets the plane.
    /// </summary>
    /// <value>The plane.</value>
    public GeometricPlane Plane
    {
        get { return this.plane; }
        private set { this.plane = value; }
    }

    /// <summary>
    /// Gets all rebars in the group.
    /// </summary>
    /// <value>All rebars in the group.</value>
    public List<BarPiece> Items
    {
        get { return this.allRebarsinGroup; }
        private set { this.allRebarsinGroup = value; }
    }
}

/// <summary>
/// Class used to check if two plane groups can be treated as the same plane
/// </summary>
internal class PlaneGroupComparer : IEqualityComparer<PlaneGroup>
{
    /// <summary>
    /// Check if two plane groups can be treated as the same plane.
    /// </summary>
    /// <param name="x">The x.</param>
    /// <param name="y">The y.</param>
    /// <returns></returns>
    public bool Equals(PlaneGroup x, PlaneGroup y)
    {
        bool result = false;

        // Groups with non-parallel normals are never merged; result stays false.
        if (CustomPropertiesDiameters.Tools.AreVectorsParallel(x.Plane.Normal, y.Plane.Normal))
        {
            //Check if parallel rebars direction are the same.
            bool areRebarsDirectionsParallel = CustomPropertiesDiameters.Tools.AreVectorsParallel(x.Items.First().Direction, y.Items.First().Direction);

            double firstToSecondPointDistance = CalculateDistanceBetweenTwoParallelPlanes(x.Plane, y.Plane);

            // Half the sum of the two diameters, e.g. diameters 12 and 16 give 14 * 0.5 = 7.
            double averageRebarsRadiusValue = (x.Items.First().Diameter + y.Items.First().Diameter) * 0.5;

            //Check if planes are close enough to be treated as on the same plane. Tolerance for checking is averageRebarsRadiusValue. 
            bool areOnSamePlane = firstToSecondPointDistance.LessThan(averageRebarsRadiusValue, Tolerance.Hundredths);

            if (areRebarsDirectionsParallel)
            {
                //For parallel rebars check if distance between planes plus smaller radius is not greater than bigger radius + distance between planes tolerance in bars group. Planes will be or may be treated as merged (Tekla will not make another plane in such conditions). 
                double maxPlaneTolerance = Math.Max(x.Items.First().Diameter, y.Items.First().Diameter) * 0.5;
                double additionPlaneTolerance = Math.Min(x.Items.First().Diameter, y.Items.First().Diameter) * 0.5;

                double bothPlanesDistanceLenth = firstToSecondPointDistance + additionPlaneTolerance;

                double PlaneListCompareAddingValue = maxPlaneTolerance + CustomPropertiesDiameters.Tools.BarsPlanessInMeshDistanceTolerance;
                result = bothPlanesDistanceLenth.LessOrEqual(PlaneListCompareAddingValue, Tolerance.Hundredths);
            }
            else
            {
                bool isInMeshTolerance;
                // For crossing bars, a gap at or above the average radius still counts as one
                // plane when it exceeds that radius by no more than the mesh tolerance.
                if (firstToSecondPointDistance.GreaterOrEqual(averageRebarsRadiusValue, Tolerance.Hundredths))
                {
                    isInMeshTolerance = Math.Abs(averageRebarsRadiusValue - firstToSecondPointDistance).LessOrEqual(CustomPropertiesDiameters.Tools.BarsPlanessInMeshDistanceTolerance, Tolerance.Hundredths);
                }
                else
                {
                    isInMeshTolerance = false;
                }

                // Non-short-circuit OR; both operands are already computed, so the result equals
                // using ||.
                result = areOnSamePlane | isInMeshTolerance;
            }
        }
        return result;
    }

    /// <summary>
    /// Gets the hash code.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <returns></returns>
    public int GetHashCode(PlaneGroup obj)
    {
        // A constant hash sends every pair to Equals, which hash-based LINQ operators need because
        // tolerance equality cannot be hashed consistently; lookups become linear.
        return 1;
    }

    /// <summary>
    /// Calculates the distance between two parallel planes.
    /// </summary>
    /// <param name="plane1">The plane1.</param>
    /// <param name="plane2">The plane2.</param>
    /// <returns>Distance value</returns>
    private double CalculateDistanceBetweenTwoParallelPlanes(GeometricPlane plane1, GeometricPlane plane2)
    {
        if (plane1 == null)
        {
            throw new ArgumentNullException("plane 1");
        }

        if (plane2 == null)
        {
            throw new ArgumentNullException("plane 2");
        }
        // Projecting both origins onto the unit normal of the first plane gives each plane's
        // signed offset; this is valid only because callers pass planes already found parallel.
        var normal = plane1.Normal.GetNormal();
        double plane1OriginDistance = normal.Dot(new Vector(plane1.Origin));
        double plane2OriginDistance = normal.Dot(new Vector(plane2.Origin));
        return Math.Abs(plane1OriginDistance - plane2OriginDistance);
    }
}

/// <summary>
/// Orders planes by weighted angles between their normals and the global axes.
/// </summary>
internal class PlaneNormalComparer : IComparer<GeometricPlane>
{
    private Vector Xvektor;
    private Vector Yvektor;
    private Vector Zvektor;
    /// <summary>
    /// The weights make the angle to X dominate, then Y, then Z, so planes sort mainly by their
    /// tilt from the X axis.
    /// </summary>
    private double IxWeight = 100000;
    private double IyWeight = 100;
    private double IzWeight = 1;

    /// <summary>
    /// Initializes a new instance of the <see cref="PlaneNormalComparer"/> class.
    /// </summary>
    public PlaneNormalComparer()
    {
        this.Xvektor = new Vector(1.0, 0.0, 0.0);
        this.Yvektor = new Vector(0.0, 1.0, 0.0);
        this.Zvektor = new Vector(0.0, 0.0, 1.0);
    }
    int IComparer<GeometricPlane>.Compare(GeometricPlane x, GeometricPlane y)
    {
        double xS = this.weightValue(x);
        double yS = this.weightValue(y);
        // Math.Sign turns the weight difference into -1, 0 or 1 without the truncation an int cast
        // would cause.
        return Math.Sign(xS - yS);
    }

    private double weightValue(GeometricPlane plane)
    {
        double angleX = plane.Normal.GetAngleBetween(this.Xvektor) * this.IxWeight;
        double angleY = plane.Normal.GetAngleBetween(this.Yvektor) * this.IyWeight;
        double angleZ = plane.Normal.GetAngleBetween(this.Zvektor) * this.IzWeight;
        return angleX + angleY + angleZ;
    }
}

internal class PlaneToleranceComparer : IEqualityComparer<GeometricPlane>
{
    double pointTolerance;

    public bool Equals(GeometricPlane x, GeometricPlane y)
    {
        var isPointOnPlaneParallel = CustomPropertiesDiameters.Tools.AreVectorsParallel(x.Normal, y.Normal);

        // The non-short-circuit & evaluates the point test even when the normals are not parallel.
        return isPointOnPlaneParallel & CustomPropertiesDiameters.Tools.IsPointNearPlane(x, y.Origin, pointTolerance);
    }

    public int GetHashCode(GeometricPlane obj)
    {
        // This hash is the object's own hash, so hash-based operators only call Equals for
        // colliding hashes and tolerant matches between separate instances can be missed.
        return obj.GetHashCode();
    }
}

/// <summary>
/// Treats two line segments as equal when they are parallel and lie on the same line within the tolerance.
/// </summary>
internal class LineSegmentOverlapComparer : IEqualityComparer<LineSegment>
{
    private readonly double distanceTolerance;

    public LineSegmentOverlapComparer(double distanceTolerance)
    {
        // Abs keeps a negative tolerance from making every comparison fail.
        this.distanceTolerance = Math.Abs(distanceTolerance);
    }

    public LineSegmentOverlapComparer()
    {
        this.distanceTolerance = 0d;
    }

    public bool Equals(LineSegment x, LineSegment y)
    {
        return IsSameSegment(x, y);
    }

    public int GetHashCode(LineSegment obj)
    {
        // Constant hash for the same reason as in PlaneGroupComparer: tolerance-based equality
        // cannot give stable hashes.
        return 1;
    }

    public bool IsSameSegment(LineSegment first, LineSegment second)
    {
        bool areParallel = CustomPropertiesDiameters.Tools.AreVectorsParallel(new Vector(first.Point2 - first.Point1), new Vector(second.Point2 - second.Point1));
        // Distances are measured to the infinite line through the first segment, so the two
        // segments need not overlap along its length to count as equal.
        double startPointDistance = pelnovel.Geo.GetDistancePointFromLine(second.Point1, new Line(first.Point1, first.Point2));
        double endPointDistance = pelnovel.Geo.GetDistancePointFromLine(second.Point2, new Line(first.Point1, first.Point2));
        // Equal end distances together with parallel directions put the second segment on one
        // line; the last term limits how far that line may be from the first.
        return areParallel & startPointDistance.Same(endPointDistance, Tolerance.Hundredths) & startPointDistance.LessOrEqual(this.distanceTolerance, Tolerance.Hundredths);
    }
}

/// <summary>
/// Orders line segments by their length.
/// </summary>
internal class LineSegmentLengthComparer : IComparer<LineSegment>
{
    public int Compare(LineSegment x, LineSegment y)
    {
        if (x == null)
        {
            throw new ArgumentNullException(nameof(x));
        }

        if (y == null)
        {
            throw new ArgumentNullException(nameof(y));
        }

        double firstLength = pelnovel.Geo.GetDistanceBeetveenTwoPoints3D(x.Point1, x.Point2);
        double secondLength = pelnovel.Geo.GetDistanceBeetveenTwoPoints3D(y.Point1, y.Point2);
        return Math.Sign(firstLength - secondLength);
    }
}

/// <summary>
/// Treats two line segments as equal when their directions are parallel.
/// </summary>
internal class LineSegmentDirectionComparer : IEqualityComparer<LineSegment>
{
    public bool Equals(LineSegment x, LineSegment y)
    {
        return CustomPropertiesDiameters.Tools.AreVectorsParallel(new Vector(x.Point2 - x.Point1), new Vector(y.Point2 - y.Point1));
    }

    public int GetHashCode(LineSegment obj)
    {
        int hash = 3;
        Vector direction = new Vector(obj.Point2 - obj.Point1).GetNormal();
        // Unit components lie in -1 to 1, so the int cast yields 0 except for axis-aligned
        // directions, where it yields 1; antiparallel directions, which Equals treats as equal,
        // get the same hash.
        return hash * (5 + (int)Math.Abs(direction.X)) * (5 + (int)Math.Abs(direction.Y)) * (5 + (int)Math.Abs(direction.Z));
    }
}
