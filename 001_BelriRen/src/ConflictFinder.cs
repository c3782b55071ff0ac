using System.Collections.Generic;

/// <summary>
/// Finds rows that share a number: parts with the same Number and segments with the same
/// Number. Each entry lists the indexes of one number; an entry with more than one index is a
/// conflict.
/// </summary>
internal class ConflictFinder
{
    private readonly PartManager manager;

    public ConflictFinder(PartManager manager)
    {
        this.manager = manager;
        this.AssemblyRepeatIDs = new List<Repeat>();
        this.Seens_List = new List<Seen>();
    }

    public List<Repeat> AssemblyRepeatIDs { get; private set; }

    public List<Seen> Seens_List { get; private set; }

    public void SearchAssemblyDuplicates()
    {
        Dictionary<int, Repeat> byNumber = new Dictionary<int, Repeat>();
        for (int i = 0; i < this.manager.Parts.Count; i++)
        {
            int? number = this.manager.Parts[i].Number;
            if (!number.HasValue)
            {
                continue;
            }
            Repeat repeat;
            if (!byNumber.TryGetValue(number.Value, out repeat))
            {
                repeat = new Repeat();
                byNumber.Add(number.Value, repeat);
                this.AssemblyRepeatIDs.Add(repeat);
            }
            repeat.ItemDup.Add(i);
        }
    }

    public void PropertiesAnalysis()
    {
        Dictionary<int, Seen> byNumber = new Dictionary<int, Seen>();
        for (int i = 0; i < this.manager.Segments.Count; i++)
        {
            Seen seen;
            if (!byNumber.TryGetValue(this.manager.Segments[i].Number, out seen))
            {
                seen = new Seen();
                byNumber.Add(this.manager.Segments[i].Number, seen);
                this.Seens_List.Add(seen);
            }
            seen.IndicesSeens.Add(i);
        }
    }

    public class Repeat
    {
        public List<int> ItemDup = new List<int>();
    }

    public class Seen
    {
        public List<int> IndicesSeens = new List<int>();
    }
}
