/*
 * Holds one model object's reported values as a record that can be filled from a Tekla model
 * object, read from and written to XML attributes, flattened to an array for SQL or CSV output,
 * and sorted. LoadFromModel reads report and user properties first, then overrides or fills fields
 * according to the object's exact runtime type. The XML constructor and WriteXml use the same
 * ResourceLookup key for each property, so a written element reads back into the same properties,
 * and unknown attributes are kept in ExtraAttributes. Setting Length, Height or Width recomputes
 * ComputedVolume. CompareTo orders records by the static PartManager.PartSortField.
 */
using System;
using System.Xml;

using Globalization = System.Globalization;
using BelriRen;
using pelnovel;

/// <summary>
/// Implements IComparable&lt;PartRecord&gt;, so a list of records can be sorted with the default
/// comparer. The order comes from PartManager.PartSortField rather than from anything held in the
/// record.
/// </summary>
internal class PartRecord : IComparable<PartRecord>
{
    #region Privated
    /// <summary>
    /// Derived value. UpdateVolume rewrites it each time Length, Height or Width is set, and its
    /// property setter rounds it to two decimals.
    /// </summary>
    private double? computedVolume;
    private double? height;
    private double? length;
    private double? volume;
    private double? width;
    private double? weight;
    /// <summary>
    /// Set to Axis.None by the parameterless constructor.
    /// </summary>
    private Axis sortAxis;
    private string position;
    private string remarks;
    /// <summary>
    /// Kept as text; CompareTo parses it to a number when sorting by this column.
    /// </summary>
    private string sequence;
    /// <summary>
    /// Holds the XML attributes the reading constructor did not recognise, so WriteXml can write
    /// them back after the known attributes.
    /// </summary>
    private ExtraData extraAttributes;
    private double? bottomLevel;
    private int? classNumber;
    private double? cogX;
    private double? cogY;
    private double? cogZ;
    private int? group;
    private string guid;
    private int? modelId;
    private string material;
    private string name;
    private int? number;
    /// <summary>
    /// The Tekla object the record describes. LoadFromModel reads every value through it, so it
    /// must be set before that call; records read from XML leave it null.
    /// </summary>
    private Tekla.Structures.Model.ModelObject modelObject;
    private string profile;
    private double? topLevel;
    private string objectType;
    /// <summary>
    /// A plain int with default 0, unlike the nullable fields, so a missing count cannot be told
    /// apart from a count of zero.
    /// </summary>
    private int itemCount;
    #endregion

    #region Methods
    /// <summary>
    /// Sets every string property to empty and every nullable to null, so the other constructors
    /// start from a known state. length, height and width are set through their fields rather than
    /// their properties, so UpdateVolume does not run here; ComputedVolume is cleared explicitly
    /// instead.
    /// </summary>
    public PartRecord()
    {
        this.ModelObject = null;
        this.Number = null;
        this.Guid = string.Empty;
        this.ModelId = null;
        this.Position = string.Empty;
        this.ObjectType = string.Empty;
        this.Name = string.Empty;
        this.Profile = string.Empty;
        this.ClassNumber = null;
        this.BottomLevel = null;
        this.TopLevel = null;
        this.CogX = null;
        this.CogY = null;
        this.CogZ = null;
        this.Material = string.Empty;
        this.Group = null;
        this.Weight = null;
        this.Sequence = string.Empty;
        this.ItemCount = 0;
        this.length = null;
        this.height = null;
        this.width = null;
        this.Volume = null;
        this.ComputedVolume = null;
        this.Remarks = string.Empty;
        // Each record gets its own ExtraData. The XML constructor adds to it and WriteXml
        // enumerates it.
        this.ExtraAttributes = new ExtraData();
        this.SortAxis = Axis.None;
    }

    /// <summary>
    /// Creates the record from a model object
    /// </summary>
    /// <param name="pModelObject">Object</param>
    /// <param name="pAttributeWriter">Attribute source</param>
    /// <param name="pModel">Model</param>
    public PartRecord(Tekla.Structures.Model.ModelObject pModelObject, AttributeWriter pAttributeWriter, Tekla.Structures.Model.Model pModel) : this()
    {
        // ModelObject has to be assigned before LoadFromModel runs, because that method reads
        // every value through it.
        ModelObject = pModelObject;
        this.LoadFromModel(pAttributeWriter, pModel);
    }

    /// <summary>
    /// Expects the reader to be positioned on an element. Each attribute is matched by name against
    /// the lookup keys WriteXml uses, and any property without an attribute keeps its default from
    /// this().
    /// </summary>
    public PartRecord(XmlReader pReader) : this()
    //Constructor used for setting the record back from an xml file
    {
        // MoveToNextAttribute walks the current element's attributes and returns false after the
        // last one.
        while (pReader.MoveToNextAttribute())
        {
            // A failure on one attribute is swallowed and the loop moves on to the next. For
            // example, an empty value written for a null double makes ReadContentAsDouble throw,
            // so that property stays null.
            try
            {
                // Attributes are handled in document order, which matters for ComputedVolume.
                // Length, Height and Width recompute it when set, so a stored ComputedVolume
                // survives only if its attribute comes after those three, as it does in WriteXml's
                // order.
                string str = pReader.Name;
                if (str == ResourceLookup.LookupString(9778))
                    Number = pReader.ReadContentAsInt();
                else if (str == ResourceLookup.LookupString(9780))
                    Guid = pReader.Value;
                else if (str == ResourceLookup.LookupString(9769))
                    ModelId = pReader.ReadContentAsInt();
                else if (str == ResourceLookup.LookupString(9772))
                    Position = pReader.Value;
                else if (str == ResourceLookup.LookupString(9746))
                    Remarks = pReader.Value;
                else if (str == ResourceLookup.LookupString(10234))
                    ObjectType = pReader.Value;
                else if (str == ResourceLookup.LookupString(10231))
                    Name = pReader.Value;
                else if (str == ResourceLookup.LookupString(10216))
                    Profile = pReader.Value;
                else if (str == ResourceLookup.LookupString(10208))
                    ClassNumber = pReader.ReadContentAsInt();
                else if (str == ResourceLookup.LookupString(10202))
                    BottomLevel = pReader.ReadContentAsDouble();
                else if (str == ResourceLookup.LookupString(10199))
                    TopLevel = pReader.ReadContentAsDouble();
                else if (str == ResourceLookup.LookupString(9897))
                    CogX = pReader.ReadContentAsDouble();
                else if (str == ResourceLookup.LookupString(9891))
                    CogY = pReader.ReadContentAsDouble();
                else if (str == ResourceLookup.LookupString(9893))
                    CogZ = pReader.ReadContentAsDouble();
                else if (str == ResourceLookup.LookupString(10189))
                    Material = pReader.Value;
                else if (str == ResourceLookup.LookupString(10170))
                    Group = pReader.ReadContentAsInt();
                else if (str == ResourceLookup.LookupString(10166))
                    Weight = pReader.ReadContentAsDouble();
                else if (str == ResourceLookup.LookupString(10153))
                    Length = pReader.ReadContentAsDouble();
                else if (str == ResourceLookup.LookupString(10137))
                    Height = pReader.ReadContentAsDouble();
                else if (str == ResourceLookup.LookupString(10121))
                    Width = pReader.ReadContentAsDouble();
                else if (str == ResourceLookup.LookupString(10104))
                    Volume = pReader.ReadContentAsDouble();
                else if (str == ResourceLookup.LookupString(10088))
                    ComputedVolume = pReader.ReadContentAsDouble();
                else if (str == ResourceLookup.LookupString(10076))
                    Sequence = pReader.Value;
                else if (str == ResourceLookup.LookupString(10050))
                    ItemCount = pReader.ReadContentAsInt();
                else
                {
                    // Unrecognised names are kept with their raw text rather than dropped, so a
                    // read-then-write round trip keeps them.
                    ExtraData.ExtraField hValue = new ExtraData.ExtraField(pReader.Name, pReader.Value);
                    ExtraAttributes.Add(hValue);
                }
            }
            catch
            {
            }
        }
    }
    #endregion

    #region Public-
    public Axis SortAxis
    {
        get => sortAxis;
        set => sortAxis = value;
    }
    /// <summary>
    /// The private setter means only the XML constructor and LoadFromModel assign this. For a
    /// ReferenceModelObject, LoadFromModel replaces the report-property value with the
    /// assembly-position attribute.
    /// </summary>
    public string Position
    {
        get => position;
        private set => position = value;
    }
    /// <summary>
    /// Null passes through unchanged. Any other value is rounded to two decimals with Math.Round's
    /// default to-even midpoint rule, e.g. 0.36754 becomes 0.37.
    /// </summary>
    public double? ComputedVolume
    {
        get => computedVolume;
        set
        {
            if (value == null)
                computedVolume = value;
            else
                computedVolume = Math.Round(value.Value, 2);
        }
    }
    /// <summary>
    /// Each dimension setter recomputes ComputedVolume at once through nullable arithmetic, so
    /// ComputedVolume stays null until all three dimensions have values.
    /// </summary>
    public double? Height
    {
        get => height;
        set
        {
            height = value;
            UpdateVolume();
        }
    }
    public double? Length
    {
        get => length;
        set
        {
            length = value;
            UpdateVolume();
        }
    }
    public string Remarks
    {
        get => remarks;
        set => remarks = value;
    }
    public string Sequence
    {
        get => sequence;
        set => sequence = value;
    }
    /// <summary>
    /// Rounded to two decimals on every assignment, so a very small volume is stored as 0: e.g.
    /// 4000000 / 1000000000 = 0.004 becomes 0.
    /// </summary>
    public double? Volume
    {
        get => volume;
        set
        {
            if (value == null)
                volume = value;
            else
                volume = Math.Round(value.Value, 2);
        }
    }
    public double? Width
    {
        get => width;
        set
        {
            width = value;
            UpdateVolume();
        }
    }
    /// <summary>
    /// The private setter keeps the instance created in the constructor for the life of the record;
    /// it is filled in place.
    /// </summary>
    public ExtraData ExtraAttributes
    {
        get => extraAttributes;
        private set => extraAttributes = value;
    }
    public double? BottomLevel
    {
        get => bottomLevel;
        set => bottomLevel = value;
    }
    public int? ClassNumber
    {
        get => classNumber;
        private set => classNumber = value;
    }
    public double? CogX
    {
        get => cogX;
        private set => cogX = value;
    }
    public double? CogY
    {
        get => cogY;
        private set => cogY = value;
    }
    public double? CogZ
    {
        get => cogZ;
        private set => cogZ = value;
    }
    public int? Group
    {
        get => group;
        set => group = value;
    }
    public string Guid
    {
        get => guid;
        private set => guid = value;
    }
    public int? ModelId
    {
        get => modelId;
        private set => modelId = value;
    }
    public string Material
    {
        get => material;
        private set => material = value;
    }
    public string Name
    {
        get => name;
        private set => name = value;
    }
    public int? Number
    {
        get => number;
        set => number = value;
    }
    public Tekla.Structures.Model.ModelObject ModelObject
    {
        get => modelObject;
        set => modelObject = value;
    }
    public string Profile
    {
        get => profile;
        private set => profile = value;
    }
    public double? TopLevel
    {
        get => topLevel;
        private set => topLevel = value;
    }
    public string ObjectType
    {
        get => objectType;
        private set => objectType = value;
    }
    public int ItemCount
    {
        get => itemCount;
        set => itemCount = value;
    }
    /// <summary>
    /// Rounded to two decimals like Volume. Values from AttributeWriter.GetWeight and from
    /// reference-object attributes both pass through this setter.
    /// </summary>
    public double? Weight
    {
        get => weight;
        set
        {
            if (value == null)
                weight = value;
            else
                weight = Math.Round(value.Value, 2);
        }
    }
    #endregion

    #region IComparable
    /// <summary>
    /// Compares by the column currently selected for sorting
    /// </summary>
    /// <param name="pOther">Compared to this</param>
    /// <returns>Return Zero on equal values or missing values</returns>
    public int CompareTo(PartRecord pOther)
    {
        // Stays 0 when no case matches the current sort column, and on integer columns where
        // either side is null, so such records compare as equal.
        int returnValue = 0;
        // The sort column is static shared state. Every record in one sort uses the same column,
        // and changing the column between sorts changes the order.
        switch (PartManager.PartSortField)
        {
            case PartManager.PartSortColumn.Number:
                // Integer columns subtract the values. For example, Number 7 against 12 gives -5,
                // and only the sign matters under the IComparable contract.
                if (Number != null && pOther.Number != null)
                    returnValue = Number.Value - pOther.Number.Value;
                break;
            case PartManager.PartSortColumn.Guid:
                // string.Compare is culture-sensitive and orders a null string before any non-null
                // one.
                returnValue = string.Compare(Guid, pOther.Guid);
                break;
            case PartManager.PartSortColumn.ModelId:
                if (ModelId != null && pOther.ModelId != null)
                    returnValue = ModelId.Value - pOther.ModelId.Value;
                break;
            case PartManager.PartSortColumn.Position:
                returnValue = string.Compare(Position, pOther.Position);
                break;
            case PartManager.PartSortColumn.ObjectType:
                returnValue = string.Compare(ObjectType, pOther.ObjectType);
                break;
            case PartManager.PartSortColumn.Name:
                returnValue = string.Compare(Name, pOther.Name);
                break;
            case PartManager.PartSortColumn.Profile:
                returnValue = string.Compare(Profile, pOther.Profile);
                break;
            case PartManager.PartSortColumn.ClassNumber:
                if (ClassNumber != null && pOther.ClassNumber != null)
                    returnValue = ClassNumber.Value - pOther.ClassNumber.Value;
                break;
            case PartManager.PartSortColumn.BottomLevel:
                // If either level is missing, the nullable difference is null and Convert.ToInt32
                // of a null object gives 0. Otherwise the difference is rounded to the nearest
                // integer (to even at .5), so 100.3 against 100.0 gives 0.3, which becomes 0, and
                // the two records compare equal.
                returnValue = Convert.ToInt32(this.BottomLevel - pOther.BottomLevel);
                break;
            case PartManager.PartSortColumn.TopLevel:
                returnValue = Convert.ToInt32(this.TopLevel - pOther.TopLevel);
                break;
            case PartManager.PartSortColumn.CogX:
                returnValue = Convert.ToInt32(this.CogX - pOther.CogX);
                break;
            case PartManager.PartSortColumn.CogY:
                returnValue = Convert.ToInt32(this.CogY - pOther.CogY);
                break;
            case PartManager.PartSortColumn.CogZ:
                returnValue = Convert.ToInt32(this.CogZ - pOther.CogZ);
                break;
            case PartManager.PartSortColumn.Material:
                returnValue = string.Compare(Material, pOther.Material);
                break;
            case PartManager.PartSortColumn.Group:
                if (Group != null && pOther.Group != null)
                    returnValue = Group.Value - pOther.Group.Value;
                break;
            case PartManager.PartSortColumn.Weight:
                // The remaining double columns use CompareDoubles, which returns only the sign, so
                // a difference below 1 still orders the records.
                returnValue = CompareDoubles(this.Weight, pOther.Weight);
                break;
            case PartManager.PartSortColumn.Length:
                returnValue = CompareDoubles(this.Length, pOther.Length);
                break;
            case PartManager.PartSortColumn.Height:
                returnValue = CompareDoubles(this.Height, pOther.Height);
                break;
            case PartManager.PartSortColumn.Width:
                returnValue = CompareDoubles(this.Width, pOther.Width);
                break;
            case PartManager.PartSortColumn.Volume:
                returnValue = CompareDoubles(this.Volume, pOther.Volume);
                break;
            case PartManager.PartSortColumn.ComputedVolume:
                returnValue = CompareDoubles(this.ComputedVolume, pOther.ComputedVolume);
                break;
            case PartManager.PartSortColumn.Sequence:
                // Sequence is stored as the angle text; text that does not parse counts as 0.
                returnValue = MainDialog.ParseDouble(Sequence).CompareTo(MainDialog.ParseDouble(pOther.Sequence));
                break;
            case PartManager.PartSortColumn.ItemCount:
                // ItemCount is never null, so this column is compared in every case.
                returnValue = ItemCount - pOther.ItemCount;
                break;
        }
        return returnValue;
    }

    /// <summary>
    /// Returns the sign of the difference, zero when one of the values is missing
    /// </summary>
    private static int CompareDoubles(double? pFirst, double? pSecond)
    {
        // A missing value on either side makes the pair equal, e.g. (null, 5.0) returns 0, so
        // records lacking the value have no fixed place in the order.
        if (pFirst == null || pSecond == null)
            return 0;
        // Only the sign of the difference is returned: 2.5 against 2.4 gives 0.1, so the result is
        // 1.
        double difference = pFirst.Value - pSecond.Value;
        if (difference < 0)
            return -1;
        if (difference > 0)
            return 1;
        return 0;
    }
    #endregion

    #region SQL or CSV
    /// <summary>
    /// Return list of the record's values
    /// </summary>
    /// <returns>object[]</returns>
    public object[] GetValues()
    {
        // Positional: 24 values in a fixed order that differs from WriteXml's order, since Remarks
        // comes right after ObjectType here. ExtraAttributes are not included. Nullable members go
        // in as boxed values or as null.
        return new object[24]
        {
            Number,
            Guid,
            ModelId,
            Position,
            ObjectType,
            Remarks,
            Name,
            Profile,
            ClassNumber,
            BottomLevel,
            TopLevel,
            CogX,
            CogY,
            CogZ,
            Material,
            Group,
            Weight,
            Length,
            Height,
            Width,
            Volume,
            ComputedVolume,
            Sequence,
            ItemCount
        };
    }
    #endregion

    #region Xml
    /// <summary>
    /// Writes properties of the record to the xml as xml attributes of one element
    /// </summary>
    /// <param name="pWriter">Xml to write into</param>
    public void WriteXml(XmlWriter pWriter)
    {
        // Attribute names use the same lookup keys the XML constructor matches, so an element
        // written here reads back into the same properties.
        pWriter.WriteStartElement(ResourceLookup.LookupString(9420));
        // Nullable int ToString gives an empty string when there is no value. A missing Number is
        // therefore written as an empty attribute, which fails ReadContentAsInt on reading and
        // leaves the property null.
        pWriter.WriteAttributeString(ResourceLookup.LookupString(9778), Number.ToString());
        pWriter.WriteAttributeString(ResourceLookup.LookupString(9780), Guid.ToString());
        pWriter.WriteAttributeString(ResourceLookup.LookupString(9769), ModelId.ToString());
        pWriter.WriteAttributeString(ResourceLookup.LookupString(9772), Position);
        pWriter.WriteAttributeString(ResourceLookup.LookupString(10234), ObjectType);
        pWriter.WriteAttributeString(ResourceLookup.LookupString(10231), Name);
        pWriter.WriteAttributeString(ResourceLookup.LookupString(10216), Profile);
        pWriter.WriteAttributeString(ResourceLookup.LookupString(10208), ClassNumber.ToString());
        // Doubles are written with the invariant culture, matching the XML number format that
        // ReadContentAsDouble expects.
        pWriter.WriteAttributeString(ResourceLookup.LookupString(10202), BottomLevel?.ToString(Globalization.CultureInfo.InvariantCulture));
        // For a missing value the null-conditional yields a null string, and XmlWriter writes that
        // as an empty attribute value.
        pWriter.WriteAttributeString(ResourceLookup.LookupString(10199), TopLevel?.ToString(Globalization.CultureInfo.InvariantCulture));
        pWriter.WriteAttributeString(ResourceLookup.LookupString(9897), CogX?.ToString(Globalization.CultureInfo.InvariantCulture));
        pWriter.WriteAttributeString(ResourceLookup.LookupString(9891), CogY?.ToString(Globalization.CultureInfo.InvariantCulture));
        pWriter.WriteAttributeString(ResourceLookup.LookupString(9893), CogZ?.ToString(Globalization.CultureInfo.InvariantCulture));
        pWriter.WriteAttributeString(ResourceLookup.LookupString(10189), Material);
        pWriter.WriteAttributeString(ResourceLookup.LookupString(10170), Group.ToString());
        pWriter.WriteAttributeString(ResourceLookup.LookupString(10166), Weight?.ToString(Globalization.CultureInfo.InvariantCulture));
        pWriter.WriteAttributeString(ResourceLookup.LookupString(10153), Length?.ToString(Globalization.CultureInfo.InvariantCulture));
        pWriter.WriteAttributeString(ResourceLookup.LookupString(10137), Height?.ToString(Globalization.CultureInfo.InvariantCulture));
        pWriter.WriteAttributeString(ResourceLookup.LookupString(10121), Width?.ToString(Globalization.CultureInfo.InvariantCulture));
        pWriter.WriteAttributeString(ResourceLookup.LookupString(10104), Volume?.ToString(Globalization.CultureInfo.InvariantCulture));
        pWriter.WriteAttributeString(ResourceLookup.LookupString(10088), ComputedVolume?.ToString(Globalization.CultureInfo.InvariantCulture));
        pWriter.WriteAttributeString(ResourceLookup.LookupString(10076), Sequence);
        pWriter.WriteAttributeString(ResourceLookup.LookupString(10050), ItemCount.ToString());
        pWriter.WriteAttributeString(ResourceLookup.LookupString(9746), Remarks.ToString());

        // Extra attributes follow the known ones, in their stored order, using their original
        // names and text.
        foreach (ExtraData.ExtraField hVal in ExtraAttributes.Fields)
        {
            pWriter.WriteAttributeString(hVal.Name, hVal.Value);
        }

        // WriteFullEndElement writes a separate end tag even though the element has no content.
        pWriter.WriteFullEndElement();

        // Written after the end tag, outside this record's element.
        pWriter.WriteWhitespace(ResourceLookup.LookupString(9409));
    }
    #endregion

    #region Funcitons-
    /// <summary>
    /// Will populate the record from the model object
    /// </summary>
    /// <param name="pAttributeWriter">Attribute source</param>
    /// <param name="pModel">Instance of Model</param>
    public void LoadFromModel(AttributeWriter pAttributeWriter, Tekla.Structures.Model.Model pModel)
    {
        // Select retrieves the object's data from the model before any of the reads below.
        ModelObject.Select();
        // The GUID is resolved through the model from the object's Identifier; ModelId is that
        // identifier's numeric ID.
        this.Guid = pModel.GetGUIDByIdentifier(ModelObject.Identifier);
        this.ModelId = ModelObject.Identifier.ID;
        // Number, Group, Sequence, ItemCount and Weight come from AttributeWriter rather than from
        // report properties.
        this.Number = pAttributeWriter.GetNumber(ModelObject);
        this.Group = pAttributeWriter.GetGroup(ModelObject);
        // Sequence is stored as the text of whatever GetSequence returns.
        this.Sequence = pAttributeWriter.GetSequence(ModelObject).ToString();
        this.ItemCount = pAttributeWriter.GetItemCount(ModelObject);

        // d is reset to 0 before each read, so a property the call cannot return yields 0 instead
        // of the previous property's value.
        double d = 0;
        ModelObject.GetReportProperty(ResourceLookup.LookupString(10046), ref d);
        // Levels and centre-of-gravity coordinates are rounded to whole numbers, e.g. 1234.6
        // becomes 1235.
        this.BottomLevel = Math.Round(d, 0);

        d = 0;
        ModelObject.GetReportProperty(ResourceLookup.LookupString(10023), ref d);
        this.TopLevel = Math.Round(d, 0);

        d = 0;
        ModelObject.GetReportProperty(ResourceLookup.LookupString(9897), ref d);
        this.CogX = Math.Round(d, 0);

        d = 0;
        ModelObject.GetReportProperty(ResourceLookup.LookupString(9891), ref d);
        this.CogY = Math.Round(d, 0);

        d = 0;
        ModelObject.GetReportProperty(ResourceLookup.LookupString(9893), ref d);
        this.CogZ = Math.Round(d, 0);

        // cHolder is reset to empty before each string read for the same reason as d.
        string cHolder = string.Empty;
        ModelObject.GetReportProperty(ResourceLookup.LookupString(10189), ref cHolder);
        this.Material = cHolder;

        cHolder = string.Empty;
        ModelObject.GetReportProperty(ResourceLookup.LookupString(9993), ref cHolder);
        this.Position = cHolder;

        this.Weight = pAttributeWriter.GetWeight(ModelObject);

        // The volume report value is divided by 1000000000 and rounded to two decimals, e.g.
        // 360000000 becomes 0.36.
        d = 0;
        ModelObject.GetReportProperty(ResourceLookup.LookupString(9467), ref d);
        d /= 1000000000;
        this.Volume = Math.Round(d, 2);

        d = 0;
        ModelObject.GetReportProperty(ResourceLookup.LookupString(9458), ref d);
        this.Length = Math.Round(d, 2);

        d = 0;
        ModelObject.GetReportProperty(ResourceLookup.LookupString(9461), ref d);
        this.Height = Math.Round(d, 2);

        // Setting Width last completes ComputedVolume from all three rounded dimensions, e.g.
        // 2000, 500 and 250 give 2 × 0.5 × 0.25 = 0.25.
        d = 0;
        ModelObject.GetReportProperty(ResourceLookup.LookupString(9452), ref d);
        this.Width = Math.Round(d, 2);

        cHolder = string.Empty;
        // Remarks comes from a user-defined property rather than a report property.
        ModelObject.GetUserProperty(ResourceLookup.LookupString(9446), ref cHolder);
        this.Remarks = cHolder;

        #region ObjectTypes
        // Branching compares the exact runtime type with ==, so a subclass of any listed type
        // matches no branch and falls through to the final Part branch.
        Type type = ModelObject.GetType();

        // Reference-model objects overwrite most of the values read above with values from an
        // AttributeMap, trying each attribute as text first.
        if (type == typeof(Tekla.Structures.Model.ReferenceModelObject))
        {
            #region ReferenceModelObject
            AttributeMap attributes = new AttributeMap();
            this.Position = attributes[AttributeTypes.AssemblyPosition].GetStringValue(ModelObject);
            this.ObjectType = ResourceLookup.LookupString(9424);
            this.Name = attributes[AttributeTypes.Name].GetStringValue(ModelObject);
            this.Profile = attributes[AttributeTypes.Profile].GetStringValue(ModelObject);

            // The text form is parsed as an int. If the text is empty or not an integer, the int
            // getter is used instead, and if that gives 0 the double getter is tried, converted
            // with rounding to nearest (to even at .5).
            cHolder = attributes[AttributeTypes.Class].GetStringValue(ModelObject);
            bool parsed = false;
            if (cHolder.Length > 0)
            {
                try { this.ClassNumber = int.Parse(cHolder); parsed = true; }
                catch { parsed = false; }
            }
            if (!parsed)
            {
                this.ClassNumber = attributes[AttributeTypes.Class].GetIntValue(ModelObject);
                if (this.ClassNumber == 0)
                {
                    try { this.ClassNumber = Convert.ToInt32(attributes[AttributeTypes.Class].GetDoubleValue(ModelObject)); }
                    catch { }
                }
            }

            cHolder = attributes[AttributeTypes.TopLevel].GetStringValue(ModelObject);
            if (cHolder.Length > 0)
            {
                // Levels are parsed with the invariant culture and multiplied by 1000, e.g. "3.5"
                // becomes 3500. Empty text, or an exception while parsing, keeps the value read
                // earlier from the report property.
                try { this.TopLevel = MainDialog.ParseDouble(cHolder, Globalization.CultureInfo.InvariantCulture) * 1000; }
                catch { }
            }

            cHolder = attributes[AttributeTypes.BottomLevel].GetStringValue(ModelObject);
            if (cHolder.Length > 0)
            {
                try { this.BottomLevel = MainDialog.ParseDouble(cHolder, Globalization.CultureInfo.InvariantCulture) * 1000; }
                catch { }
            }

            // Each numeric field from here on follows one pattern. First the text is parsed. If
            // the text is empty or parsing throws, the int getter's value is taken as a double.
            // Then, depending on the Compare.NE check of that value against 0, the double getter
            // is tried, and the int result is kept if that call throws.
            cHolder = attributes[AttributeTypes.COGX].GetStringValue(ModelObject);
            parsed = false;
            if (cHolder.Length > 0)
            {
                try { this.CogX = MainDialog.ParseDouble(cHolder, Globalization.CultureInfo.InvariantCulture); parsed = true; }
                catch { parsed = false; }
            }
            if (!parsed)
            {
                this.CogX = Convert.ToDouble(attributes[AttributeTypes.COGX].GetIntValue(ModelObject));
                if (!Compare.NE(this.CogX.GetValueOrDefault(), 0d))
                {
                    try { this.CogX = attributes[AttributeTypes.COGX].GetDoubleValue(ModelObject); }
                    catch { }
                }
            }

            cHolder = attributes[AttributeTypes.COGY].GetStringValue(ModelObject);
            parsed = false;
            if (cHolder.Length > 0)
            {
                try { this.CogY = MainDialog.ParseDouble(cHolder, Globalization.CultureInfo.InvariantCulture); parsed = true; }
                catch { parsed = false; }
            }
            if (!parsed)
            {
                this.CogY = Convert.ToDouble(attributes[AttributeTypes.COGY].GetIntValue(ModelObject));
                if (!Compare.NE(this.CogY.GetValueOrDefault(), 0d))
                {
                    try { this.CogY = attributes[AttributeTypes.COGY].GetDoubleValue(ModelObject); }
                    catch { }
                }
            }

            cHolder = attributes[AttributeTypes.COGZ].GetStringValue(ModelObject);
            parsed = false;
            if (cHolder.Length > 0)
            {
                try { this.CogZ = MainDialog.ParseDouble(cHolder, Globalization.CultureInfo.InvariantCulture); parsed = true; }
                catch { parsed = false; }
            }
            if (!parsed)
            {
                this.CogZ = Convert.ToDouble(attributes[AttributeTypes.COGZ].GetIntValue(ModelObject));
                if (!Compare.NE(this.CogZ.GetValueOrDefault(), 0d))
                {
                    try { this.CogZ = attributes[AttributeTypes.COGZ].GetDoubleValue(ModelObject); }
                    catch { }
                }
            }

            this.Material = attributes[AttributeTypes.Matrial].GetStringValue(ModelObject);

            cHolder = attributes[AttributeTypes.COGY].GetStringValue(ModelObject);
            parsed = false;
            if (cHolder.Length > 0)
            {
                try { this.CogY = MainDialog.ParseDouble(cHolder, Globalization.CultureInfo.InvariantCulture); parsed = true; }
                catch { parsed = false; }
            }
            if (!parsed)
            {
                this.CogY = Convert.ToDouble(attributes[AttributeTypes.COGY].GetIntValue(ModelObject));
                if (!Compare.NE(this.CogY.GetValueOrDefault(), 0d))
                {
                    try { this.CogY = attributes[AttributeTypes.COGY].GetDoubleValue(ModelObject); }
                    catch { }
                }
            }

            cHolder = attributes[AttributeTypes.Weight].GetStringValue(ModelObject);
            parsed = false;
            if (cHolder.Length > 0)
            {
                try { this.Weight = MainDialog.ParseDouble(cHolder, Globalization.CultureInfo.InvariantCulture); parsed = true; }
                catch { parsed = false; }
            }
            if (!parsed)
            {
                this.Weight = Convert.ToDouble(attributes[AttributeTypes.Weight].GetIntValue(ModelObject));
                if (!Compare.NE(this.Weight.GetValueOrDefault(), 0d))
                {
                    try { this.Weight = attributes[AttributeTypes.Weight].GetDoubleValue(ModelObject); }
                    catch { }
                }
            }

            // Volume is divided by 1000000000 on every path, matching the report-property value
            // above, before the setter rounds it to two decimals.
            cHolder = attributes[AttributeTypes.Volume].GetStringValue(ModelObject);
            parsed = false;
            if (cHolder.Length > 0)
            {
                try { this.Volume = MainDialog.ParseDouble(cHolder, Globalization.CultureInfo.InvariantCulture) / 1000000000; parsed = true; }
                catch { parsed = false; }
            }
            if (!parsed)
            {
                this.Volume = Convert.ToDouble(attributes[AttributeTypes.Volume].GetIntValue(ModelObject)) / 1000000000;
                if (!Compare.NE(this.Volume.GetValueOrDefault(), 0d))
                {
                    try { this.Volume = attributes[AttributeTypes.Volume].GetDoubleValue(ModelObject) / 1000000000; }
                    catch { }
                }
            }

            // Length, Height and Width go through their setters, so ComputedVolume is recomputed
            // from these values; Width is again set last.
            cHolder = attributes[AttributeTypes.Length].GetStringValue(ModelObject);
            parsed = false;
            if (cHolder.Length > 0)
            {
                try { this.Length = MainDialog.ParseDouble(cHolder, Globalization.CultureInfo.InvariantCulture); parsed = true; }
                catch { parsed = false; }
            }
            if (!parsed)
            {
                this.Length = Convert.ToDouble(attributes[AttributeTypes.Length].GetIntValue(ModelObject));
                if (!Compare.NE(this.Length.GetValueOrDefault(), 0d))
                {
                    try { this.Length = attributes[AttributeTypes.Length].GetDoubleValue(ModelObject); }
                    catch { }
                }
            }

            cHolder = attributes[AttributeTypes.Height].GetStringValue(ModelObject);
            parsed = false;
            if (cHolder.Length > 0)
            {
                try { this.Height = MainDialog.ParseDouble(cHolder, Globalization.CultureInfo.InvariantCulture); parsed = true; }
                catch { parsed = false; }
            }
            if (!parsed)
            {
                this.Height = Convert.ToDouble(attributes[AttributeTypes.Height].GetIntValue(ModelObject));
                if (!Compare.NE(this.Height.GetValueOrDefault(), 0d))
                {
                    try { this.Height = attributes[AttributeTypes.Height].GetDoubleValue(ModelObject); }
                    catch { }
                }
            }

            cHolder = attributes[AttributeTypes.Width].GetStringValue(ModelObject);
            parsed = false;
            if (cHolder.Length > 0)
            {
                try { this.Width = MainDialog.ParseDouble(cHolder, Globalization.CultureInfo.InvariantCulture); parsed = true; }
                catch { parsed = false; }
            }
            if (!parsed)
            {
                this.Width = Convert.ToDouble(attributes[AttributeTypes.Width].GetIntValue(ModelObject));
                if (!Compare.NE(this.Width.GetValueOrDefault(), 0d))
                {
                    try { this.Width = attributes[AttributeTypes.Width].GetDoubleValue(ModelObject); }
                    catch { }
                }
            }
            #endregion
        }
        else if (type == typeof(Tekla.Structures.Model.ReferenceModel))
        {
            #region ReferenceModel
            // A whole reference model carries no part values, so all numeric and descriptive
            // fields are cleared and Name holds its file name. Clearing Length, Height and Width
            // also leaves ComputedVolume null through UpdateVolume.
            Tekla.Structures.Model.ReferenceModel refModel = (Tekla.Structures.Model.ReferenceModel)ModelObject;
            this.ObjectType = ResourceLookup.LookupString(9430);
            this.Name = refModel.Filename;
            this.Profile = null;
            this.ClassNumber = null;
            this.BottomLevel = null;
            this.TopLevel = null;
            this.CogX = null;
            this.CogY = null;
            this.CogZ = null;
            this.Material = null;
            this.Weight = null;
            this.Volume = null;
            this.Length = null;
            this.Height = null;
            this.Width = null;
            #endregion
        }
        else if (type == typeof(Tekla.Structures.Model.Reinforcement))
        {
            #region Reinforcement
            // The four rebar branches share one ObjectType label and take Name and ClassNumber
            // from the object; only the source of Profile differs. Here Profile is left empty, and
            // Position keeps the report-property value.
            Tekla.Structures.Model.Reinforcement rebar = ModelObject as Tekla.Structures.Model.Reinforcement;
            this.ObjectType = ResourceLookup.LookupString(9428);
            this.Name = rebar.Name;
            this.Profile = string.Empty;
            this.ClassNumber = rebar.Class;
            #endregion
        }
        else if (type == typeof(Tekla.Structures.Model.RebarGroup))
        {
            #region RebarGroup
            Tekla.Structures.Model.RebarGroup rebarGroup = ModelObject as Tekla.Structures.Model.RebarGroup;
            this.ObjectType = ResourceLookup.LookupString(9428);
            this.Name = rebarGroup.Name;
            // The group's Size is used as the profile text.
            this.Profile = rebarGroup.Size;
            this.ClassNumber = rebarGroup.Class;
            #endregion
        }
        else if (type == typeof(Tekla.Structures.Model.RebarMesh))
        {
            #region RebarMesh
            Tekla.Structures.Model.RebarMesh rebarMesh = ModelObject as Tekla.Structures.Model.RebarMesh;
            this.ObjectType = ResourceLookup.LookupString(9428);
            this.Name = rebarMesh.Name;
            // For a mesh, the longitudinal bar size is used as the profile text.
            this.Profile = rebarMesh.LongitudinalSize;
            this.ClassNumber = rebarMesh.Class;
            #endregion
        }
        else if (type == typeof(Tekla.Structures.Model.SingleRebar))
        {
            #region SingleRebar
            Tekla.Structures.Model.SingleRebar singleRebar = ModelObject as Tekla.Structures.Model.SingleRebar;
            this.ObjectType = ResourceLookup.LookupString(9428);
            this.Name = singleRebar.Name;
            this.Profile = singleRebar.Size;
            this.ClassNumber = singleRebar.Class;
            #endregion
        }
        else if (type == typeof(Tekla.Structures.Model.PourObject))
        {
            #region PourObject
            // A pour gets no name or profile, only its class.
            Tekla.Structures.Model.PourObject pour = (Tekla.Structures.Model.PourObject)ModelObject;
            this.ObjectType = ResourceLookup.LookupString(9418);
            this.Name = string.Empty;
            this.Profile = string.Empty;
            this.ClassNumber = pour.Class;
            #endregion
        }
        else if (type == typeof(Tekla.Structures.Model.Assembly))
        {
            #region Assembly
            Tekla.Structures.Model.Assembly assembly = (Tekla.Structures.Model.Assembly)ModelObject;
            // Values missing on the assembly are taken from its main part
            Tekla.Structures.Model.ModelObject partMain = assembly.GetMainPart();
            // If the main part is null or is itself an Assembly, every fill-in is skipped.
            // ObjectType, Name, Profile and ClassNumber then keep their values from before this
            // branch.
            if (partMain != null && partMain.GetType() != typeof(Tekla.Structures.Model.Assembly))
            {
                if (this.Position == string.Empty)
                {
                    cHolder = string.Empty;
                    partMain.GetReportProperty(ResourceLookup.LookupString(9993), ref cHolder);
                    this.Position = cHolder;
                }

                // A nullable compared with 0 is true only when it holds exactly 0, which is what a
                // missing report property leaves after rounding.
                if (this.BottomLevel == 0)
                {
                    d = 0;
                    partMain.GetReportProperty(ResourceLookup.LookupString(10046), ref d);
                    this.BottomLevel = Math.Round(d, 0);
                }

                if (this.TopLevel == 0)
                {
                    d = 0;
                    partMain.GetReportProperty(ResourceLookup.LookupString(10023), ref d);
                    this.TopLevel = Math.Round(d, 0);
                }

                if (this.Material == string.Empty)
                {
                    cHolder = string.Empty;
                    partMain.GetReportProperty(ResourceLookup.LookupString(10189), ref cHolder);
                    this.Material = cHolder;
                }

                // The cast requires the main part to be a Part and throws InvalidCastException
                // otherwise. int.Parse throws if the part's Class text is not a whole number, and
                // the exception leaves LoadFromModel.
                Tekla.Structures.Model.Part part = (Tekla.Structures.Model.Part)partMain;
                this.ObjectType = ResourceLookup.LookupString(9422);
                this.Name = assembly.Name;
                this.Profile = part.Profile.ProfileString;
                this.ClassNumber = int.Parse(part.Class);

                // Remarks is filled from the main part's user property only when the assembly's
                // own value is empty.
                if (this.Remarks == string.Empty)
                {
                    cHolder = string.Empty;
                    partMain.GetUserProperty(ResourceLookup.LookupString(9446), ref cHolder);
                    this.Remarks = cHolder;
                }
            }
            #endregion
        }
        else
        {
            // Every other type is treated as a Part. The as cast returns null for anything that is
            // not a Part, so reading Name then throws; int.Parse also throws on a Class text that
            // is not a whole number.
            Tekla.Structures.Model.Part normalPart = ModelObject as Tekla.Structures.Model.Part;
            this.ObjectType = ResourceLookup.LookupString(9416);
            this.Name = normalPart.Name;
            this.Profile = normalPart.Profile.ProfileString;
            this.ClassNumber = int.Parse(normalPart.Class);
        }
        #endregion
    }

    /// <summary>
    /// Updates computed volume based on width, height and length as volume = width * height * length
    /// </summary>
    private void UpdateVolume()
    {
        // Nullable arithmetic makes the result null when any dimension is null. Otherwise each
        // dimension is divided by 1000 and the product goes through the ComputedVolume setter,
        // e.g. 6000, 300 and 200 give 6 × 0.3 × 0.2 = 0.36.
        double? heightC = Height;
        double? heightM = heightC / 1000;

        double? widthD = Width;
        double? widthM = widthD / 1000;

        // This local hides the field of the same name and holds the property's current value.
        double? length = Length;
        double? lengthM = length / 1000;
        this.ComputedVolume = (heightM * widthM) * lengthM;
    }
    #endregion

    /// <summary>
    /// X, Y and Z are 0 to 2; the members without explicit values continue at 3, 4 and 5.
    /// </summary>
    public enum Axis
    {
        X = 0,
        Y = 1,
        Z = 2,
        None,
        Current,
        Previous
    }
}
