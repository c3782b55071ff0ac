using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using Tekla.Structures.CustomPropertyPlugin;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace Apps.Tests
{
    /// <summary>
    /// The host's part for the 002 tests: composes the built CustomTeklaVariables.dll with MEF from
    /// the test folder, indexes the exports by their CustomProperty metadata, and inserts objects
    /// into the stand-in model.
    /// </summary>
    internal static class CustomPropertiesHost
    {
        internal static readonly string Folder = Path.GetDirectoryName(new Uri(typeof(CustomPropertiesHost).Assembly.CodeBase).LocalPath);

        private static readonly Lazy<Dictionary<string, ICustomPropertyPlugin>> plugins = new Lazy<Dictionary<string, ICustomPropertyPlugin>>(() =>
        {
            // The host's settings: the model folder (attributes/) and XSDATADIR (CMPRP/SCRATCH/).
            Environment.SetEnvironmentVariable("TS_MODEL_PATH", Folder);
            Environment.SetEnvironmentVariable("XSDATADIR", Folder);
            CompositionContainer container = new CompositionContainer(new DirectoryCatalog(Folder, "CustomTeklaVariables.dll"));
            return container.GetExports<ICustomPropertyPlugin, IDictionary<string, object>>()
                .ToDictionary(export => (string)export.Metadata["CustomProperty"], export => export.Value);
        });

        internal static string Text(string name, ModelObject item) => plugins.Value[name].GetStringProperty(item.Identifier.ID);

        internal static double Number(string name, ModelObject item) => plugins.Value[name].GetDoubleProperty(item.Identifier.ID);

        internal static ICustomPropertyPlugin Get(string name) => plugins.Value[name];

        internal static Beam Beam(double x1, double y1, double z1, double x2, double y2, double z2, string profile = "300*200")
        {
            Beam beam = new Beam(new Point(x1, y1, z1), new Point(x2, y2, z2));
            beam.Profile.ProfileString = profile;
            beam.Insert();
            return beam;
        }

        internal static ContourPlate Plate(string name, string profile, params double[] xy)
        {
            ContourPlate plate = new ContourPlate { Name = name };
            plate.Profile.ProfileString = profile;
            for (int index = 0; index + 1 < xy.Length; index += 2)
            {
                plate.AddContourPoint(new ContourPoint(new Point(xy[index], xy[index + 1], 0), null));
            }
            plate.Insert();
            return plate;
        }

        /// <summary>
        /// A fitting at x across the beam along global X, turned by the given angle about Z.
        /// </summary>
        internal static void Fitting(Beam beam, double x, double degrees)
        {
            double angle = degrees * Math.PI / 180;
            Fitting fitting = new Fitting { Father = beam };
            fitting.Plane.Origin = new Point(x, 0, 0);
            fitting.Plane.AxisX = new Vector(Math.Sin(angle), Math.Cos(angle), 0);
            fitting.Plane.AxisY = new Vector(0, 0, 1);
            fitting.Insert();
        }

        /// <summary>
        /// Straight bars along X from x 100 to 2900 at z 0, repeated along Y every 100 from y.
        /// </summary>
        internal static RebarGroup Bars(Part father, string size, int count, double y)
        {
            RebarGroup group = new RebarGroup { Father = father, Size = size, Grade = "B500B" };
            Polygon shape = new Polygon();
            shape.Points.Add(new Point(100, y, 0));
            shape.Points.Add(new Point(2900, y, 0));
            group.Polygons.Add(shape);
            group.StartPoint = new Point(100, y, 0);
            group.EndPoint = new Point(100, y + (count - 1) * 100, 0);
            group.Spacings.Add(100.0);
            group.Insert();
            return group;
        }
    }
}
