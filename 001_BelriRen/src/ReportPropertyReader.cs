/*
 * Reads one value from a model object's report properties by trying a list of property names. Each
 * getter makes two passes. The first pass keeps the value of the first name that is non-zero or
 * non-empty. The second pass tries each name with a prefix looked up from the resources, and if
 * any prefixed value is non-zero or non-empty, that value replaces the first result.
 */
using pelnovel;
using System.Collections.Generic;
using Tekla.Structures.Model;

internal class ReportPropertyReader
{
    private List<string> propertyNames;

    public List<string> PropertyNames
    {
        get
        {
            return this.propertyNames;
        }
        private set
        {
            this.propertyNames = value;
        }
    }

    public ReportPropertyReader()
    {
        this.PropertyNames = new List<string>();
    }

    public double GetDoubleValue(ModelObject modelObject)
    {
        // Zero means both missing and found-zero. With names A and B, if A reads 0 and B reads 5,
        // the first pass gives 5; a prefixed A of 7 then replaces it, and 7 is returned. If every
        // read gives 0, the result is 0.
        double result = 0.0;
        foreach (string name in this.PropertyNames)
        {
            double value = 0.0;
            modelObject.GetReportProperty(name, ref value);
            // Compare.NE comes from pelnovel, so its tolerance decides which small values count as
            // zero.
            if (Compare.NE(value, 0.0))
            {
                result = value;
                break;
            }
        }
        foreach (string name in this.PropertyNames)
        {
            double prefixedValue = 0.0;
            modelObject.GetReportProperty(ResourceLookup.LookupString(4639) + name, ref prefixedValue);
            if (Compare.NE(prefixedValue, 0.0))
            {
                result = prefixedValue;
                break;
            }
        }
        return result;
    }

    public int GetIntValue(ModelObject modelObject)
    {
        int result = 0;
        foreach (string name in this.PropertyNames)
        {
            int value = 0;
            modelObject.GetReportProperty(name, ref value);
            if (value != 0)
            {
                result = value;
                break;
            }
        }
        foreach (string name in this.PropertyNames)
        {
            int prefixedValue = 0;
            modelObject.GetReportProperty(ResourceLookup.LookupString(4639) + name, ref prefixedValue);
            if (prefixedValue != 0)
            {
                result = prefixedValue;
                break;
            }
        }
        return result;
    }

    public string GetStringValue(ModelObject modelObject)
    {
        string result = string.Empty;
        foreach (string name in this.PropertyNames)
        {
            string value = string.Empty;
            modelObject.GetReportProperty(name, ref value);
            if (value.Length > 0)
            {
                result = value;
                break;
            }
        }
        foreach (string name in this.PropertyNames)
        {
            string prefixedValue = string.Empty;
            modelObject.GetReportProperty(ResourceLookup.LookupString(4639) + name, ref prefixedValue);
            if (prefixedValue.Length > 0)
            {
                result = prefixedValue;
                break;
            }
        }
        return result;
    }
}
