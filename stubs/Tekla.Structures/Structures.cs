// Stand-in for the Tekla Structures API (not the real product): the host's main window, settings, shared enums and the list enumerator the others build on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Tekla.Structures
{
    public static class TeklaStructures
    {
        private static Form mainWindow;

        // A hidden window standing for the host's main window, made on first use.
        public static IWin32Window MainWindow
        {
            get
            {
                if (mainWindow == null || mainWindow.IsDisposed)
                {
                    mainWindow = new Form { Text = "Tekla Structures", ShowInTaskbar = false };
                    mainWindow.CreateControl();
                }
                return mainWindow;
            }
        }
    }

    public static class TeklaStructuresSettings
    {
        // An advanced option is read from the environment variable of that name.
        public static bool GetAdvancedOption(string variableName, ref string value)
        {
            string v = Environment.GetEnvironmentVariable(variableName);
            if (v == null)
            {
                return false;
            }
            value = v;
            return true;
        }
    }

    // A list read one item at a time: the base of the model's, the catalogs' and the solids' enumerators.
    public class ItemEnumerator<T> : IEnumerator
    {
        private readonly List<T> items;
        private int index = -1;

        internal ItemEnumerator(List<T> items)
        {
            this.items = items;
        }

        public T Current
        {
            get { return index >= 0 && index < items.Count ? items[index] : default(T); }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            return ++index < items.Count;
        }

        public void Reset()
        {
            index = -1;
        }

        public int GetSize()
        {
            return items.Count;
        }
    }

    public enum PositionTypeEnum
    {
        COLLISION_PLANE,
    }

    public enum AutoDirectionTypeEnum
    {
        AUTODIR_BASIC,
    }
}

namespace Tekla.Structures.CustomPropertyPlugin
{
    public interface ICustomPropertyPlugin
    {
        string GetStringProperty(int objectId);

        int GetIntegerProperty(int objectId);

        double GetDoubleProperty(int objectId);
    }
}

// Namespaces the files import without calling anything in them; each holds one marker type so the imports resolve.
namespace Tekla.Structures.Datatype
{
    public class DistanceList
    {
    }
}

namespace Tekla.Structures.Filtering
{
    public class FilterExpression
    {
    }
}

namespace Tekla.Structures.Filtering.Categories
{
    public class PartFilterExpressions
    {
    }
}

namespace Tekla.Structures.Drawing
{
    public class DrawingHandler
    {
    }
}
