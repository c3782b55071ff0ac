// Stand-in for the Tekla Structures API (not the real product): the model, one in-memory store per process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class Model
    {
        /// <summary>
        /// Always true here, as if a Tekla Structures session were running; the real call returns
        /// false when no running session can be reached.
        /// </summary>
        public bool GetConnectionStatus()
        {
            return true;
        }

        public ModelInfo GetInfo()
        {
            // Here the path comes from the TS_MODEL_PATH variable or the working directory, and
            // the name from the path's last folder; in Tekla both describe the model open in the
            // running session.
            string path = Environment.GetEnvironmentVariable("TS_MODEL_PATH");
            if (string.IsNullOrEmpty(path))
            {
                path = Directory.GetCurrentDirectory();
            }
            return new ModelInfo { ModelPath = path, ModelName = Path.GetFileName(path.TrimEnd('/', '\\')) };
        }

        public bool CommitChanges()
        {
            // Here it only appends the call's name to the store's record; in Tekla it sends
            // pending model changes to the running session.
            ModelStore.Record("CommitChanges");
            return true;
        }

        public ModelObject SelectModelObject(Identifier id)
        {
            return ModelStore.SelectCopy(id);
        }

        public string GetGUIDByIdentifier(Identifier id)
        {
            ModelObject stored = ModelStore.Find(id);
            return stored == null ? string.Empty : stored.Identifier.GUID.ToString();
        }

        public ModelObjectSelector GetModelObjectSelector()
        {
            return new ModelObjectSelector();
        }

        public WorkPlaneHandler GetWorkPlaneHandler()
        {
            return new WorkPlaneHandler();
        }
    }

    public class ModelInfo
    {
        public string ModelPath { get; set; }
        public string ModelName { get; set; }
    }

    public class TransformationPlane
    {
        private readonly CoordinateSystem cs;

        public TransformationPlane()
            : this(new CoordinateSystem())
        {
        }

        public TransformationPlane(CoordinateSystem coordinateSystem)
        {
            cs = new CoordinateSystem(new Point(coordinateSystem.Origin), new Vector(coordinateSystem.AxisX), new Vector(coordinateSystem.AxisY));
        }

        public TransformationPlane(Point origin, Vector axisX, Vector axisY)
            : this(new CoordinateSystem(origin, axisX, axisY))
        {
        }

        public Matrix TransformationMatrixToGlobal
        {
            get { return MatrixFactory.FromCoordinateSystem(cs); }
        }

        public Matrix TransformationMatrixToLocal
        {
            get { return MatrixFactory.ToCoordinateSystem(cs); }
        }
    }

    public class WorkPlaneHandler
    {
        public TransformationPlane GetCurrentTransformationPlane()
        {
            return ModelStore.CurrentPlane;
        }

        public bool SetCurrentTransformationPlane(TransformationPlane plane)
        {
            ModelStore.CurrentPlane = plane ?? new TransformationPlane();
            return true;
        }
    }

    // Holds the stored (global) objects; each is read in the work plane current when Current is read.
    public class ModelObjectEnumerator : ItemEnumerator<ModelObject>, IEnumerable, IEnumerator
    {
        internal ModelObjectEnumerator(IEnumerable<ModelObject> stored)
            : base(stored.ToList())
        {
        }

        public new ModelObject Current
        {
            get { return (ModelObject)ModelStore.Copy(base.Current, ModelStore.CurrentPlane.TransformationMatrixToLocal); }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        /// <summary>
        /// The stub ignores this flag, and Current always returns a full copy of the stored object;
        /// in Tekla, setting it to false skips reading each object's data.
        /// </summary>
        public bool SelectInstances { get; set; }

        public IEnumerator GetEnumerator()
        {
            return this;
        }
    }

    public class ModelObjectSelector
    {
        public ModelObjectEnumerator GetAllObjects()
        {
            return new ModelObjectEnumerator(ModelStore.Stored(o => true));
        }

        public ModelObjectEnumerator GetAllObjectsWithType(ModelObject.ModelObjectEnum type)
        {
            return new ModelObjectEnumerator(ModelStore.Stored(o => o.TypeEnum == type));
        }

        // An empty filter name keeps all objects of the type.
        public ModelObjectEnumerator GetFilteredObjectsWithType(ModelObject.ModelObjectEnum type, string filterName)
        {
            return new ModelObjectEnumerator(ModelStore.Stored(o => o.TypeEnum == type
                && (string.IsNullOrEmpty(filterName) || Operations.Operation.ObjectMatchesToFilter(o, filterName))));
        }
    }

    public class Events
    {
        public delegate void TeklaStructuresExitDelegate();
        public delegate void SelectionChangeDelegate();
        public delegate void ModelLoadDelegate();

        /// <summary>
        /// Only RaiseSelectionChange invokes a handler, so TeklaStructuresExit and ModelLoad are
        /// never raised in this stub. Tekla raises them when the program closes and when a model is
        /// opened.
        /// </summary>
        public event TeklaStructuresExitDelegate TeklaStructuresExit;
        public event SelectionChangeDelegate SelectionChange;
        public event ModelLoadDelegate ModelLoad;

        internal static readonly List<Events> Registered = new List<Events>();

        /// <summary>
        /// Register only adds this instance to an in-process list; in Tekla it subscribes the
        /// instance to events from the running session.
        /// </summary>
        public void Register()
        {
            lock (Registered)
            {
                if (!Registered.Contains(this))
                {
                    Registered.Add(this);
                }
            }
        }

        public void UnRegister()
        {
            lock (Registered)
            {
                Registered.Remove(this);
            }
        }

        internal static void RaiseSelectionChange()
        {
            foreach (Events e in Registered.ToArray())
            {
                if (e.SelectionChange != null)
                {
                    e.SelectionChange();
                }
            }
        }
    }

    // The store behind every Model: global copies of what was inserted, keyed by ID.
    internal static class ModelStore
    {
        internal static readonly object Lock = new object();
        private static readonly SortedDictionary<int, ModelObject> objects = new SortedDictionary<int, ModelObject>();
        private static int lastId;
        internal static TransformationPlane CurrentPlane = new TransformationPlane();
        internal static readonly List<ModelObject> Selection = new List<ModelObject>();
        internal static readonly List<string> Records = new List<string>();

        internal static void Record(string call)
        {
            lock (Lock)
            {
                Records.Add(call);
            }
        }

        internal static ModelObject Find(Identifier id)
        {
            if (id == null)
            {
                return null;
            }
            lock (Lock)
            {
                ModelObject o;
                if (id.ID != 0)
                {
                    return objects.TryGetValue(id.ID, out o) ? o : null;
                }
                if (id.GUID == Guid.Empty)
                {
                    return null;
                }
                return objects.Values.FirstOrDefault(s => s.Identifier.GUID == id.GUID);
            }
        }

        internal static List<ModelObject> Stored(Func<ModelObject, bool> match)
        {
            lock (Lock)
            {
                return objects.Values.Where(match).ToList();
            }
        }

        internal static List<ModelObject> SelectAll(Func<ModelObject, bool> match)
        {
            Matrix toLocal = CurrentPlane.TransformationMatrixToLocal;
            return Stored(match).Select(o => (ModelObject)Copy(o, toLocal)).ToList();
        }

        internal static ModelObject SelectCopy(Identifier id)
        {
            ModelObject stored = Find(id);
            return stored == null ? null : (ModelObject)Copy(stored, CurrentPlane.TransformationMatrixToLocal);
        }

        internal static ModelObject SelectCopy(int id)
        {
            return SelectCopy(new Identifier(id));
        }

        internal static bool Insert(ModelObject o)
        {
            lock (Lock)
            {
                o.Identifier = new Identifier(++lastId) { GUID = Guid.NewGuid() };
                objects[lastId] = (ModelObject)Copy(o, CurrentPlane.TransformationMatrixToGlobal);
            }
            return true;
        }

        internal static bool Modify(ModelObject o)
        {
            lock (Lock)
            {
                ModelObject stored = Find(o.Identifier);
                if (stored == null || stored.GetType() != o.GetType())
                {
                    return false;
                }
                ModelObject copy = (ModelObject)Copy(o, CurrentPlane.TransformationMatrixToGlobal);
                copy.Identifier = stored.Identifier;
                copy.UserProperties = stored.UserProperties;
                objects[stored.Identifier.ID] = copy;
                return true;
            }
        }

        internal static bool Select(ModelObject o)
        {
            ModelObject stored = Find(o.Identifier);
            if (stored == null || stored.GetType() != o.GetType())
            {
                return false;
            }
            ModelObject copy = (ModelObject)Copy(stored, CurrentPlane.TransformationMatrixToLocal);
            for (Type t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(o, f.GetValue(copy));
                }
            }
            return true;
        }

        internal static bool Delete(ModelObject o)
        {
            lock (Lock)
            {
                ModelObject stored = Find(o.Identifier);
                if (stored == null)
                {
                    return false;
                }
                objects.Remove(stored.Identifier.ID);
                Selection.RemoveAll(s => s.Identifier.ID == stored.Identifier.ID);
                foreach (ModelObject child in objects.Values.Where(c => c.IsChildOf(stored.Identifier.ID)).ToList())
                {
                    Delete(child);
                }
                stored.OnDeleted();
                return true;
            }
        }

        // A deep copy; points pass through the matrix (vectors turn only).
        internal static object Copy(object o, Matrix m)
        {
            return Copy(o, m, new Dictionary<object, object>(new ReferenceComparer()));
        }

        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static object Copy(object o, Matrix m, Dictionary<object, object> seen)
        {
            if (o == null)
            {
                return null;
            }
            Type t = o.GetType();
            if (t.IsValueType || o is string || o is Delegate || o is Type || o is System.Drawing.Image)
            {
                return o;
            }
            object done;
            if (seen.TryGetValue(o, out done))
            {
                return done;
            }
            Point point = o as Point;
            if (point != null)
            {
                Point r = (Point)memberwiseClone.Invoke(o, null);
                Point q = o is Vector ? m.TransformVector(point) : m.Transform(point);
                r.X = q.X;
                r.Y = q.Y;
                r.Z = q.Z;
                seen[o] = r;
                return r;
            }
            Array array = o as Array;
            if (array != null)
            {
                Array r = (Array)array.Clone();
                seen[o] = r;
                if (!t.GetElementType().IsValueType)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        r.SetValue(Copy(array.GetValue(i), m, seen), i);
                    }
                }
                return r;
            }
            IList list = o as IList;
            if (list != null)
            {
                IList r = (IList)Activator.CreateInstance(t);
                seen[o] = r;
                foreach (object item in list)
                {
                    r.Add(Copy(item, m, seen));
                }
                return r;
            }
            IDictionary dictionary = o as IDictionary;
            if (dictionary != null)
            {
                IDictionary r = (IDictionary)Activator.CreateInstance(t);
                seen[o] = r;
                foreach (DictionaryEntry e in dictionary)
                {
                    r[e.Key] = Copy(e.Value, m, seen);
                }
                return r;
            }
            object c = memberwiseClone.Invoke(o, null);
            seen[o] = c;
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
            {
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.FieldType.IsValueType)
                    {
                        f.SetValue(c, Copy(f.GetValue(o), m, seen));
                    }
                }
            }
            return c;
        }

        private class ReferenceComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}

namespace Tekla.Structures.Model.Operations
{
    public static class Operation
    {
        // The stand-in numbers nothing, so numbering is always up to date.
        public static bool IsNumberingUpToDate(ModelObject modelObject)
        {
            return true;
        }

        // A selection filter is the file <name>.SObjGrp in the model's attributes folder, one
        // PROPERTY=VALUE line per condition; an object matches when its report properties give every value.
        public static bool ObjectMatchesToFilter(ModelObject modelObject, string filterName)
        {
            string file = Path.Combine(new Model().GetInfo().ModelPath, "attributes", filterName + ".SObjGrp");
            if (!File.Exists(file))
            {
                return false;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                int equals = line.IndexOf('=');
                if (equals < 0)
                {
                    continue;
                }
                string value = string.Empty;
                if (!modelObject.GetReportProperty(line.Substring(0, equals).Trim(), ref value) || value != line.Substring(equals + 1).Trim())
                {
                    return false;
                }
            }
            return true;
        }
    }
}
