using pelnovel;
using System.Collections.Generic;
using Tekla.Structures.Model;

/// <summary>
/// Reads the first non-empty report property from a list of names in priority order.
/// </summary>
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

    /// <summary>
    /// After the plain names, the same names with a looked-up prefix are tried, and a non-zero hit
    /// there replaces the first result. So the prefixed form wins when both exist.
    /// </summary>
    public double GetDoubleValue(ModelObject modelObject)
    {
        double num = 0.0;
        foreach (string str in this.PropertyNames)
        {
            double reportProperty = 0.0;
            modelObject.GetReportProperty(str, ref reportProperty);
            // A real zero can't be told apart from a missing property; both leave the result at 0.
            if (Compare.NE(reportProperty, 0.0))
            {
                num = reportProperty;
                break;
            }
        }
        foreach (string str2 in this.PropertyNames)
        {
            double num3 = 0.0;
            modelObject.GetReportProperty(ResourceLookup.LookupString(4639) + str2, ref num3);
            if (Compare.NE(num3, 0.0))
            {
                num = num3;
                break;
            }
        }
        return num;
    }

    public int GetIntValue(ModelObject modelObject)
    {
        int num = 0;
        foreach (string str in this.PropertyNames)
        {
            int reportProperty = 0;
            modelObject.GetReportProperty(str, ref reportProperty);
            if (reportProperty != 0)
            {
                num = reportProperty;
                break;
            }
        }
        foreach (string str2 in this.PropertyNames)
        {
            int num3 = 0;
            modelObject.GetReportProperty(ResourceLookup.LookupString(4639) + str2, ref num3);
            if (num3 != 0)
            {
                num = num3;
                break;
            }
        }
        return num;
    }

    public string GetStringValue(ModelObject modelObject)
    {
        string str = string.Empty;
        foreach (string str2 in this.PropertyNames)
        {
            string reportProperty = string.Empty;
            modelObject.GetReportProperty(str2, ref reportProperty);
            // An empty string is treated as missing, the same way zero is for the numeric readers.
            if (reportProperty.Length > 0)
            {
                str = reportProperty;
                break;
            }
        }
        foreach (string str3 in this.PropertyNames)
        {
            string str4 = string.Empty;
            modelObject.GetReportProperty(ResourceLookup.LookupString(4639) + str3, ref str4);
            if (str4.Length > 0)
            {
                str = str4;
                break;
            }
        }
        return str;
    }
}
