using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.Linq;
using Tekla.Structures.CustomPropertyPlugin;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace CustomPropertyHost
{
    /// <summary>
    /// Does the host's part for the 002 custom properties: puts a few objects into the model,
    /// composes CustomTeklaVariables.dll with MEF, indexes the exports by their CustomProperty
    /// metadata and prints the string and double value of each requested CUSTOM.* name for each
    /// object (all names when none is given).
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // The host's settings: the model folder (its attributes folder holds the plate filter)
            // and XSDATADIR (CMPRP/SCRATCH holds the brick rules).
            SetIfMissing("TS_MODEL_PATH", folder);
            SetIfMissing("XSDATADIR", folder);

            Dictionary<string, int> objects = InsertObjects();
            // A wrong id, to show what each property gives for it.
            objects.Add("no such object", 999999);

            CompositionContainer container = new CompositionContainer(new DirectoryCatalog(folder, "CustomTeklaVariables.dll"));
            Dictionary<string, ICustomPropertyPlugin> plugins = container.GetExports<ICustomPropertyPlugin, IDictionary<string, object>>()
                .ToDictionary(export => (string)export.Metadata["CustomProperty"], export => export.Value);
            IEnumerable<string> names = args.Length > 0 ? args : plugins.Keys.OrderBy(name => name, StringComparer.Ordinal);

            foreach (KeyValuePair<string, int> item in objects)
            {
                Console.WriteLine(item.Key + " (id " + item.Value + ")");
                foreach (string name in names)
                {
                    Console.WriteLine("  " + name + " = " + Value(plugins, name, item.Value));
                }
            }
        }

        private static string Value(Dictionary<string, ICustomPropertyPlugin> plugins, string name, int id)
        {
            ICustomPropertyPlugin plugin;
            if (!plugins.TryGetValue(name, out plugin))
            {
                return "(no such property)";
            }
            try
            {
                return "\"" + plugin.GetStringProperty(id) + "\" / " + plugin.GetDoubleProperty(id).ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception exception)
            {
                return "(" + exception.GetType().Name + ")";
            }
        }

        private static Dictionary<string, int> InsertObjects()
        {
            Dictionary<string, int> objects = new Dictionary<string, int>();

            // A beam along X whose end is cut by a fitting skewed 30 degrees about Z, with a
            // boolean cut carrying the cutback UDAs, and the UDAs/report values of CS_LEVEL and ACN.
            Beam beam = new Beam(new Point(0, 0, 0), new Point(4000, 0, 0));
            beam.Profile.ProfileString = "300*200";
            beam.Name = "BEAM";
            beam.AssemblyNumber.Prefix = "B";
            beam.Insert();
            beam.SetUserProperty("ASSEMBLY_POS", "7");
            beam.SetUserProperty("RETAINING.BOTH_WALLS_BOTTOM_OFFSET", 150.0);
            beam.SetUserProperty("RETAINING.MAX_SLOPE_BOTTOM_OFFSET", 25.5);
            double angle = 30 * Math.PI / 180;
            Fitting fitting = new Fitting { Father = beam };
            fitting.Plane.Origin = new Point(3900, 0, 0);
            fitting.Plane.AxisX = new Vector(Math.Sin(angle), Math.Cos(angle), 0);
            fitting.Plane.AxisY = new Vector(0, 0, 1);
            fitting.Insert();
            Beam cutter = new Beam(new Point(1000, 0, 100), new Point(1200, 0, 100));
            cutter.Profile.ProfileString = "100*300";
            cutter.Insert();
            BooleanPart cut = new BooleanPart { Father = beam, OperativePart = cutter, Type = BooleanPart.BooleanTypeEnum.BOOLEAN_CUT };
            cut.Insert();
            cut.SetUserProperty("WN_VARIABLE", 25.0);
            cut.SetUserProperty("STRING", "TOP");
            objects.Add("beam with an end fitting", beam.Identifier.ID);

            // A clockwise 200 x 200 contour plate named as in the plate filter.
            ContourPlate plate = new ContourPlate { Name = "PLATE" };
            plate.Profile.ProfileString = "PL200";
            foreach (Point point in new[] { new Point(0, 2000, 0), new Point(0, 2200, 0), new Point(200, 2200, 0), new Point(200, 2000, 0) })
            {
                plate.AddContourPoint(new ContourPoint(point, null));
            }
            plate.Insert();
            objects.Add("contour plate", plate.Identifier.ID);

            // A slab with a group of five 12 mm bars.
            Beam slab = new Beam(new Point(0, 5000, 0), new Point(3000, 5000, 0));
            slab.Profile.ProfileString = "200*1000";
            slab.Insert();
            RebarGroup group = new RebarGroup { Father = slab, Size = "12", Grade = "B500B" };
            Polygon shape = new Polygon();
            shape.Points.Add(new Point(100, 4600, 0));
            shape.Points.Add(new Point(2900, 4600, 0));
            group.Polygons.Add(shape);
            group.StartPoint = new Point(100, 4600, 0);
            group.EndPoint = new Point(100, 5400, 0);
            group.Spacings.Add(200.0);
            group.Insert();
            objects.Add("part with a rebar group", slab.Identifier.ID);
            objects.Add("rebar group", group.Identifier.ID);
            return objects;
        }

        private static void SetIfMissing(string name, string value)
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(name)))
            {
                Environment.SetEnvironmentVariable(name, value);
            }
        }
    }
}
