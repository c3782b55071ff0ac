/*
 * Builds a fixed lookup from each AttributeTypes value to a ReportPropertyReader that holds an
 * ordered list of report property names, each name fetched from the string resources by number.
 * Callers index the map by attribute type and then ask the returned reader for a double, int or
 * string value from a model object. The reader tries its names in list order and keeps the first
 * non-zero or non-empty answer, so the order of the Add calls below sets the priority of the
 * names. The map is filled once in the constructor and not changed afterwards.
 */
using pelnovel;
using System.Collections;
using BelriRen;
using Tekla.Structures.Model;

internal class AttributeMap
{
    /// <summary>
    /// Non-generic table keyed by AttributeTypes whose values are ReportPropertyReader instances,
    /// which is why the indexer casts on the way out.
    /// </summary>
    private readonly Hashtable attributes = new Hashtable();

    public AttributeMap()
    {
        ReportPropertyReader reader = new ReportPropertyReader();
        reader.PropertyNames.Add(ResourceLookup.LookupString(4629));
        reader.PropertyNames.Add(ResourceLookup.LookupString(4622));
        reader.PropertyNames.Add(ResourceLookup.LookupString(5116));
        // Hashtable.Add throws ArgumentException if the key is already present, so each
        // AttributeTypes value may be registered only once.
        this.attributes.Add(AttributeTypes.Name, reader);
        // A fresh reader is created for each attribute type; reusing the previous instance would
        // make both keys share and grow one name list.
        reader = new ReportPropertyReader();
        reader.PropertyNames.Add(ResourceLookup.LookupString(5091));
        reader.PropertyNames.Add(ResourceLookup.LookupString(5093));
        reader.PropertyNames.Add(ResourceLookup.LookupString(5064));
        this.attributes.Add(AttributeTypes.Class, reader);
        reader = new ReportPropertyReader();
        reader.PropertyNames.Add(ResourceLookup.LookupString(9993));
        reader.PropertyNames.Add(ResourceLookup.LookupString(5052));
        reader.PropertyNames.Add(ResourceLookup.LookupString(5016));
        reader.PropertyNames.Add(ResourceLookup.LookupString(4999));
        this.attributes.Add(AttributeTypes.AssemblyPosition, reader);
        reader = new ReportPropertyReader();
        reader.PropertyNames.Add(ResourceLookup.LookupString(4974));
        reader.PropertyNames.Add(ResourceLookup.LookupString(4966));
        reader.PropertyNames.Add(ResourceLookup.LookupString(4946));
        this.attributes.Add(AttributeTypes.Profile, reader);
        reader = new ReportPropertyReader();
        // BottomLevel, TopLevel and Width get a single property name each, so they have no
        // fallback name when that property reads as zero or empty.
        reader.PropertyNames.Add(ResourceLookup.LookupString(4942));
        this.attributes.Add(AttributeTypes.BottomLevel, reader);
        reader = new ReportPropertyReader();
        reader.PropertyNames.Add(ResourceLookup.LookupString(4904));
        this.attributes.Add(AttributeTypes.TopLevel, reader);
        reader = new ReportPropertyReader();
        reader.PropertyNames.Add(ResourceLookup.LookupString(9897));
        reader.PropertyNames.Add(ResourceLookup.LookupString(4887));
        this.attributes.Add(AttributeTypes.COGX, reader);
        reader = new ReportPropertyReader();
        reader.PropertyNames.Add(ResourceLookup.LookupString(9891));
        reader.PropertyNames.Add(ResourceLookup.LookupString(4340));
        this.attributes.Add(AttributeTypes.COGY, reader);
        reader = new ReportPropertyReader();
        reader.PropertyNames.Add(ResourceLookup.LookupString(9893));
        reader.PropertyNames.Add(ResourceLookup.LookupString(4309));
        this.attributes.Add(AttributeTypes.COGZ, reader);
        reader = new ReportPropertyReader();
        reader.PropertyNames.Add(ResourceLookup.LookupString(10189));
        reader.PropertyNames.Add(ResourceLookup.LookupString(4266));
        reader.PropertyNames.Add(ResourceLookup.LookupString(4254));
        this.attributes.Add(AttributeTypes.Matrial, reader);
        reader = new ReportPropertyReader();
        reader.PropertyNames.Add(ResourceLookup.LookupString(10166));
        reader.PropertyNames.Add(ResourceLookup.LookupString(4237));
        reader.PropertyNames.Add(ResourceLookup.LookupString(4215));
        reader.PropertyNames.Add(ResourceLookup.LookupString(4188));
        this.attributes.Add(AttributeTypes.Weight, reader);
        reader = new ReportPropertyReader();
        reader.PropertyNames.Add(ResourceLookup.LookupString(9467));
        reader.PropertyNames.Add(ResourceLookup.LookupString(4152));
        reader.PropertyNames.Add(ResourceLookup.LookupString(4134));
        this.attributes.Add(AttributeTypes.Volume, reader);
        reader = new ReportPropertyReader();
        reader.PropertyNames.Add(ResourceLookup.LookupString(9458));
        reader.PropertyNames.Add(ResourceLookup.LookupString(4111));
        reader.PropertyNames.Add(ResourceLookup.LookupString(4593));
        this.attributes.Add(AttributeTypes.Length, reader);
        reader = new ReportPropertyReader();
        reader.PropertyNames.Add(ResourceLookup.LookupString(9461));
        reader.PropertyNames.Add(ResourceLookup.LookupString(4571));
        this.attributes.Add(AttributeTypes.Height, reader);
        reader = new ReportPropertyReader();
        reader.PropertyNames.Add(ResourceLookup.LookupString(9452));
        this.attributes.Add(AttributeTypes.Width, reader);
    }

    public ReportPropertyReader this[AttributeTypes type]
    {
        get
        {
            // A type not registered above yields null from the Hashtable and from the as-cast, so
            // callers must check the result before reading a value.
            return (this.attributes[type] as ReportPropertyReader);
        }
    }
}
