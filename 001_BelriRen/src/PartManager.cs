/*
 * Keeps an ordered list of Tekla model parts and, in the truck-load tool, a list of segments that
 * group those parts by number. Parts are added from model objects, numbered, reordered, sorted and
 * written back to the model through an AttributeWriter, and then committed. Segment totals and
 * limit flags are computed from the parts whose Group equals a segment's Number, and
 * AssignSegments distributes parts into segments under three modes. Temporary transparency and
 * colour are applied to the model view by tracking, per part, whether it was shown in the current
 * or the previous call. Most segment operations do nothing unless MainDialog.ToolType is the
 * truck-load tool.
 */
using BelriRen;
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using pelnovel;

class PartManager
{
    /// <summary>
    /// Column selector for ordering parts; SortParts stores the chosen value in PartSortField
    /// before calling List.Sort on Parts.
    /// </summary>
    public enum PartSortColumn
    {
        Number,
        Guid,
        ModelId,
        Position,
        ObjectType,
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
        ItemCount,
    }

    /// <summary>
    /// Column selector for ordering segments; SortSegments stores it in SegmentSortField before
    /// calling List.Sort on Segments.
    /// </summary>
    public enum SegmentSortColumn
    {
        Number,
        Title,
        Date,
        TimeLabel,
        Category,
        TargetWeight,
        TotalWeight,
        WeightPercent,
        RemainingWeight,
        RemainingWeightPercent,
        Volume,
        Percent,
        TargetAmount,
        TotalAmount,
        AmountPercent,
        RemainingAmount,
        RemainingAmountPercent,
        TotalCount,
        Count,
        PercentDone,
        Remaining,
        PercentRemaining,
        PrimaryLimit,
        LoadLimit,
        SecondaryLimit
    }

    /// <summary>
    /// How AssignSegments places parts: Sequential fills segments in list order, Checked accepts a
    /// segment only when a trial copy reports IsReady, and Split packs parts from the end of the
    /// list into the first segment that fits.
    /// </summary>
    public enum SegmentMode
    {
        Sequential,
        Checked,
        Split
    }

    public const double LargeLimit = 1e+009;

    internal static MainDialog Dialog;

    private readonly Model model;

    public static PartSortColumn PartSortField;

    public static SegmentSortColumn SegmentSortField;

    private List<PartRecord> parts;

    private List<SequenceRecord> segments;

    /// <summary>
    /// Positions in Parts of objects that AddPart found already present.
    /// </summary>
    private List<int> matchedIndexes;

    /// <summary>
    /// Sorted, de-duplicated copy of the segment numbers, rebuilt by InsertSegment.
    /// </summary>
    private List<int> segmentNumbers;

    /// <summary>
    /// Colour for parts marked current by ApplyVisualization; when null, no temporary colour is set
    /// for them.
    /// </summary>
    private Tekla.Structures.Model.UI.Color colorState;

    /// <summary>
    /// Colour for parts that move from current to previous in ApplyVisualization, used only while
    /// IsTransparent is set.
    /// </summary>
    private Tekla.Structures.Model.UI.Color temporaryColor;

    private bool isTransparent = false;

    private Tekla.Structures.Model.UI.TemporaryTransparency defaultTransparency;

    private Tekla.Structures.Model.UI.TemporaryTransparency selectedTransparency;

    /// <summary>
    /// All four lists start empty rather than null, so every method can iterate them at once.
    /// </summary>
    public PartManager(Model model)
    {
        this.model = model;
        this.Parts = new List<PartRecord>();
        this.MatchedIndexes = new List<int>();
        this.Segments = new List<SequenceRecord>();
        this.SegmentNumbers = new List<int>();
    }

    public List<PartRecord> Parts
    {
        get { return this.parts; }
        private set { this.parts = value; }
    }

    public List<SequenceRecord> Segments
    {
        get { return this.segments; }
        private set { this.segments = value; }
    }

    public List<int> MatchedIndexes
    {
        get { return this.matchedIndexes; }
        private set { this.matchedIndexes = value; }
    }

    public List<int> SegmentNumbers
    {
        get { return this.segmentNumbers; }
        private set { this.segmentNumbers = value; }
    }

    public Tekla.Structures.Model.UI.Color ColorState
    {
        get { return this.colorState; }
        set { this.colorState = value; }
    }

    public Tekla.Structures.Model.UI.Color TemporaryColor
    {
        get { return this.temporaryColor; }
        set { this.temporaryColor = value; }
    }

    public bool IsTransparent
    {
        get { return this.isTransparent; }
        internal set { this.isTransparent = value; }
    }

    public Tekla.Structures.Model.UI.TemporaryTransparency DefaultTransparency
    {
        get { return this.defaultTransparency; }
        internal set { this.defaultTransparency = value; }
    }

    public Tekla.Structures.Model.UI.TemporaryTransparency SelectedTransparency
    {
        get { return this.selectedTransparency; }
        internal set { this.selectedTransparency = value; }
    }

    /// <summary>
    /// Adds a part at position index unless it is filtered out or its GUID is already in Parts. It
    /// returns the new record, or null when nothing was inserted; in that case index is
    /// decremented, so a caller that advances index once per object keeps the same slot for the
    /// next one.
    /// </summary>
    public PartRecord AddPart(ModelObject modelObject, int startNumber, int step, ref int index, bool onlyMainParts, AttributeWriter writer)
    {
        PartRecord record = null;
        // With onlyMainParts set, objects that IsMainObject rejects are skipped, for example a
        // secondary beam in an assembly.
        if (onlyMainParts && !this.IsMainObject(modelObject))
        {
            index--;
            return record;
        }
        bool isNew = true;
        int position = 0;
        // Linear GUID search; on a duplicate, its position is recorded in MatchedIndexes and no
        // record is created.
        foreach (PartRecord part in this.Parts)
        {
            if (part.ModelObject.Identifier.GUID == modelObject.Identifier.GUID)
            {
                isNew = false;
                this.MatchedIndexes.Add(position);
                break;
            }
            position++;
        }
        if (isNew)
        {
            record = new PartRecord(modelObject, writer, this.model);
            // If index is outside 0..Count, Insert throws and the record is appended instead;
            // index is updated to where it actually went.
            try
            {
                this.Parts.Insert(index, record);
            }
            catch
            {
                index = this.Parts.Count;
                this.Parts.Insert(index, record);
            }
        }
        else
        {
            index--;
        }
        return record;
    }

    /// <summary>
    /// Indexes outside the list are ignored instead of throwing.
    /// </summary>
    public void RemovePartAt(int index)
    {
        bool outOfRange = index < 0 || index >= this.Parts.Count;
        if (!outOfRange)
        {
            this.Parts.RemoveAt(index);
        }
    }

    /// <summary>
    /// Writes Constants.DEF values through the writer to the part at index and commits the model.
    /// The result is false only for an index out of range; the writer's own return values are not
    /// checked.
    /// </summary>
    public bool ApplyAttributes(AttributeWriter writer, int index)
    {
        bool result = true;
        if (index < 0 || index >= this.Parts.Count)
        {
            return false;
        }
        writer.azw(this.Parts[index].ModelObject, Convert.ToInt32(Constants.DEF));
        writer.azv(this.Parts[index].ModelObject, Convert.ToInt32(Constants.DEF));
        // Five further attributes are written only in the truck-load tool, mirroring the extra
        // fields written by ExportAttributes.
        if (MainDialog.ToolType == MainDialog.TypeOfTool.TruckLoadTool)
        {
            writer.azu(this.Parts[index].ModelObject, Constants.DEF_STR);
            writer.azz(this.Parts[index].ModelObject, Convert.ToInt32(Constants.DEF));
            writer.azx(this.Parts[index].ModelObject, Convert.ToInt32(Constants.DEF));
            writer.azt(this.Parts[index].ModelObject, Constants.DEF_STR);
            writer.azy(this.Parts[index].ModelObject, Constants.DEF_STR);
        }
        this.model.CommitChanges();
        return result;
    }

    /// <summary>
    /// Reloads every record's ModelObject from the live model, using the stored GUID when it is
    /// non-empty and the numeric ModelId otherwise, then drops records whose object could not be
    /// found.
    /// </summary>
    public void ResolveModelObjects()
    {
        for (int i = 0; i < this.Parts.Count; i++)
        {
            bool hasGuid = this.Parts[i].Guid != string.Empty;
            if (hasGuid)
            {
                this.Parts[i].ModelObject = this.model.SelectModelObject(new Identifier(this.Parts[i].Guid));
            }
            else
            {
                this.Parts[i].ModelObject = this.model.SelectModelObject(new Identifier(Convert.ToInt32(this.Parts[i].ModelId)));
            }
        }
        // Removal runs in a second pass after all lookups; i is stepped back after each RemoveAt
        // so the element that shifts into slot i is not skipped.
        for (int i = 0; i < this.Parts.Count; i++)
        {
            bool missing = this.Parts[i].ModelObject == null;
            if (missing)
            {
                this.Parts.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Compares the text against each part's GUID in string form and returns the first matching
    /// position, or -1.
    /// </summary>
    public int IndexOfGuid(string guid)
    {
        for (int i = 0; i < this.Parts.Count; i++)
        {
            bool found = guid == this.Parts[i].ModelObject.Identifier.GUID.ToString();
            if (found)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Swaps the part with its successor; returns false without changing anything when it is
    /// already last.
    /// </summary>
    public bool MoveDown(int index)
    {
        if (index + 1 >= this.Parts.Count)
        {
            return false;
        }
        PartRecord value = this.Parts[index];
        this.Parts[index] = this.Parts[index + 1];
        this.Parts[index + 1] = value;
        return true;
    }

    /// <summary>
    /// Removes and reinserts, so to is read against the shortened list: moving 0 to 2 in [A,B,C,D]
    /// gives [B,C,A,D].
    /// </summary>
    public void MovePart(int from, int to)
    {
        PartRecord item = this.Parts[from];
        this.Parts.RemoveAt(from);
        this.Parts.Insert(to, item);
    }

    /// <summary>
    /// Swaps the part with its predecessor; returns false when index is 0 or equals Count.
    /// </summary>
    public bool MoveUp(int index)
    {
        if (index == 0 || index == this.Parts.Count)
        {
            return false;
        }
        PartRecord value = this.Parts[index];
        this.Parts[index] = this.Parts[index - 1];
        this.Parts[index - 1] = value;
        return true;
    }

    /// <summary>
    /// Numbers parts in list order starting at start and adding step each time. With overwrite
    /// false, existing non-zero numbers are kept and only null or zero entries are filled in.
    /// </summary>
    public void AssignPositions(int start, int step, bool overwrite = true)
    {
        int number = start;
        if (overwrite)
        {
            // Example: start 10, step 5, three parts gives 10, 15, 20.
            foreach (PartRecord part in this.Parts)
            {
                part.Number = new int?(number);
                number += step;
            }
        }
        else
        {
            number = start;
            bool found = false;
            // Finds the last non-zero number in list order, not the largest. For [null, 7, 0, 3]
            // with start 1 and step 1 the last one is 3, so numbering resumes at 4 and the result
            // is [4, 7, 5, 3].
            foreach (PartRecord part in this.Parts)
            {
                if (part.Number.HasValue)
                {
                    if (part.Number.Value != 0)
                    {
                        number = part.Number.Value;
                        found = true;
                    }
                }
            }
            int next;
            if (found)
            {
                next = number + step;
            }
            else
            {
                // When no part has a non-zero number, numbering begins at start itself.
                next = number;
            }
            number = next;
            foreach (PartRecord part in this.Parts)
            {
                if (part.Number.HasValue)
                {
                    if (part.Number.Value != 0)
                    {
                        continue;
                    }
                }
                part.Number = new int?(number);
                number += step;
            }
        }
    }

    /// <summary>
    /// The column goes into the shared static field before Parts.Sort runs with PartRecord's
    /// default comparison. Descending order is the ascending result reversed.
    /// </summary>
    public void SortParts(PartSortColumn column, SortOrder order)
    {
        PartSortField = column;
        this.Parts.Sort();
        bool descending = order == SortOrder.Descending;
        if (descending)
        {
            this.Parts.Reverse();
        }
    }

    /// <summary>
    /// Copies the segment's Category into ItemCount for every part whose Group equals the segment's
    /// Number; a part with a null Group never matches.
    /// </summary>
    public void ApplySegmentValues(SequenceRecord segment)
    {
        foreach (PartRecord part in this.Parts)
        {
            bool inSegment = part.Group == segment.Number;
            if (!inSegment)
            {
                continue;
            }
            part.ItemCount = segment.Category;
        }
    }

    /// <summary>
    /// Writes each part's number and group, plus truck-load fields, through the writer while
    /// advancing the progress control once per part. It then commits the model, hides the progress
    /// control and shows message. The result is the AND of every write, and later parts are still
    /// written after one fails.
    /// </summary>
    public bool ExportAttributes(AttributeWriter writer, AddingParts progress, string message)
    {
        bool result = true;
        DateTime epoch = new DateTime(1970, 1, 1);
        // The range is one larger than the number of parts.
        progress.SetUp(0, this.Parts.Count + 1);
        for (int i = 0; i < this.Parts.Count; i++)
        {
            result &= writer.azw(this.Parts[i].ModelObject, this.Parts[i].Number.GetValueOrDefault());
            result &= writer.azv(this.Parts[i].ModelObject, this.Parts[i].Group.GetValueOrDefault());
            if (MainDialog.ToolType == MainDialog.TypeOfTool.TruckLoadTool)
            {
                result &= writer.azu(this.Parts[i].ModelObject, this.Parts[i].Sequence);
                result &= writer.azz(this.Parts[i].ModelObject, this.Parts[i].ItemCount);
                // The segment is looked up by the part's Group, with null treated as 0; date, time
                // label and title are written only when a segment with that number exists.
                SequenceRecord segment = this.FindSegment(this.Parts[i].Group.GetValueOrDefault());
                if (segment != null)
                {
                    // The segment date becomes whole seconds since 1970-01-01, rounded by
                    // Convert.ToInt32.
                    int seconds = Convert.ToInt32(segment.Date.Subtract(epoch).TotalSeconds);
                    result &= writer.azx(this.Parts[i].ModelObject, seconds);
                    result &= writer.azt(this.Parts[i].ModelObject, segment.TimeLabel);
                    result &= writer.azy(this.Parts[i].ModelObject, segment.Title);
                }
            }
            progress.Report();
        }
        this.model.CommitChanges();
        progress.Visible = false;
        MessageBox.Show(message);
        return result;
    }

    /// <summary>
    /// Climbs GetAssembly parents recursively until an assembly has no parent, and returns that
    /// outermost one.
    /// </summary>
    private Tekla.Structures.Model.Assembly GetTopAssembly(Tekla.Structures.Model.Assembly assembly)
    {
        Tekla.Structures.Model.Assembly parent = assembly.GetAssembly();
        if (parent != null)
        {
            return this.GetTopAssembly(parent);
        }
        return assembly;
    }

    /// <summary>
    /// Decides whether an object counts as a main part. The tests compare the exact runtime type,
    /// so a derived type matches none of them. Part, Beam, ContourPlate and PolyBeam qualify only
    /// when they are the main part of their outermost assembly. Assemblies, reference models,
    /// rebar, pour objects and Brep objects always qualify, and any other type does not.
    /// </summary>
    private bool IsMainObject(ModelObject modelObject)
    {
        Type type = modelObject.GetType();
        if (type == typeof(Part))
        {
            Part part = (Part)modelObject;
            return this.GetTopAssembly(part.GetAssembly()).GetMainPart().Identifier.ID == part.Identifier.ID;
        }
        if (type == typeof(Beam))
        {
            Beam beam = (Beam)modelObject;
            return this.GetTopAssembly(beam.GetAssembly()).GetMainPart().Identifier.ID == beam.Identifier.ID;
        }
        if (type == typeof(ContourPlate))
        {
            ContourPlate contourPlate = (ContourPlate)modelObject;
            return this.GetTopAssembly(contourPlate.GetAssembly()).GetMainPart().Identifier.ID == contourPlate.Identifier.ID;
        }
        if (type == typeof(PolyBeam))
        {
            PolyBeam polyBeam = (PolyBeam)modelObject;
            return this.GetTopAssembly(polyBeam.GetAssembly()).GetMainPart().Identifier.ID == polyBeam.Identifier.ID;
        }
        if (type == typeof(Tekla.Structures.Model.Assembly)
            || type == typeof(ReferenceModel)
            || type == typeof(ReferenceModelObject)
            || type == typeof(Reinforcement)
            || type == typeof(RebarGroup)
            || type == typeof(RebarMesh)
            || type == typeof(SingleRebar)
            || type == typeof(PourObject))
        {
            return true;
        }
        return type == typeof(Brep);
    }

    /// <summary>
    /// Recomputes every segment's totals and limit flags from the parts whose Group equals its
    /// Number; only the truck-load tool does this.
    /// </summary>
    public void CalculateSegments()
    {
        if (MainDialog.ToolType == MainDialog.TypeOfTool.TruckLoadTool)
        {
            foreach (SequenceRecord segment in this.Segments)
            {
                List<PartRecord> segmentParts = this.GetSegmentParts(segment);
                // Reset runs before the sums, so repeated calls recompute the totals instead of
                // adding to them.
                segment.Reset();
                foreach (PartRecord part in segmentParts)
                {
                    segment.TotalWeight += part.Weight.GetValueOrDefault();
                    // VolumeType 0 sums the Volume field; any other value sums ComputedVolume.
                    if (MainDialog.VolumeType == 0)
                    {
                        segment.TotalAmount += part.Volume.GetValueOrDefault();
                    }
                    else
                    {
                        segment.TotalAmount += part.ComputedVolume.GetValueOrDefault();
                    }
                    segment.Count++;
                    double angle;
                    // The part's Sequence text is read as a rotation angle in degrees; if parsing
                    // throws, the part is treated as unrotated.
                    try
                    {
                        angle = MainDialog.ParseDouble(part.Sequence, null);
                    }
                    catch
                    {
                        angle = 0.0;
                    }
                    double[] extent = this.RotateDimensions(part.Length.GetValueOrDefault(), part.Height.GetValueOrDefault(), angle);
                    // Rotated extents and width are divided by 1000 before comparison. One part
                    // over a limit clears the flag for the whole segment, and only Reset can set
                    // it again.
                    if (extent[0] / 1000.0 > segment.PrimaryLimit)
                    {
                        segment.IsPrimaryWithinLimit = false;
                    }
                    // The second extent is tested against SecondaryLimit but clears
                    // IsWeightWithinLimit.
                    if (extent[1] / 1000.0 > segment.SecondaryLimit)
                    {
                        segment.IsWeightWithinLimit = false;
                    }
                    if (part.Width.GetValueOrDefault() / 1000.0 > segment.LoadLimit)
                    {
                        segment.IsLoadValid = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Replaces the segment at index when index is in range and appends it otherwise, then rebuilds
    /// SegmentNumbers. Outside the truck-load tool nothing changes.
    /// </summary>
    public void InsertSegment(SequenceRecord segment, int index)
    {
        if (MainDialog.ToolType != MainDialog.TypeOfTool.TruckLoadTool)
        {
            return;
        }
        if (index >= 0 && index < this.Segments.Count)
        {
            this.Segments[index] = segment;
        }
        else
        {
            // Only an appended segment that still has the default number is renumbered, and only
            // if that number is already taken; other duplicate numbers are appended as given.
            if (this.Segments.Count != 0 && this.HasSegmentNumber(segment.Number) && segment.Number == SequenceRecord.DefaultGroup)
            {
                segment.Number = this.GetNextSegmentNumber();
            }
            this.Segments.Add(segment);
        }
        this.SegmentNumbers.Clear();
        foreach (SequenceRecord item in this.Segments)
        {
            this.SegmentNumbers.Add(item.Number);
        }
        // Sorted, then equal neighbours are removed: [3, 1, 3] becomes [1, 3].
        this.SegmentNumbers.Sort();
        for (int i = 0; i + 1 < this.SegmentNumbers.Count; i++)
        {
            if (this.SegmentNumbers[i] != this.SegmentNumbers[i + 1])
            {
                continue;
            }
            this.SegmentNumbers.RemoveAt(i);
            i--;
        }
    }

    /// <summary>
    /// Places every part in Parts into segments according to mode, creating segments as needed;
    /// only the truck-load tool does this. Existing segments are Reset first.
    /// </summary>
    public void AssignSegments(SegmentMode mode)
    {
        if (MainDialog.ToolType != MainDialog.TypeOfTool.TruckLoadTool)
        {
            return;
        }
        this.FinalizeSegments();
        int defaultNumber = SequenceRecord.DefaultGroup;
        List<PartRecord> rejected = new List<PartRecord>();
        int segmentIndex = 0;
        SequenceRecord segment;
        // Sequential: each part goes into the current segment if the trial add passes. Otherwise
        // the next segment, or a new one, becomes current and receives the part without any check,
        // so no part is left out.
        if (mode == SegmentMode.Sequential)
        {
            if (this.Segments.Count == 0)
            {
                this.Segments.Add(new SequenceRecord(defaultNumber));
            }
            segment = this.Segments[segmentIndex++];
            foreach (PartRecord part in this.Parts)
            {
                if (!this.TryAddToSegment(ref segment, part, SegmentMode.Sequential))
                {
                    if (segmentIndex < this.Segments.Count)
                    {
                        segment = this.Segments[segmentIndex++];
                    }
                    else
                    {
                        segment = new SequenceRecord(this.GetNextSegmentNumber());
                        segmentIndex++;
                        this.Segments.Add(segment);
                    }
                    segment.Add(part);
                }
            }
            return;
        }
        // Checked: when the current segment refuses a part, the next or a new segment is tried on
        // a copy. If that copy is not IsReady, the part is set aside, a segment created for it is
        // removed again, and the previous segment stays current.
        if (mode == SegmentMode.Checked)
        {
            if (this.Segments.Count == 0)
            {
                this.Segments.Add(new SequenceRecord(defaultNumber));
            }
            segment = this.Segments[segmentIndex++];
            foreach (PartRecord part in this.Parts)
            {
                if (!this.TryAddToSegment(ref segment, part, SegmentMode.Checked))
                {
                    bool created = false;
                    SequenceRecord previous = segment;
                    if (segmentIndex < this.Segments.Count)
                    {
                        segment = this.Segments[segmentIndex++];
                    }
                    else
                    {
                        segment = new SequenceRecord(this.GetNextSegmentNumber());
                        segmentIndex++;
                        this.Segments.Add(segment);
                        created = true;
                    }
                    SequenceRecord candidate = new SequenceRecord(segment);
                    candidate.Add(part);
                    if (!candidate.IsReady)
                    {
                        rejected.Add(part);
                        if (created)
                        {
                            this.Segments.RemoveAt(this.Segments.Count - 1);
                        }
                        // Steps back the index advanced above, so the same next segment is tried
                        // again for the following part.
                        segmentIndex--;
                        segment = previous;
                    }
                    else
                    {
                        segment = candidate;
                    }
                }
            }
            // Parts that no segment accepted have their Group cleared.
            foreach (PartRecord part in rejected)
            {
                part.Group = null;
            }
            return;
        }
        if (mode != SegmentMode.Split)
        {
            return;
        }
        // Split: parts are taken from the end of the list. Each goes to the first segment whose
        // trial copy accepts it. Failing that, it goes to a new empty segment if an empty one
        // could hold it, and otherwise gets a segment of its own from SequenceRecord.Create. Each
        // pass removes one part, so the loop ends.
        this.FinalizeSegments();
        List<PartRecord> remaining = new List<PartRecord>(this.Parts);
        while (remaining.Count > 0)
        {
            PartRecord last = remaining[remaining.Count - 1];
            segmentIndex = this.FindFittingSegment(last);
            if (segmentIndex == -1)
            {
                if (this.FitsEmptySegment(last))
                {
                    this.Segments.Add(new SequenceRecord(this.GetNextSegmentNumber()));
                    segmentIndex = this.Segments.Count - 1;
                }
                else
                {
                    this.Segments.Add(SequenceRecord.Create(last, this.GetNextSegmentNumber()));
                    remaining.RemoveAt(remaining.Count - 1);
                }
            }
            // Reached only after the own-segment case, where the part has already been removed
            // from the list.
            if (segmentIndex == -1)
            {
                continue;
            }
            this.Segments[segmentIndex].Add(last);
            remaining.RemoveAt(remaining.Count - 1);
        }
    }

    public void ClearSegments()
    {
        // Has no effect outside the truck-load tool.
        bool isTruckLoad = MainDialog.ToolType == MainDialog.TypeOfTool.TruckLoadTool;
        if (isTruckLoad)
        {
            this.Segments.Clear();
        }
    }

    /// <summary>
    /// In the truck-load tool this reports whether any segment has this number, and a null number
    /// matches none. The crane-basket tool always gets true, and any other tool gets false.
    /// </summary>
    public bool HasSegmentNumber(int? number)
    {
        bool result = false;
        bool isTruckLoad = MainDialog.ToolType == MainDialog.TypeOfTool.TruckLoadTool;
        if (isTruckLoad)
        {
            foreach (SequenceRecord segment in this.Segments)
            {
                if (segment.Number == number)
                {
                    return true;
                }
            }
        }
        bool isCraneBasket = MainDialog.ToolType == MainDialog.TypeOfTool.CraneBasketTool;
        if (isCraneBasket)
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// An out-of-range index is swallowed by the empty catch and leaves the list unchanged.
    /// </summary>
    public void RemoveSegmentAt(int index)
    {
        bool isTruckLoad = MainDialog.ToolType == MainDialog.TypeOfTool.TruckLoadTool;
        if (isTruckLoad)
        {
            try
            {
                this.Segments.RemoveAt(index);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Like SortParts, this publishes the column in the static field before the default List.Sort
    /// and reverses for descending order; only the truck-load tool sorts.
    /// </summary>
    public void SortSegments(SegmentSortColumn column, SortOrder order)
    {
        bool isTruckLoad = MainDialog.ToolType == MainDialog.TypeOfTool.TruckLoadTool;
        if (isTruckLoad)
        {
            PartManager.SegmentSortField = column;
            this.Segments.Sort();
            bool descending = order == SortOrder.Descending;
            if (descending)
            {
                this.Segments.Reverse();
            }
        }
    }

    /// <summary>
    /// Calls Reset on every segment; AssignSegments calls this before distributing parts.
    /// </summary>
    public void FinalizeSegments()
    {
        foreach (SequenceRecord segment in this.Segments)
        {
            segment.Reset();
        }
    }

    private double ToRadians(double degrees)
    {
        return 3.141592653589793 * degrees / 180.0;
    }

    /// <summary>
    /// Returns the horizontal and vertical bounding extents of a length by height rectangle rotated
    /// by angle degrees. The angle is first brought into [0, 360) and then folded into [0, 90],
    /// which gives the same extents. Example: length 1000, height 200, 30 degrees gives 866 + 100 =
    /// 966 and 500 + 173 = 673; 120 degrees folds to 60.
    /// </summary>
    private double[] RotateDimensions(double length, double height, double angle)
    {
        double[] result = new double[2];
        while (angle >= 360.0)
        {
            angle -= 360.0;
        }
        while (angle < 0.0)
        {
            angle += 360.0;
        }
        if (angle > 90.0 && angle <= 180.0)
        {
            angle = 180.0 - angle;
        }
        else if (angle > 180.0 && angle < 270.0)
        {
            angle = angle - 180.0;
        }
        else if (angle >= 270.0 && angle < 360.0)
        {
            angle = 360.0 - angle;
        }
        double lengthX = length * Math.Cos(this.ToRadians(angle));
        double lengthY = length * Math.Sin(this.ToRadians(angle));
        double heightX = Math.Sin(this.ToRadians(angle)) * height;
        double heightY = Math.Cos(this.ToRadians(angle)) * height;
        result[0] = lengthX + heightX;
        result[1] = lengthY + heightY;
        return result;
    }

    /// <summary>
    /// Returns the lowest free number from DefaultGroup upward. With the default as d and numbers
    /// [d, d+1, d+3], the walk stops at d+3 and returns d+2. With no gap, as in [d, d+1], it
    /// returns d plus the count, which is d+2.
    /// </summary>
    private int GetNextSegmentNumber()
    {
        List<int> numbers = new List<int>(this.Segments.Count);
        foreach (SequenceRecord segment in this.Segments)
        {
            numbers.Add(segment.Number);
        }
        numbers.Sort();
        int last = SequenceRecord.DefaultGroup;
        int result = last + numbers.Count;
        foreach (int number in numbers)
        {
            // Repeated numbers pass this test, because a number equal to last is accepted.
            if (number != last && number != last + 1)
            {
                result = last + 1;
                break;
            }
            last = number;
        }
        return result;
    }

    /// <summary>
    /// Collects the parts whose Group equals the segment's Number; the result is empty outside the
    /// truck-load tool.
    /// </summary>
    private List<PartRecord> GetSegmentParts(SequenceRecord segment)
    {
        List<PartRecord> list = new List<PartRecord>();
        if (MainDialog.ToolType == MainDialog.TypeOfTool.TruckLoadTool)
        {
            foreach (PartRecord part in this.Parts)
            {
                if (part.Group == segment.Number)
                {
                    list.Add(part);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Returns the first segment with this number, or null when there is none or the tool is not
    /// truck-load.
    /// </summary>
    private SequenceRecord FindSegment(int number)
    {
        SequenceRecord result = null;
        bool isTruckLoad = MainDialog.ToolType == MainDialog.TypeOfTool.TruckLoadTool;
        if (isTruckLoad)
        {
            foreach (SequenceRecord segment in this.Segments)
            {
                if (number == segment.Number)
                {
                    result = segment;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Each segment is tested through a copy, so the search leaves the real segments unchanged;
    /// returns the first accepting index or -1.
    /// </summary>
    private int FindFittingSegment(PartRecord part)
    {
        for (int i = 0; i < this.Segments.Count; i++)
        {
            SequenceRecord candidate = new SequenceRecord(this.Segments[i]);
            if (this.TryAddToSegment(ref candidate, part, SegmentMode.Checked))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Tests the part against a fresh empty segment, which shows whether it could fit in any
    /// segment at all.
    /// </summary>
    private bool FitsEmptySegment(PartRecord part)
    {
        bool result = true;
        SequenceRecord candidate = new SequenceRecord();
        if (!this.TryAddToSegment(ref candidate, part, SegmentMode.Checked))
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Adds the part to a copy of segment and, if the copy passes the mode's check, replaces the
    /// caller's reference with it and returns true. Outside the truck-load tool it returns true and
    /// leaves segment untouched.
    /// </summary>
    private bool TryAddToSegment(ref SequenceRecord segment, PartRecord part, SegmentMode mode)
    {
        bool result = true;
        if (MainDialog.ToolType != MainDialog.TypeOfTool.TruckLoadTool)
        {
            return result;
        }
        SequenceRecord candidate = new SequenceRecord(segment);
        candidate.Add(part);
        if (mode == SegmentMode.Sequential)
        {
            // Sequential accepts when count, amount and weight all still pass, or unconditionally
            // for the very first part while no segments exist.
            if ((candidate.HasRemainingCount && candidate.IsAmountValid && candidate.IsWeightValid) || (this.Segments.Count == 0 && segment.Count == 0))
            {
                segment = candidate;
                return result;
            }
        }
        if (mode == SegmentMode.Checked && candidate.IsReady)
        {
            segment = candidate;
            return result;
        }
        return false;
    }

    /// <summary>
    /// Builds one list per distinct Group value, in ascending order, holding each part's model
    /// object with its index in Parts; a null Group is collected as 0.
    /// </summary>
    public List<List<PartPosition2>> GroupPartsByNumber()
    {
        List<List<PartPosition2>> list = new List<List<PartPosition2>>();
        List<int> numbers = new List<int>();
        for (int i = 0; i < this.Parts.Count; i++)
        {
            bool found = false;
            foreach (int number in numbers)
            {
                if (number != this.Parts[i].Group.GetValueOrDefault())
                {
                    continue;
                }
                found = true;
                break;
            }
            if (!found)
            {
                numbers.Add(this.Parts[i].Group.GetValueOrDefault());
            }
        }
        numbers.Sort();
        foreach (int number in numbers)
        {
            List<PartPosition2> group = new List<PartPosition2>();
            for (int j = 0; j < this.Parts.Count; j++)
            {
                bool inGroup = this.Parts[j].Group == number;
                if (inGroup)
                {
                    group.Add(new PartPosition2(this.Parts[j].ModelObject, j));
                }
            }
            list.Add(group);
        }
        return list;
    }

    /// <summary>
    /// Clears every part's visualization state in parallel, so the next ApplyVisualization treats
    /// all parts as new, and sets every object in the view to VISIBLE.
    /// </summary>
    public void SetAllTransparent()
    {
        this.Parts.AsParallel<PartRecord>().ForAll(delegate(PartRecord part)
        {
            part.SortAxis = PartRecord.Axis.None;
        });
        ModelObjectVisualization.SetTransparencyForAll(TemporaryTransparency.VISIBLE);
    }

    /// <summary>
    /// Same state reset as SetAllTransparent, without touching the view.
    /// </summary>
    public void ClearTemporaryStates()
    {
        this.Parts.AsParallel<PartRecord>().ForAll(delegate(PartRecord part)
        {
            part.SortAxis = PartRecord.Axis.None;
        });
    }

    /// <summary>
    /// Moves the parts marked current to previous and marks the parts at indexes as current, then
    /// styles both sets in the model view. Only indexes whose part is in neither state become
    /// current, so parts shown in an earlier step are not re-shown. Every index must be valid for
    /// Parts.
    /// </summary>
    public void ApplyVisualization(List<int> indexes)
    {
        List<ModelObject> previous = (from part in this.Parts.AsParallel<PartRecord>()
                                      where part.SortAxis == PartRecord.Axis.Current
                                      select part).Select(delegate(PartRecord part)
        {
            part.SortAxis = PartRecord.Axis.Previous;
            return part.ModelObject;
        }).ToList<ModelObject>();
        List<ModelObject> current = indexes.AsParallel<int>().Where(delegate(int index)
        {
            return this.Parts[index].SortAxis == PartRecord.Axis.None;
        }).Select(delegate(int index)
        {
            this.Parts[index].SortAxis = PartRecord.Axis.Current;
            return this.Parts[index].ModelObject;
        }).ToList<ModelObject>();
        // Previous parts get SelectedTransparency and the temporary colour when IsTransparent is
        // set, and are hidden otherwise.
        if (this.IsTransparent)
        {
            ModelObjectVisualization.SetTransparency(previous, this.SelectedTransparency);
            if (this.TemporaryColor != null)
            {
                ModelObjectVisualization.SetTemporaryState(previous, this.TemporaryColor);
            }
        }
        else
        {
            ModelObjectVisualization.SetTransparency(previous, TemporaryTransparency.HIDDEN);
        }
        ModelObjectVisualization.SetTransparency(current, this.DefaultTransparency);
        bool hasColor = this.ColorState != null;
        if (hasColor)
        {
            ModelObjectVisualization.SetTemporaryState(current, this.ColorState);
        }
    }

    /// <summary>
    /// Maps records to their positions using IndexOf, which depends on PartRecord equality; records
    /// not in Parts are dropped.
    /// </summary>
    public List<int> GetIndexes(List<PartRecord> records)
    {
        List<int> list = new List<int>();
        foreach (PartRecord record in records)
        {
            int index = this.Parts.IndexOf(record);
            bool missing = index < 0;
            if (missing)
            {
                continue;
            }
            list.Add(index);
        }
        return list;
    }

    /// <summary>
    /// Largest Number with null counted as 0, and 0 for an empty list. Example: [null, 5, 3] gives
    /// 5.
    /// </summary>
    public int GetMaxNumber()
    {
        int max = int.MinValue;
        foreach (PartRecord part in this.Parts)
        {
            if (part.Number.GetValueOrDefault(0) <= max)
            {
                continue;
            }
            max = part.Number.GetValueOrDefault(0);
        }
        if (this.Parts.Count < 1)
        {
            max = 0;
        }
        return max;
    }

    /// <summary>
    /// Sums Weight over valid indexes, ignoring out-of-range ones and counting null weights as 0,
    /// then rounds to two decimals: 1.234 + 2.345 = 3.579 gives 3.58.
    /// </summary>
    public double SumWeight(List<int> indexes)
    {
        double total = 0.0;
        foreach (int index in indexes)
        {
            bool beyondEnd = this.Parts.Count <= index;
            if (!beyondEnd)
            {
                bool negative = index <= -1;
                if (!negative)
                {
                    total += this.Parts[index].Weight.GetValueOrDefault(0.0);
                }
            }
        }
        return Math.Round(total, 2);
    }

    /// <summary>
    /// Records not found in Parts add nothing to the sum.
    /// </summary>
    public double SumWeightOf(List<PartRecord> records)
    {
        return this.SumWeight(this.GetIndexes(records));
    }
}
