/*
 * Keeps an in-memory palette of colors keyed by integer index and saves it to or loads it from an
 * XML file. SetColor updates an existing entry or adds a new one and re-sorts the list by Index
 * through PaletteEntry.CompareTo. SaveToFile writes one element per entry that has a Color, with
 * the index and the A, R, G and B values as attributes. LoadFromFile reads those elements back
 * into new entries and appends them to the list. Both file methods switch
 * Application.CurrentCulture to the invariant culture for the duration and then set the earlier
 * culture back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

class PaletteStore
{
    public PaletteStore() 
    {
        Container = new List<PaletteEntry>();
    }
    /// <summary>
    /// Updates the entry with this index if one exists, otherwise appends a new entry and sorts.
    /// For example, with indices 2 and 7 present, SetColor(5, c) appends 5 and the sort gives 2, 5,
    /// 7; an existing entry keeps its place and only its Color changes.
    /// </summary>
    public void SetColor(int aIndex, Color aColor)
    {
        //Look for existing
        PaletteEntry lItem = FindEntry(aIndex);
        if (lItem == null)
        {
            lItem = new PaletteEntry();
            lItem.Index = aIndex;
            Container.Add(lItem);//Add instede of insert because we sort the collection after this.
            Container.Sort();
        }
        // Only Color is assigned here; the separate Alpha, Red, Green and Blue fields keep their
        // old values, and saving reads Color alone.
        lItem.Color = aColor;
    }
    public void Clear()
    {
        Container.Clear();
    }
    /// <summary>
    /// Linear scan that returns the first entry with a matching Index, or null if there is none; if
    /// the list holds duplicates, for example after a load, the earliest one in list order is
    /// returned.
    /// </summary>
    public PaletteEntry FindEntry(int aIndex)
    {
        PaletteEntry lItem = null;
        foreach (PaletteEntry lItemTemp in Container)
        {
            if (lItemTemp.Index == aIndex)
            {
                lItem = lItemTemp;
                break;
            }
        }

        return lItem;
    }
    /// <summary>
    /// Writes settings to xml file,
    /// </summary>
    public void SaveToFile(string aPath)
    {
        CultureInfo cultureBefore = new CultureInfo(System.Windows.Forms.Application.CurrentCulture.LCID);
        System.Windows.Forms.Application.CurrentCulture = CultureInfo.InvariantCulture;
        using (XmlWriter lWriter = XmlWriter.Create(aPath))
        {
            lWriter.WriteStartDocument();
            lWriter.WriteWhitespace(Environment.NewLine);
            lWriter.WriteStartElement(ResourceLookup.LookupString(8577));
            lWriter.WriteWhitespace(Environment.NewLine);
            // Entries are written in list order, which is ascending Index as long as they were
            // added through SetColor.
            for (int i = 0; i < Container.Count; i++)
            {
                // Entries whose Color is null are left out of the file.
                if (Container[i].Color != null)
                {
                    lWriter.WriteStartElement(ResourceLookup.LookupString(8565));
                    lWriter.WriteAttributeString(ResourceLookup.LookupString(8559), Container[i].Index.ToString());
                    // Each channel is written as a decimal string from 0 to 255.
                    lWriter.WriteAttributeString(ResourceLookup.LookupString(8545), Container[i].Color.Value.A.ToString());
                    lWriter.WriteAttributeString(ResourceLookup.LookupString(8537), Container[i].Color.Value.R.ToString());
                    lWriter.WriteAttributeString(ResourceLookup.LookupString(8529), Container[i].Color.Value.G.ToString());
                    lWriter.WriteAttributeString(ResourceLookup.LookupString(8521), Container[i].Color.Value.B.ToString());
                    lWriter.WriteFullEndElement();
                    lWriter.WriteWhitespace(Environment.NewLine);
                }
            }
            lWriter.WriteFullEndElement();
            lWriter.WriteWhitespace(Environment.NewLine);
            lWriter.WriteEndDocument();
        }
        System.Windows.Forms.Application.CurrentCulture = cultureBefore;
    }
     /// <summary>
    /// Reads settings from xml file, if file does not exists nothing is read
    /// </summary>
    public void LoadFromFile(string aPath)
    {
        CultureInfo cultureBefore = new CultureInfo(System.Windows.Forms.Application.CurrentCulture.LCID);
        System.Windows.Forms.Application.CurrentCulture = CultureInfo.InvariantCulture;
        FileInfo lFileInfo = new FileInfo(aPath);
        // Stays false until the root element is seen; elements that come before it are skipped.
        bool lInContainer = false;
        // If the file does not exist, nothing is read and the list is left unchanged.
        if (lFileInfo.Exists)
        {
            try
            {
                // Existing entries are not removed; loaded entries are added after them, so Clear
                // must be called first to replace the palette.
                using (XmlReader lReader = XmlReader.Create(aPath))
                {
                    while (lReader.Read())
                    {
                        XmlNodeType lNodetype = lReader.NodeType;

                        switch (lNodetype)
                        {
                            case XmlNodeType.Element:
                                if (!lInContainer)
                                {
                                    if (lReader.Name == ResourceLookup.LookupString(8577))
                                    {
                                        lInContainer = true;
                                    }
                                    break;
                                }
                                if (lReader.Name == ResourceLookup.LookupString(8565))
                                {
                                    // A new entry starts with Index -1 and every channel at 0, so
                                    // a missing or unparsable attribute leaves that default in
                                    // place.
                                    PaletteEntry lItem = new PaletteEntry();
                                    // Attributes may come in any order; names that match none of
                                    // the five keys are ignored.
                                    while (lReader.MoveToNextAttribute())
                                    {
                                        string lItemName = lReader.Name;
                                        if (lItemName == ResourceLookup.LookupString(8559))
                                        {
                                            try
                                            {
                                                lItem.Index = int.Parse(lReader.Value);
                                            }
                                            catch {}
                                        }
                                        else if (lItemName == ResourceLookup.LookupString(8545))
                                        {
                                            try
                                            {
                                                lItem.Alpha = int.Parse(lReader.Value);
                                            }
                                            catch { }
                                        }
                                        else if (lItemName == ResourceLookup.LookupString(8537))
                                        {
                                            try
                                            {
                                                lItem.Red = int.Parse(lReader.Value);
                                            }
                                            catch { }
                                        }
                                        else if (lItemName == ResourceLookup.LookupString(8529))
                                        {
                                            try
                                            {
                                                lItem.Green = int.Parse(lReader.Value);
                                            }
                                            catch { }
                                        }
                                        else if (lItemName == ResourceLookup.LookupString(8521))
                                        {
                                            try
                                            {
                                                lItem.Blue = int.Parse(lReader.Value);
                                            }
                                            catch { }
                                        }
                                    }
                                    // FromArgb throws on a channel outside 0 to 255; the outer
                                    // catch then ends the load, and entries added before that
                                    // point stay in the list.
                                    lItem.UpdateColor();
                                    // The entry is appended without sorting, so the list follows
                                    // the order of elements in the file.
                                    Container.Add(lItem);

                                }
                                break;
                            default:
                                    //Nothing
                                break;
                        }

                    }
                }
            }
            catch {}
            
        }
        // Runs whether loading succeeded or not, because the outer catch absorbs any exception
        // thrown inside the try.
        System.Windows.Forms.Application.CurrentCulture = cultureBefore;
    }

    List<PaletteEntry> Container;
}

/// <summary>
/// Represents one palette slot, with its integer index and color; a null Color means no color has
/// been assigned yet.
/// </summary>
class PaletteEntry : IComparable<PaletteEntry>
{
    public PaletteEntry()
    {
        Index   = -1;
        Color   = null;
        Alpha   = 0;
        Red     = 0;
        Green   = 0;
        Blue    = 0;
    }

    /// <summary>
    /// Orders entries by ascending Index: comparing 3 with 7 returns -4, so 3 sorts first.
    /// </summary>
    public int CompareTo(PaletteEntry other)
    {
        return ( Index - other.Index);
    }
    /// <summary>
    /// Builds Color from the four integer channel fields; used after loading, when those fields
    /// have been filled from the attributes.
    /// </summary>
    public void UpdateColor()
    {
        Color = System.Drawing.Color.FromArgb(Alpha,Red,Green,Blue);
    }
    public int Index;
    public System.Nullable<System.Drawing.Color> Color;
    public int Red;
    public int Alpha;
    public int Green;
    public int Blue;
}
