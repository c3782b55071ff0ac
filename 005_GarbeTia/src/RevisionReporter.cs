/*
 * Writes revision data from an SQLite snapshot history onto model objects as user-defined
 * attributes, and stamps status labels on objects chosen by id. RunReport drives the instance
 * path: it reads the two chosen revision positions from the form's combo boxes, opens the
 * connection and loads the revision date list. It then walks beams, polybeams and contour plates
 * before assemblies, looking up each object's date range and class number and writing them as
 * attributes. A ReportCache carried through those calls maps dates to class numbers, so a date
 * already seen is not queried again. Progress updates go through the form's thread when needed,
 * and the static Stamp methods run apart from this path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;

using Tekla.Structures;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Datatype;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.Operations;
using Tekla.Structures.Dialog;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Filtering.Categories;

using GarbeTia;

using TSG = Tekla.Structures.Model.UI;

/// <summary>
/// One instance holds the model, form and connection for a report run; RunReport opens and closes
/// the connection itself, so it has to be handed over closed, since opening an already open ADO.NET
/// connection throws.
/// </summary>
internal class RevisionReporter
{
    Model theModel;
    private SQLiteConnection _dbConnection;
    MainForm _ui;
    /// <summary>
    /// Names of the attributes written: the A names receive a date (or a snapshot key on recreated
    /// deleted parts) and the B names a class number; the old pair is written only on parts, the
    /// new pair on parts and assemblies.
    /// </summary>
    private string _oldInternalA = "";
    private string _oldInternalB = "";
    private string _newInternalA = "";
    private string _newInternalB = "";
    /// <summary>
    /// When true, ChangeUDAOnParts also recreates parts that were deleted inside the chosen
    /// revision window and returns them.
    /// </summary>
    private bool _onlyObjWithRevision = false;

    public RevisionReporter(Model myModel, MainForm ui, SQLiteConnection _sqlite, string oldInternalA, string oldInternalB, string newInternalA, string newInternalB, bool onlyObjectWithRevision)
    {
        theModel = myModel;
        _ui = ui;
        _dbConnection = _sqlite;
        _oldInternalA = oldInternalA;
        _oldInternalB = oldInternalB;
        _newInternalA = newInternalA;
        _newInternalB = newInternalB;
        _onlyObjWithRevision = onlyObjectWithRevision;
    }

    /// <summary>
    /// Change the UDA on Part Objects
    /// </summary>
    private List<Part> ChangeUDAOnParts(List<ModelObject> modelObjectList, ref int progress, int partsCount, ref ReportCache dateUsageFields, List<int> newRevisionDatesIndexes, int oldRevisionDateIndex, int comparingNewRevisionIndex, string DeletedPartName)
    {
        // counter is a 1-based position shared by both passes; with 3 parts and 2 assemblies,
        // partsCount is 5, parts show 1 to 3, assemblies 4 to 5, and progress ends at 6.
        int counter = progress;

        //First Change Parts
        foreach (ModelObject mo in modelObjectList)
        {
            // Invoke blocks until the form thread has run the delegate, and the delegate captures
            // counter itself, so the label shows the count of the current iteration.
            if (_ui.udaProgressLabel.InvokeRequired)
            {
                _ui.Invoke((MethodInvoker)delegate ()
                {
                    _ui.udaProgressLabel.Text = counter.ToString() + " from " + partsCount.ToString();
                });
            }
            else
            {
                _ui.udaProgressLabel.Text = counter.ToString() + " from " + partsCount.ToString();
            }

            // The bar's range is 0 to partsCount as set in RunReport; counter stays inside it as
            // long as the objects walked match the counts taken there.
            if (_ui.saveSessionProgressBar.InvokeRequired)
            {
                _ui.Invoke((MethodInvoker)delegate ()
                {
                    _ui.saveSessionProgressBar.Value = counter;
                });
            }
            else
            {
                _ui.saveSessionProgressBar.Value = counter;
            }

            // Null entries and objects that are not Parts are skipped but still advance counter,
            // which keeps the bar in step with partsCount.
            if (mo != null)
            {
                // An exception on one part is shown in a message box and the loop carries on with
                // the next part.
                try
                {
                    Part myPart = mo as Part;
                    if (myPart != null)
                    {
                        SaveUDAPartValues(myPart, ref dateUsageFields, newRevisionDatesIndexes, oldRevisionDateIndex, comparingNewRevisionIndex);
                    }
                }
                catch (Exception ep)
                {
                    MessageBox.Show(ep.ToString());
                }
            }

            counter++;
        }

        // Left empty unless _onlyObjWithRevision is set.
        List<Part> deletedPartList = new List<Part>() { };
        //If only objects with revision are wanted, recreate the deleted parts
        if (_onlyObjWithRevision)
        {
            // This runs after the existing parts have been stamped, so the recreated parts never
            // pass through SaveUDAPartValues.
            deletedPartList = GetDeletedPartsByDate(newRevisionDatesIndexes, oldRevisionDateIndex, comparingNewRevisionIndex, DeletedPartName);
        }

        // Hands the position back so ChangeUDAOnCustomParts continues the numbering from here.
        progress = counter;

        if (_ui.udaProgressLabel.InvokeRequired)
        {
            _ui.Invoke(new MethodInvoker(ResetProgressLabel));
        }
        else
        {
            _ui.udaProgressLabel.Text = string.Empty;
        }

        return deletedPartList;
    }

    /// <summary>
    /// Get deleted Parts since last revision for verifying parts
    /// </summary>
    private List<Part> GetDeletedPartsByDate(List<int> newRevisionDatesIndexes, int oldRevisionDateIndex, int comparingNewRevisionIndex, string deletedPartTypeName)
    {
        // The query picks snapshot rows with exist = 0 dated after the old revision date and up to
        // the comparing one; with dates [10, 20, 30], old index 0 and comparing index 2, the
        // filter is date > '10' and date <= '30', so a row dated 10 is left out and one dated 30
        // is kept.
        List<Part> parts = new List<Part>() { };

        //Query SQlite table
        SQLiteCommand _myCommand = new SQLiteCommand()
        {
            CommandText = "select key, minx, miny, minz, maxx, maxy, maxz from snapshots_objects where exist = 0 and date >'"
            + newRevisionDatesIndexes[oldRevisionDateIndex] + "' and date <='" + newRevisionDatesIndexes[comparingNewRevisionIndex] + "'",
            Connection = _dbConnection
        };

        try
        {
            // Column 0 is the snapshot key, columns 1 to 3 the minimum corner and 4 to 6 the
            // maximum corner of the stored box.
            SQLiteDataReader reader = _myCommand.ExecuteReader();
            while (reader.Read())
            {
                double x1, y1, z1, x2, y2, z2;

                // A row is skipped when any of the six coordinates fails to parse; otherwise the
                // form builds a part from the two corners and it is appended, so the last list
                // entry is the new part.
                if (double.TryParse(reader[1].ToString(), out x1) &&
                double.TryParse(reader[2].ToString(), out y1) &&
                double.TryParse(reader[3].ToString(), out z1) &&
                double.TryParse(reader[4].ToString(), out x2) &&
                double.TryParse(reader[5].ToString(), out y2) &&
                double.TryParse(reader[6].ToString(), out z2))
                {
                    //Create deleted Part
                    parts.Add(_ui.CreateDeletedPart(new Point(x1, y1, z1), new Point(x2, y2, z2)));

                    //Set UDA
                    parts[parts.Count - 1].SetUserProperty(_oldInternalA, reader[0].ToString());
                    // Along with the call above, the snapshot key, not a date, ends up in both A
                    // attributes of the recreated part.
                    parts[parts.Count - 1].SetUserProperty(_newInternalA, reader[0].ToString());
                    // The part is marked through the attribute named by the caller, with the same
                    // StringTable label the Stamp methods use for their deleted group.
                    parts[parts.Count - 1].SetUserProperty(deletedPartTypeName, StringTable.Decode(60198));
                }
            }

            //Close SQlite reader
            reader.Close();
        }
        catch
        {
        }

        // Commit runs even when the query failed or returned nothing, so any parts created before
        // a failure are kept in the model.
        theModel.CommitChanges();

        return parts;
    }

    /// <summary>
    /// Save the UDA on a given Part
    /// </summary>
    private void SaveUDAPartValues(Part myPart, ref ReportCache dateUsageFields, List<int> newRevisionDatesIndexes, int oldRevisionDateIndex, int comparingNewRevisionIndex)
    {
        //Get Part info
        int key = myPart.Identifier.ID;
        // Old values come from the part's own history and new values from its owning assembly's
        // history, so parts in one assembly get the same new date and class.
        int assemblyKey = myPart.GetAssembly().Identifier.ID;
        // If a window has no rows these keep their initial value, which is then cached and written
        // like any other date.
        string oldFirstDate = "";
        string oldLastDate = "";
        string newFirstDate = "";
        string newLastDate = "";
        GetDateRangeFromDatabase(ref oldFirstDate, ref oldLastDate, newRevisionDatesIndexes, oldRevisionDateIndex, comparingNewRevisionIndex, key);
        GetAssemblyDateRangeFromDatabase(ref newFirstDate, ref newLastDate, newRevisionDatesIndexes, oldRevisionDateIndex, comparingNewRevisionIndex, assemblyKey);

        int oldClassNumber;
        // KeyValues and KeyIds are appended together, so one index pairs a date with its class;
        // each date is added once, so FindIndex finds exactly that pair.
        if (!dateUsageFields.KeyValues.Contains(oldFirstDate))
        {
            // The old class is looked up against the date at oldRevisionDateIndex and cached for
            // the rest of the parts pass.
            oldClassNumber = RegisterOldClassDatabase(oldFirstDate, newRevisionDatesIndexes, oldRevisionDateIndex);
            dateUsageFields.KeyValues.Add(oldFirstDate);
            dateUsageFields.KeyIds.Add(oldClassNumber);
        }
        else
        {
            int index = dateUsageFields.KeyValues.FindIndex(match: x => x == oldFirstDate);
            oldClassNumber = dateUsageFields.KeyIds[index];
        }

        //Save old revision date and class
        myPart.SetUserProperty(_oldInternalA, oldFirstDate);
        myPart.SetUserProperty(_oldInternalB, oldClassNumber);

        int newClassNumber;
        // The CodeValues and CodeIds pair is not reset between passes, so class numbers found for
        // parts are reused by assemblies.
        if (!dateUsageFields.CodeValues.Contains(newFirstDate))
        {
            // Like the old class, the new class is looked up with newindex equal to the date at
            // oldRevisionDateIndex.
            newClassNumber = RegisterClassDatabase(newFirstDate, newRevisionDatesIndexes, oldRevisionDateIndex);
            dateUsageFields.CodeValues.Add(newFirstDate);
            dateUsageFields.CodeIds.Add(newClassNumber);
        }
        else
        {
            int index = dateUsageFields.CodeValues.FindIndex(match: x => x == newFirstDate);
            newClassNumber = dateUsageFields.CodeIds[index];
        }

        //Save new revision date and class
        myPart.SetUserProperty(_newInternalA, newFirstDate);
        myPart.SetUserProperty(_newInternalB, newClassNumber);
    }

    /// <summary>
    /// Get Class for a revision date
    /// </summary>
    private int RegisterClassDatabase(string className, List<int> newRevisionDatesIndexes, int revisionDateIndex)
    {
        //Query SQlite table
        SQLiteCommand _myCommand = new SQLiteCommand()
        {
            CommandText = "select id from _revisionClasses where name = @className and newindex = " + newRevisionDatesIndexes[revisionDateIndex],
            Connection = _dbConnection
        };
        // The date text is bound as a parameter, while the newindex value is written into the SQL
        // text.
        _myCommand.Parameters.AddWithValue("@className", className);

        // Stays 0 when no row matches or the query or parse throws; when several rows match, the
        // loop keeps the id of the last row read.
        int classIndex = 0;

        try
        {
            SQLiteDataReader reader = _myCommand.ExecuteReader();
            while (reader.Read())
            {
                classIndex = int.Parse(reader[0].ToString());
            }

            //Close SQlite reader
            reader.Close();
        }
        catch
        {

        }

        return classIndex;
    }

    /// <summary>
    /// Get Class for an old revision date
    /// </summary>
    private int RegisterOldClassDatabase(string className, List<int> newRevisionDatesIndexes, int revisionDateIndex)
    {
        //Query SQlite table
        SQLiteCommand _myCommand = new SQLiteCommand()
        {
            CommandText = StringTable.Decode(68499) + className + "' and newindex = " + newRevisionDatesIndexes[revisionDateIndex],
            Connection = _dbConnection
        };

        // The SQL starts with StringTable text, then className in single quotes and the newindex
        // filter; as in RegisterClassDatabase, the result is 0 on no row or error, and the last
        // row's id otherwise.
        int classIndex = 0;

        try
        {
            SQLiteDataReader reader = _myCommand.ExecuteReader();
            while (reader.Read())
            {
                classIndex = int.Parse(reader[0].ToString());
            }

            //Close SQlite reader
            reader.Close();
        }
        catch
        {

        }

        return classIndex;
    }

    /// <summary>
    /// Get Date Range from Sqlite database for an Obj ID
    /// </summary>
    private void GetAssemblyDateRangeFromDatabase(ref string firstDate, ref string lastDate, List<int> newRevisionDatesIndexes, int oldRevisionDateIndex, int comparingNewRevisionIndex, int objectId)
    {
        //Query SQlite table
        SQLiteCommand _myCommand = new SQLiteCommand()
        {
            CommandText = StringTable.Decode(68692) + objectId + " and date >= '" +
            newRevisionDatesIndexes[oldRevisionDateIndex] +
            "' and date <= '" + newRevisionDatesIndexes[comparingNewRevisionIndex] +
            "' order by date",
            Connection = _dbConnection
        };

        // The SQL starts with StringTable text, then the object id and an inclusive window ordered
        // by date; with dates [10, 20, 30], old index 0 and comparing index 2, rows from '10' to
        // '30' are read.
        try
        {
            SQLiteDataReader reader = _myCommand.ExecuteReader();
            // Only two rows are read: the earliest goes to firstDate and the next to lastDate, so
            // rows 12, 18 and 25 give "12" and "18"; a read that does not happen, or a swallowed
            // error, leaves the ref argument as passed.
            if (reader.Read())
            {
                firstDate = reader[0].ToString();
            }

            if (reader.Read())
            {
                lastDate = reader[0].ToString();
            }

            //Close SQlite reader
            reader.Close();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Get Date Range from Sqlite database in a Obj ID (from Revision and Revision 2)
    /// </summary>
    private void GetDateRangeFromDatabase(ref string firstDate, ref string lastDate, List<int> newRevisionDatesIndexes, int oldRevisionDateIndex, int comparingNewRevisionIndex, int objectId)
    {
        //Query SQlite table
        SQLiteCommand _myCommand = new SQLiteCommand()
        {
            CommandText = "select date from snapshots_objects where key = " + objectId + " and date >= '" +
            newRevisionDatesIndexes[oldRevisionDateIndex] +
            "' and date <= '" + newRevisionDatesIndexes[comparingNewRevisionIndex] +
            "' order by date",
            Connection = _dbConnection
        };

        // Same shape as GetAssemblyDateRangeFromDatabase but reads snapshots_objects by the part's
        // own key with both window ends inclusive; first row to firstDate, second to lastDate.
        try
        {
            SQLiteDataReader reader = _myCommand.ExecuteReader();
            if (reader.Read())
            {
                firstDate = reader[0].ToString();
            }

            if (reader.Read())
            {
                lastDate = reader[0].ToString();
            }

            //Close SQlite reader
            reader.Close();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Get the Combo Box Selection List and decide witch Indexes to look for
    /// </summary>
    private void SelectIndexesForComboBox(ref int oldRevisionDatesIndex, ref int newRevisionDatesIndex)
    {
        // The delegates fill these locals; Invoke waits for them to run, so both are set before
        // being copied to the ref arguments.
        int selectedOldIndex = 0;
        int selectedNewIndex = 0;

        if (_ui.oldUDADatecomboBox.InvokeRequired)
        {
            _ui.Invoke((MethodInvoker)delegate ()
            {
                // The selected positions are later used as indexes into the date list filled by
                // GetDateListFromDatabase, old first, comparing second.
                selectedOldIndex = _ui.oldUDADatecomboBox.SelectedIndex;
            });
        }
        else
        {
            selectedOldIndex = _ui.oldUDADatecomboBox.SelectedIndex;
        }

        if (_ui.newUDADatecomboBox.InvokeRequired)
        {
            _ui.Invoke((MethodInvoker)delegate ()
            {
                selectedNewIndex = _ui.newUDADatecomboBox.SelectedIndex;
            });
        }
        else
        {
            selectedNewIndex = _ui.newUDADatecomboBox.SelectedIndex;
        }

        oldRevisionDatesIndex = selectedOldIndex;
        newRevisionDatesIndex = selectedNewIndex;
    }

    /// <summary>
    /// Change UDA on all objects
    /// </summary>
    public List<Part> RunReport(string marker_old)
    {
        // Holds the recreated deleted parts; it stays empty when the option is off or a failure
        // comes before ChangeUDAOnParts returns.
        List<Part> _deletedPartList = new List<Part>() { };

        try
        {
            //Get the number of all Objects to be changed
            ModelObjectEnumerator piecesOfPartsEnum = theModel.GetModelObjectSelector().GetAllObjectsWithType(ModelObject.ModelObjectEnum.BEAM);
            // Beams, polybeams and contour plates are gathered into one list; assemblies are only
            // counted here and their enumerator is passed on to be walked later.
            List<ModelObject> partsList = _ui.GetListFromEnumerator(piecesOfPartsEnum);
            ModelObjectEnumerator polybeasOfPartsEnum = theModel.GetModelObjectSelector().GetAllObjectsWithType(ModelObject.ModelObjectEnum.POLYBEAM);
            partsList.AddRange(_ui.GetListFromEnumerator(polybeasOfPartsEnum));
            ModelObjectEnumerator contourPlatesOfPartsEnum = theModel.GetModelObjectSelector().GetAllObjectsWithType(ModelObject.ModelObjectEnum.CONTOURPLATE);
            partsList.AddRange(_ui.GetListFromEnumerator(contourPlatesOfPartsEnum));
            ModelObjectEnumerator customPartsOfPartsEnum = theModel.GetModelObjectSelector().GetAllObjectsWithType(ModelObject.ModelObjectEnum.ASSEMBLY);
            // The bar's total is parts plus assemblies, e.g. 3 parts and 2 assemblies give 5.
            int partsCount = partsList.Count + customPartsOfPartsEnum.GetSize();


            //Set minimum and maximum of progress bar
            int progress = 1;

            // progress starts at 1 while Minimum is 0, so the first update shows 1 and the last
            // counted object sets the bar to partsCount.
            if (_ui.saveSessionProgressBar.InvokeRequired)
            {
                _ui.Invoke((MethodInvoker)delegate ()
                {
                    _ui.saveSessionProgressBar.Minimum = 0;
                    _ui.saveSessionProgressBar.Maximum = partsCount;
                });
            }
            else
            {
                _ui.saveSessionProgressBar.Minimum = 0;
                _ui.saveSessionProgressBar.Maximum = partsCount;
            }

            int oldRevisionDateIndex = 0;
            int comparingNewRevisionIndex = 0;

            // The combo box positions are read before the connection opens; they index the date
            // list loaded below.
            SelectIndexesForComboBox(ref oldRevisionDateIndex, ref comparingNewRevisionIndex);

            //Open connection on Database
            _dbConnection.Open();

            //Get dates from Database
            List<int> newRevisionDatesIndexes = new List<int>();
            // Filled from the open connection; every window filter in this class indexes this list
            // with the two positions read above.
            _ui.GetDateListFromDatabase(ref newRevisionDatesIndexes);

            // One cache serves the whole run, passed by ref into both passes.
            ReportCache dateUsageFields = new ReportCache();

            //Change pieces part UDAs
            _deletedPartList = ChangeUDAOnParts(partsList, ref progress, partsCount, ref dateUsageFields, newRevisionDatesIndexes, oldRevisionDateIndex, comparingNewRevisionIndex, marker_old);

            // Only the old-date pair is cleared between passes; assemblies read only the new-date
            // pair, which is kept.
            ResetSavedObjectsList(ref dateUsageFields);

            //Change assembly UDAs
            ChangeUDAOnCustomParts(customPartsOfPartsEnum, ref progress, partsCount, ref dateUsageFields, newRevisionDatesIndexes, oldRevisionDateIndex, comparingNewRevisionIndex);

            // Runs after both passes while the connection is still open.
            CallMessageBox();

            //Close connection on Database
            _dbConnection.Close();
        }
        catch (Exception e)
        {
            // Any exception leaving the passes, such as one from opening the connection, is shown
            // and the connection closed; the returned list keeps what was assigned before the
            // failure.
            MessageBox.Show(e.ToString());
            //Close connection on Database
            _dbConnection.Close();
        }

        return _deletedPartList;
    }

    /// <summary>
    /// Walks every other entry of the form's AllInOne list from 0, parsing the first element of
    /// each as an integer and discarding the value; with 5 entries it reads positions 0, 2 and 4,
    /// and an entry that is not an ArrayList or not numeric throws into RunReport's catch.
    /// </summary>
    private void CallMessageBox()
    {
        var ObjList = _ui.AllInOne;
        if (ObjList != null)
        {
            int ObjListCount = _ui.AllInOne.Count;
            for (int i = 0; i < ObjListCount; i += 2)
            {
                int.Parse((_ui.AllInOne[i] as ArrayList)[0].ToString());
            }
        }
    }

    /// <summary>
    /// Change UDAs of assemblies
    /// </summary>
    private void ChangeUDAOnCustomParts(ModelObjectEnumerator customPartsOfPartsEnum, ref int progress, int partsCount, ref ReportCache dateUsageFields, List<int> newRevisionDatesIndexes, int oldRevisionDateIndex, int comparingNewRevisionIndex)
    {
        // Continues from the position the parts pass ended on.
        int counter = progress;

        while (customPartsOfPartsEnum.MoveNext())
        {
            if (_ui.udaProgressLabel.InvokeRequired)
            {
                _ui.Invoke((MethodInvoker)delegate ()
                {
                    _ui.udaProgressLabel.Text = counter.ToString() + " from " + partsCount.ToString();
                });
            }
            else
            {
                _ui.udaProgressLabel.Text = counter.ToString() + " from " + partsCount.ToString();
            }

            if (_ui.saveSessionProgressBar.InvokeRequired)
            {
                _ui.Invoke((MethodInvoker)delegate ()
                {
                    _ui.saveSessionProgressBar.Value = counter;
                });
            }
            else
            {
                _ui.saveSessionProgressBar.Value = counter;
            }


            ModelObject mo = null;
            try
            {
                // Reading Current is guarded; if it throws, mo stays null and the object is
                // skipped but still counted.
                mo = customPartsOfPartsEnum.Current;
            }
            catch { };

            if (mo != null)
            {
                try
                {
                    Assembly myAssembly = mo as Assembly;
                    SaveUDAAssemblyValues(myAssembly, ref dateUsageFields, newRevisionDatesIndexes, oldRevisionDateIndex, comparingNewRevisionIndex);
                }
                catch (Exception ep)
                {
                    MessageBox.Show(ep.ToString());
                }
            }

            counter += 1;
        }

        progress = counter;

        // Both branches clear the label, since ShowCheckProgressLabel does the same as
        // ResetProgressLabel.
        if (_ui.udaProgressLabel.InvokeRequired)
        {
            _ui.Invoke(new MethodInvoker(ShowCheckProgressLabel));
            return;
        }
        else
        {
            _ui.udaProgressLabel.Text = string.Empty;
        }
    }

    /// <summary>
    /// Save Assembly values - Independent from Bolts Object
    /// </summary>
    private void SaveUDAAssemblyValues(Assembly myAssembly, ref ReportCache dateUsageFields, List<int> newRevisionDatesIndexes, int oldRevisionDateIndex, int comparingNewRevisionIndex)
    {
        // Assemblies receive only the new date and class, taken from their own history; no old
        // attributes are written on them.
        int key = myAssembly.Identifier.ID;

        string newFirstDate = "";
        string newLastDate = "";

        GetAssemblyDateRangeFromDatabase(ref newFirstDate, ref newLastDate, newRevisionDatesIndexes, oldRevisionDateIndex, comparingNewRevisionIndex, key);

        int newClassNumber;
        // A date already met on a part reuses its cached class number without another query.
        if (!dateUsageFields.CodeValues.Contains(newFirstDate))
        {
            newClassNumber = RegisterClassDatabase(newFirstDate, newRevisionDatesIndexes, oldRevisionDateIndex);
            dateUsageFields.CodeValues.Add(newFirstDate);
            dateUsageFields.CodeIds.Add(newClassNumber);
        }
        else
        {
            int index = dateUsageFields.CodeValues.FindIndex(match: x => x == newFirstDate);
            newClassNumber = dateUsageFields.CodeIds[index];
        }

        //Save new revision date and class
        myAssembly.SetUserProperty(_newInternalA, newFirstDate);
        myAssembly.SetUserProperty(_newInternalB, newClassNumber);
    }


    /// <summary>
    /// Reset the old Revision Class and Date lists
    /// </summary>
    private void ResetSavedObjectsList(ref ReportCache dateUsageFields)
    {
        // New lists replace the old ones, so the caller's cache object keeps its Code lists
        // untouched.
        dateUsageFields.KeyValues = new List<string>() { };
        dateUsageFields.KeyIds = new List<int>() { };
    }

    /// <summary>
    /// Save status values on Bolts
    /// </summary>
    public static void StampBoltProperties(Model theModel, List<int> changedIds, List<int> newIds, List<int> deletedIds, List<int> otherIds, string internalUDAName)
    {
        // Each group gets its own StringTable label; an id present in several lists ends up with
        // the label of the later call, so otherIds is written last.
        ManipulateBoltModelObjectsSequence(theModel, changedIds, internalUDAName, StringTable.Decode(68825));
        ManipulateBoltModelObjectsSequence(theModel, newIds, internalUDAName, StringTable.Decode(68833));
        ManipulateBoltModelObjectsSequence(theModel, deletedIds, internalUDAName, StringTable.Decode(60198));
        ManipulateBoltModelObjectsSequence(theModel, otherIds, internalUDAName, StringTable.Decode(68845));
    }

    /// <summary>
    /// Save status values on all Assemblies
    /// </summary>
    internal static void StampAllAssemblies(Model theModel, List<int> changedIds, List<int> newIds, List<int> deletedIds, List<int> otherIds, string internalUDAName)
    {
        // Same group order as the other stamp methods, with the other ids stamped last.
        StampAssemblyGroups(theModel, changedIds, newIds, deletedIds, internalUDAName);
        ManipulateAssemblyModelObjectsSequence(theModel, otherIds, internalUDAName, StringTable.Decode(68845));
    }

    /// <summary>
    /// Save status values on changed, new and deleted Assemblies
    /// </summary>
    internal static void StampAssemblyGroups(Model theModel, List<int> changedIds, List<int> newIds, List<int> deletedIds, string internalUDAName)
    {
        // Ids that select nothing, or select an object that is not an Assembly, are passed over
        // without writing.
        ManipulateAssemblyModelObjectsSequence(theModel, changedIds, internalUDAName, StringTable.Decode(68825));
        ManipulateAssemblyModelObjectsSequence(theModel, newIds, internalUDAName, StringTable.Decode(68833));
        ManipulateAssemblyModelObjectsSequence(theModel, deletedIds, internalUDAName, StringTable.Decode(60198));
    }

    /// <summary>
    /// Save status values on Parts
    /// </summary>
    public static void StampPartProperties(Model theModel, List<int> changedIds, List<int> newIds, List<int> deletedIds, List<int> otherIds, string internalUDAName)
    {
        // Every object that casts to Part is stamped, whatever its subtype.
        ManipulateContourPlateModelObjectsSequence(theModel, changedIds, internalUDAName, StringTable.Decode(68825));
        ManipulateContourPlateModelObjectsSequence(theModel, newIds, internalUDAName, StringTable.Decode(68833));
        ManipulateContourPlateModelObjectsSequence(theModel, deletedIds, internalUDAName, StringTable.Decode(60198));
        ManipulateContourPlateModelObjectsSequence(theModel, otherIds, internalUDAName, StringTable.Decode(68845));
    }

    /// <summary>
    /// Save status values on Welds
    /// </summary>
    public static void StampWeldProperties(Model theModel, List<int> changedIds, List<int> newIds, List<int> deletedIds, List<int> otherIds, string internalUDAName)
    {
        // Only objects that cast to Weld are stamped; other ids are passed over.
        ManipulateWeldModelObjectsSequence(theModel, changedIds, internalUDAName, StringTable.Decode(68825));
        ManipulateWeldModelObjectsSequence(theModel, newIds, internalUDAName, StringTable.Decode(68833));
        ManipulateWeldModelObjectsSequence(theModel, deletedIds, internalUDAName, StringTable.Decode(60198));
        ManipulateWeldModelObjectsSequence(theModel, otherIds, internalUDAName, StringTable.Decode(68845));
    }

    /// <summary>
    /// Save status values on Rebars
    /// </summary>
    public static void StampRebarProperties(Model theModel, List<int> changedIds, List<int> newIds, List<int> deletedIds, List<int> otherIds, string internalUDAName)
    {
        // Each id is tried as RebarGroup, RebarMesh and SingleRebar in turn.
        ManipulateRebarsModelObjectsSequence(theModel, changedIds, internalUDAName, StringTable.Decode(68825));
        ManipulateRebarsModelObjectsSequence(theModel, newIds, internalUDAName, StringTable.Decode(68833));
        ManipulateRebarsModelObjectsSequence(theModel, deletedIds, internalUDAName, StringTable.Decode(60198));
        ManipulateRebarsModelObjectsSequence(theModel, otherIds, internalUDAName, StringTable.Decode(68845));
    }

    /// <summary>
    /// Set a UDA value on the Bolts of the given ids
    /// </summary>
    private static void ManipulateBoltModelObjectsSequence(Model theModel, List<int> givenModelObjectIdList, string internalName, string newInternalUDA)
    {
        //CREATE THE PART IDENTIFIER
        Identifier givenModelObjectIdentifier = new Identifier();

        // One Identifier is reused, its ID reassigned before each SelectModelObject; ids that
        // select nothing give null and are skipped.
        for (int i = 0; i < givenModelObjectIdList.Count; i++)
        {
            //Get Present Bolt Obj
            givenModelObjectIdentifier.ID = givenModelObjectIdList[i];
            ModelObject givenModelObject = theModel.SelectModelObject(givenModelObjectIdentifier);

            if (givenModelObject != null)
            {
                // Casts are tried in the order BoltArray, BoltCircle, BoltGroup, BoltXYList; the
                // first match is stamped and continue moves to the next id, and other types are
                // left alone.
                BoltArray boltArray = givenModelObject as BoltArray;

                if (boltArray != null)
                {
                    boltArray.SetUserProperty(internalName, newInternalUDA);
                    continue;
                }

                BoltCircle boltCircle = givenModelObject as BoltCircle;

                if (boltCircle != null)
                {
                    boltCircle.SetUserProperty(internalName, newInternalUDA);
                    continue;
                }

                BoltGroup boltGroup = givenModelObject as BoltGroup;

                if (boltGroup != null)
                {
                    boltGroup.SetUserProperty(internalName, newInternalUDA);
                    continue;
                }

                BoltXYList boltXYList = givenModelObject as BoltXYList;

                if (boltXYList != null)
                {
                    boltXYList.SetUserProperty(internalName, newInternalUDA);
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Set a UDA value on the Assemblies of the given ids
    /// </summary>
    private static void ManipulateAssemblyModelObjectsSequence(Model theModel, List<int> givenModelObjectIdList, string internalName, string newInternalUDA)
    {
        //CREATE THE PART IDENTIFIER
        Identifier givenModelObjectIdentifier = new Identifier();

        // One reused Identifier, with the ID set before each select.
        for (int i = 0; i < givenModelObjectIdList.Count; i++)
        {
            //Get Present Obj
            givenModelObjectIdentifier.ID = givenModelObjectIdList[i];
            ModelObject givenModelObject = theModel.SelectModelObject(givenModelObjectIdentifier);

            if (givenModelObject != null)
            {
                Assembly givenAssembly = givenModelObject as Assembly;
                if (givenAssembly != null)
                    givenAssembly.SetUserProperty(internalName, newInternalUDA);
            }
        }
    }

    /// <summary>
    /// Set a UDA value on the Parts of the given ids
    /// </summary>
    private static void ManipulateContourPlateModelObjectsSequence(Model theModel, List<int> givenModelObjectIdList, string internalName, string newInternalUDA)
    {
        //CREATE THE PART IDENTIFIER
        Identifier givenModelObjectIdentifier = new Identifier();

        // One reused Identifier, with the ID set before each select; null results are skipped.
        for (int i = 0; i < givenModelObjectIdList.Count; i++)
        {
            //Get Present Obj
            givenModelObjectIdentifier.ID = givenModelObjectIdList[i];
            ModelObject givenModelObject = theModel.SelectModelObject(givenModelObjectIdentifier);

            if (givenModelObject != null)
            {
                Part givenPart = givenModelObject as Part;

                if (givenPart != null)
                {
                    givenPart.SetUserProperty(internalName, newInternalUDA);
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Set a UDA value on the Welds of the given ids
    /// </summary>
    private static void ManipulateWeldModelObjectsSequence(Model theModel, List<int> givenModelObjectIdList, string internalName, string newInternalUDA)
    {
        //CREATE THE PART IDENTIFIER
        Identifier givenModelObjectIdentifier = new Identifier();

        // One reused Identifier, with the ID set before each select; null results are skipped.
        for (int i = 0; i < givenModelObjectIdList.Count; i++)
        {
            //Get Present Obj
            givenModelObjectIdentifier.ID = givenModelObjectIdList[i];
            ModelObject givenModelObject = theModel.SelectModelObject(givenModelObjectIdentifier);

            if (givenModelObject != null)
            {
                Weld givenWeld = givenModelObject as Weld;

                if (givenWeld != null)
                {
                    givenWeld.SetUserProperty(internalName, newInternalUDA);
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Set a UDA value on the Rebars of the given ids
    /// </summary>
    private static void ManipulateRebarsModelObjectsSequence(Model theModel, List<int> givenModelObjectIdList, string internalName, string newInternalUDA)
    {
        //CREATE THE PART IDENTIFIER
        Identifier givenModelObjectIdentifier = new Identifier();

        // One reused Identifier, with the ID set before each select; null results are skipped.
        for (int i = 0; i < givenModelObjectIdList.Count; i++)
        {
            //Get Present Obj
            givenModelObjectIdentifier.ID = givenModelObjectIdList[i];
            ModelObject givenModelObject = theModel.SelectModelObject(givenModelObjectIdentifier);

            if (givenModelObject != null)
            {
                // There is no continue between the three checks, so every cast is tried for each
                // object.
                RebarGroup rebarGroup = givenModelObject as RebarGroup;

                if (rebarGroup != null)
                {
                    rebarGroup.SetUserProperty(internalName, newInternalUDA);
                }

                RebarMesh rebarMesh = givenModelObject as RebarMesh;

                if (rebarMesh != null)
                {
                    rebarMesh.SetUserProperty(internalName, newInternalUDA);
                }

                SingleRebar singleRebar = givenModelObject as SingleRebar;

                if (singleRebar != null)
                {
                    singleRebar.SetUserProperty(internalName, newInternalUDA);
                }
            }
        }
    }

    /// <summary>
    /// Reset Progress Label
    /// </summary>
    private void ResetProgressLabel()
    {
        // Called through Invoke so the label is changed on the form's thread.
        _ui.udaProgressLabel.Text = string.Empty;
    }

    /// <summary>
    /// Reset Progress Label
    /// </summary>
    private void ShowCheckProgressLabel()
    {
        // Called through Invoke at the end of the assembly pass; it clears the label just as
        // ResetProgressLabel does.
        _ui.udaProgressLabel.Text = string.Empty;
    }

    /// <summary>
    /// Two pairs of parallel lists used as a date-to-class lookup; entries at the same index belong
    /// together.
    /// </summary>
    public class ReportCache
    {
        /// <summary>
        /// KeyIds and KeyValues hold old first dates and their classes; CodeIds and CodeValues hold
        /// new first dates and theirs.
        /// </summary>
        public List<int> KeyIds;
        public List<string> KeyValues;
        public List<int> CodeIds;
        public List<string> CodeValues;

        /// <summary>
        /// Starts with empty lists so the first Contains checks find nothing and trigger a database
        /// lookup.
        /// </summary>
        public ReportCache()
        {
            KeyIds = new List<int>() { };
            KeyValues = new List<string>() { };
            CodeIds = new List<int>() { };
            CodeValues = new List<string>() { };
        }
    }
}
