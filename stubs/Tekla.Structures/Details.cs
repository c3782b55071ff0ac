// Stand-in for the Tekla Structures API (not the real product): cuts, fittings, custom parts, seams, reference models, pours.
using System;
using System.Collections;
using System.Collections.Generic;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class BooleanPart : ModelObject
    {
        public enum BooleanTypeEnum
        {
            BOOLEAN_CUT,
        }

        public BooleanTypeEnum Type { get; set; }
        public ModelObject Father { get; set; }

        internal override bool IsChildOf(int id)
        {
            return Is(Father, id) || base.IsChildOf(id);
        }

        public Part OperativePart { get; set; }

        public bool SetOperativePart(Part part)
        {
            OperativePart = part;
            return true;
        }
    }

    public class Fitting : ModelObject
    {
        public ModelObject Father { get; set; }

        internal override bool IsChildOf(int id)
        {
            return Is(Father, id) || base.IsChildOf(id);
        }

        public Plane Plane { get; set; }

        public Fitting()
        {
            Plane = new Plane();
        }
    }

    public class CutPlane : ModelObject
    {
        public ModelObject Father { get; set; }

        internal override bool IsChildOf(int id)
        {
            return Is(Father, id) || base.IsChildOf(id);
        }

        public Plane Plane { get; set; }

        public CutPlane()
        {
            Plane = new Plane();
        }
    }

    public class CustomPart : ModelObject
    {
        private Point startPoint = new Point();
        private Point endPoint = new Point();

        public bool SetInputPositions(Point start, Point end)
        {
            startPoint = start;
            endPoint = end;
            return true;
        }

        public bool GetStartAndEndPositions(ref Point start, ref Point end)
        {
            start = new Point(startPoint);
            end = new Point(endPoint);
            return true;
        }
    }

    public class Seam : ModelObject
    {
        private Point startPoint = new Point();
        private Point endPoint = new Point();

        public bool SetInputPositions(Point start, Point end)
        {
            startPoint = start;
            endPoint = end;
            return true;
        }

        public bool GetStartAndEndPositions(ref Point start, ref Point end)
        {
            start = new Point(startPoint);
            end = new Point(endPoint);
            return true;
        }
    }

    public class ReferenceModel : ModelObject
    {
        public string Filename { get; set; }
    }

    public class ReferenceModelObject : ModelObject
    {
    }

    public class PourObject : ModelObject
    {
        public int Class { get; set; }
    }
}
