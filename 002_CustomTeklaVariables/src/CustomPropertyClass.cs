using System;
using System.ComponentModel.Composition;
using System.Globalization;
using static pelnovel.Constants;

/// <summary>
/// Custom property which gives most used diameter of all rebars in the assembly.
/// </summary>
[Export(typeof(Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin))]
[ExportMetadata("CustomProperty", "CUSTOM.ACTUAL_DIAM_MOST_USED")]
internal class MostUsedDiameterPlugin : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
{
    /// <summary>
    /// Calculate double value
    /// </summary>
    /// <param name="objectId"></param>
    /// <returns>Double value as custom property</returns>
    public double GetDoubleProperty(int objectId)
    {
        return GetMostUsedProperty(objectId);
    }

    /// <summary>
    /// Calculate int value
    /// </summary>
    /// <param name="objectId"></param>
    /// <returns>Int value as custom property</returns>
    public int GetIntegerProperty(int objectId)
    {
        // Convert.ToInt32 rounds half to even, so 12.5 gives 12 and 13.5 gives 14.
        return System.Convert.ToInt32(GetMostUsedProperty(objectId));
    }

    /// <summary>
    /// Calculate string value
    /// </summary>
    /// <param name="objectId"></param>
    /// <returns>String value as custom property</returns>
    public string GetStringProperty(int objectId)
    {
        // The value is rounded to one decimal before formatting, and the invariant culture always
        // writes a period as the separator.
        return (Math.Round(GetMostUsedProperty(objectId), 1)).ToString(Format.DoubleOneNumberAfterComma, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Calculate result value
    /// </summary>
    /// <param name="objectId"></param>
    /// <returns>Most used diameter of all rebars, 0 if reinforcements were not read</returns>
    private double GetMostUsedProperty(int objectId)
    {
        // A new instance is created on every call, so nothing read for one object is reused for
        // the next.
        var reinforcements = new PartDiameterReport();

        var result = 0d;

        // When the assembly reinforcements are not read, every getter returns 0 and the string
        // getter returns a zero value.
        if (reinforcements.AnalysePart(objectId))
        {
            result = reinforcements.GetMostUsedAllDiameter();
        }

        return result;
    }
}

/// <summary>
/// Custom property used to read most used longitudinal rebar diameter in object
/// </summary>
[Export(typeof(Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin))]
[ExportMetadata("CustomProperty", "CUSTOM.ACTUAL_DIAM_LONG_MOST_USED")]
internal class MostUsedLongitudinalDiameterPlugin : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
{
    /// <summary>
    /// Return double value
    /// </summary>
    /// <param name="objectId"></param>
    /// <returns>Double value</returns>
    public double GetDoubleProperty(int objectId)
    {
        return GetMostUsedProperty(objectId);
    }

    /// <summary>
    /// Return int value
    /// </summary>
    /// <param name="objectId"></param>
    /// <returns>Int value</returns>
    public int GetIntegerProperty(int objectId)
    {
        // Same half-to-even rounding as the other integer getters.
        return System.Convert.ToInt32(GetMostUsedProperty(objectId));
    }

    /// <summary>
    /// Return string value
    /// </summary>
    /// <param name="objectId"></param>
    /// <returns>String value</returns>
    public string GetStringProperty(int objectId)
    {
        return (Math.Round(GetMostUsedProperty(objectId), 1)).ToString(Format.DoubleOneNumberAfterComma, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Calculate result value
    /// </summary>
    /// <param name="objectId"></param>
    /// <returns>Most used longitudinal diameter, 0 if reinforcements were not read</returns>
    private double GetMostUsedProperty(int objectId)
    {
        // Per-call instance; no state is shared between queried objects.
        var reinforcements = new PartDiameterReport();

        var result = 0d;

        // Falls back to 0 when the reinforcements cannot be read, the same as the other two
        // properties.
        if (reinforcements.AnalysePart(objectId))
        {
            result = reinforcements.GetMostUsedLongitudialDiameter();
        }

        return result;
    }
}
/// <summary>
/// Custom property used to read most used cross rebar diameter in object
/// </summary>
[Export(typeof(Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin))]
[ExportMetadata("CustomProperty", "CUSTOM.ACTUAL_DIAM_TRANS_MOST_USED")]
internal class MostUsedCrossDiameterPlugin : Tekla.Structures.CustomPropertyPlugin.ICustomPropertyPlugin
{
    /// <summary>
    /// Return double value
    /// </summary>
    /// <param name="objectId"></param>
    /// <returns>Double value</returns>
    public double GetDoubleProperty(int objectId)
    {
        return GetMostUsedProperty(objectId);
    }

    /// <summary>
    /// Return int value
    /// </summary>
    /// <param name="objectId"></param>
    /// <returns>Int value</returns>
    public int GetIntegerProperty(int objectId)
    {
        return System.Convert.ToInt32(GetMostUsedProperty(objectId));
    }

    /// <summary>
    /// Return string value
    /// </summary>
    /// <param name="objectId"></param>
    /// <returns>String value</returns>
    public string GetStringProperty(int objectId)
    {
        return (Math.Round(GetMostUsedProperty(objectId), 1)).ToString(Format.DoubleOneNumberAfterComma, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Calculate result value
    /// </summary>
    /// <param name="objectId"></param>
    /// <returns>Most used cross diameter, 0 if reinforcements were not read</returns>
    private double GetMostUsedProperty(int objectId)
    {
        var reinforcements = new PartDiameterReport();

        var result = 0d;

        if (reinforcements.AnalysePart(objectId))
        {
            // Only the diameter query differs from the other two plugins; reading and fallback are
            // identical.
            result = reinforcements.GetMostUsedCrossDiameter();
        }

        return result;
    }
}
