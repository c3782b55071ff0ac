/// <summary>
/// Groups PartRecord objects into one batch, keeps running totals of their weight, amount and
/// count, and compares those totals and each part's rotated footprint with the batch's targets and
/// limits. Setting an input property makes its setter recompute the derived remaining values,
/// percentages and validity flags, and IsReady is true only when all six flags are true. Add and
/// Remove keep the part list, the totals and the flags in step, and both read the static
/// MainDialog.VolumeType to choose which part volume counts as amount. Static defaults seed each
/// new record, the XmlReader constructor and WriteXml use the same attribute names, and CompareTo
/// orders records by the column held in the shared PartManager.SegmentSortField.
/// </summary>
internal class SequenceRecord : System.IComparable<SequenceRecord>
{
    #region StaticFields
    /// <summary>
    /// Defaults the parameterless constructor copies into each new record; changing one through its
    /// static property affects only records created afterwards.
    /// </summary>
    private static string _defaultDateText;
    private static System.DateTime _baseDate;
    private static double _defaultCapacity;
    private static int _defaultLimit;
    private static double _defaultStep;
    private static double _defaultMargin;
    private static double _defaultWidth;
    private static double _defaultCeiling;
    private static double _defaultSpacing;
    private static string _defaultName;
    private static int _defaultGroup;
    #endregion

    #region Fields
    private double _percent;
    private int _totalCount;
    private double _volume;
    private double _targetWeight;
    /// <summary>
    /// The parts now in the batch; Add and Remove keep it consistent with TotalWeight, TotalAmount
    /// and Count, and UpdateCheckBatch rescans it.
    /// </summary>
    private System.Collections.Generic.List<PartRecord> _parts;
    private int _count;
    private double _totalAmount;
    private double _totalWeight;
    private string _timeLabel;
    private ExtraData _extras;
    private System.DateTime _date;
    private int _remaining;
    private double _percentRemaining;
    private double _remainingAmount;
    private double _remainingAmountPercent;
    private double _remainingWeight;
    private double _remainingWeightPercent;
    private double _secondaryLimit;
    private bool _hasRemainingCount;
    private bool _isWeightWithinLimit;
    private bool _isPrimaryWithinLimit;
    private bool _isAmountValid;
    private bool _isWeightValid;
    private bool _isLoadValid;
    private double _primaryLimit;
    private string _title;
    private int _number;
    private double _targetAmount;
    private System.Nullable<System.Drawing.Color> _color;
    private int _category;
    private double _percentDone;
    private double _amountPercent;
    private double _weightPercent;
    private double _loadLimit;
    #endregion
    #region StaticProperties
    public static string DefaultDateText {
        get {
            return _defaultDateText;
        }
        set {
            // The text is stored only if DateTime.Parse accepts it under the current culture; any
            // failure, null included, is swallowed and the previous value is kept.
            try {
                System.DateTime.Parse(value);
                _defaultDateText = value;
            }
            catch {
            }
        }
    }
    public static System.DateTime BaseDate {
        get {
            return _baseDate;
        }
        set {
            _baseDate = value;
        }
    }
    public static double DefaultCapacity {
        get {
            return _defaultCapacity;
        }
        set {
            // A negative value is ignored and the old default stays; the same rule holds for the
            // other numeric defaults below, except DefaultGroup.
            if (value >= 0) {
                _defaultCapacity = value;
            }
        }
    }
    public static int DefaultLimit {
        get {
            return _defaultLimit;
        }
        set {
            if (value >= 0) {
                _defaultLimit = value;
            }
        }
    }
    public static double DefaultStep {
        get {
            return _defaultStep;
        }
        set {
            if (value >= 0) {
                _defaultStep = value;
            }
        }
    }
    public static double DefaultMargin {
        get {
            return _defaultMargin;
        }
        set {
            if (value >= 0) {
                _defaultMargin = value;
            }
        }
    }
    public static double DefaultWidth {
        get {
            return _defaultWidth;
        }
        set {
            if (value >= 0) {
                _defaultWidth = value;
            }
        }
    }
    public static double DefaultCeiling {
        get {
            return _defaultCeiling;
        }
        set {
            if (value >= 0) {
                _defaultCeiling = value;
            }
        }
    }
    public static double DefaultSpacing {
        get {
            return _defaultSpacing;
        }
        set {
            if (value >= 0) {
                _defaultSpacing = value;
            }
        }
    }
    public static string DefaultName {
        get {
            return _defaultName;
        }
        set {
            _defaultName = value;
        }
    }
    public static int DefaultGroup {
        get {
            return _defaultGroup;
        }
        set {
            // Unlike the other defaults, a negative group is not rejected but clamped to 0.
            _defaultGroup = value;
            if (_defaultGroup < 0) {
                _defaultGroup = 0;
            }
        }
    }
    #endregion

    #region Properties
    public string TimeLabel {
        get {
            return _timeLabel;
        }
        set {
            _timeLabel = value;
        }
    }
    public ExtraData Extras {
        get {
            return _extras;
        }
        set {
            _extras = value;
        }
    }
    public System.DateTime Date {
        get {
            return _date;
        }
        set {
            _date = value;
        }
    }
    public int Remaining {
        get {
            return _remaining;
        }
        // Derived values like this one have protected setters and are written only by the Update
        // methods, so setting them from outside would be overwritten on the next recompute.
        protected set {
            _remaining = value;
        }
    }
    public double PercentRemaining {
        get {
            return _percentRemaining;
        }
        protected set {
            _percentRemaining = value;
        }
    }
    public double RemainingAmount {
        get {
            return _remainingAmount;
        }
        protected set {
            _remainingAmount = value;
        }
    }
    public double RemainingAmountPercent {
        get {
            return _remainingAmountPercent;
        }
        protected set {
            _remainingAmountPercent = value;
        }
    }
    public double RemainingWeight {
        get {
            return _remainingWeight;
        }
        protected set {
            _remainingWeight = value;
        }
    }
    public double RemainingWeightPercent {
        get {
            return _remainingWeightPercent;
        }
        protected set {
            _remainingWeightPercent = value;
        }
    }
    /// <summary>
    /// Changing SecondaryLimit, PrimaryLimit or LoadLimit does not re-evaluate the matching flags;
    /// parts are only measured against them in Add and UpdateCheckBatch, which is why Create sets
    /// the flags back to true itself after raising a limit.
    /// </summary>
    public double SecondaryLimit {
        get {
            return _secondaryLimit;
        }
        set {
            _secondaryLimit = value;
        }
    }
    public bool HasRemainingCount {
        get {
            return _hasRemainingCount;
        }
        private set {
            _hasRemainingCount = value;
        }
    }
    /// <summary>
    /// HasRemainingCount, IsAmountValid and IsWeightValid are recomputed by setters, while the
    /// three geometry flags have public setters and are otherwise changed only by Add,
    /// UpdateCheckBatch, Reset and Create.
    /// </summary>
    public bool IsReady {
        get {
            return IsWeightValid && IsAmountValid && HasRemainingCount && IsWeightWithinLimit && IsPrimaryWithinLimit && IsLoadValid;
        }
    }
    /// <summary>
    /// Despite the name, this flag is cleared when a part's second bounding-box extent, in
    /// thousands, exceeds SecondaryLimit; no weight is compared here.
    /// </summary>
    public bool IsWeightWithinLimit {
        get {
            return _isWeightWithinLimit;
        }
        set {
            _isWeightWithinLimit = value;
        }
    }
    public bool IsPrimaryWithinLimit {
        get {
            return _isPrimaryWithinLimit;
        }
        set {
            _isPrimaryWithinLimit = value;
        }
    }
    public bool IsAmountValid {
        get {
            return _isAmountValid;
        }
        private set {
            _isAmountValid = value;
        }
    }
    public bool IsWeightValid {
        get {
            return _isWeightValid;
        }
        private set {
            _isWeightValid = value;
        }
    }
    public bool IsLoadValid {
        get {
            return _isLoadValid;
        }
        set {
            _isLoadValid = value;
        }
    }
    public double PrimaryLimit {
        get {
            return _primaryLimit;
        }
        set {
            _primaryLimit = value;
        }
    }
    public double Percent {
        get {
            return _percent;
        }
        set {
            // Rounds to two decimals; a negative result re-enters the setter with 0, which runs
            // both updates, and then this call runs them again with the same value, e.g. -3.456
            // ends as 0.
            _percent = System.Math.Round(value, 2);
            if (_percent < 0) {
                Percent = 0;
            }
            // TargetAmount must be refreshed first because the amount percentages are divided by
            // it.
            UpdateTargetAmount();
            UpdateWeightDebordementsProperties();
        }
    }
    public int TotalCount {
        get {
            return _totalCount;
        }
        set {
            _totalCount = value;
            // Remaining, PercentDone, PercentRemaining and HasRemainingCount follow TotalCount and
            // Count through this call.
            UpdateNoteBookCounter();
        }
    }
    public double Volume {
        get {
            return _volume;
        }
        set {
            // Volume and Percent together give TargetAmount, so changing either re-derives the
            // amount figures.
            _volume = System.Math.Round(value, 2);
            UpdateTargetAmount();
            UpdateWeightDebordementsProperties();
        }
    }
    public double TargetWeight {
        get {
            return _targetWeight;
        }
        set {
            _targetWeight = System.Math.Round(value, 2);
            // TargetWeight and TotalWeight both feed UpdateWeightNominalProperties, which sets
            // RemainingWeight, WeightPercent and IsWeightValid.
            UpdateWeightNominalProperties();
        }
    }
    public string Title {
        get {
            return _title;
        }
        set {
            _title = value;
        }
    }
    public int Number {
        get {
            return _number;
        }
        set {
            _number = value;
        }
    }
    public double TargetAmount {
        get {
            return _targetAmount;
        }
        protected set {
            _targetAmount = value;
        }
    }
    public System.Nullable<System.Drawing.Color> Color {
        get {
            return _color;
        }
        set {
            _color = value;
        }
    }
    public int Category {
        get {
            return _category;
        }
        set {
            _category = value;
        }
    }
    public int Count {
        get {
            return _count;
        }
        set {
            _count = value;
            UpdateNoteBookCounter();
        }
    }
    public double PercentDone {
        get {
            return _percentDone;
        }
        protected set {
            _percentDone = value;
        }
    }
    public double TotalAmount {
        get {
            return _totalAmount;
        }
        set {
            // Rounding happens on every assignment, so totals built up by Add with += are rounded
            // to two decimals after each part.
            _totalAmount = System.Math.Round(value, 2);
            UpdateWeightDebordementsProperties();
        }
    }
    public double AmountPercent {
        get {
            return _amountPercent;
        }
        protected set {
            _amountPercent = value;
        }
    }
    public double TotalWeight {
        get {
            return _totalWeight;
        }
        set {
            _totalWeight = System.Math.Round(value, 2);
            UpdateWeightNominalProperties();
        }
    }
    public double WeightPercent {
        get {
            return _weightPercent;
        }
        protected set {
            _weightPercent = value;
        }
    }
    public double LoadLimit {
        get {
            return _loadLimit;
        }
        set {
            _loadLimit = value;
        }
    }
    #endregion
    #region Constructors
    /// <summary>
    /// Volume defaults to 100 and Percent to 100, so a fresh record has TargetAmount 100; the date
    /// text and name come from ResourceLookup entries.
    /// </summary>
    static SequenceRecord() {
        _defaultDateText = ResourceLookup.LookupString(9257);
        _baseDate = System.DateTime.Today;
        _defaultCapacity = 100;
        _defaultLimit = 999000;
        _defaultStep = 2;
        _defaultMargin = 15;
        _defaultWidth = 100;
        _defaultCeiling = 18000;
        _defaultSpacing = 2;
        _defaultName = ResourceLookup.LookupString(9250);
        _defaultGroup = 1;
    }
    /// <summary>
    /// Order matters only for the intermediate values: when Volume is set, Percent is still 0, so
    /// TargetAmount is 0 and 0/0 gives a NaN AmountPercent that is reset to 0; setting Percent to
    /// 100 then yields TargetAmount 100, RemainingAmount 100 and IsAmountValid true. TotalCount
    /// 999000 with Count 0 gives Remaining 999000 and PercentDone 0.
    /// </summary>
    public SequenceRecord() {
        Number = DefaultGroup;
        Title = DefaultName;
        // Only year, month and day are taken from BaseDate, so any time of day is dropped.
        Date = new System.DateTime(BaseDate.Year, BaseDate.Month, BaseDate.Day);
        TimeLabel = DefaultDateText;
        TargetWeight = DefaultCeiling;
        TotalWeight = 0;
        Volume = DefaultWidth;
        Percent = DefaultCapacity;
        TotalAmount = 0;
        TotalCount = DefaultLimit;
        Count = 0;
        SecondaryLimit = DefaultStep;
        PrimaryLimit = DefaultMargin;
        LoadLimit = DefaultSpacing;
        IsWeightWithinLimit = true;
        IsPrimaryWithinLimit = true;
        IsLoadValid = true;
        Extras = new ExtraData();
        Category = 0;
        // The part list is created last; no setter above reads it, and Add needs it.
        _parts = new System.Collections.Generic.List<PartRecord>();
    }
    public SequenceRecord(int number) : this() {
        // The given number replaces DefaultGroup after all defaults and derived values are in
        // place.
        Number = number;
    }
    /// <summary>
    /// Does not chain to the parameterless constructor, so every field is assigned here;
    /// TargetWeight is set before TotalWeight and Percent before TotalAmount, so the derived values
    /// match the source once both of each pair are set.
    /// </summary>
    public SequenceRecord(SequenceRecord sequence) {
        Number = sequence.Number;
        Title = sequence.Title;
        Date = new System.DateTime(sequence.Date.Year, sequence.Date.Month, sequence.Date.Day);
        TimeLabel = sequence.TimeLabel;
        TargetWeight = sequence.TargetWeight;
        TotalWeight = sequence.TotalWeight;
        Volume = sequence.Volume;
        Percent = sequence.Percent;
        TotalAmount = sequence.TotalAmount;
        TotalCount = sequence.TotalCount;
        Count = sequence.Count;
        SecondaryLimit = sequence.SecondaryLimit;
        PrimaryLimit = sequence.PrimaryLimit;
        LoadLimit = sequence.LoadLimit;
        Color = sequence.Color;
        Extras = sequence.Extras;
        IsWeightWithinLimit = sequence.IsWeightWithinLimit;
        IsPrimaryWithinLimit = sequence.IsPrimaryWithinLimit;
        IsLoadValid = sequence.IsLoadValid;
        Category = sequence.Category;
        // A new list holding the same entries, so adding to or removing from one record's list
        // leaves the other's list as it was.
        _parts = new System.Collections.Generic.List<PartRecord>(sequence._parts);
    }
    /// <summary>
    /// Starts from the defaults and then overwrites each known attribute; any attribute whose value
    /// fails to parse is skipped by the empty catch, keeping the default.
    /// </summary>
    public SequenceRecord(System.Xml.XmlReader reader) : this() {
        while (reader.MoveToNextAttribute()) {
            try {
                var name = reader.Name;
                switch (name) {
                    case "Num":
                        Number = reader.ReadContentAsInt();
                        break;

                    case "Name":
                        Title = reader.Value;
                        break;

                    case "Time":
                        // DateTime.Parse uses the current culture, as does ToShortDateString in
                        // WriteXml, so dates read back as written only under the same culture
                        // settings.
                        Date = System.DateTime.Parse(reader.Value);
                        break;

                    case "Etat":
                        TimeLabel = reader.Value;
                        break;

                    case "CheckPassed":
                        Category = reader.ReadContentAsInt();
                        break;

                    case "Poidscan":
                        TargetWeight = reader.ReadContentAsDouble();
                        break;

                    case "Poideauint":
                        Volume = reader.ReadContentAsDouble();
                        break;

                    case "Pourcpoidstotint":
                        Percent = reader.ReadContentAsDouble();
                        break;

                    case "Typedepassage":
                        TotalCount = reader.ReadContentAsInt();
                        break;

                    case "Pourcpoidssans":
                        PrimaryLimit = reader.ReadContentAsDouble();
                        break;

                    case "Pourcpoidsdeb":
                        LoadLimit = reader.ReadContentAsDouble();
                        break;

                    case "Pourctempsdosint":
                        SecondaryLimit = reader.ReadContentAsDouble();
                        break;

                    default:
                        // Unknown attributes are kept in Extras so that WriteXml writes them back
                        // out unchanged.
                        var entry = new ExtraData.ExtraField(reader.Name, reader.Value);
                        Extras.Add(entry);
                        break;
                }
            }
            catch {
            }
        }
    }
    #endregion
    #region StaticFunctions
    /// <summary>
    /// Builds a one-part record and, if that part breaks any limit, retitles the record and widens
    /// each failing target or limit until the part fits.
    /// </summary>
    public static SequenceRecord Create(PartRecord part, int number) {
        var sequence = new SequenceRecord(number);
        sequence.Percent = 100;
        sequence.Add(part);
        // A part that fits the defaults is returned with its default title.
        if (sequence.IsReady) {
            return sequence;
        }
        sequence.Title = ResourceLookup.LookupString(9321);
        if (!sequence.IsWeightValid) {
            // Rounds the part weight up to the next thousand, e.g. 18450 becomes 19000; the setter
            // then re-checks it against TotalWeight, which already includes this part.
            sequence.TargetWeight = System.Math.Ceiling(part.Weight.GetValueOrDefault() / 1000) * 1000;
        }
        if (!sequence.IsAmountValid) {
            if (BelriRen.MainDialog.VolumeType == BelriRen.MainDialog.TypeOfVolume.TSVolume) {
                if (part.Volume.HasValue) {
                    // Rounds the volume up to the next ten, e.g. 123 becomes 130, and with Percent
                    // 100 TargetAmount becomes 130; if VolumeType is neither of the two handled
                    // types, Volume is left as it is.
                    sequence.Volume = System.Math.Ceiling(part.Volume.GetValueOrDefault() / 10) * 10;
                }
            }
            else {
                if (BelriRen.MainDialog.VolumeType == BelriRen.MainDialog.TypeOfVolume.BoxVolume) {
                    if (part.ComputedVolume.HasValue) {
                        sequence.Volume = System.Math.Ceiling(part.ComputedVolume.GetValueOrDefault() / 10) * 10;
                    }
                }
            }
        }
        if (!sequence.HasRemainingCount) {
            // With one part added, Count is 1, so this branch runs only when TotalCount is below
            // 1; e.g. 0 becomes 10.
            sequence.TotalCount = System.Math.Abs(sequence.TotalCount) + 10;
        }
        double direction = 0;
        try {
            // The part's Sequence text is read as a direction in degrees; unparsable text counts
            // as 0 degrees.
            direction = BelriRen.MainDialog.ParseDouble(part.Sequence, null);
        }
        catch {
            direction = 0;
        }
        var positionXY = Get_MassDefinition(part.Length.GetValueOrDefault(), part.Height.GetValueOrDefault(), direction);
        if (!sequence.IsPrimaryWithinLimit) {
            // Sets the limit to the extent in thousands rounded up plus one, e.g. an extent of
            // 2300 gives ceil(2.3)+1 = 4, which is above 2.3, so the flag can be set true
            // directly.
            sequence.PrimaryLimit = System.Math.Ceiling(positionXY[0] / 1000) + 1;
            sequence.IsPrimaryWithinLimit = true;
        }
        if (!sequence.IsWeightWithinLimit) {
            sequence.SecondaryLimit = System.Math.Ceiling(positionXY[1] / 1000) + 1;
            sequence.IsWeightWithinLimit = true;
        }
        if (!sequence.IsLoadValid) {
            // Width uses the same rule, e.g. 2500 gives LoadLimit 4.
            sequence.LoadLimit = System.Math.Ceiling(part.Width.GetValueOrDefault() / 1000) + 1;
            sequence.IsLoadValid = true;
        }
        return sequence;
    }
    #endregion
    #region Methods
    /// <summary>
    /// All records sort by whichever column PartManager.SegmentSortField holds at the time, and an
    /// unlisted column makes every pair compare equal.
    /// </summary>
    public int CompareTo(SequenceRecord other) {
        int result = 0;
        switch (PartManager.SegmentSortField) {
            case PartManager.SegmentSortColumn.Number:
                result = Number - other.Number;
                break;
            case PartManager.SegmentSortColumn.Title:
                result = string.Compare(Title, other.Title);
                break;
            case PartManager.SegmentSortColumn.Date:
                result = Date.CompareTo(other.Date);
                break;
            case PartManager.SegmentSortColumn.TimeLabel:
                result = BelriRen.MainDialog.CompareTime(TimeLabel, other.TimeLabel);
                break;
            case PartManager.SegmentSortColumn.Category:
                result = Category - other.Category;
                break;
            case PartManager.SegmentSortColumn.TargetWeight:
                // Convert.ToInt32 rounds the difference to the nearest integer (ties to even), so
                // values less than 0.5 apart compare equal.
                result = System.Convert.ToInt32(TargetWeight - other.TargetWeight);
                break;
            case PartManager.SegmentSortColumn.TotalWeight:
                result = System.Convert.ToInt32(TotalWeight - other.TotalWeight);
                break;
            case PartManager.SegmentSortColumn.WeightPercent:
                // Percentage columns are scaled by ten before rounding, e.g. 50.04 against 50.00
                // gives 0.4, which rounds to 0, so those records tie.
                result = System.Convert.ToInt32((WeightPercent - other.WeightPercent) * 10);
                break;
            case PartManager.SegmentSortColumn.RemainingWeight:
                result = System.Convert.ToInt32(RemainingWeight - other.RemainingWeight);
                break;
            case PartManager.SegmentSortColumn.RemainingWeightPercent:
                result = System.Convert.ToInt32((RemainingWeightPercent - other.RemainingWeightPercent) * 10);
                break;
            case PartManager.SegmentSortColumn.Volume:
                result = System.Convert.ToInt32(Volume - other.Volume);
                break;
            case PartManager.SegmentSortColumn.Percent:
                result = System.Convert.ToInt32(Percent - other.Percent);
                break;
            case PartManager.SegmentSortColumn.TargetAmount:
                result = System.Convert.ToInt32(TargetAmount - other.TargetAmount);
                break;
            case PartManager.SegmentSortColumn.TotalAmount:
                result = System.Convert.ToInt32(TotalAmount - other.TotalAmount);
                break;
            case PartManager.SegmentSortColumn.AmountPercent:
                result = System.Convert.ToInt32((AmountPercent - other.AmountPercent) * 10);
                break;
            case PartManager.SegmentSortColumn.RemainingAmount:
                result = System.Convert.ToInt32(RemainingAmount - other.RemainingAmount);
                break;
            case PartManager.SegmentSortColumn.RemainingAmountPercent:
                result = System.Convert.ToInt32((RemainingAmountPercent - other.RemainingAmountPercent) * 10);
                break;
            case PartManager.SegmentSortColumn.TotalCount:
                result = TotalCount - other.TotalCount;
                break;
            case PartManager.SegmentSortColumn.Count:
                result = Count - other.Count;
                break;
            case PartManager.SegmentSortColumn.PercentDone:
                result = System.Convert.ToInt32((PercentDone - other.PercentDone) * 10);
                break;
            case PartManager.SegmentSortColumn.Remaining:
                result = Remaining - other.Remaining;
                break;
            case PartManager.SegmentSortColumn.PercentRemaining:
                result = System.Convert.ToInt32((PercentRemaining - other.PercentRemaining) * 10);
                break;
            case PartManager.SegmentSortColumn.PrimaryLimit:
                result = System.Convert.ToInt32((PrimaryLimit - other.PrimaryLimit) * 10);
                break;
            case PartManager.SegmentSortColumn.LoadLimit:
                result = System.Convert.ToInt32((LoadLimit - other.LoadLimit) * 10);
                break;
            case PartManager.SegmentSortColumn.SecondaryLimit:
                result = System.Convert.ToInt32((SecondaryLimit - other.SecondaryLimit) * 10);
                break;
        }
        return result;
    }
    public object[] ToRow() {
        // Rounding here applies only to the row; the stored totals keep two decimals.
        var totalWeight = System.Math.Round(TotalWeight, 0);
        var remainingWeight = System.Math.Round(RemainingWeight, 0);
        var totalAmount = System.Math.Round(TotalAmount, 1);
        var remainingAmount = System.Math.Round(RemainingAmount, 1);
        var categoryText = string.Empty;
        // Categories 1 to 3 get a translated label; any other value shows as empty text.
        if (Category == 1) {
            categoryText = PartManager.Dialog.GetTranslate("Debordements");
        }
        else if (Category == 2) {
            categoryText = PartManager.Dialog.GetTranslate("NominalMixing");
        }
        else if (Category == 3) {
            categoryText = PartManager.Dialog.GetTranslate("Transfert");
        }
        // Column positions are fixed by this order, so whatever reads the row depends on it.
        return new System.Object[] { Number, Title, Date, TimeLabel, categoryText, TargetWeight, totalWeight, WeightPercent, remainingWeight, RemainingWeightPercent, Volume, Percent, TargetAmount, totalAmount, AmountPercent, remainingAmount, RemainingAmountPercent, TotalCount, Count, PercentDone, Remaining, PercentRemaining, PrimaryLimit, LoadLimit, SecondaryLimit };
    }
    public void Add(PartRecord part) {
        // A part already in the batch is ignored, so its weight, amount and count are never added
        // twice.
        if (CheckBatch(part)) {
            return;
        }
        _parts.Add(part);
        // Which volume counts as amount depends on VolumeType at the moment of the call; Remove
        // reads VolumeType again when it subtracts.
        if (BelriRen.MainDialog.VolumeType == BelriRen.MainDialog.TypeOfVolume.TSVolume) {
            if (part.Volume.HasValue) {
                TotalAmount += part.Volume.Value;
            }
        }
        else {
            if (BelriRen.MainDialog.VolumeType == BelriRen.MainDialog.TypeOfVolume.BoxVolume) {
                if (part.ComputedVolume.HasValue) {
                    TotalAmount += part.ComputedVolume.Value;
                }
            }
        }
        if (part.Weight.HasValue) {
            TotalWeight += part.Weight.Value;
        }
        // Incrementing through the property recomputes Remaining and the count percentages.
        Count++;
        // Tags the part with this batch's number.
        part.Group = Number;
        double direction = 0;
        try {
            direction = BelriRen.MainDialog.ParseDouble(part.Sequence, null);
        }
        catch {
            direction = 0;
        }
        // Length and Height give the part's bounding box rotated by the direction; a missing
        // length or height counts as 0.
        var positionXY = Get_MassDefinition(part.Length.GetValueOrDefault(), part.Height.GetValueOrDefault(), direction);
        // Limits are in thousands of the part units. Add can only clear these flags, e.g. with the
        // default SecondaryLimit 2, a part with length 3000, height 0 at 30 degrees has a second
        // extent of 1500, so 1.5 passes.
        if (positionXY[0] / 1000 > PrimaryLimit) {
            IsPrimaryWithinLimit = false;
        }
        if (positionXY[1] / 1000 > SecondaryLimit) {
            IsWeightWithinLimit = false;
        }
        if (part.Width.GetValueOrDefault() / 1000 > LoadLimit) {
            IsLoadValid = false;
        }
    }
    public void Remove(PartRecord part) {
        // Parts not in the batch are ignored, so totals are never reduced for something that was
        // not added.
        if (!CheckBatch(part)) {
            return;
        }
        _parts.Remove(part);
        if (BelriRen.MainDialog.VolumeType == BelriRen.MainDialog.TypeOfVolume.TSVolume) {
            if (part.Volume.HasValue) {
                TotalAmount -= part.Volume.Value;
            }
        }
        else {
            if (BelriRen.MainDialog.VolumeType == BelriRen.MainDialog.TypeOfVolume.BoxVolume) {
                if (part.ComputedVolume.HasValue) {
                    TotalAmount -= part.ComputedVolume.Value;
                }
            }
        }
        if (part.Weight.HasValue) {
            TotalWeight -= part.Weight.Value;
        }
        Count--;
        part.Group = Number;
        // One removal may end a limit breach, so all geometry flags are rebuilt from the parts
        // that remain rather than being left false.
        UpdateCheckBatch();
    }
    /// <summary>
    /// Clears the batch but keeps targets and limits; setting Count to 0 also resets Remaining and
    /// the count percentages, and the removed parts keep their Group values.
    /// </summary>
    public void Reset() {
        TotalWeight = 0;
        TotalAmount = 0;
        Count = 0;
        IsWeightWithinLimit = true;
        IsPrimaryWithinLimit = true;
        IsLoadValid = true;
        _parts.Clear();
    }
    public void WriteXml(System.Xml.XmlWriter writer) {
        // Attribute names match the cases read by the XmlReader constructor, so a written record
        // can be read back.
        writer.WriteStartElement(ResourceLookup.LookupString(9271));
        writer.WriteAttributeString("Num", Number.ToString());
        writer.WriteAttributeString("Name", Title);
        writer.WriteAttributeString("Time", Date.ToShortDateString());
        writer.WriteAttributeString("Etat", TimeLabel);
        writer.WriteAttributeString("CheckPassed", Category.ToString());
        // XmlConvert writes numbers culture-independently, matching ReadContentAsDouble on the
        // reading side.
        writer.WriteAttributeString("Poidscan", System.Xml.XmlConvert.ToString(TargetWeight));
        writer.WriteAttributeString("Poideauint", System.Xml.XmlConvert.ToString(Volume));
        writer.WriteAttributeString("Pourcpoidstotint", System.Xml.XmlConvert.ToString(Percent));
        writer.WriteAttributeString("Typedepassage", TotalCount.ToString());
        writer.WriteAttributeString("Pourcpoidssans", System.Xml.XmlConvert.ToString(PrimaryLimit));
        writer.WriteAttributeString("Pourcpoidsdeb", System.Xml.XmlConvert.ToString(LoadLimit));
        writer.WriteAttributeString("Pourctempsdosint", System.Xml.XmlConvert.ToString(SecondaryLimit));
        // Attributes kept from reading are written after the fixed ones.
        foreach (ExtraData.ExtraField field in Extras.Fields) {
            writer.WriteAttributeString(field.Name, field.Value);
        }
        // WriteFullEndElement always writes a separate end tag, even though the element has only
        // attributes.
        writer.WriteFullEndElement();
        writer.WriteWhitespace(ResourceLookup.LookupString(9409));
    }
    #region private
    private static double ConvertToRadians(double angle) {
        return (System.Math.PI) * angle / 180.0;
    }
    /// <summary>
    /// Returns the width and height of the bounding box of a rayon by Wb rectangle turned by
    /// direction degrees: x = rayon·cos + Wb·sin and y = rayon·sin + Wb·cos. E.g. rayon 3000, Wb
    /// 1000 at 30 degrees gives x ≈ 2598 + 500 = 3098 and y ≈ 1500 + 866 = 2366.
    /// </summary>
    private static double[] Get_MassDefinition(double rayon, double Wb, double direction) {
        double[] result = new double[2];
        // Brings any angle into the range 0 to below 360, e.g. 725 becomes 5 and -30 becomes 330.
        while (direction >= 360) {
            direction -= 360;
        }
        while (direction < 0) {
            direction += 360;
        }
        // Reflects each quadrant back onto the first one, e.g. 120 becomes 60, 200 becomes 20 and
        // 300 becomes 60. An angle of exactly 90 is left as it is.
        if (direction > 90 && direction <= 180) {
            direction = 180 - direction;
        }
        else {
            if (direction > 180 && direction < 270) {
                direction = direction - 180;
            }
            else {
                if (direction >= 270 && direction < 360) {
                    direction = 360 - direction;
                }
            }
        }
        // After folding, the angle is between 0 and 90, so cosine and sine are both non-negative
        // and the extents never come out negative.
        var Posbeton_x = rayon * System.Math.Cos(ConvertToRadians(direction));
        var Posbeton_y = rayon * System.Math.Sin(ConvertToRadians(direction));
        var Poseau_y = (System.Math.Sin(ConvertToRadians(direction)) * Wb);
        var Poseau_x = (System.Math.Cos(ConvertToRadians(direction)) * Wb);
        result[0] = Posbeton_x + Poseau_y;
        result[1] = Posbeton_y + Poseau_x;
        return result;
    }
    /// <summary>
    /// Runs the same three limit tests as Add over every remaining part; an empty batch leaves all
    /// three flags true.
    /// </summary>
    private void UpdateCheckBatch() {
        IsPrimaryWithinLimit = true;
        IsWeightWithinLimit = true;
        IsLoadValid = true;
        // Despite its name, this variable holds each part's direction in degrees, with 0 used when
        // Sequence cannot be parsed.
        var positionXY = 0.0;
        foreach (var part in _parts) {
            try {
                positionXY = BelriRen.MainDialog.ParseDouble(part.Sequence, null);
            }
            catch {
                positionXY = 0;
            }
            var massPos = Get_MassDefinition(part.Length.GetValueOrDefault(), part.Height.GetValueOrDefault(), positionXY);
            if (massPos[0] / 1000 > PrimaryLimit) {
                IsPrimaryWithinLimit = false;
            }
            if (massPos[1] / 1000 > SecondaryLimit) {
                IsWeightWithinLimit = false;
            }
            if (part.Width.GetValueOrDefault() / 1000 > LoadLimit) {
                IsLoadValid = false;
            }
        }
    }
    /// <summary>
    /// Linear search using object.Equals, so membership follows whatever equality PartRecord
    /// defines.
    /// </summary>
    private bool CheckBatch(PartRecord part) {
        var result = false;
        foreach (var currentPart in _parts) {
            if (object.Equals(part, currentPart)) {
                result = true;
                break;
            }
        }
        return result;
    }
    /// <summary>
    /// Example: TotalCount 40 and Count 10 give Remaining 30, PercentDone 25 and PercentRemaining
    /// 75; Count 45 gives Remaining -5 and clears HasRemainingCount, while Count 40 leaves it set.
    /// </summary>
    private void UpdateNoteBookCounter() {
        Remaining = TotalCount - Count;
        PercentDone = System.Convert.ToDouble(Count) / System.Convert.ToDouble(TotalCount) * 100;
        PercentRemaining = 100 - PercentDone;
        // With TotalCount 0, the division yields infinity or NaN, and PercentRemaining inherits
        // it, so both checks reset the percentages to 0.
        if (System.Double.IsInfinity(PercentDone) || System.Double.IsNaN(PercentDone)) {
            PercentDone = 0;
        }
        if (System.Double.IsInfinity(PercentRemaining) || System.Double.IsNaN(PercentRemaining)) {
            PercentRemaining = 0;
        }
        if (Remaining < 0) {
            HasRemainingCount = false;
            return;
        }
        HasRemainingCount = true;
    }
    /// <summary>
    /// Example: TargetAmount 100 and TotalAmount 120 give RemainingAmount -20, AmountPercent 120
    /// and RemainingAmountPercent -20, and IsAmountValid becomes false; with both at 0 the NaN
    /// percentages become 0 and the record stays valid.
    /// </summary>
    private void UpdateWeightDebordementsProperties() {
        RemainingAmount = TargetAmount - TotalAmount;
        AmountPercent = TotalAmount / TargetAmount * 100;
        RemainingAmountPercent = 100 - AmountPercent;
        if (System.Double.IsInfinity(AmountPercent) || System.Double.IsNaN(AmountPercent)) {
            AmountPercent = 0;
        }
        if (System.Double.IsInfinity(RemainingAmountPercent) || System.Double.IsNaN(RemainingAmountPercent)) {
            RemainingAmountPercent = 0;
        }
        if (RemainingAmount < 0) {
            IsAmountValid = false;
            return;
        }
        IsAmountValid = true;
    }
    /// <summary>
    /// Same scheme for weight, e.g. TargetWeight 18000 and TotalWeight 9000 give RemainingWeight
    /// 9000, WeightPercent 50 and RemainingWeightPercent 50; a TargetWeight of 0 turns the
    /// percentages into infinity or NaN, which are reset to 0.
    /// </summary>
    private void UpdateWeightNominalProperties() {
        RemainingWeight = TargetWeight - TotalWeight;
        WeightPercent = TotalWeight / TargetWeight * 100;
        RemainingWeightPercent = 100 - WeightPercent;
        if (System.Double.IsInfinity(WeightPercent) || System.Double.IsNaN(WeightPercent)) {
            WeightPercent = 0;
        }
        if (System.Double.IsInfinity(RemainingWeightPercent) || System.Double.IsNaN(RemainingWeightPercent)) {
            RemainingWeightPercent = 0;
        }
        if (RemainingWeight < 0) {
            IsWeightValid = false;
            return;
        }
        IsWeightValid = true;
    }
    private void UpdateTargetAmount() {
        // Math.Round without a mode rounds ties to even, e.g. Volume 130 at Percent 85 gives
        // 110.5, which becomes 110.
        TargetAmount = System.Math.Round(Volume * (Percent / 100), 0);
    }
    #endregion
    #endregion
}
