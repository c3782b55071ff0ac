/*
 * Loads and saves part lists and sequence lists as XML, reads part data from the model, colours
 * groups, and filters keystrokes in grid cells and text boxes. Each XML load or save switches
 * Application.CurrentCulture to the invariant culture so numbers use '.', then puts the previous
 * culture back. checkBox7 decides whether the path in textBox11 or textBox12 is used as it stands
 * or a file dialog is shown first. checkBox8, kept in step with checkBox9, makes each components
 * open or save also run the matching sequences action, and the reverse. The model-run and colour
 * handlers share the isIdle flag, so a click that arrives while one of them is running does
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;  //For file reading/writing
using System.IO;  //For file reading/writing
using Tekla.Structures.Dialog;
using System.Globalization;  //Required for numbers to read/write correctly in all regions

namespace BelriRen
{					
	///<summary>
	///	Main dialog class for all functions in code.  
    /// </summary>
	public partial class MainDialog : ApplicationFormBase
	{
        #region Private member functions - Cross UI functions

        /// <summary>
        /// Needs at least four images in imageList1, or RemoveAt throws. Four images are removed
        /// from the end and one resource image is appended, so the list ends three images shorter.
        /// </summary>
        private void RefreshImageLists()            
		{
			//Updates the combobox images. Have to remove/unregister the selection events first.
			int recordAInt = imageListComboBox1.SelectedIndex;

			// Both selections are saved here because reassigning the ImageList below can change
			// them. They are put back afterwards.
			int recordBInt = imageListComboBox2.SelectedIndex;

			// The handlers are detached so that restoring the saved indices does not run
			// OnImageComboSelectedIndexChanged as if the user had picked an item.
			imageListComboBox1.ImageListComboBoxSelectedIndexChanged -= new System.EventHandler(OnImageComboSelectedIndexChanged);
			imageListComboBox2.ImageListComboBoxSelectedIndexChanged -= new System.EventHandler(OnImageComboSelectedIndexChanged);

			imageList1.Images.RemoveAt(imageList1.Images.Count - 1);
			imageList1.Images.RemoveAt(imageList1.Images.Count - 1);
			imageList1.Images.RemoveAt(imageList1.Images.Count - 1);
			imageList1.Images.RemoveAt(imageList1.Images.Count - 1);
			imageList1.Images.Add((Image)GetResourceImage(ResourceLookup.LookupString(11648)));

			// The list is assigned to both combos again so that they show the changed images.
			imageListComboBox1.ImageList = imageList1;
			imageListComboBox2.ImageList = imageList1;

			imageListComboBox1.SelectedIndex = recordAInt;

			imageListComboBox2.SelectedIndex = recordBInt;

			// The handlers are attached again only after both indices are back, so later user
			// picks fire as usual.
			imageListComboBox1.ImageListComboBoxSelectedIndexChanged += new System.EventHandler(OnImageComboSelectedIndexChanged);
			imageListComboBox2.ImageListComboBoxSelectedIndexChanged += new System.EventHandler(OnImageComboSelectedIndexChanged);
		}
 
		private void OnOpenComponentsClick(object sender, EventArgs e)
		{
			// Pending grid edits are committed first, so values still being typed are not lost
			// when the lists are rebuilt.
			EndGridEdits();

			LoadComponentsFile();

			// The parts file always loads first. The sequences file follows only when the
			// linked-files box is ticked.
			if (checkBox8.Checked)
				LoadSequencesFile();
		}

		private void LoadComponentsFile()
		{
			//Loads parts from xml file

			//Make check
			string fileNameAndPath = textBox11.Text;

			// With checkBox7 ticked and the file present, the typed path is used without a dialog.
			// In every other case the user must choose a file.
			FileInfo currentFile = new FileInfo(fileNameAndPath);
			
			bool fileDialog = false;

			if (!currentFile.Exists || !checkBox7.Checked)
			{
				//Show file dialog
				OpenFileDialog loadPropFileDialog = new OpenFileDialog();
					
				// The dialog starts in the model folder and shows the file name from the text box.
				loadPropFileDialog.Filter = ResourceLookup.LookupString(11645);
				loadPropFileDialog.FilterIndex = 1;					
				loadPropFileDialog.Title = localization.GetText(ResourceLookup.LookupString(11593));
				loadPropFileDialog.InitialDirectory = model.GetInfo().ModelPath;					
				loadPropFileDialog.FileName = currentFile.Name;
				
				if (loadPropFileDialog.ShowDialog() == DialogResult.OK)
				{
					//Set check
					fileDialog = true;

					//Get selected file
					fileNameAndPath = loadPropFileDialog.FileName;

					textBox11.Text = fileNameAndPath;
				}
			}
			else
			{
				fileDialog = true;
			}
				
			// Returning here when the dialog is cancelled leaves the current parts list untouched.
			if (!fileDialog)
				return;

			//Read from file
			bool hitRootElement = false;

			// The parts list is cleared before reading. A file that fails partway therefore leaves
			// only the parts read so far, or none.
			isLoading = false;

			//Clear current list
			modelTools.Parts.Clear();

			//Store the current PC settings
			CultureInfo cultureBefore = new CultureInfo(Application.CurrentCulture.LCID);

			//Force numbers with decimal separator "."
			Application.CurrentCulture = CultureInfo.InvariantCulture;  				
			
			//Fallback for empty files/nonmatching files etc.
			try
			{
				// Elements are skipped until one matches either accepted root name. After that,
				// each element with the part name is turned into a PartRecord that reads its own
				// data from the reader.
				using (XmlReader xr = XmlReader.Create(fileNameAndPath))
				{						
					while (xr.Read())
					{
						if (xr.NodeType == XmlNodeType.Element)
						{
							if (!hitRootElement)
								hitRootElement = xr.Name == ResourceLookup.LookupString(9253) || xr.Name == ResourceLookup.LookupString(11569);
							else if (xr.Name == ResourceLookup.LookupString(9420))
							{
								//Add reader as part
								PartRecord currentPart = new PartRecord(xr);

								modelTools.Parts.Add(currentPart);
							}
						}
					}
				}

				// Parts read from the file are linked to model objects only after the whole file
				// has been read. A read error skips this step because the empty catch swallows it.
				modelTools.ResolveModelObjects();
			}
			catch
			{
			}

			// The rows are rebuilt whether or not the read succeeded, so the grid always shows
			// what the parts list now holds.
			RefreshRows(true);
			
			//Restore PC region setting in the end
			Application.CurrentCulture = cultureBefore;				
		}
		
		private void OnOpenSequencesClick(object sender, EventArgs e)
		{
			// This is the mirror of OnOpenComponentsClick: sequences load first, then parts if the
			// boxes are linked.
			EndGridEdits();

			LoadSequencesFile();

			if (checkBox8.Checked)
				LoadComponentsFile();
		}		

		private void LoadSequencesFile()
		{
			// The default values for new sequences are read from the controls before any check, so
			// they are set even when this tool type loads no sequence file.
			LoadStepAttributes();

			// Only the TruckLoadTool type reads sequence files. Any other type stops here, after
			// the defaults are set.
			if (ToolType != MainDialog.TypeOfTool.TruckLoadTool)
				return;
			
			//Loads sequences from xml file
			
			//Make check
			string fileNameAndPath = textBox12.Text;
			
			FileInfo currentFile = new FileInfo(fileNameAndPath);
			
			bool shouldLoadFilters = false;
			
			// The same rule as for parts applies: the typed path is used as it stands only when it
			// exists and checkBox7 is ticked.
			if (!currentFile.Exists || !checkBox7.Checked)
			{										
				//Show file dialog
				OpenFileDialog loadSeqFileDialog = new OpenFileDialog();
				
				loadSeqFileDialog.Filter = ResourceLookup.LookupString(11534); 
				loadSeqFileDialog.FilterIndex = 1;										
				loadSeqFileDialog.InitialDirectory = model.GetInfo().ModelPath;				
				loadSeqFileDialog.Title = localization.GetText(ResourceLookup.LookupString(10973));					
				loadSeqFileDialog.FileName = currentFile.Name;					
				
				if (loadSeqFileDialog.ShowDialog() == DialogResult.OK)
				{
					//Set check
					shouldLoadFilters = true;
					
					//Get selected file
					fileNameAndPath = loadSeqFileDialog.FileName;
					
					textBox12.Text = fileNameAndPath;
				}
			}
			else
			{
				shouldLoadFilters = true;
			}

			if (!shouldLoadFilters)
				return;

			// The root element name is matched first. Only elements with the sequence name that
			// come after it become SequenceRecords.
			bool hitSequences = false;

			//Clear current list
			modelTools.ClearSegments();

			//Store the current PC settings
			CultureInfo cultureBefore = new CultureInfo(Application.CurrentCulture.LCID);

			//Force numbers with decimal separator "."
			Application.CurrentCulture = CultureInfo.InvariantCulture;
			
			//Fallback for empty files/nonmatching files etc.
			try
			{
				using (XmlReader xr = XmlReader.Create(fileNameAndPath))
				{
					// The insert position grows by one for each record, so the segments keep the
					// order they have in the file.
					int segmentIndex = 0;

					while (xr.Read())
					{
						if (xr.NodeType == XmlNodeType.Element)
						{
							if (!hitSequences)
								hitSequences = xr.Name == ResourceLookup.LookupString(10938);
							else if (xr.Name == ResourceLookup.LookupString(9271))
							{
								//Add reader as sequence
								SequenceRecord currentSequence = new SequenceRecord(xr);

								modelTools.InsertSegment(currentSequence, segmentIndex);

								segmentIndex++;
							}
						}
					}
				}
				
				// On success the records are linked to model objects, the grid is rebuilt, and the
				// modified flag is cleared. The catch rebuilds the grid but leaves the modified
				// flag as it was.
				modelTools.ResolveModelObjects();

				RefreshGrid(true);

				sequencesModified = false;
			}
			catch
			{
				RefreshGrid(true);
			}
			
			//Restore PC region setting
			Application.CurrentCulture = cultureBefore;				
		}		
		
		/// <summary>
		/// Only picks a target path and writes it into textBox11. Nothing is saved until a save
		/// action runs.
		/// </summary>
		private void OnBrowseSaveComponentsClick(object sender, EventArgs e)
		{
			SaveFileDialog saveModelPropFileDialog = new SaveFileDialog();
				
			saveModelPropFileDialog.Filter = ResourceLookup.LookupString(10902);
			saveModelPropFileDialog.FilterIndex = 1;
			saveModelPropFileDialog.Title = localization.GetText(ResourceLookup.LookupString(11593));
			saveModelPropFileDialog.InitialDirectory = model.GetInfo().ModelPath;						
			saveModelPropFileDialog.FileName = textBox11.Text;

			if (saveModelPropFileDialog.ShowDialog() == DialogResult.OK)
			{
				//Set new values to combo
				textBox11.Text = saveModelPropFileDialog.FileName;
			}
		}

		private void OnSaveComponentsClick(object sender, EventArgs e)
		{
			// Grid edits are committed before writing, so the file includes values that were still
			// being edited.
			EndGridEdits();

			SaveComponentsFile();

			if (checkBox8.Checked)
				SaveSequencesFile();
		}

		private void SaveComponentsFile()
		{
			//Saves parts to xml file
			string fileNameAndPath = textBox11.Text;

			FileInfo currentFile = new FileInfo(fileNameAndPath);

			bool shouldSave = false;

			// Three cases. With checkBox7 ticked and the file present, the user confirms
			// overwriting; Cancel opens a save dialog instead. With checkBox7 cleared, the save
			// dialog is always shown. With checkBox7 ticked and no file yet, the file is written
			// without a prompt.
			if (currentFile.Exists || !checkBox7.Checked)
			{
				if (checkBox7.Checked)
				{
					//Ask to overwrite the existing file
					string message = currentFile.Name + ResourceLookup.LookupString(12106) + localization.GetText(ResourceLookup.LookupString(10853)) + ResourceLookup.LookupString(9409) + localization.GetText(ResourceLookup.LookupString(10825));

					if (MessageBox.Show(message, Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
					{
						shouldSave = true;
					}
					else
					{
						SaveFileDialog saveFileDialog = new SaveFileDialog();
						saveFileDialog.Filter = ResourceLookup.LookupString(10902);
						saveFileDialog.FilterIndex = 1;
						saveFileDialog.InitialDirectory = modelPath;
						saveFileDialog.Title = localization.GetText(ResourceLookup.LookupString(10792));
						saveFileDialog.FileName = currentFile.Name;

						if (saveFileDialog.ShowDialog() == DialogResult.OK)
						{
							shouldSave = true;
							fileNameAndPath = saveFileDialog.FileName;
							textBox11.Text = fileNameAndPath;
						}
					}
				}
				else
				{
					SaveFileDialog saveFileDialog = new SaveFileDialog();
					saveFileDialog.Filter = ResourceLookup.LookupString(10902);
					saveFileDialog.FilterIndex = 1;
					saveFileDialog.InitialDirectory = modelPath;
					saveFileDialog.Title = localization.GetText(ResourceLookup.LookupString(10792));
					saveFileDialog.FileName = currentFile.Name;

					if (saveFileDialog.ShowDialog() == DialogResult.OK)
					{
						shouldSave = true;
						fileNameAndPath = saveFileDialog.FileName;
						textBox11.Text = fileNameAndPath;
					}
				}
			}
			else
			{
				shouldSave = true;
			}

			// Saving stops here if the user cancels both the prompt and the dialog. The remembered
			// path and the file stay as they were.
			if (!shouldSave)
				return;

			//Remember the file for this model
			int modelIndex = 0;

			// PrimaryPairs holds [model path, file path] pairs. A linear search finds this model's
			// entry. If none is found, modelIndex ends equal to Count and a new pair is added;
			// otherwise only the file path is replaced.
			for (; modelIndex < modelSettings.PrimaryPairs.Count; modelIndex++)
			{
				if (modelSettings.PrimaryPairs[modelIndex][0] == modelInfo.ModelPath)
					break;
			}

			if (modelIndex >= modelSettings.PrimaryPairs.Count)
				modelSettings.PrimaryPairs.Add(new string[] { modelInfo.ModelPath, textBox11.Text });
			else
				modelSettings.PrimaryPairs[modelIndex][1] = textBox11.Text;

			isLoading = false;

			//Store the current PC settings
			CultureInfo cultureBefore = new CultureInfo(Application.CurrentCulture.LCID);

			//Force numbers with decimal separator "."
			Application.CurrentCulture = CultureInfo.InvariantCulture;

			// The writer replaces the whole file. The root element is written here and each
			// PartRecord writes its own element inside it.
			using (XmlWriter xw = XmlWriter.Create(fileNameAndPath))
			{
				xw.WriteStartDocument();
				xw.WriteWhitespace(ResourceLookup.LookupString(9409));
				xw.WriteStartElement(ResourceLookup.LookupString(9253));
				xw.WriteWhitespace(ResourceLookup.LookupString(9409));

				foreach (PartRecord currentPart in modelTools.Parts)
				{
					currentPart.WriteXml(xw);
				}

				// WriteFullEndElement writes an explicit closing tag, so an empty parts list still
				// gives a root with a start and an end tag, not a self-closing one.
				xw.WriteFullEndElement();
				xw.WriteWhitespace(ResourceLookup.LookupString(9409));
				xw.WriteEndDocument();
			}

			//Restore PC region setting
			Application.CurrentCulture = cultureBefore;
		}

		private void OnSaveSequencesClick(object sender, EventArgs e)
		{
			EndGridEdits();

			// Sequences are saved first here, then parts if checkBox8 is ticked.
			SaveSequencesFile();

			if (checkBox8.Checked)
				SaveComponentsFile();
		}
		
		/// <summary>
		/// With no segments this returns at once. No file is written and SecondaryPairs is not
		/// updated.
		/// </summary>
		private void SaveSequencesFile()
		{
			//Saves sequences to xml file
			if (modelTools.Segments.Count <= 0)
				return;

			string fileNameAndPath = textBox12.Text;

			FileInfo currentFile = new FileInfo(fileNameAndPath);

			bool shouldSave = false;

			// The prompt and dialog logic is the same as in SaveComponentsFile, but it uses the
			// sequence text box, filter and title.
			if (currentFile.Exists || !checkBox7.Checked)
			{
				if (checkBox7.Checked)
				{
					//Ask to overwrite the existing file
					string message = currentFile.Name + ResourceLookup.LookupString(12106) + localization.GetText(ResourceLookup.LookupString(10853)) + ResourceLookup.LookupString(9409) + localization.GetText(ResourceLookup.LookupString(10825));

					if (MessageBox.Show(message, Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
					{
						shouldSave = true;
					}
					else
					{
						SaveFileDialog saveSeqFileDialog = new SaveFileDialog();
						saveSeqFileDialog.Filter = ResourceLookup.LookupString(10769);
						saveSeqFileDialog.FilterIndex = 1;
						saveSeqFileDialog.InitialDirectory = modelPath;
						saveSeqFileDialog.Title = localization.GetText(ResourceLookup.LookupString(11238));
						saveSeqFileDialog.FileName = currentFile.Name;

						if (saveSeqFileDialog.ShowDialog() == DialogResult.OK)
						{
							shouldSave = true;
							fileNameAndPath = saveSeqFileDialog.FileName;
							textBox12.Text = fileNameAndPath;
						}
					}
				}
				else
				{
					SaveFileDialog saveSeqFileDialog = new SaveFileDialog();
					saveSeqFileDialog.Filter = ResourceLookup.LookupString(10769);
					saveSeqFileDialog.FilterIndex = 1;
					saveSeqFileDialog.InitialDirectory = modelPath;
					saveSeqFileDialog.Title = localization.GetText(ResourceLookup.LookupString(11238));
					saveSeqFileDialog.FileName = currentFile.Name;

					if (saveSeqFileDialog.ShowDialog() == DialogResult.OK)
					{
						shouldSave = true;
						fileNameAndPath = saveSeqFileDialog.FileName;
						textBox12.Text = fileNameAndPath;
					}
				}
			}
			else
			{
				shouldSave = true;
			}

			if (!shouldSave)
				return;

			//Remember the file for this model
			int modelIndex = 0;

			// SecondaryPairs works like PrimaryPairs: one [model path, file path] entry per model,
			// added if missing and updated if present.
			for (; modelIndex < modelSettings.SecondaryPairs.Count; modelIndex++)
			{
				if (modelSettings.SecondaryPairs[modelIndex][0] == modelInfo.ModelPath)
					break;
			}

			if (modelIndex >= modelSettings.SecondaryPairs.Count)
				modelSettings.SecondaryPairs.Add(new string[] { modelInfo.ModelPath, textBox12.Text });
			else
				modelSettings.SecondaryPairs[modelIndex][1] = textBox12.Text;

			// The modified flag is cleared before the file is written.
			sequencesModified = false;

			//Store the current PC settings
			CultureInfo cultureBefore = new CultureInfo(Application.CurrentCulture.LCID);

			//Force numbers with decimal separator "."
			Application.CurrentCulture = CultureInfo.InvariantCulture;

			using (XmlWriter xw = XmlWriter.Create(fileNameAndPath))
			{
				xw.WriteStartDocument();
				xw.WriteWhitespace(ResourceLookup.LookupString(9409));
				xw.WriteStartElement(ResourceLookup.LookupString(10938));
				xw.WriteWhitespace(ResourceLookup.LookupString(9409));

				// Segments are written in list order, which is the order LoadSequencesFile gives
				// them back.
				foreach (SequenceRecord currentSequence in modelTools.Segments)
				{
					currentSequence.WriteXml(xw);
				}

				xw.WriteFullEndElement();
				xw.WriteWhitespace(ResourceLookup.LookupString(9409));
				xw.WriteEndDocument();
			}

			//Restore PC region setting
			Application.CurrentCulture = cultureBefore;
		}

		/// <summary>
		/// Only updates textBox12. The save itself happens in SaveSequencesFile.
		/// </summary>
		private void OnBrowseSaveSequencesClick(object sender, EventArgs e)
		{
			//Open sequence file dialog
			SaveFileDialog saveSeqFileDialog = new SaveFileDialog();
			saveSeqFileDialog.Filter = ResourceLookup.LookupString(10769);
			saveSeqFileDialog.FilterIndex = 1;
			saveSeqFileDialog.Title = localization.GetText(ResourceLookup.LookupString(11238));
			saveSeqFileDialog.InitialDirectory = model.GetInfo().ModelPath;			
			saveSeqFileDialog.FileName = textBox12.Text;
				
			if (saveSeqFileDialog.ShowDialog() == DialogResult.OK)
			{                    
				textBox12.Text = saveSeqFileDialog.FileName;
			}
		}

		/// <summary>
		/// Acts only while the tool is SequencerTool. If permission is refused, the type stays
		/// SequencerTool. If it is granted, the type switches to TruckLoadTool, the layout is
		/// rebuilt and the settings are saved.
		/// </summary>
		private void OnToolTypeChanged(object sender, EventArgs e)
		{
			if (ToolType != MainDialog.TypeOfTool.SequencerTool)
				return;

			pelnovel.Security security = pelnovel.Security.GetInstance();
			security.Reset();
			security.SecretProgramNameString = ResourceLookup.LookupString(11212);
			security.SecretVersionNumberString = ResourceLookup.LookupString(11183);

			if (!security.ObtainPermission(true))
			{
				ToolType = MainDialog.TypeOfTool.SequencerTool;
				return;
			}

			ToolType = MainDialog.TypeOfTool.TruckLoadTool;

			UpdateToolLayout();
			modelSettings.SaveSettings();

			// The paint handlers of both grids are detached while the controls and pick strings
			// are set up again, then attached after setup.
			resultGrid.Paint -= new PaintEventHandler(OnOverviewGridPaint);
			dataGridView1.Paint -= new PaintEventHandler(OnSequenceGridPaint);

			InitializeControlAttributes(this, e);
			LoadPickStrings(this, e);

			dataGridView1.Paint += new PaintEventHandler(OnSequenceGridPaint);
			resultGrid.Paint += new PaintEventHandler(OnOverviewGridPaint);
		}
        #endregion

        #region Private member functions - Grid UI functions

		/// <summary>
		/// Each visibility handler shows or hides a fixed set of grid columns to match its
		/// checkbox.
		/// </summary>
		private void OnFirstColumnVisibilityChanged(object sender, EventArgs e)
		{
			column6.Visible = checkBox3.Checked;
			column7.Visible = checkBox3.Checked;
			column8.Visible = checkBox3.Checked;
		}

		private void OnGroupAVisibilityChanged(object sender, EventArgs e)
		{
			column9.Visible = checkBox4.Checked;
			column10.Visible = checkBox4.Checked;
		}

		private void OnSecondColumnVisibilityChanged(object sender, EventArgs e)
		{
			column13.Visible = checkBox5.Checked;
			column14.Visible = checkBox5.Checked;
			column15.Visible = checkBox5.Checked;
		}

		private void OnGroupBVisibilityChanged(object sender, EventArgs e)
		{
			column16.Visible = checkBox6.Checked;
			column17.Visible = checkBox6.Checked;
		}

		private void OnMenuOpening(object sender, CancelEventArgs e)
		{
			TranslateMenuItems(contextMenuStrip2.Items);
		}

		private void OnSearchClick(object sender, EventArgs e)
		{
			// The search runs through ApplyNumericEdit, with the search box text and -1 as the
			// second argument.
			ApplyNumericEdit(searchTextBox.Text, -1);
		}

		private void OnChooseColorClick(object sender, EventArgs e)
		{
			ColorDialog colorDialog = new ColorDialog();

			if (colorDialog.ShowDialog() != DialogResult.OK)
				return;

			Color selectedColor = colorDialog.Color;

			// Rows whose index falls outside the segment list, such as a trailing new-row entry,
			// are skipped. Each remaining row's cell value is cast to int and used as the colour
			// key.
			foreach (DataGridViewRow row in dataGridView1.SelectedRows)
			{
				if (row.Index >= modelTools.Segments.Count || row.Index < 0)
					continue;

				dialogState.SetColor((int)row.Cells[column1.DisplayIndex].Value, selectedColor);
			}

			// The selection is recorded before RefreshGrid rebuilds the rows. The scroll position
			// and the selected rows are then restored from it.
			UpdateSelectedRows(dataGridView1);

			int firstDisplayedRow = dataGridView1.FirstDisplayedScrollingRowIndex;

			RefreshGrid(true);

			dataGridView1.FirstDisplayedScrollingRowIndex = firstDisplayedRow;

			foreach (int rowIndex in selectedRows)
				dataGridView1.Rows[rowIndex].Selected = true;
		}

		private void OnComponentGridMouseUp(object sender, MouseEventArgs e)
		{
			// The context menu opens only for a right click on a cell. Clicks on headers or empty
			// space do nothing.
			if (e.Button == MouseButtons.Right && resultGrid.HitTest(e.X, e.Y).Type == DataGridViewHitTestType.Cell)
				contextMenuStrip1.Show(resultGrid, new Point(e.X, e.Y));
		}

		private void OnGridMenuOpening(object sender, CancelEventArgs e)
		{
			TranslateMenuItems(contextMenuStrip1.Items);
		}
        #endregion

        #region Private member functions - Model handler        

        private void OnRunAllClick(object sender, EventArgs e)
		{		
			EndGridEdits();

			// isIdle blocks a second run while one is in progress. The finally block always sets
			// it back to true.
			if (isIdle)
			{
				try
				{
					isIdle = false;
					isLoading = true;

					// The progress range is 0 to the part count plus one.
					addingParts.SetUp(0, modelTools.Parts.Count + 1);
					addingParts.SetText(localization.GetText(ResourceLookup.LookupString(11181)));					
					addingParts.Show();

					// The control values are read once, before the loop, and every part loads from
					// the model with those same values.
					controlBinder.ReadValues();

					foreach (PartRecord currentPart in modelTools.Parts)
					{
						currentPart.LoadFromModel(controlBinder, model);
					}

					// Any exception in the loop is swallowed. Parts loaded before the failure keep
					// their new data, and the finally block still hides the progress display.
					RefreshRows(true);
				}
				catch
				{
				}
				finally
				{
					addingParts.Hide();
					addingParts.SetText(localization.GetText(ResourceLookup.LookupString(9855)));
					isIdle = true;
				}
			}
		}

		private void OnRunSelectedClick(object sender, EventArgs e)
		{
			EndGridEdits();

			if (isIdle)
			{
				try
				{
					isIdle = false;

					UpdateSelectedRows(resultGrid);

					isLoading = true;

					controlBinder.ReadValues();

					// The selected row indexes are used directly as indexes into modelTools.Parts,
					// so the grid rows must match the parts list one to one.
					foreach (int rowIndex in selectedRows)
					{
						modelTools.Parts[rowIndex].LoadFromModel(controlBinder, model);
					}

					RefreshRows(true);
				}
				catch
				{
				}
				finally
				{
					isIdle = true;
				}
			}
		}

		private void OnResetClick(object sender, EventArgs e)
		{
			EndGridEdits();

			// All stored colours are cleared, and the grid is rebuilt to show that.
			dialogState.Clear();

			RefreshGrid(true);
		}

		/// <summary>
		/// Each checkbox copies its state to the other. The other box's handler is detached during
		/// the copy, so the two handlers do not set each other off in a loop.
		/// </summary>
		private void OnPrimaryCheckedChanged(object sender, EventArgs e)
		{
			checkBox9.CheckedChanged -= new System.EventHandler(OnSecondaryCheckedChanged);
			checkBox9.Checked = checkBox8.Checked;
			checkBox9.CheckedChanged += new System.EventHandler(OnSecondaryCheckedChanged);
		}

		private void OnSecondaryCheckedChanged(object sender, EventArgs e)
		{
			checkBox8.CheckedChanged -= new System.EventHandler(OnPrimaryCheckedChanged);
			checkBox8.Checked = checkBox9.Checked;
			checkBox8.CheckedChanged += new System.EventHandler(OnPrimaryCheckedChanged);
		}

		private void OnAssignColorClick(object sender, EventArgs e)
		{
			EndGridEdits();

			if (isIdle)
			{
				try
				{
					isIdle = false;

					UpdateSelectedRows(resultGrid);

					//Collect the distinct groups of the selected parts
					List<int> groups = new List<int>();

					// Builds a list of distinct group numbers from the selected parts, with a null
					// group counted as 0. Example: groups 3, null, 3 and 1 give [0, 1, 3] after
					// sorting.
					foreach (int rowIndex in selectedRows)
					{
						bool groupFound = false;

						foreach (int group in groups)
						{
							if (modelTools.Parts[rowIndex].Group.GetValueOrDefault() == group)
							{
								groupFound = true;
								break;
							}
						}

						if (!groupFound)
							groups.Add(modelTools.Parts[rowIndex].Group.GetValueOrDefault());
					}

					groups.Sort();

					ColorDialog colorDialog = new ColorDialog();

					// Cancelling the colour dialog leaves every group colour unchanged and the
					// grid is not rebuilt.
					if (colorDialog.ShowDialog() == DialogResult.OK)
					{
						Color selectedColor = colorDialog.Color;

						foreach (int group in groups)
						{
							dialogState.SetColor(group, selectedColor);
						}

						RefreshGrid(true);
					}
				}
				catch
				{
				}
				finally
				{
					isIdle = true;
				}
			}
		}
        #endregion

        #region Private member functions - Modeller interface

		/// <summary>
		/// Each item's text is replaced in place by its localized text. Items that cannot be cast
		/// to ToolStripDropDownItem throw, and the catch skips the submenu step for them.
		/// </summary>
		private void TranslateMenuItems(ToolStripItemCollection items)
		{
			foreach (ToolStripItem item in items)
			{
				item.Text = localization.GetText(item.Text);

				//Recursive call if submenu
				try
				{
					ToolStripDropDownItem dropDownItem = (ToolStripDropDownItem)item;

					// Only items that have children are walked, so the recursion ends at leaf
					// items.
					if (dropDownItem.DropDownItems.Count > 0)
						TranslateMenuItems(dropDownItem.DropDownItems);
				}
				catch
				{
				}
			}
		}

		private void OnSequenceGridMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right && dataGridView1.HitTest(e.X, e.Y).Type == DataGridViewHitTestType.Cell)
				contextMenuStrip2.Show(dataGridView1, new Point(e.X, e.Y));
		}

		/// <summary>
		/// Does nothing while canEditFields is false. Only Title, from textBox13, and Date, from
		/// dateTimePicker1, are applied; any other field leaves the segments unchanged.
		/// </summary>
		private void ApplyFieldEdit(PartManager.SegmentSortColumn field)
		{
			if (!canEditFields)
				return;

			UpdateSelectedRows(dataGridView1);

			int firstDisplayedRow = dataGridView1.FirstDisplayedScrollingRowIndex;

			foreach (int rowIndex in selectedRows)
			{
				if (field == PartManager.SegmentSortColumn.Title)
					modelTools.Segments[rowIndex].Title = textBox13.Text;
				else if (field == PartManager.SegmentSortColumn.Date)
					modelTools.Segments[rowIndex].Date = dateTimePicker1.Value;
			}

			// After RefreshGrid the scroll position is restored. The first row is deselected, then
			// the rows edited before the refresh are selected again.
			RefreshGrid(false);

			dataGridView1.FirstDisplayedScrollingRowIndex = firstDisplayedRow;

			if (dataGridView1.RowCount > 1)
				dataGridView1.Rows[0].Selected = false;

			foreach (int rowIndex in selectedRows)
				dataGridView1.Rows[rowIndex].Selected = true;
		}

		private void OnApplyNameClick(object sender, EventArgs e)
		{
			ApplyFieldEdit(PartManager.SegmentSortColumn.Title);
		}

		/// <summary>
		/// These static defaults are shared by every SequenceRecord created later. Each one is read
		/// from its control with the type it is stored in.
		/// </summary>
		private void LoadStepAttributes()
		{
			//Default values for new sequences
			SequenceRecord.DefaultGroup = GetAttributeValue<int>(textBox14);
			SequenceRecord.DefaultName = GetAttributeValue<string>(textBox13);
			SequenceRecord.DefaultCeiling = GetAttributeValue<double>(numericTextBox1);
			SequenceRecord.DefaultWidth = GetAttributeValue<double>(numericTextBox2);
			SequenceRecord.DefaultCapacity = GetAttributeValue<double>(numericTextBox3);
			SequenceRecord.DefaultLimit = GetAttributeValue<int>(numericTextBox4);
			SequenceRecord.DefaultMargin = GetAttributeValue<double>(numericTextBox5);
			SequenceRecord.DefaultSpacing = GetAttributeValue<double>(numericTextBox6);
			SequenceRecord.DefaultStep = GetAttributeValue<double>(numericTextBox7);
		}

		private void OnCellKeyPress(object sender, KeyPressEventArgs e)
		{
			// Columns 26, 41 and 6 take numeric input: digits, control keys and at most one
			// decimal separator. Other cells reject letters, symbols, whitespace and any
			// punctuation except '-'.
			List<int> numericColumns = new List<int>();
			numericColumns.Add(column26.Index);
			numericColumns.Add(column41.Index);
			numericColumns.Add(column6.Index);

			DataGridViewTextBoxEditingControl editingControl = sender as DataGridViewTextBoxEditingControl;

			if (editingControl != null && numericColumns.Contains(editingControl.EditingControlDataGridView.CurrentCell.ColumnIndex))
			{
				e.Handled = !IsValidNumericKey(editingControl, e.KeyChar);
				return;
			}

			// In non-numeric cells digits, '-' and control keys such as Backspace get through. For
			// example, '.' is punctuation and is rejected there.
			if (char.IsLetter(e.KeyChar) || char.IsSymbol(e.KeyChar) || char.IsWhiteSpace(e.KeyChar))
				e.Handled = true;
			else if (char.IsPunctuation(e.KeyChar) && e.KeyChar != '-')
				e.Handled = true;
		}

		private bool IsValidNumericKey(TextBoxBase textBox, char key)
		{
			// The separator comes from the current culture. Example: under the invariant culture
			// with "3.5" already typed, a second '.' is refused, while '7' is accepted.
			char decimalSeparator = Convert.ToChar(Application.CurrentCulture.NumberFormat.NumberDecimalSeparator);

			if (!char.IsControl(key) && !char.IsDigit(key) && key != decimalSeparator)
				return false;

			//Only one decimal separator allowed
			if (key == decimalSeparator && textBox.Text.IndexOf(decimalSeparator) > -1)
				return false;

			return true;
		}

		/// <summary>
		/// Same filter as for non-numeric grid cells, so this box takes only digits, '-' and
		/// control keys.
		/// </summary>
		private void OnNameKeyPress(object sender, KeyPressEventArgs e)
		{
			if (char.IsLetter(e.KeyChar) || char.IsSymbol(e.KeyChar) || char.IsWhiteSpace(e.KeyChar))
				e.Handled = true;
			else if (char.IsPunctuation(e.KeyChar) && e.KeyChar != '-')
				e.Handled = true;
		}

		private void OnTypeSelectionChanged(object sender, EventArgs e)
		{
			// panel3 is shown only when the first or second entry of comboBox10 is selected.
			panel3.Visible = comboBox10.SelectedIndex == 0 || comboBox10.SelectedIndex == 1;
		}

		/// <summary>
		/// Disposes the designer component container when disposing managed resources, then lets
		/// the base form release its own.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
        #endregion
    }                                                                
}
