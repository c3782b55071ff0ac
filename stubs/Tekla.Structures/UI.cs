// Stand-in for the Tekla Structures API (not the real product): the user interface; what would be shown is recorded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model.UI
{
    public class Color
    {
        public double Red { get; set; }
        public double Green { get; set; }
        public double Blue { get; set; }

        public Color()
        {
        }

        public Color(double red, double green, double blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2}", Red, Green, Blue);
        }
    }

    public enum TemporaryTransparency
    {
        VISIBLE,
        SEMITRANSPARENT,
        TRANSPARENT,
        HIDDEN,
    }

    // The UI selection of the model.
    public class ModelObjectSelector
    {
        public bool Select(ArrayList objects)
        {
            lock (ModelStore.Lock)
            {
                ModelStore.Selection.Clear();
                ModelStore.Selection.AddRange(objects.OfType<ModelObject>().Select(o => ModelStore.Find(o.Identifier)).Where(o => o != null));
            }
            Events.RaiseSelectionChange();
            return true;
        }

        public ModelObjectEnumerator GetSelectedObjects()
        {
            List<ModelObject> selected;
            lock (ModelStore.Lock)
            {
                selected = ModelStore.Selection.Select(o => o.Identifier).ToList().Select(ModelStore.Find).Where(o => o != null).ToList();
            }
            return new ModelObjectEnumerator(selected);
        }
    }

    // The user's picks are the objects selected in the model; with nothing selected the pick is cancelled.
    public class Picker
    {
        public enum PickObjectsEnum
        {
            PICK_N_OBJECTS,
        }

        public ModelObjectEnumerator PickObjects(PickObjectsEnum type, string prompt)
        {
            // Tekla waits for the user to pick in the model; this stub only records the prompt and
            // returns the current selection.
            ModelStore.Record("PickObjects " + prompt);
            ModelObjectEnumerator selected = new ModelObjectSelector().GetSelectedObjects();
            if (selected.GetSize() == 0)
            {
                throw new ApplicationException("User interrupt");
            }
            return selected;
        }
    }

    public static class ModelObjectVisualization
    {
        public static bool ClearAllTemporaryStates()
        {
            // These methods, like DrawText and ZoomToBoundingBox below, only record the call here;
            // Tekla changes the open views.
            ModelStore.Record("ClearAllTemporaryStates");
            return true;
        }

        public static bool SetTransparencyForAll(TemporaryTransparency transparency)
        {
            ModelStore.Record("SetTransparencyForAll " + transparency);
            return true;
        }

        public static bool SetTransparency(List<ModelObject> objects, TemporaryTransparency transparency)
        {
            ModelStore.Record("SetTransparency " + Ids(objects) + " " + transparency);
            return true;
        }

        public static bool SetTemporaryState(List<ModelObject> objects, Color color)
        {
            ModelStore.Record("SetTemporaryState " + Ids(objects) + " " + color);
            return true;
        }

        private static string Ids(List<ModelObject> objects)
        {
            return string.Join(",", objects.Select(o => o.Identifier.ID));
        }
    }

    public class GraphicsDrawer
    {
        public bool DrawText(Point location, string text, Color color)
        {
            ModelStore.Record("DrawText " + location + " " + text + " " + color);
            return true;
        }
    }

    public static class ViewHandler
    {
        public static bool ZoomToBoundingBox(AABB box)
        {
            ModelStore.Record("ZoomToBoundingBox " + box.MinPoint + " " + box.MaxPoint);
            return true;
        }
    }
}
