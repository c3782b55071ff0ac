/*
 * Turns a list of active weld report column keys into localized HTML text, and starts the
 * background save of a session from the form. BuildReportText walks activeColumns in order and
 * appends one localized label for each recognised key to a string owned by the caller, each ending
 * in an HTML line break. Columns for user attributes and template categories are handled by
 * prefix. OnSaveSessionClick checks the two list box selections and cancels a worker that is still
 * running instead of starting a second one. Otherwise it switches the progress bar to marquee mode
 * and launches a new BackgroundWorker that runs ApplyRevisionChanges and reports to
 * OnReportWorkCompleted, with the backgroundWorker field carrying that worker between clicks.
 */
namespace GarbeTia
{
    #region Using Directives

    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using pelnovel;
    using Tekla.Structures.Dialog;
    using Tekla.Structures.Model;
    using Tekla.Structures.Model.UI;
    using Tekla.Structures.Geometry3d;
    using Tekla.Structures.Filtering.Categories;
    using Tekla.Structures.Datatype;
    using Point = Tekla.Structures.Geometry3d.Point;
    using Size = System.Drawing.Size;
    using Tekla.Structures.Solid;
    using Tekla.Structures.Model.Operations;
    using System.ComponentModel;
    using IO = System.IO;
    using System.Reflection;
    using System.Resources;
    using SM = Tekla.Structures.Model; // Fixes Ambiguous conflict between Tekla.Structures.Datatype & Tekla.Structures.Model for DataType.
   #endregion Using Directives
   public partial class MainForm : ApplicationFormBase
	{
		#region Methods
		#region Methods_A-H
		#endregion Methods_A-H

		#region Methods_I-L
		#endregion Methods_I-L

		#region Methods_M-P
		#region BuildReportText()
            /// <summary>
            /// Appends to the string passed by reference instead of returning a new one, so the
            /// caller's text keeps growing across calls; nothing is cleared first. Columns are
            /// written in the order they appear in activeColumns, one line per recognised column,
            /// so the HTML line order mirrors the column order. An empty activeColumns leaves the
            /// string unchanged.
            /// </summary>
            private void BuildReportText(ref string fileContentLines)
        {
            // Index-based loop: i is only advanced at the bottom, after the switch, so each column
            // is visited exactly once whichever branch it takes.
            int i = 0;
            while (i < activeColumns.Count)
            {
                // Case labels are compared exactly and case-sensitively, so a key must match the
                // listed upper-case text to get its label; anything else falls to the default
                // branch. The text passed to GetText is the lookup key for the localized label, so
                // changing the wording in a call changes which translation comes back.
                switch (activeColumns[i])
                {
                    #region case Reason
                    // The three revision reason keys each write a fixed sentence rather than the
                    // column name itself.
                    case "REVISION1 REASON":
                        {
                            fileContentLines += csLocalization.GetText("Original Drawing Issued") + "<br />";
                            break;
                        }
                    case "REVISION2 REASON":
                        {
                            fileContentLines += csLocalization.GetText("Revised Per Client Comments") + "<br />";
                            break;
                        }
                    case "REVISION3 REASON":
                        {
                            fileContentLines += csLocalization.GetText("Revised Per Erection Requirements") + "<br />";
                            break;
                        }
                    #endregion

                    #region case H ~ L
                    case "HSS":
                        {
                            fileContentLines += csLocalization.GetText("HSS Steel") + "<br />";
                            break;
                        }
                    case "INSPECTION INFORMATION":
                        {
                            fileContentLines += csLocalization.GetText("Inspection Details") + "<br />";
                            break;
                        }
                    case "INTERMEDIATE":
                        {
                            fileContentLines += csLocalization.GetText("Intermediate Preheat") + "<br />";
                            break;
                        }
                    case "LEFT PLATE":
                        {
                            fileContentLines += csLocalization.GetText("Left Plate Details") + "<br />";
                            break;
                        }
                    case "INTERMITTENT":
                        {
                            fileContentLines += csLocalization.GetText("Intermittent") + "<br />";
                            break;
                        }
                    #endregion

                    #region case M ~ O
                    case "MINIMUM ROOT OPENING":
                        {
                            fileContentLines += csLocalization.GetText("Min Root Opening") + "<br />";
                            break;
                        }
                    case "MATERIAL INFORMATION":
                        {
                            fileContentLines += csLocalization.GetText("Material Details") + "<br />";
                            break;
                        }
                    case "MINIMUM PREHEAT":
                        {
                            fileContentLines += csLocalization.GetText("Min Preheat") + "<br />";
                            break;
                        }
                    #endregion

                    #region case P ~ R
                    case "PREPARATION":
                        {
                            fileContentLines += csLocalization.GetText("Preparation Details") + "<br />";
                            break;
                        }
                    case "PROCESS":
                        {
                            fileContentLines += csLocalization.GetText("Process") + "<br />";
                            break;
                        }
                    case "PIPE":
                        {
                            fileContentLines += csLocalization.GetText("Pipe Details") + "<br />";
                            break;
                        }
                    // Q1 to Q4 each expand into a full explanatory note about what the area
                    // marking means, not a short heading.
                    case "Q1":
                        {
                            fileContentLines += csLocalization.GetText("Q1 Indicates Art Spray Area") + "<br />";
                            break;
                        }
                    case "Q2":
                        {
                            fileContentLines += csLocalization.GetText("Q2 Indicates No Paint Area") + "<br />";
                            break;
                        }
                    case "Q3":
                        {
                            fileContentLines += csLocalization.GetText("Q3 Indicates No Exposed Metal - Red Coat Only") + "<br />";
                            break;
                        }
                    case "Q4":
                        {
                            fileContentLines += csLocalization.GetText("Q4 Indicates No Exposed Metal - Black Coat Only") + "<br />";
                            break;
                        }
                    case "QUALITY CONTROL":
                        {
                            fileContentLines += csLocalization.GetText("Quality Control") + "<br />";
                            break;
                        }
                    case "QUALITY CONTROL NOTES":
                        {
                            fileContentLines += csLocalization.GetText("Quality Control Notes") + "<br />";
                            break;
                        }
                    case "RETURN":
                        {
                            fileContentLines += csLocalization.GetText("Return") + "<br />";
                            break;
                        }
                    #endregion

                    #region case S ~ U
                    case "SIDE":
                        {
                            fileContentLines += csLocalization.GetText("Side Plate Details") + "<br />";
                            break;
                        }
                    case "SURFACE PREPARATION":
                        {
                            fileContentLines += csLocalization.GetText("Surface Preparation") + "<br />";
                            break;
                        }
                    case "STIFFENER PLATE":
                        {
                            fileContentLines += csLocalization.GetText("Stiffener Details") + "<br />";
                            break;
                        }
                    case "SHAPE":
                        {
                            fileContentLines += csLocalization.GetText("Shape Details") + "<br />";
                            break;
                        }
                    case "SIZE":
                        {
                            fileContentLines += csLocalization.GetText("Size Details") + "<br />";
                            break;
                        }
                    // The numbered SIZE and T keys each select a distinct label; for example "SIZE
                    // - 2" writes the localized "Size - Bevel" followed by "<br />".
                    case "SIZE - 1":
                        {
                            fileContentLines += csLocalization.GetText("Size - Plate") + "<br />";
                            break;
                        }
                    case "SIZE - 2":
                        {
                            fileContentLines += csLocalization.GetText("Size - Bevel") + "<br />";
                            break;
                        }
                    case "SIZE - 3":
                        {
                            fileContentLines += csLocalization.GetText("Size - Height") + "<br />";
                            break;
                        }
                    case "T1":
                        {
                            fileContentLines += csLocalization.GetText("Thickness - Material") + "<br />";
                            break;
                        }
                    case "T2":
                        {
                            fileContentLines += csLocalization.GetText("Thickness - Plate") + "<br />";
                            break;
                        }
                    case "T3":
                        {
                            fileContentLines += csLocalization.GetText("Thickness - Bevel") + "<br />";
                            break;
                        }
                    case "T4":
                        {
                            fileContentLines += csLocalization.GetText("Thickness - Height") + "<br />";
                            break;
                        }
                    #endregion

                    #region case V ~ W
                    case "VERIFIED BY":
                        {
                            fileContentLines += csLocalization.GetText("Verified By") + "<br />";
                            break;
                        }
                    case "VISUAL":
                        {
                            fileContentLines += csLocalization.GetText("Visual") + "<br />";
                            break;
                        }
                    case "WELD DETAIL SKETCH":
                        {
                            fileContentLines += csLocalization.GetText("Weld Detail Sketch") + "<br />";
                            break;
                        }
                    case "WELD TYPE":
                        {
                            fileContentLines += csLocalization.GetText("Weld Type (Sketch Reference Only)") + "<br />";
                            break;
                        }
                    #endregion

                    #region case Miscellaneous
                    case "DIMENSION":
                        {
                            fileContentLines += csLocalization.GetText("Dimension Details") + "<br />";
                            break;
                        }
                    case "NONWELDED ROOT GAP":
                        {
                            fileContentLines += csLocalization.GetText("Welded Root Gap") + "<br />";
                            break;
                        }
                    case "WELD CALCULATION":
                        {
                            fileContentLines += csLocalization.GetText("Weld Calculation") + "<br />";
                            break;
                        }
                    case "WELDER IDENTIFICATION":
                        {
                            fileContentLines += csLocalization.GetText("Welder Identification") + "<br />";
                            break;
                        }
                    case "WELD SELECTION DATA":
                        {
                            fileContentLines += csLocalization.GetText("Weld Selection Data (Computer Reference Only)") + "<br />";
                            break;
                        }
                    case "COMMENTS":
                        {
                            fileContentLines += csLocalization.GetText("Comments") + "<br />";
                            break;
                        }
                    case "FOR WELDER DETAILING REFERENCE" :
                        {
                            fileContentLines += csLocalization.GetText("For Shop Detailing Reference") + "<br />";
                            break;
                        }
                    case "PLATE POST WELD HEAT TREATING":
                        {
                            fileContentLines += csLocalization.GetText("Plate PWHT") + "<br />";
                            break;
                        }
                    case "FCAW-G":
                        {
                            fileContentLines += csLocalization.GetText("FCAW-G") + "<br />";
                            break;
                        }
                    // Some keys map to abbreviated labels, for example "POST WELD HEAT TREATING"
                    // writes "PWHT" and "SILICON" writes "Si".
                    case "POST WELD HEAT TREATING":
                        {
                            fileContentLines += csLocalization.GetText("PWHT") + "<br />";
                            break;
                        }
                    case "SILICON":
                        {
                            fileContentLines += csLocalization.GetText("Si") + "<br />";
                            break;
                        }
                    case "TENSILE":
                        {
                            fileContentLines += csLocalization.GetText("Tensile") + "<br />";
                            break;
                        }
                    #endregion
                    // Columns with no fixed label are written only when they carry a recognised
                    // prefix and the matching option on weldHeader is set; otherwise nothing is
                    // appended for them. The prefix test upper-cases the key first, so "value_" or
                    // "Category_" prefixes also match, unlike the exact case labels above.
                    default:
                        {
                            // User attribute columns are only written when weldHeader.uda is true;
                            // because of the && order, the prefix is not examined at all when the
                            // flag is off.
                            if (weldHeader.uda && activeColumns[i].ToUpper().StartsWith("VALUE_"))
                            {
                                string uda = activeColumns[i].Substring(4, (activeColumns[i].Length - 4));
                                // "&nbsp;" keeps the label and its value on one line in the HTML
                                // output.
                                fileContentLines += csLocalization.GetText("User Value") + ":&nbsp;" + uda + "<br />";
                            }
                            else if (weldHeader.template && activeColumns[i].ToUpper().StartsWith("CATEGORY_"))
                            {
                                // Drops the nine-character "CATEGORY_" prefix, so a key such as
                                // "CATEGORY_Paint" writes the localized "User Category", then
                                // ":&nbsp;", then "Paint". The slice keeps the key's original
                                // casing even though the prefix test ran on an upper-cased copy.
                                string category = activeColumns[i].Substring(9, (activeColumns[i].Length - 9));
                                fileContentLines += csLocalization.GetText("User Category") + ":&nbsp;" + category + "<br />";
                            }
                            // A default key that matches neither prefix, or whose option flag is
                            // off, appends nothing and the loop moves on.
                            break;
                        }
                }              
                i++;
            }

        }
        #endregion

		#region OnSaveSessionClick()
		/// <summary>
		/// Click handler for saving a session; the work itself runs on a background thread so the
		/// form stays responsive. A click while a save is still running acts as a cancel request
		/// instead, and a later click starts a fresh worker.
		/// </summary>
		private void OnSaveSessionClick(object sender, System.EventArgs e)
		{
			// Both the template type list and the reasons list need a selection, and their
			// selected indices must differ. When either selection is missing, or both indices are
			// equal, the user gets a message and no other state changes.
			if (rightListBox.SelectedItem == null || leftListBox.SelectedItem == null || rightListBox.SelectedIndex == leftListBox.SelectedIndex)
			{
				MessageBox.Show(this, csLocalization.GetText("Report has failed because Template Type or Reasons has not been selected!"), "CSrpt", 
				                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				
				return;	
			}
			
			// Something must still be loading, best abort that action.
			if (backgroundWorker != null && backgroundWorker.IsBusy)
			{
				// The status text and the disabled browse button tell the user that the running
				// job is being stopped.
				SetControlText(statusLabel2, csLocalization.GetText("Recording XFDF and form submission to database, please wait..."));
				
				SetControlEnabled(browseButton2, false);
				
				// CancelAsync only sets CancellationPending on the worker. The running
				// ApplyRevisionChanges handler has to check that flag for the save to stop early,
				// and OnReportWorkCompleted is still raised when the handler ends.
				backgroundWorker.CancelAsync();
				
				// Stop from processing any further..
				return; 
			}
			
			// The marquee style must be set on the thread that owns the progress bar. Invoke runs
			// the assignment there and waits for it to finish when this code is called from
			// another thread.
			if (saveSessionProgressBar.InvokeRequired)
			{     
				this.Invoke(new MethodInvoker(delegate{ saveSessionProgressBar.Style = ProgressBarStyle.Marquee; })); 
			} 	
			else                         
			{                  
				// Marquee mode animates continuously without a value, so the bar needs no progress
				// numbers from the worker to show activity.
				saveSessionProgressBar.Style = ProgressBarStyle.Marquee;
				Application.DoEvents(); // Force the Screen to redraw.
			}

			// Intialise the Background worker..
			backgroundWorker = new BackgroundWorker();
			// The worker created just above is a fresh instance on every start, so DoWork and
			// RunWorkerCompleted are attached once to it rather than piling up on a reused object.
			// Any previous instance in the field is replaced.
			backgroundWorker.WorkerReportsProgress = true;
			// Cancellation support has to be on, or the CancelAsync call in the busy branch would
			// throw InvalidOperationException on a later click.
			backgroundWorker.WorkerSupportsCancellation = true;
			// ApplyRevisionChanges runs on a thread-pool thread, so it must not touch controls
			// directly. The string "saveSession" passed to RunWorkerAsync reaches it as the
			// Argument of its DoWorkEventArgs.
			backgroundWorker.DoWork += new DoWorkEventHandler(ApplyRevisionChanges);
			// When the worker is started from the UI thread, RunWorkerCompleted is raised back on
			// that thread, where OnReportWorkCompleted can update controls after success, failure
			// or cancellation.
			backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnReportWorkCompleted);
			// Start the async background event
			backgroundWorker.RunWorkerAsync("saveSession");
		}
		#endregion
		#endregion Methods_M-P

		#region Methods_Q-R
		#endregion Methods_Q-R

		#region Methods_S
		#endregion Methods_S

		#region Methods_T-Z
		#endregion Methods_T-Z

		#endregion Methods
	}
}
