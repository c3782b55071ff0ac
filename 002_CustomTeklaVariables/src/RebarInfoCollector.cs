/*
 * Expands each reinforcement into one BarPiece per rebar geometry, recording diameter, shape
 * points, length, longest side and unit direction, and returns all pieces as one flat list. Each
 * new piece is checked against the pieces already collected, so the result depends on the order of
 * the input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using pelnovel.Extensions;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;

/// <summary>
/// Class responsible for getting geometry info about reinforcements.
/// </summary>
class RebarInfoCollector
{
    /// <summary>
    /// Method responsible for getting info about every reinforcement.
    /// </summary>
    /// <param name="reinforcements">Reinforcements selected in asemblies</param>
    /// <returns>List of all reinforcement geometry info</returns>
    public List<BarPiece> CollectRebarInfos(IEnumerable<Reinforcement> reinforcements)
    {
        if (reinforcements == null)
        {
            throw new ArgumentNullException("reinforecements");
        }

        var generalList = new List<BarPiece>();

        reinforcements.ForEach(reinforcement =>
        {
            var rebarList = reinforcement.GetRebarGeometries(false);

            for (int i = 0; i < rebarList.Count; i++)
            {
                var info = new BarPiece(reinforcement)
                {
                    Identifier = reinforcement.Identifier,
                    Geometry = rebarList[i] as RebarGeometry,
                    Diameter = (rebarList[i] as RebarGeometry).Diameter,
                    Points = (rebarList[i] as RebarGeometry).Shape.Points.Cast<Point>().ToList(),
                    Length = pelnovel.ModelTools.GetRebarLength(rebarList[i] as RebarGeometry, true),
                    Segment = CustomPropertiesDiameters.Tools.GetLongestRebarGeometrySide(rebarList[i] as RebarGeometry)
                };

                // The direction runs from the first to the second point of the longest side,
                // scaled to unit length.
                info.Direction = new Vector(info.Segment.Point2 - info.Segment.Point1).GetNormal();

                // With the default zero tolerance, this matches only an earlier longest side that
                // is parallel and lies on the same line, within hundredths.
                var isAnyParallel = generalList.Select(obj => obj.Segment).Contains(info.Segment, new LineSegmentOverlapComparer());
                var isAnyParallelToVectorDirection = generalList.Where((obj) => obj.Equals(info));

                // A piece is dropped only when both checks match; otherwise it is added.
                if (!isAnyParallel || !isAnyParallelToVectorDirection.Any())
                {
                    generalList.Add(info);
                }
            };
        });
        return generalList;
    }
}
