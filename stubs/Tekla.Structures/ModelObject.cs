// Stand-in for the Tekla Structures API (not the real product): model objects, their UDAs and report properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public abstract class ModelObject
    {
        public enum ModelObjectEnum
        {
            UNKNOWN = 0,
            BEAM = 1,
            POLYBEAM = 2,
            CONTOURPLATE = 3,
            ASSEMBLY = 4,
            BOLT_ARRAY = 5,
            BOLT_CIRCLE = 6,
            BOLT_XYLIST = 7,
            WELD = 8,
            POLYGON_WELD = 9,
            SINGLEREBAR = 10,
            REBARGROUP = 11,
            REBARMESH = 12,
        }

        public Identifier Identifier { get; set; }
        internal Hashtable UserProperties = new Hashtable();

        protected ModelObject()
        {
            Identifier = new Identifier();
        }

        internal virtual ModelObjectEnum TypeEnum
        {
            get { return ModelObjectEnum.UNKNOWN; }
        }

        public virtual bool Insert()
        {
            return ModelStore.Insert(this);
        }

        public virtual bool Select()
        {
            return ModelStore.Select(this);
        }

        public virtual bool Modify()
        {
            return ModelStore.Modify(this);
        }

        public virtual bool Delete()
        {
            return ModelStore.Delete(this);
        }

        // The father relations: booleans, rebars, bolts and welds name their fathers.
        internal virtual bool IsChildOf(int id)
        {
            return false;
        }

        internal static bool Is(ModelObject o, int id)
        {
            return id != 0 && o != null && o.Identifier != null && o.Identifier.ID == id;
        }

        internal virtual void OnDeleted()
        {
        }

        public virtual CoordinateSystem GetCoordinateSystem()
        {
            return new CoordinateSystem();
        }

        public ModelObjectEnumerator GetChildren()
        {
            int id = Identifier.ID;
            return new ModelObjectEnumerator(id == 0 ? new List<ModelObject>() : ModelStore.Stored(o => o.IsChildOf(id)));
        }

        // The current (stored) state of this object, or the object itself when not inserted.
        internal ModelObject Current()
        {
            return ModelStore.Find(Identifier) ?? this;
        }

        internal virtual object Report(string name)
        {
            switch (name)
            {
                case "GUID":
                    return Identifier.GUID.ToString();
                case "ID":
                    return Identifier.ID;
            }
            return null;
        }

        private object ReportValue(string name)
        {
            ModelObject current = Current();
            object value = current.Report(name);
            if (value == null && current.UserProperties.ContainsKey(name))
            {
                value = current.UserProperties[name];
            }
            return value;
        }

        /// <summary>
        /// Only the names that a Report override handles, or that are stored as user properties,
        /// give a value in this stub; Tekla Structures resolves report properties through its full
        /// template attribute set, so any other name returns false here.
        /// </summary>
        public bool GetReportProperty(string name, ref string value)
        {
            object v = ReportValue(name);
            if (v == null)
            {
                return false;
            }
            value = Convert.ToString(v, CultureInfo.InvariantCulture);
            return true;
        }

        public bool GetReportProperty(string name, ref double value)
        {
            return ToDouble(ReportValue(name), ref value);
        }

        public bool GetReportProperty(string name, ref int value)
        {
            double d = 0.0;
            if (!ToDouble(ReportValue(name), ref d))
            {
                return false;
            }
            value = (int)Math.Round(d);
            return true;
        }

        private static bool ToDouble(object v, ref double value)
        {
            if (v == null)
            {
                return false;
            }
            if (v is string)
            {
                double d;
                if (!double.TryParse((string)v, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    return false;
                }
                value = d;
                return true;
            }
            value = Convert.ToDouble(v, CultureInfo.InvariantCulture);
            return true;
        }

        public bool GetUserProperty(string name, ref string value)
        {
            object v = Current().UserProperties[name];
            if (!(v is string))
            {
                return false;
            }
            value = (string)v;
            return true;
        }

        public bool GetUserProperty(string name, ref int value)
        {
            object v = Current().UserProperties[name];
            if (!(v is int))
            {
                return false;
            }
            value = (int)v;
            return true;
        }

        public bool GetUserProperty(string name, ref double value)
        {
            object v = Current().UserProperties[name];
            if (!(v is double))
            {
                return false;
            }
            value = (double)v;
            return true;
        }

        private bool SetUser(string name, object value)
        {
            UserProperties[name] = value;
            ModelObject stored = ModelStore.Find(Identifier);
            if (stored != null)
            {
                lock (ModelStore.Lock)
                {
                    stored.UserProperties[name] = value;
                }
            }
            return true;
        }

        public bool SetUserProperty(string name, string value)
        {
            return SetUser(name, value);
        }

        public bool SetUserProperty(string name, int value)
        {
            return SetUser(name, value);
        }

        public bool SetUserProperty(string name, double value)
        {
            return SetUser(name, value);
        }

        public bool GetAllUserProperties(ref Hashtable values)
        {
            if (values == null)
            {
                values = new Hashtable();
            }
            foreach (DictionaryEntry e in Current().UserProperties)
            {
                values[e.Key] = e.Value;
            }
            return true;
        }
    }
}
