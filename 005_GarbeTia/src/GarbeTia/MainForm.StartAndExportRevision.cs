/*
 * Drives the revision comparison from the main form and writes out its results. A button handler
 * checks the two list selections. It then either cancels a running background worker or starts a
 * new one, whose DoWork and completion handlers live elsewhere in the form. Results reach the user
 * in one of two ways: a report window, whose kind follows includePartsCheckBox, or a plain text
 * export. The export is built from the shared reportSections field and from paths read from Tekla
 * advanced options. A spreadsheet helper writes one header row whose columns depend on which
 * differences an AssemblyHeader flags.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Data.SQLite;

using Tekla.Structures;
using Tekla.Structures.Dialog;
using Tekla.Structures.Dialog.UIControls;

using Tekla.Structures.Filtering;
using Tekla.Structures.Datatype;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Geometry3d;

using pelnovel;
                         
namespace GarbeTia
{
	public partial class MainForm : ApplicationFormBase
	{
    /// <summary>
    /// Runs the initial database statement, ignoring any failure
    /// </summary>
    private void TryInitialize()
    {
      // Any exception from the statement is swallowed, so callers cannot tell whether it ran.
      try
      {
        ExecuteSql( StringTable.Decode( 19762 ) );
      }
      catch
      {
      }
    }

    /// <summary>
    /// Event handler that starts the revision comparison or cancels it when it is running
    /// </summary>
    private void StartOrCancelWork( object sender , EventArgs e )
    {
      // The handler goes on only when both lists have a selection and the two selected indexes
      // differ; every other case falls through to the warning box at the end. For example,
      // selecting index 2 in both lists shows the warning and starts nothing.
      object componentName = this.rightListBox.SelectedItem;
      if ( componentName != null )
      {
        object propertyName = this.leftListBox.SelectedItem;
        if ( propertyName != null )
        {
          int component = rightListBox.SelectedIndex;
          int property = leftListBox.SelectedIndex;
          if ( component != property )
          {
            // A second click while the worker runs acts as cancel: the export button is disabled
            // and CancelAsync is requested. CancelAsync only sets CancellationPending, so the work
            // stops only when RunRevisionComparison checks that flag.
            if ( backgroundWorker != null && backgroundWorker.IsBusy )
            {
              this.SetControlText( this.statusLabel2 , this.csLocalization.GetText( "cancelling" ) );
              this.SetControlEnabled( this.boltsExportButton , false );
              backgroundWorker.CancelAsync();
              return;
            }
            // The marquee style must be set on the thread that owns the progress bar, so a call
            // from another thread is marshalled through Invoke.
            if ( saveSessionProgressBar.InvokeRequired )
            {
              // run that at the UI thread
              this.Invoke( new MethodInvoker( SetProgressMarquee ) );
            }
            else
            {
              // update your UI control 
              this.saveSessionProgressBar.Style = ProgressBarStyle.Marquee;

              // DoEvents lets the form repaint with the marquee before the worker starts.
              Application.DoEvents();
            }

            // A fresh worker is built on every start, so each run gets exactly one DoWork and one
            // completion handler.
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.DoWork += new DoWorkEventHandler( RunRevisionComparison );
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler( OnReportWorkerCompleted );
            // The "Start" string reaches RunRevisionComparison as DoWorkEventArgs.Argument.
            backgroundWorker.RunWorkerAsync( "Start" );
            return;
          }
        }
      }
      MessageBox.Show( this, csLocalization.GetText( "you_must_make_sure_your_selections_do_not_contain_null_values" ), "CS Revision Report", MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
    }

    /// <summary>
    /// Method to open the revision form
    /// </summary>
    /// <param name="semiFiltered"></param>
    /// <param name="addedComponents"></param>
    /// <param name="getOnlyInModel"></param>
    /// <param name="idsOfForms"></param>
    /// <param name="stringValuesOfForms"></param>
    private void ShowReport( ArrayList semiFiltered , ArrayList addedComponents , ArrayList getOnlyInModel , List<int> idsOfForms , List<string> stringValuesOfForms )
    {
      // Nothing is shown unless includeBoltsCheckBox is ticked.
      bool topMostSetting = this.includeBoltsCheckBox.Checked;
      if ( !topMostSetting )
      {
        return;
      }
      // A hidden report window is replaced by a new ReportForm shown over the Tekla main window; a
      // visible one is reused and refilled in place.
      bool visibilitySetting = this.reportForm.Visible;
      if ( !visibilitySetting )
      {
        this.reportForm = new ReportForm( model , this.TopMost , csLocalization.GetText( "revision_form_title" ) , this , dbConnection );
        this.reportForm.Show( TeklaStructures.MainWindow );
        // The parts check box picks the report kind. When ticked, PopulateReport is called;
        // otherwise BuildPartReport is called, which takes the lists in a different order and also
        // receives the model.
        if ( includePartsCheckBox.Checked )
        {
          this.reportForm.PopulateReport( semiFiltered , addedComponents , getOnlyInModel , idsOfForms , stringValuesOfForms );
          return;
        }
        this.reportForm.BuildPartReport( semiFiltered , getOnlyInModel , addedComponents , idsOfForms , this.model , stringValuesOfForms );
        return;
      }
      if ( this.reportForm.Visible )
      {
        if ( includePartsCheckBox.Checked )
        {
          this.reportForm.PopulateReport( semiFiltered , addedComponents , getOnlyInModel , idsOfForms , stringValuesOfForms );
          return;
        }
        this.reportForm.BuildPartReport( semiFiltered , getOnlyInModel , addedComponents , idsOfForms , this.model , stringValuesOfForms );
        return;
      }
      MessageBox.Show( this, csLocalization.GetText( "you_must_make_sure_your_selections_do_not_contain_null_values" ), "CS Revision Report", MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
    }

    /// <summary>
    /// Ugly method for storing the output from my 'filtering' method in a string output .txt file.
    /// </summary>
    private void ExportRevisionFile()
    {
      // reportSections must hold the added-or-removed lines at index 0, the updated lines at index
      // 1 and the origin label at index 2; the as casts give null for any other type.
      List<string> allProps = reportSections[0] as List<string>;
      List<string> updatedProps = reportSections[1] as List<string>;
      string origin = reportSections[2] as string;

      // Enter Assembly directory listing here.
      string assemblyListFilePath = string.Empty;
      TeklaStructuresSettings.GetAdvancedOption( StringTable.Decode( 6695 ), ref assemblyListFilePath );
      // Only the first entry of a semicolon-separated option value is used as the directory, so
      // "dirA;dirB" gives "dirA".
      string[] setAssemblyFilePath = assemblyListFilePath.Split(';');
      assemblyListFilePath = setAssemblyFilePath[0];
      string assemblyListFileName = StringTable.Decode( 20075 );
      // A file name containing a backslash is taken as a full path on its own; otherwise it is
      // joined to that directory with a backslash.
      if ( assemblyListFileName.Split('\\').Length > 1 )
        assemblyListFilePath = assemblyListFileName;
      else
        assemblyListFilePath = assemblyListFilePath + "\\" + assemblyListFileName;
      // Enter file name for text file here.
      string newModelPathAndOutputFilename = model.GetInfo().ModelPath;
      string opStr = string.Empty;
      TeklaStructuresSettings.GetAdvancedOption( StringTable.Decode( 19980 ), ref opStr );
      string revisionsFileName = StringTable.Decode( 20007 );
      // The option value is split on dots, and the second piece names the output subfolder; a
      // value without a dot is used whole as the subfolder.
      string[] optionParts = opStr.Split('.');
      // With "a.b.c" the subfolder is "b"; with "reports" the padded array makes optionParts[1]
      // the whole value.
      if ( optionParts.Length < 2 ) optionParts = new string[] { string.Empty, opStr };
      try
      {
        // Failures creating the folder are ignored, so a folder that still does not exist surfaces
        // as an exception when the output stream is opened below.
        System.IO.Directory.CreateDirectory(newModelPathAndOutputFilename + optionParts[1]);
      }
      catch
      {
      }
      // The subfolder is appended straight to the model path with no separator added, and the file
      // name then follows a backslash.
      newModelPathAndOutputFilename = newModelPathAndOutputFilename + optionParts[1] + "\\" + revisionsFileName;

      // New filestream created and opened.
      StreamWriter sw = new StreamWriter(
        new FileStream(assemblyListFilePath, FileMode.Create, FileAccess.Write));
      // Opening with FileMode.Create and closing at once leaves the assembly list file existing
      // and empty, truncating any earlier content.
      sw.Close();
      sw = new StreamWriter(
        new FileStream(newModelPathAndOutputFilename, FileMode.Create, FileAccess.Write));


      // The file has two sections. Each has a heading, a one-line note that depends on whether
      // origin equals "Model", and one line per entry; a blank line separates the sections.
      sw.WriteLine("Parts Added and Removed to the " + origin + ": ");
      if (origin == "Model")
        sw.WriteLine("(Original Part or Part with Changes Added to the Model)");
      else
        sw.WriteLine("(Original Part or Part with Changes Removed from the Model)");
        
      // For loop to export data, line by line.
      for (int rI = 0; rI < allProps.Count; rI++)
      {
        string propsItem = allProps[rI];
        sw.WriteLine(propsItem);
      }
      sw.WriteLine();

      sw.WriteLine("Parts Updated in the " + origin + ": ");
      if (origin == "Model")
        sw.WriteLine("(Original Part or Part with Changes Removed from the Model)");
      else
        sw.WriteLine(StringTable.Decode( 20215 ));
      for (int rI = 0; rI < updatedProps.Count; rI++)
      {
        string upStr = updatedProps[rI];
        sw.WriteLine(upStr);
      }

      // Closing the writer flushes the buffered lines and releases the output file.
      sw.Close();
    }

  
    /// <summary>
    /// Ugly method for color coding the added parts report appropriately.
    /// </summary>
    /// <param name="aeh"></param>
    /// <param name="span"></param>
    /// <param name="partDiffs"></param>
    /// <returns></returns>
    private int AppendHeaderRows(ExcelSheetWriter aeh, List<string> span , AssemblyHeader partDiffs , bool includeBoltPlateCutting, string headingText )
    {
      // Counts only the UDA and template columns written; the fixed columns do not add to the
      // returned value.
      int newCount = 0;

      // The heading always takes the first cell, in bold, before any column header.
      aeh.WriteCell( headingText, new ExcelSheetWriter.CellStyle[]
      {
        ExcelSheetWriter.CellStyle.Normal, 
        ExcelSheetWriter.CellStyle.Bold
      });
          
      for ( int count = 0; count < span.Count; count++ )
      {
        string header = span[count];
        // Each header is matched against the decoded names in order, and a match writes at most
        // one cell. A header that matches but whose flag is false writes nothing, and it does not
        // fall through to the UDA or template checks.
        if ( header == StringTable.Decode( 18914 ) )
        {
          if (  partDiffs.id )
          {
            aeh.WriteHighlightedCell( csLocalization.GetText( "id" ), true, new ExcelSheetWriter.CellStyle[]
            {
              ExcelSheetWriter.CellStyle.Normal, 
              ExcelSheetWriter.CellStyle.Bold
            } );
          }
        }
          /*origin*/
        else if ( header == StringTable.Decode( 18925 ) )
        {
          // For origin the writer only advances one column, leaving that cell blank.
          if (  partDiffs.newOrigin )
          {
            aeh.NextColumn();
          }
        }
        else if ( header == StringTable.Decode( 19465 ) )
        {
          if (  partDiffs.name )
          {
            aeh.WriteHighlightedCell( csLocalization.GetText( "name" ), true, new ExcelSheetWriter.CellStyle[]
            {
              ExcelSheetWriter.CellStyle.Normal, 
              ExcelSheetWriter.CellStyle.Bold
            } );
          }
        }
        else if ( header == StringTable.Decode( 19487 ) )
        {
          if ( partDiffs.prefix)
          {
             aeh.WriteHighlightedCell( csLocalization.GetText( "prefix" ) , true, new ExcelSheetWriter.CellStyle[]
             {
               ExcelSheetWriter.CellStyle.Normal, 
               ExcelSheetWriter.CellStyle.Bold
             });
          }
        }
        else if ( header == StringTable.Decode( 19494 ) )
        {
          if ( partDiffs.startNumber )
          {
            aeh.WriteHighlightedCell( csLocalization.GetText( "start_number" ), true, new ExcelSheetWriter.CellStyle[]
            {
             ExcelSheetWriter.CellStyle.Normal, 
             ExcelSheetWriter.CellStyle.Bold
             } );
          }
        }
        else if ( header == StringTable.Decode( 19499 ) )
        {
          // The moved, changed, weld and bolt columns also need includeBoltPlateCutting; without
          // it they are skipped even when partDiffs flags them.
          if ( partDiffs.moved && includeBoltPlateCutting )
          {
            aeh.WriteHighlightedCell( csLocalization.GetText( "moved" ), true, new ExcelSheetWriter.CellStyle[]
            {
              ExcelSheetWriter.CellStyle.Normal, 
              ExcelSheetWriter.CellStyle.Bold
            } );
          }
        }
        else if ( header == StringTable.Decode( 19514 ) )
        {
          if ( partDiffs.changed && includeBoltPlateCutting )
          {
            aeh.WriteHighlightedCell( csLocalization.GetText( "changed" ), true, new ExcelSheetWriter.CellStyle[]
            {
              ExcelSheetWriter.CellStyle.Normal, 
              ExcelSheetWriter.CellStyle.Bold
            } );
          }
        }
        else if ( header == StringTable.Decode( 19663 ) )
        {
          if ( partDiffs.weldChanged && includeBoltPlateCutting )
          {
            aeh.WriteHighlightedCell( csLocalization.GetText( "weldChanged" ), true, new ExcelSheetWriter.CellStyle[]
            {
              ExcelSheetWriter.CellStyle.Normal, 
              ExcelSheetWriter.CellStyle.Bold
            } );
          }
        }
        else if ( header == StringTable.Decode( 19676 ) )
        {
          if ( partDiffs.boltChanged && includeBoltPlateCutting )
          {
            aeh.WriteHighlightedCell( csLocalization.GetText( "boltChanged" ), true, new ExcelSheetWriter.CellStyle[]
            {
             ExcelSheetWriter.CellStyle.Normal, 
             ExcelSheetWriter.CellStyle.Bold
             } );
          }
        }
        else if ( header == StringTable.Decode( 18847 ) )
        {
          // This header and the three after it are written unconditionally, whatever partDiffs
          // holds.
          aeh.WriteHighlightedCell( csLocalization.GetText( "addedToModel" ), true, new ExcelSheetWriter.CellStyle[]
          {
           ExcelSheetWriter.CellStyle.Normal, 
           ExcelSheetWriter.CellStyle.Bold
           } );
        }
        else if ( header == StringTable.Decode( 18838 ) )
        {
          aeh.WriteHighlightedCell( csLocalization.GetText( "removedFromModel" ), true, new ExcelSheetWriter.CellStyle[]
          {
            ExcelSheetWriter.CellStyle.Normal, 
            ExcelSheetWriter.CellStyle.Bold
            } );
        }
        else if ( header == StringTable.Decode( 18854 ) )
        {
          aeh.WriteHighlightedCell( csLocalization.GetText( StringTable.Decode( 5782 ) ), true, new ExcelSheetWriter.CellStyle[]
          {
            ExcelSheetWriter.CellStyle.Normal, 
            ExcelSheetWriter.CellStyle.Bold
            } );
        }
        else if ( header == StringTable.Decode( 18861 ) )
        {
          aeh.WriteHighlightedCell( csLocalization.GetText( StringTable.Decode( 5786 ) ), true, new ExcelSheetWriter.CellStyle[]
          {
            ExcelSheetWriter.CellStyle.Normal, 
            ExcelSheetWriter.CellStyle.Bold
            } );
        }
        else if ( partDiffs.uda && span[count].ToUpper().StartsWith( StringTable.Decode( 19091 ) ) )
        {
          // The UDA prefix test is case-insensitive through ToUpper, and the name is the header
          // minus its first four characters, so a ten-character header yields a six-character
          // name.
          string udaName = span[count].Substring(4, span[count].Length - 4);
          aeh.WriteHighlightedCell(csLocalization.GetText( StringTable.Decode( 19103 ) ) + StringTable.Decode( 7748 ) + udaName, true, new ExcelSheetWriter.CellStyle[]
          {
            ExcelSheetWriter.CellStyle.Normal,
            ExcelSheetWriter.CellStyle.Bold
          });
          newCount++;
        }
        else if ( partDiffs.template && span[count].StartsWith( StringTable.Decode( 19104 ) ) )
        {
          // Template names drop the first nine characters, and unlike the UDA test this prefix
          // match is case-sensitive.
          string templateName = span[count].Substring(9, span[count].Length - 9);
          aeh.WriteHighlightedCell(csLocalization.GetText( StringTable.Decode( 19113 ) ) + StringTable.Decode( 7748 ) + templateName, true, new ExcelSheetWriter.CellStyle[]
          {
            ExcelSheetWriter.CellStyle.Normal,
            ExcelSheetWriter.CellStyle.Bold
          });
          newCount++;
        }
      }
        
      return newCount;
    }
	}
}
