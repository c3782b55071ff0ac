/*
 * Reads the column header lines of a revision report, applies a number format to report values,
 * and shows message boxes owned by the parent form. Each Parse*Header method splits every header
 * line on ';' into exactly three fields: name, unit and decimals. It then hands that list to the
 * matching replaceSplit* method. That method cleans each name, compares it with fixed keys from
 * StringTable.Decode, sets flags and column indexes on the header passed by ref, and rebuilds
 * buildTable from the recognised names. If any step throws, buildTable is emptied and a new header
 * is built from it. FormatRoundedValue brings a value to the local decimal separator through
 * convert, scales it by a factor chosen from the type key, and rounds it away from zero.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Tekla.Structures.Model;
using Tekla.Structures.Solid;
using Tekla.Structures.Geometry3d;
using GarbeTia;


/// <summary>
/// Apart from the form reference, no state is kept between calls, so every parse and format method
/// depends only on its arguments and on the ref variables it writes back to the caller.
/// </summary>
class RevisionReportParser
    {
    #region MainFormGet
    /// <summary>
    /// Backing store for ParentForm; safeAppendMessage reads it both to test InvokeRequired and as
    /// the owner of the message box, so it must be set before any message is shown.
    /// </summary>
    private MainForm mainFormOut;
    /// <summary>
    /// Assigns through the ParentForm property rather than the field, so any later change to the
    /// setter also applies to construction.
    /// </summary>
    public RevisionReportParser(MainForm mainFormTemp)
     {
     ParentForm = mainFormTemp;
     }
    /// <summary>
    /// Plain pass-through to mainFormOut with no checks, so a null form can be stored and only
    /// fails later when safeAppendMessage dereferences it.
    /// </summary>
    public MainForm ParentForm
        {
        get
            {
                return mainFormOut;
            }
        set
            {
                mainFormOut = value;
            }
        }
    #endregion MainFormGet
    #region format report values
    /// <summary>
    /// Returns typeValue unchanged when it is empty or cannot be parsed as a number after separator
    /// normalisation. Otherwise it returns the number divided by a factor tied to the type key,
    /// rounded to decimals places with midpoints going away from zero. The type comparison is an
    /// exact, case-sensitive string equality, and the first matching branch wins.
    /// </summary>
    public string FormatRoundedValue(string type, string typeValue, int decimals)
        {
        // The fallback result is captured before convert runs, so an unparseable input comes back
        // with its original separators, not the swapped ones.
        string reportValue = typeValue;
        // Only read after a branch assigns it, so its starting value never reaches the result.
        double temp = 0;

        // To handle dot and comma environments in local computer
        if (typeValue != string.Empty)
            {
            // typeValue must not be null: null passes the empty-string test above and would be
            // dereferenced inside convert.
            typeValue = convert(typeValue);
            double tempVal = 0;
            // Uses the current culture with default number styles, which is why convert first
            // rewrites the separator into a form this culture can accept.
            if (double.TryParse(typeValue, out tempVal))
                {
                // Several keys, here and in later branches, divide by 1, which gives the same
                // result as the final else. Only the keys that divide by 10, 100, 1000, 1000000 or
                // 1000000000 change the size of the number before rounding.
                if (type == StringTable.Decode(69662))
                    {
                    // No scaling: for example, 12.46 with decimals 1 becomes 12.5.
                    temp = Math.Round(tempVal, decimals, MidpointRounding.AwayFromZero);
                    }
                else if (type == StringTable.Decode(69666))
                    {
                    // Divides by 10 before rounding: 125 with decimals 0 gives 12.5, which rounds
                    // away from zero to 13, whereas banker's rounding would give 12.
                    temp = Math.Round(tempVal / 10, decimals, MidpointRounding.AwayFromZero);
                    }
                else if (type == StringTable.Decode(69677))
                    {
                    // Divides by 1000: 2500 with decimals 0 gives 2.5, which becomes 3 under
                    // MidpointRounding.AwayFromZero. Math.Round throws ArgumentOutOfRangeException
                    // if decimals is outside 0 to 15, and nothing here catches it.
                    temp = Math.Round(tempVal / 1000, decimals, MidpointRounding.AwayFromZero);
                    }
                else if (type == StringTable.Decode(69679))
                    {
                    // Same effect as the unscaled branch above; the value is only rounded.
                    temp = Math.Round(tempVal, decimals, MidpointRounding.AwayFromZero);
                    }
                else if (type == StringTable.Decode(69675))
                    {
                    // Divides by 100: 1234 with decimals 1 gives 12.34, which rounds to 12.3.
                    temp = Math.Round(tempVal / 100, decimals, MidpointRounding.AwayFromZero);
                    }
                else if (type == StringTable.Decode(69671))
                    {
                    // Divides by 1000000: 2500000 with decimals 1 gives 2.5 exactly, and rounding
                    // leaves it as 2.5.
                    temp = Math.Round(tempVal / 1000000, decimals, MidpointRounding.AwayFromZero);
                    }
                else if (type == StringTable.Decode(69687))
                    {
                    // Another key that rounds without scaling.
                    temp = Math.Round(tempVal, decimals, MidpointRounding.AwayFromZero);
                    }
                else if (type == StringTable.Decode(69683))
                    {
                    // A second key that scales by 1000, giving the same arithmetic as the earlier
                    // 1000 branch.
                    temp = Math.Round(tempVal / 1000, decimals, MidpointRounding.AwayFromZero);
                    }
                else if (type == StringTable.Decode(69668))
                    {
                    // Divides by 1000000000: 1234567890 with decimals 3 gives 1.23456789, which
                    // rounds to 1.235.
                    temp = Math.Round(tempVal / 1000000000, decimals, MidpointRounding.AwayFromZero);
                    }
                else if (type == StringTable.Decode(69657))
                    {
                    // Another key that rounds without scaling.
                    temp = Math.Round(tempVal, decimals, MidpointRounding.AwayFromZero);
                    }
                else if (type == StringTable.Decode(5335))
                    {
                    // A third key that divides by 1000; it comes from a different part of the
                    // string table but uses the same arithmetic.
                    temp = Math.Round(tempVal / 1000, decimals, MidpointRounding.AwayFromZero);
                    }
                else
                    {
                    // Any type that matches no key, including an empty type, is rounded without
                    // scaling instead of being rejected.
                    temp = Math.Round(tempVal, decimals, MidpointRounding.AwayFromZero);
                    }
                // double.ToString uses the current culture and drops trailing zeros, so 3.0 prints
                // as "3" and 2.50 as "2.5" with the local decimal separator.
                reportValue = temp.ToString();
                }
            }
        
        // Either the formatted number or the untouched input; no error is ever signalled to the
        // caller.
        return reportValue;
        }
    /// <summary>
    /// Replaces every occurrence of one separator string with another. If the result is not a valid
    /// Float number in the current culture, it replaces every occurrence back. On success the
    /// swapped text is returned; on failure the reverse swap is returned.
    /// </summary>
    private string convert(string valueIn)
        {
        double temp = 0;
        // This Replace touches all occurrences, so a value containing several instances of the
        // first string has all of them changed.
        valueIn = valueIn.Replace(StringTable.Decode(20156), StringTable.Decode(7786));
        // The parse result is discarded; the call only decides which spelling of the value to
        // keep. NumberStyles.Float allows a sign, a decimal point and an exponent, but no group
        // separators.
        if (!double.TryParse(valueIn, NumberStyles.Float, CultureInfo.CurrentCulture, out temp))
            {
            // The reverse swap changes every occurrence of the second string. This includes
            // occurrences that were in the input before the first swap, so the text returned need
            // not equal valueIn as it was passed in.
            valueIn = valueIn.Replace(StringTable.Decode(7786), StringTable.Decode(20156));
            }
        // The caller re-parses this string; convert itself returns no number.
        return valueIn;
        }
    #endregion format report values
    #region Split header
    /// <summary>
    /// Splits the assembly header lines and passes them to replaceSplitAssembly, which fills header
    /// and buildTable. Any exception in the split stage skips that call and resets both ref
    /// arguments.
    /// </summary>
    public void ParseAssemblyHeader(ref GarbeTia.AssemblyHeader header, ref List<string> buildTable, List<string> textHeader)
        {
        // One three-element entry per line of textHeader, in the same order. The line index
        // therefore equals the column index that replaceSplitAssembly records.
        List<List<string>> saveHeader = new List<List<string>>();
        try
            {

            foreach (string str in textHeader)
                {
                // For example, "A;B;3" gives three parts, "A" gives one, and "A;B;3;X" gives four,
                // of which the fourth is ignored below.
                string[] stringSeparators = str.Split(';');
                string temp1 = string.Empty;
                string temp2 = string.Empty;
                string temp3 = string.Empty;
                List<string> addHeader = new List<string>();
                // The switch copies only indexes 0 to 2. Fields that are missing keep
                // string.Empty, and fields past the third are discarded.
                for (int j = 0; j < stringSeparators.Length; j++)
                    {
                    switch (j)
                        {
                        case 0:
                        temp1 = stringSeparators[j];
                        break;
                        case 1:
                        temp2 = stringSeparators[j];
                        break;
                        case 2:
                        temp3 = stringSeparators[j];
                        break;
                        }
                    }
                // Every entry gets exactly three strings, so indexing [1] and [2] later never goes
                // out of range, though the strings may be empty.
                addHeader.Add(temp1);
                addHeader.Add(temp2);
                addHeader.Add(temp3);
                saveHeader.Add(addHeader);
                }
            // Runs only after every line has split cleanly; replaceSplitAssembly then clears and
            // rebuilds buildTable itself.
            replaceSplitAssembly(ref header, saveHeader, ref buildTable);
            }
        catch (Exception)
            {
            // Reached when textHeader or one of its lines is null, for example. The list is
            // emptied before the fresh header is built from it, so the caller gets an empty table
            // and a new header object.
            buildTable.Clear();
            header = new GarbeTia.AssemblyHeader(ref buildTable);
            }
        }
    /// <summary>
    /// Recognises each cleaned column name and, for a match, sets the flag on header, stores the
    /// column index and appends the name to buildTable. Unrecognised names are skipped without
    /// being added. Any exception, such as a bad decimals field, empties buildTable and replaces
    /// header with a new instance.
    /// </summary>
    private void replaceSplitAssembly(ref GarbeTia.AssemblyHeader header, List<List<string>> savedHeader, ref List<string> buildTable)
        {
        try
            {
            // Starting from an empty table means the result reflects only this header, not any
            // earlier call that reused the same list.
            buildTable.Clear();
            for (int i = 0; i < savedHeader.Count; i++)
                {
                // Removes every occurrence of two fixed substrings from the name before comparing
                // it, so names that differ only by those substrings match the same key.
                string temp = savedHeader[i][0].Replace(StringTable.Decode(40047), "");
                temp = temp.Replace(StringTable.Decode(1172), "");
                // The exact-match keys are tested before the UDA and template prefix tests at the
                // end of the chain. A name equal to a key is therefore never treated as a prefix
                // match, even if it also starts with that prefix.
                if (temp == StringTable.Decode(18925))
                    {
                    header.newOrigin = true;
                    // The stored index is the position in textHeader, not in buildTable. With
                    // lines [unknown, matching], the position is 1, but the name sits at
                    // buildTable index 0, because the unknown line is never added.
                    header.newOriginPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(18914))
                    {
                    header.id = true;
                    // If a key appears on two lines, the later line overwrites the position, while
                    // buildTable keeps both names.
                    header.idPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(19465))
                    {
                    header.name = true;
                    header.namePosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(45212))
                    {
                    header.posNumber = true;
                    header.posNumberPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(19487))
                    {
                    header.prefix = true;
                    header.prefixPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(19494))
                    {
                    header.startNumber = true;
                    header.startNumberPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(19499))
                    {
                    header.moved = true;
                    header.movedPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(19514))
                    {
                    header.changed = true;
                    header.changedPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(19663))
                    {
                    header.weldChanged = true;
                    header.weldChangedPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(19676))
                    {
                    header.boltChanged = true;
                    header.boltChangedPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(45223))
                    {
                    header.assemblyCount = true;
                    header.assemblyCountPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(18838))
                    {
                    header.material = true;
                    buildTable.Add(temp);
                    // The order of the flag, add and position assignments within a branch does not
                    // matter; all three happen before the next line is read.
                    header.materialPosition = i;
                    }
                else if (temp == StringTable.Decode(18847))
                    {
                    header.length = true;
                    buildTable.Add(temp);
                    header.lengthPosition = i;
                    // The third field must hold an integer in current-culture format, for example
                    // "2". An empty or non-numeric field throws FormatException, which resets
                    // everything in the catch below.
                    header.lengthDec = int.Parse(savedHeader[i][2]);
                    // The second field is stored as given, without checks; it may be empty.
                    header.lengthUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(18854))
                    {
                    header.weight = true;
                    buildTable.Add(temp);
                    header.weightPosition = i;
                    // Same rule as for length: decimals come from field three and must parse as an
                    // int.
                    header.weightDec = int.Parse(savedHeader[i][2]);
                    header.weightUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(18861))
                    {
                    header.volume = true;
                    buildTable.Add(temp);
                    header.volumePosition = i;
                    // A third column with unit and decimals, read with the same int.Parse rule.
                    header.volumeDec = int.Parse(savedHeader[i][2]);
                    header.volumeUnit = savedHeader[i][1];
                    }
                else if (temp.ToUpper().StartsWith(StringTable.Decode(19091)))
                    {
                    header.uda = true;
                    buildTable.Add(temp);
                    }
                else if (temp.StartsWith(StringTable.Decode(19104)))
                    {
                    header.template = true;
                    buildTable.Add(temp);
                    }
                }
            }
        catch
            {
            // A partly filled header is discarded here together with the table, so callers never
            // see half-applied flags on the header they receive.
            buildTable.Clear();
            header = new GarbeTia.AssemblyHeader(ref buildTable);
            }
        }
    /// <summary>
    /// Bolt counterpart of ParseAssemblyHeader: it splits into three fields in the same way, then
    /// hands off to replaceSplitBolt, with the same reset on an exception.
    /// </summary>
    public void ParseBoltHeader(ref GarbeTia.BoltHeader header, ref List<string> buildTable, List<string> textHeader)
        {
        List<List<string>> saveHeader = new List<List<string>>();
        try
            {

            foreach (string str in textHeader)
                {
                // Only the first three ';'-separated fields are kept; for example, "A;B" gives the
                // name "A", the unit "B" and empty decimals.
                string[] stringSeparators = str.Split(';');
                string temp1 = string.Empty;
                string temp2 = string.Empty;
                string temp3 = string.Empty;
                List<string> addHeader = new List<string>();
                for (int j = 0; j < stringSeparators.Length; j++)
                    {
                    switch (j)
                        {
                        case 0:
                        temp1 = stringSeparators[j];
                        break;
                        case 1:
                        temp2 = stringSeparators[j];
                        break;
                        case 2:
                        temp3 = stringSeparators[j];
                        break;
                        }
                    }
                addHeader.Add(temp1);
                addHeader.Add(temp2);
                addHeader.Add(temp3);
                saveHeader.Add(addHeader);
                }
            // Any exception inside replaceSplitBolt is caught there, so this catch only covers the
            // split stage.
            replaceSplitBolt(ref header, saveHeader, ref buildTable);
            }
        catch (Exception)
            {
            // Leaves the caller with an empty table and a header newly built from it.
            buildTable.Clear();
            header = new GarbeTia.BoltHeader(ref buildTable);
            }
        }
    /// <summary>
    /// Maps cleaned bolt column names to flags and column indexes on header and lists each
    /// recognised name in buildTable. Only tolerance and length also read unit and decimals from
    /// fields two and three.
    /// </summary>
    private void replaceSplitBolt(ref GarbeTia.BoltHeader header, List<List<string>> savedHeader, ref List<string> buildTable)
        {
        try
            {
            buildTable.Clear();
            for (int i = 0; i < savedHeader.Count; i++)
                {
                string temp = savedHeader[i][0].Replace(StringTable.Decode(40047), "");
                temp = temp.Replace(StringTable.Decode(1172), "");
                // The first two keys are the same ones the assembly, part and weld parsers test,
                // so these columns are recognised the same way in every header type that checks
                // them.
                if (temp == StringTable.Decode(18925))
                    {
                    header.newOrigin = true;
                    header.newOriginPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(18914))
                    {
                    header.id = true;
                    header.idPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(45660))
                    {
                    // This key is also tested for the reinforcement size column, so one column
                    // name serves both header types.
                    header.size = true;
                    header.sizePosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(45657))
                    {
                    header.standard = true;
                    header.standardPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(45666))
                    {
                    header.type = true;
                    buildTable.Add(temp);
                    header.typePosition = i;
                    }
                else if (temp == StringTable.Decode(18847))
                    {
                    header.length = true;
                    buildTable.Add(temp);
                    header.lengthPosition = i;
                    // An empty or non-integer decimals field throws here and resets the whole bolt
                    // header in the catch.
                    header.lengthDec = int.Parse(savedHeader[i][2]);
                    header.lengthUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(45679))
                    {
                    header.number = true;
                    buildTable.Add(temp);
                    header.numberPosition = i;
                    }
                else if (temp == StringTable.Decode(45686))
                    {
                    header.shape = true;
                    buildTable.Add(temp);
                    header.shapePosition = i;
                    }
                else if (temp == StringTable.Decode(45692))
                    {
                    header.tolerance = true;
                    buildTable.Add(temp);
                    header.tolerancePosition = i;
                    // Tolerance is the only other bolt column that reads decimals and unit; the
                    // others ignore fields two and three.
                    header.toleranceDec = int.Parse(savedHeader[i][2]);
                    header.toleranceUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(45574))
                    {
                    header.holeType = true;
                    buildTable.Add(temp);
                    header.holeTypePosition = i;
                    }
                else if (temp == StringTable.Decode(45583))
                    {
                    header.slottedHoleX = true;
                    buildTable.Add(temp);
                    header.slottedHoleXPosition = i;
                    }
                else if (temp == StringTable.Decode(45598))
                    {
                    header.slottedHoleY = true;
                    buildTable.Add(temp);
                    header.slottedHoleYPosition = i;
                    }
                else if (temp == StringTable.Decode(45613))
                    {
                    header.rotateSlots = true;
                    buildTable.Add(temp);
                    header.rotateSlotsPosition = i;
                    }
                else if (temp == StringTable.Decode(45617))
                    {
                    header.bolt = true;
                    buildTable.Add(temp);
                    header.boltPosition = i;
                    }
                else if (temp == StringTable.Decode(45785))
                    {
                    header.washer1 = true;
                    buildTable.Add(temp);
                    header.washer1Position = i;
                    }
                else if (temp == StringTable.Decode(45630))
                    {
                    header.hole1 = true;
                    buildTable.Add(temp);
                    header.hole1Position = i;
                    }
                else if (temp == StringTable.Decode(45765))
                    {
                    header.hole2 = true;
                    buildTable.Add(temp);
                    header.hole2Position = i;
                    }
                else if (temp == StringTable.Decode(45772))
                    {
                    header.hole3 = true;
                    buildTable.Add(temp);
                    header.hole3Position = i;
                    }
                else if (temp == StringTable.Decode(45771))
                    {
                    header.hole4 = true;
                    buildTable.Add(temp);
                    header.hole4Position = i;
                    }
                else if (temp == StringTable.Decode(45778))
                    {
                    header.hole5 = true;
                    buildTable.Add(temp);
                    header.hole5Position = i;
                    }
                else if (temp == StringTable.Decode(45794))
                    {
                    header.washer2 = true;
                    buildTable.Add(temp);
                    header.washer2Position = i;
                    }
                else if (temp == StringTable.Decode(45803))
                    {
                    header.washer3 = true;
                    buildTable.Add(temp);
                    header.washer3Position = i;
                    }
                else if (temp == StringTable.Decode(45820))
                    {
                    header.nut1 = true;
                    buildTable.Add(temp);
                    header.nut1Position = i;
                    }
                else if (temp == StringTable.Decode(45818))
                    {
                    header.nut2 = true;
                    buildTable.Add(temp);
                    header.nut2Position = i;
                    }
                else if (temp == StringTable.Decode(45696))
                    {
                    // The header member has this spelling, and any code that reads the flag must
                    // use the same name.
                    header.partToBoldTo = true;
                    buildTable.Add(temp);
                    header.partToBoldToPosition = i;
                    }
                else if (temp == StringTable.Decode(45712))
                    {
                    header.part1 = true;
                    buildTable.Add(temp);
                    header.part1Position = i;
                    }
                else if (temp == StringTable.Decode(45727))
                    {
                    header.part2 = true;
                    buildTable.Add(temp);
                    header.part2Position = i;
                    }
                else if (temp == StringTable.Decode(45734))
                    {
                    header.part3 = true;
                    buildTable.Add(temp);
                    header.part3Position = i;
                    }
                else if (temp == StringTable.Decode(45741))
                    {
                    header.part4 = true;
                    buildTable.Add(temp);
                    header.part4Position = i;
                    }
                else if (temp == StringTable.Decode(45748))
                    {
                    header.distanceBetweenBolt = true;
                    buildTable.Add(temp);
                    header.distanceBetweenBoltPosition = i;
                    }
                else if (temp == StringTable.Decode(45898))
                    {
                    // The last exact-match key for bolts; everything after this point is a prefix
                    // test.
                    header.movedBolts = true;
                    buildTable.Add(temp);
                    header.movedBoltsPosition = i;
                    }
                else if (temp.ToUpper().StartsWith(StringTable.Decode(19091)))
                    {
                    header.uda = true;
                    buildTable.Add(temp);
                    }
                else if (temp.StartsWith(StringTable.Decode(19104)))
                    {
                    header.template = true;
                    buildTable.Add(temp);
                    }
                }
            }
        catch
            {
            // Any exception from int.Parse or from indexing discards every flag set so far in this
            // call.
            buildTable.Clear();
            header = new GarbeTia.BoltHeader(ref buildTable);
            }
        }
    /// <summary>
    /// Part counterpart of the other Parse*Header methods: same three-field split, then
    /// replaceSplitPart.
    /// </summary>
    public void ParsePartHeader(ref GarbeTia.PartHeader header, ref List<string> buildTable, List<string> textHeader)
        {
        List<List<string>> saveHeader = new List<List<string>>();
        try
            {

            foreach (string str in textHeader)
                {
                // Lines with no ';' still produce one entry, with an empty unit and empty
                // decimals.
                string[] stringSeparators = str.Split(';');
                string temp1 = string.Empty;
                string temp2 = string.Empty;
                string temp3 = string.Empty;
                List<string> addHeader = new List<string>();
                for (int j = 0; j < stringSeparators.Length; j++)
                    {
                    switch (j)
                        {
                        case 0:
                        temp1 = stringSeparators[j];
                        break;
                        case 1:
                        temp2 = stringSeparators[j];
                        break;
                        case 2:
                        temp3 = stringSeparators[j];
                        break;
                        }
                    }
                addHeader.Add(temp1);
                addHeader.Add(temp2);
                addHeader.Add(temp3);
                saveHeader.Add(addHeader);
                }
            // Hands the full list to replaceSplitPart, which clears buildTable before filling it.
            replaceSplitPart(ref header, saveHeader, ref buildTable);
            }
        catch (Exception)
            {
            // The new PartHeader is built from the just-emptied list, so whatever it derives from
            // the table sees no columns.
            buildTable.Clear();
            header = new GarbeTia.PartHeader(ref buildTable);
            }
        }
    /// <summary>
    /// Maps cleaned part column names to flags and column indexes. Length, weight, volume and area
    /// also take unit and decimals. Unrecognised names are left out of buildTable, so the table can
    /// be shorter than textHeader.
    /// </summary>
    private void replaceSplitPart(ref GarbeTia.PartHeader header, List<List<string>> savedHeader, ref List<string> buildTable)
        {
        try
            {
            buildTable.Clear();
            for (int i = 0; i < savedHeader.Count; i++)
                {
                string temp = savedHeader[i][0].Replace(StringTable.Decode(40047), "");
                temp = temp.Replace(StringTable.Decode(1172), "");
                // The part header uses different member names from the other headers for the
                // shared origin and id keys, but the keys tested are the same.
                if (temp == StringTable.Decode(18925))
                    {
                    header.originNew = true;
                    buildTable.Add(temp);
                    header.originNewPosition = i;
                    }
                else if (temp == StringTable.Decode(18914))
                    {
                    header.partsId = true;
                    buildTable.Add(temp);
                    header.partsIdPosition = i;
                    }
                else if (temp == StringTable.Decode(39783))
                    {
                    header.partNumber = true;
                    buildTable.Add(temp);
                    header.partNumberPosition = i;
                    }
                else if (temp == StringTable.Decode(18928))
                    {
                    header.assemblyNumber = true;
                    buildTable.Add(temp);
                    header.assemblyNumberPosition = i;
                    }
                else if (temp == StringTable.Decode(18816))
                    {
                    header.phase = true;
                    buildTable.Add(temp);
                    header.phasePosition = i;
                    }
                else if (temp == StringTable.Decode(18830))
                    {
                    header.profile = true;
                    buildTable.Add(temp);
                    header.profilePosition = i;
                    }
                else if (temp == StringTable.Decode(18838))
                    {
                    header.material = true;
                    buildTable.Add(temp);
                    header.materialPosition = i;
                    }
                else if (temp == StringTable.Decode(18847))
                    {
                    header.length = true;
                    buildTable.Add(temp);
                    header.lengthPosition = i;
                    // Requires an integer third field; for example, "…;…;1" stores 1.
                    header.lengthDec = int.Parse(savedHeader[i][2]);
                    header.lengthUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(18854))
                    {
                    header.weight = true;
                    buildTable.Add(temp);
                    header.weightPosition = i;
                    header.weightDec = int.Parse(savedHeader[i][2]);
                    header.weightUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(18861))
                    {
                    header.volume = true;
                    buildTable.Add(temp);
                    header.volumePosition = i;
                    header.volumeDec = int.Parse(savedHeader[i][2]);
                    header.volumeUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(18868))
                    {
                    header.area = true;
                    buildTable.Add(temp);
                    header.areaPosition = i;
                    // Area is the fourth part column that reads decimals; the same parse rule and
                    // reset-on-failure apply.
                    header.areaDec = int.Parse(savedHeader[i][2]);
                    header.areaUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(18865))
                    {
                    header.name = true;
                    buildTable.Add(temp);
                    header.namePosition = i;
                    }
                else if (temp == StringTable.Decode(18878))
                    {
                    header.finish = true;
                    buildTable.Add(temp);
                    header.finishPosition = i;
                    }
                else if (temp == StringTable.Decode(19013))
                    {
                    // The same key is tested for the reinforcement class column.
                    header.classNumber = true;
                    buildTable.Add(temp);
                    header.classNumberPosition = i;
                    }
                else if (temp == StringTable.Decode(19011))
                    {
                    header.referenceLine = true;
                    buildTable.Add(temp);
                    header.referenceLinePosition = i;
                    }
                else if (temp == StringTable.Decode(19034))
                    {
                    header.geometryLocal = true;
                    buildTable.Add(temp);
                    header.geometryLocalPosition = i;
                    }
                else if (temp == StringTable.Decode(19057))
                    {
                    header.geometryGlobal = true;
                    buildTable.Add(temp);
                    header.geometryGlobalPosition = i;
                    }
                else if (temp == StringTable.Decode(18953))
                    {
                    header.boltsChanged = true;
                    buildTable.Add(temp);
                    header.boltsChangedPosition = i;
                    }
                else if (temp == StringTable.Decode(40053))
                    {
                    header.partCount = true;
                    buildTable.Add(temp);
                    // The column index is written to a member with this spelling; readers of the
                    // part count position must use it.
                    header.partCountPositin = i;
                    }
                else if (temp.ToUpper().StartsWith(StringTable.Decode(19091)))
                    {
                    header.uda = true;
                    buildTable.Add(temp);
                    }
                else if (temp.StartsWith(StringTable.Decode(19104)))
                    {
                    header.template = true;
                    buildTable.Add(temp);
                    }
                }
            }
        catch
            {
            // The catch covers int.Parse failures and any other exception, and leaves the caller
            // an empty table.
            buildTable.Clear();
            header = new GarbeTia.PartHeader(ref buildTable);
            }
        }
    /// <summary>
    /// Weld counterpart of the other Parse*Header methods, ending in replaceSplitWeld.
    /// </summary>
    public void ParseWeldHeader(ref GarbeTia.WeldHeader header, ref List<string> buildTable, List<string> textHeader)
        {
        List<List<string>> saveHeader = new List<List<string>>();
        try
            {

            foreach (string str in textHeader)
                {
                // Splitting keeps at most three fields per line; later fields are dropped.
                string[] stringSeparators = str.Split(';');
                string temp1 = string.Empty;
                string temp2 = string.Empty;
                string temp3 = string.Empty;
                List<string> addHeader = new List<string>();
                for (int j = 0; j < stringSeparators.Length; j++)
                    {
                    switch (j)
                        {
                        case 0:
                        temp1 = stringSeparators[j];
                        break;
                        case 1:
                        temp2 = stringSeparators[j];
                        break;
                        case 2:
                        temp3 = stringSeparators[j];
                        break;
                        }
                    }
                addHeader.Add(temp1);
                addHeader.Add(temp2);
                addHeader.Add(temp3);
                saveHeader.Add(addHeader);
                }
            // Only reached if every line in textHeader split without an exception.
            replaceSplitWeld(ref header, saveHeader, ref buildTable);
            }
        catch (Exception)
            {
            // Resets both ref arguments so the caller gets a consistent empty state.
            buildTable.Clear();
            header = new GarbeTia.WeldHeader(ref buildTable);
            }
        }
    /// <summary>
    /// Maps cleaned weld column names to flags and column indexes on header and appends each
    /// recognised name to buildTable. Only the two length columns read unit and decimals. Other
    /// names go no further.
    /// </summary>
    private void replaceSplitWeld(ref GarbeTia.WeldHeader header, List<List<string>> savedHeader, ref List<string> buildTable)
        {
        try
            {
            buildTable.Clear();
            for (int i = 0; i < savedHeader.Count; i++)
                {
                string temp = savedHeader[i][0].Replace(StringTable.Decode(40047), "");
                temp = temp.Replace(StringTable.Decode(1172), "");
                // Weld-specific keys come first here, but since every key is distinct, their order
                // only matters relative to the prefix tests at the end.
                if (temp == StringTable.Decode(45918))
                    {
                    header.weld_GUID = true;
                    header.weld_GUIDPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41724))
                    {
                    header.weld_ID = true;
                    header.weld_IDPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(18925))
                    {
                    // The origin key shared with the other parsers is stored under origin_New for
                    // welds.
                    header.origin_New = true;
                    header.origin_NewPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41615))
                    {
                    header.weld_Type = true;
                    header.weld_TypePosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41617))
                    {
                    header.angle_Above = true;
                    header.angle_AbovePosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41637))
                    {
                    header.angle_Below = true;
                    header.angle_BelowPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41641))
                    {
                    header.around_Weld = true;
                    header.around_WeldPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41661))
                    {
                    header.connect_Assemblies = true;
                    header.connect_AssembliesPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41800))
                    {
                    header.contour_Above = true;
                    header.contour_AbovePosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41822))
                    {
                    header.contour_Below = true;
                    header.contour_BelowPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41836))
                    {
                    header.effective_Throat_Above = true;
                    header.effective_Throat_AbovePosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41851))
                    {
                    header.effective_Throat_Below = true;
                    header.effective_Throat_BelowPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41746))
                    {
                    header.electrode_Classification = true;
                    header.electrode_ClassificationPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41771))
                    {
                    header.electrode_Coefficient = true;
                    header.electrode_CoefficientPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41921))
                    {
                    header.electrode_Strength = true;
                    header.electrode_StrengthPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41948))
                    {
                    header.finish_Above = true;
                    header.finish_AbovePosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41953))
                    {
                    header.finish_Below = true;
                    header.finish_BelowPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41974))
                    {
                    header.length_Above = true;
                    header.length_AbovePosition = i;
                    buildTable.Add(temp);
                    // Throws FormatException if the third field is empty or not an integer, which
                    // sends control to the catch and discards the whole header.
                    header.length_AboveDec = int.Parse(savedHeader[i][2]);
                    header.length_AboveUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(41979))
                    {
                    header.length_Below = true;
                    header.length_BelowPosition = i;
                    buildTable.Add(temp);
                    // Second weld column with decimals and unit, parsed the same way as the one
                    // above.
                    header.length_BelowDec = int.Parse(savedHeader[i][2]);
                    header.length_BelowUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(41864))
                    {
                    header.main_Object_ID = true;
                    header.main_Object_IDPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41887))
                    {
                    header.secondary_Object_ID = true;
                    header.secondary_Object_IDPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41899))
                    {
                    header.ndt_Inspection = true;
                    header.ndt_InspectionPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41914))
                    {
                    header.pitch_Above = true;
                    header.pitch_AbovePosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(42062))
                    {
                    header.pitch_Below = true;
                    header.pitch_BelowPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(42066))
                    {
                    header.position_Weld = true;
                    header.position_WeldPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(42080))
                    {
                    header.prefix_Above_Line = true;
                    header.prefix_Above_LinePosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(42098))
                    {
                    header.prefix_Below_Line = true;
                    header.prefix_Below_LinePosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(41996))
                    {
                    // The header member has this spelling, and any code that reads the flag must
                    // match it.
                    header.proces_Type = true;
                    header.proces_TypePosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(42000))
                    {
                    header.reference_Text = true;
                    header.reference_TextPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(42023))
                    {
                    header.root_Face_Above = true;
                    header.root_Face_AbovePosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(42039))
                    {
                    header.root_Face_Below = true;
                    header.root_Face_BelowPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(42183))
                    {
                    header.root_Opening_Above = true;
                    header.root_Opening_AbovePosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(42194))
                    {
                    header.root_Opening_Below = true;
                    header.root_Opening_BelowPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(42221))
                    {
                    header.shop_Weld = true;
                    header.shop_WeldPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(42231))
                    {
                    header.size_Above = true;
                    header.size_AbovePosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(42234))
                    {
                    header.size_Below = true;
                    header.size_BelowPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(45657))
                    {
                    // Same key as the bolt standard column, so one column name is recognised in
                    // both header types.
                    header.standard = true;
                    header.standardPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(42125))
                    {
                    header.type_Above = true;
                    header.type_AbovePosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(42128))
                    {
                    header.type_Below = true;
                    header.type_BelowPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(42139))
                    {
                    header.weld_Number = true;
                    header.weld_NumberPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(42159))
                    {
                    header.weld_Number_Prefix = true;
                    header.weld_Number_PrefixPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(42170))
                    {
                    header.weld_Changed_Global = true;
                    header.weld_Changed_GlobalPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(42326))
                    {
                    header.weld_Changed_Local = true;
                    header.weld_Changed_LocalPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(45941))
                    {
                    // The last exact-match key for welds; the remaining tests match by prefix.
                    header.total_Points = true;
                    header.total_PointsPosition = i;
                    buildTable.Add(temp);
                    }
                else if (temp.ToUpper().StartsWith(StringTable.Decode(19091)))
                    {
                    header.uda = true;
                    buildTable.Add(temp);
                    }
                else if (temp.StartsWith(StringTable.Decode(19104)))
                    {
                    header.template = true;
                    buildTable.Add(temp);
                    }
                }
            }
        catch
            {
            // Any exception empties the table and replaces header, so no partial weld layout
            // survives.
            buildTable.Clear();
            header = new GarbeTia.WeldHeader(ref buildTable);
            }
        }
    /// <summary>
    /// Reinforcement counterpart of the other Parse*Header methods, using the same three-field
    /// split.
    /// </summary>
    public void ParseReinforcementHeader(ref GarbeTia.ReinforcementHeader header, ref List<string> buildTable, List<string> textHeader)
        {
        List<List<string>> saveHeader = new List<List<string>>();
        try
            {

            foreach (string str in textHeader)
                {
                // The split-and-pad logic is the same in all five Parse methods, so a change to
                // the line format has to be made in each.
                string[] stringSeparators = str.Split(';');
                string temp1 = string.Empty;
                string temp2 = string.Empty;
                string temp3 = string.Empty;
                List<string> addHeader = new List<string>();
                for (int j = 0; j < stringSeparators.Length; j++)
                    {
                    switch (j)
                        {
                        case 0:
                        temp1 = stringSeparators[j];
                        break;
                        case 1:
                        temp2 = stringSeparators[j];
                        break;
                        case 2:
                        temp3 = stringSeparators[j];
                        break;
                        }
                    }
                addHeader.Add(temp1);
                addHeader.Add(temp2);
                addHeader.Add(temp3);
                saveHeader.Add(addHeader);
                }
            // replaceSplitReinforcement has its own try, so exceptions raised there do not reach
            // the catch below.
            replaceSplitReinforcement(ref header, saveHeader, ref buildTable);
            }
        catch (Exception)
            {
            // Clears first, then builds the header from the emptied list.
            buildTable.Clear();
            header = new GarbeTia.ReinforcementHeader(ref buildTable);
            }
        }
    /// <summary>
    /// Sets a flag and appends the cleaned name for each recognised reinforcement column, and for
    /// distance, offset, hook-length, overhang, width and spacing columns also reads unit and
    /// decimals. Unlike the other parsers it stores no column index, so only presence and order in
    /// buildTable are recorded.
    /// </summary>
    private void replaceSplitReinforcement(ref GarbeTia.ReinforcementHeader header, List<List<string>> savedHeader, ref List<string> buildTable)
        {
        try
            {
            buildTable.Clear();
            for (int i = 0; i < savedHeader.Count; i++)
                {
                string temp = savedHeader[i][0].Replace(StringTable.Decode(40047), "");
                temp = temp.Replace(StringTable.Decode(1172), "");
                // Without position members, consumers can only locate a column by its place in
                // buildTable, which skips unrecognised lines.
                if (temp == StringTable.Decode(51248))
                    {
                    header.idNumber = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(50724))
                    {
                    header.catalogName = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(19013))
                    {
                    // Same key as the part class column.
                    header.reinforcementClass = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(50745))
                    {
                    header.crossBarLocation = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(50913))
                    {
                    header.crossDistances = true;
                    buildTable.Add(temp);
                    // Decimals come from the third field and must parse as an int. For example,
                    // "…;…;0" stores 0, while an empty field throws and resets the header.
                    header.crossDistancesDec = int.Parse(savedHeader[i][2]);
                    header.crossDistancesUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(50828))
                    {
                    header.crossSize = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(50853))
                    {
                    header.cutByFatherPartCuts = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(51416))
                    {
                    header.endFromPlaneOffset = true;
                    buildTable.Add(temp);
                    header.endFromPlaneOffsetDec = int.Parse(savedHeader[i][2]);
                    header.endFromPlaneOffsetUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(51341))
                    {
                    header.endHookShape = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(51373))
                    {
                    header.endHookAngle = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(51533))
                    {
                    header.endHookLength = true;
                    buildTable.Add(temp);
                    header.endHookLengthDec = int.Parse(savedHeader[i][2]);
                    header.endHookLengthUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(51567))
                    {
                    header.endHookRadius = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(51465))
                    {
                    header.endPoint = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(51488))
                    {
                    header.endPointOffsetType = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(51669))
                    {
                    header.endPointOffsetValue = true;
                    buildTable.Add(temp);
                    header.endPointOffsetValueDec = int.Parse(savedHeader[i][2]);
                    header.endPointOffsetValueUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(51609))
                    {
                    header.father = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(51632))
                    {
                    header.fromPlaneOffset = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(51806))
                    {
                    header.grade = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(51029))
                    {
                    header.leftOverhangCross = true;
                    buildTable.Add(temp);
                    header.leftOverhangCrossDec = int.Parse(savedHeader[i][2]);
                    header.leftOverhangCrossUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(51071))
                    {
                    header.leftOverhangLongitudinal = true;
                    buildTable.Add(temp);
                    header.leftOverhangLongitudinalDec = int.Parse(savedHeader[i][2]);
                    header.leftOverhangLongitudinalUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(18847))
                    {
                    // The length key is shared with the other parsers; here it records a flag,
                    // decimals and unit, but no index.
                    header.length = true;
                    buildTable.Add(temp);
                    header.lengthDec = int.Parse(savedHeader[i][2]);
                    header.lengthUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(50999))
                    {
                    header.longitudinalDistances = true;
                    buildTable.Add(temp);
                    header.longitudinalDistancesDec = int.Parse(savedHeader[i][2]);
                    header.longitudinalDistancesUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(51168))
                    {
                    header.longitudinalSize = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(51087))
                    {
                    header.longitudinalSpacingMethod = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(52139))
                    {
                    header.meshType = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(18865))
                    {
                    header.name = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(63553))
                    {
                    header.onPlaneOffsets = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(63597))
                    {
                    header.polygon = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(52116))
                    {
                    header.radiusValues = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(63609))
                    {
                    header.rightOverhangCross = true;
                    buildTable.Add(temp);
                    header.rightOverhangCrossDec = int.Parse(savedHeader[i][2]);
                    header.rightOverhangCrossUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(63533))
                    {
                    header.rightOverhangLongitudinal = true;
                    buildTable.Add(temp);
                    header.rightOverhangLongitudinalDec = int.Parse(savedHeader[i][2]);
                    header.rightOverhangLongitudinalUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(51755))
                    {
                    header.startFromPlaneOffset = true;
                    buildTable.Add(temp);
                    header.startFromPlaneOffsetDec = int.Parse(savedHeader[i][2]);
                    header.startFromPlaneOffsetUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(51940))
                    {
                    header.startHookShape = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(51840))
                    {
                    header.startHookAngle = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(51884))
                    {
                    header.startHookLength = true;
                    buildTable.Add(temp);
                    header.startHookLengthDec = int.Parse(savedHeader[i][2]);
                    header.startHookLengthUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(52042))
                    {
                    header.startHookRadius = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(52080))
                    {
                    header.startPoint = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(51979))
                    {
                    header.startPointOffsetType = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(52164))
                    {
                    header.startPointOffsetValue = true;
                    buildTable.Add(temp);
                    header.startPointOffsetValueDec = int.Parse(savedHeader[i][2]);
                    header.startPointOffsetValueUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(63719))
                    {
                    header.width = true;
                    buildTable.Add(temp);
                    header.widthDec = int.Parse(savedHeader[i][2]);
                    header.widthUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(51588))
                    {
                    header.excludeType = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(45660))
                    {
                    // Same key as the bolt size column; only the flag is set here.
                    header.size = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(51832))
                    {
                    header.spacings = true;
                    buildTable.Add(temp);
                    // The last reinforcement column that reads decimals and unit.
                    header.spacingsDec = int.Parse(savedHeader[i][2]);
                    header.spacingsUnit = savedHeader[i][1];
                    }
                else if (temp == StringTable.Decode(51734))
                    {
                    header.spacingType = true;
                    buildTable.Add(temp);
                    }
                else if (temp == StringTable.Decode(52215))
                    {
                    header.stirrupType = true;
                    buildTable.Add(temp);
                    }
                else if (temp.ToUpper().StartsWith(StringTable.Decode(19091)))
                    {
                    header.uda = true;
                    buildTable.Add(temp);
                    }
                else if (temp.StartsWith(StringTable.Decode(19104)))
                    {
                    header.template = true;
                    buildTable.Add(temp);
                    }
                }
            }
        catch
            {
            // Any exception, for example from int.Parse, empties the table and replaces the
            // header.
            buildTable.Clear();
            header = new GarbeTia.ReinforcementHeader(ref buildTable);
            }
        }

    #endregion Split header
    #region formating for reports
    /// <summary>
    /// Trims the string, then collapses every occurrence of the two-character pattern from
    /// StringTable.Decode(6503) by deleting the pattern's first character. The result is both
    /// written back through ref and returned.
    /// </summary>
    private string removeFirstSpaces(ref string baseClass)
        {
        int i = 0;
        // Trim runs once, before the scan, so leading and trailing whitespace is gone before any
        // pair is checked.
        baseClass = baseClass.Trim();
        // The bound is re-read on each pass because Remove shortens the string. The loop ends
        // because each pass either removes a character or advances i. An empty or one-character
        // string skips the loop.
        while (i < baseClass.Length - 1)
            {
            // Substring(i, 2) stays in range because the loop guard ensures i + 1 < Length.
            if (baseClass.Substring(i, 2) == StringTable.Decode(6503))
                {
                // i is not advanced after a removal, so the characters that shift into position i
                // are compared again. This lets a longer run of the pattern shrink step by step.
                baseClass = baseClass.Remove(i, 1);
                }
            else
                {
                // i advances only on a mismatch.
                i++;
                }
            }
        // Returns the same string that was written back through the ref argument.
        return baseClass;
        }
    /// <summary>
    /// Same pair-collapsing scan as removeFirstSpaces, but with the pattern from
    /// StringTable.Decode(69695) and without trimming. The result is written through ref and also
    /// returned.
    /// </summary>
    private string removeExtraBlanks(ref string t)
        {
        int j = 0;
        // The guard is recomputed as t shrinks, and a string shorter than two characters skips the
        // loop.
        while (j < t.Length - 1)
            {
            // After a match the index stays put, so a run of the pattern is reduced one character
            // at a time until the pair no longer matches.
            if (t.Substring(j, 2) == StringTable.Decode(69695))
                {
                t = t.Remove(j, 1);
                }
            else
                {
                j++;
                }
            }
        // The returned value and the ref argument are the same string.
        return t;
        }
    #endregion formating for reports
    #region message
    /// <summary>
    /// Its signature must match safeAppendMessage exactly so that the method can be wrapped and
    /// passed to Control.Invoke with a four-element argument array.
    /// </summary>
    private delegate void ShowMessageDelegate(String value, String header, MessageBoxButtons buttons, MessageBoxIcon icons = MessageBoxIcon.Information);
    /// <summary>
    /// Shows a message box owned by ParentForm from any thread. If the call arrives off the form's
    /// UI thread, it re-enters itself through Invoke so that the dialog is created on that thread.
    /// </summary>
    private void safeAppendMessage(String value, String header, MessageBoxButtons buttons, MessageBoxIcon icons = MessageBoxIcon.Information)
        {
        // ParentForm must be set and its handle created for InvokeRequired to reflect the real
        // owning thread.
        if (ParentForm.InvokeRequired)
            {
            var d = new ShowMessageDelegate(safeAppendMessage);
            // Control.Invoke is synchronous, so the calling thread waits until the user closes the
            // dialog. The array order must match the delegate's parameters, and icons is passed
            // explicitly because optional defaults do not apply to Invoke arguments.
            ParentForm.Invoke(d, new object[] { value, header, buttons, icons });

            }
        else
            {
            // Runs on the UI thread, either directly or as the marshalled call, with ParentForm as
            // the owner so that the box stays in front of the form.
            MessageBox.Show(ParentForm, value, header, buttons, icons);
            }
        }
    #endregion message
    }
