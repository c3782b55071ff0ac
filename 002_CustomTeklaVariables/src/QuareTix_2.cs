/*
 * Holds the data of one bar piece of a reinforcement, filled in through public setters after
 * construction. Two pieces are equal when Tools.AreVectorsParallel accepts their directions and
 * their diameter and count match exactly. BarPieceComparer applies that rule in hashed
 * collections.
 */
using System;
using System.Collections.Generic;
using Tekla.Structures;
using Tekla.Structures.Model;
using CustomPropertiesDiameters;
using Tekla.Structures.Geometry3d;

class BarPiece : IEquatable<BarPiece>
{
    private LineSegment baseLine;
    private int count;
    private List<Point> points;
    private double length;
    private Vector direction;
    private RebarGeometry geometry;
    private Identifier identifier;
    private double spacing;
    private LineSegment segment;
    private double diameter;
    private Reinforcement reinforcement;

    public BarPiece(Reinforcement reinforcement)
    {
        // A piece always has its reinforcement, since null is rejected here. Points starts as an
        // empty list and baseLine as a default segment.
        Reinforcement = reinforcement ?? throw new ArgumentNullException(MessageStrings.bcn(33656));
        Points = new List<Point>();
        baseLine = new LineSegment();
    }

    public int Count
    {
        get
        {
            return count;
        }
        set
        {
            count = value;
        }
    }

    public List<Point> Points
    {
        // The getter is private, so callers can replace the point list but not read it.
        private get
        {
            return points;
        }
        set
        {
            points = value;
        }
    }

    public double Length
    {
        get
        {
            return length;
        }
        set
        {
            length = value;
        }
    }

    public Vector Direction
    {
        get
        {
            return direction;
        }
        set
        {
            direction = value;
        }
    }

    public RebarGeometry Geometry
    {
        get
        {
            return geometry;
        }
        set
        {
            geometry = value;
        }
    }

    public Identifier Identifier
    {
        get
        {
            return identifier;
        }
        set
        {
            identifier = value;
        }
    }

    public double Spacing
    {
        get
        {
            return spacing;
        }
        set
        {
            spacing = value;
        }
    }

    public LineSegment Segment
    {
        get
        {
            return segment;
        }
        set
        {
            segment = value;
        }
    }

    public double Diameter
    {
        get
        {
            return diameter;
        }
        set
        {
            diameter = value;
        }
    }

    public Reinforcement Reinforcement
    {
        get
        {
            return reinforcement;
        }
        set
        {
            reinforcement = value;
        }
    }

    public bool Equals(BarPiece other)
    {
        // Diameter uses exact double equality, so 12.0 and 12.0000001 differ, and Count must match
        // too. Direction is only tested for parallelism.
        return Tools.AreVectorsParallel(Direction, other.Direction) && Diameter.Equals(other.Diameter) && Count.Equals(other.Count);
    }
}

class BarPieceComparer : IEqualityComparer<BarPiece>
{
    public bool Equals(BarPiece x, BarPiece y)
    {
        return x.Equals(y);
    }

    public int GetHashCode(BarPiece obj)
    {
        // A constant hash puts every piece in the same bucket. Distinct, grouping or dictionaries
        // therefore decide duplicates through pairwise Equals alone, comparing each new piece
        // against every stored one.
        return 1;
    }
}
