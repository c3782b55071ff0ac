// Example host of the 003 connection plug-in: does what the host program does for one connection
// between two picked beams, and no more.
using System;
using System.Collections.Generic;
using System.Reflection;
using CS_Part_to_part_fitting;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Plugins;

internal static class Program
{
    private static int Main()
    {
        Model model = new Model();
        // Two beams that meet end to end at J at 120 degrees.
        Point joint = new Point(0, 3000, 0);
        Beam primary = NewBeam(new Point(0, 0, 0), joint);
        Beam secondary = NewBeam(joint, new Point(2598.08, 4500, 0));

        // The connection's attributes as the dialog applied them; unset ones get the host's defaults.
        Dictionary<string, object> attributes = new Dictionary<string, object>
        {
            { "ConnectionType", 0 }, { "Gap", 10.0 }, { "CBFittingWhichEdge", 1 },
        };
        StructuresData data = new StructuresData();
        foreach (FieldInfo field in typeof(StructuresData).GetFields())
        {
            StructuresFieldAttribute name = (StructuresFieldAttribute)field.GetCustomAttribute(typeof(StructuresFieldAttribute));
            object value;
            if (!attributes.TryGetValue(name.AttributeName, out value))
            {
                value = field.FieldType == typeof(int) ? int.MinValue : field.FieldType == typeof(double) ? (object)(double)int.MinValue : string.Empty;
            }
            field.SetValue(data, value);
        }

        CS_Part_to_part_fitting_Net_j003Plugin plugin = new CS_Part_to_part_fitting_Net_j003Plugin(data);
        plugin.Primary = primary.Identifier;
        plugin.Secondaries = new List<Identifier> { secondary.Identifier };
        // The host runs the plug-in in the connection's plane, its origin at the joint.
        WorkPlaneHandler handler = model.GetWorkPlaneHandler();
        handler.SetCurrentTransformationPlane(new TransformationPlane(new CoordinateSystem(joint, new Vector(1, 0, 0), new Vector(0, 1, 0))));
        bool result = plugin.Run();
        handler.SetCurrentTransformationPlane(new TransformationPlane());
        Console.WriteLine("Run returned " + result);

        int count = 0;
        foreach (Beam beam in new[] { primary, secondary })
        {
            foreach (ModelObject child in beam.GetBooleans())
            {
                Console.WriteLine("  " + child.GetType().Name + " on beam " + beam.Identifier.ID);
                count++;
            }
            foreach (ModelObject child in beam.GetWelds())
            {
                Console.WriteLine("  " + child.GetType().Name + " on beam " + beam.Identifier.ID);
                count++;
            }
        }
        Console.WriteLine(count + " objects inserted" + (count == 0 ? " (the licence check at the top of Run refused)" : string.Empty));

        // The licence check has started its serial-number window on a thread of its own; the host
        // would keep running, this example ends here.
        Environment.Exit(0);
        return 0;
    }

    private static Beam NewBeam(Point start, Point end)
    {
        Beam beam = new Beam(start, end);
        beam.Profile.ProfileString = "200*200";
        beam.Insert();
        return beam;
    }
}
