using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Point = Tekla.Structures.Geometry3d.Point;
using System.IO;
using System.Windows.Forms;
using Tekla.Structures.Dialog;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace BelriRen
{
    /// <summary>
    /// The helpers and state that the other pieces of the dialog call.
    /// </summary>
    public partial class MainDialog : ApplicationFormBase
    {
        private string settingsFilePath;

        private bool isIdle = true;

        private bool canRefresh = true;

        private bool canIdleRefresh = true;

        private bool CanContinuousRemodel = true;

        private bool keyPressAttached;

        private bool partsKeyPressAttached;

        private bool canEditFields = true;

        private bool initCellValueNeeded = true;

        private bool sequencesModified;

        private int currentEditRowIndex = -1;

        private int currentEventColumnIndex = -1;

        private int lastComboIndex = -1;

        /// <summary>
        /// Box around a part's solid; an assembly's box holds its main part and secondaries. Other
        /// objects give an empty box at the origin.
        /// </summary>
        internal static AABB GetBoundingBox(ModelObject modelObject)
        {
            Part part = modelObject as Part;
            if (part != null)
            {
                Solid solid = part.GetSolid();
                return new AABB(solid.MinimumPoint, solid.MaximumPoint);
            }
            AABB box = null;
            Assembly assembly = modelObject as Assembly;
            if (assembly != null)
            {
                List<ModelObject> members = new List<ModelObject> { assembly.GetMainPart() };
                foreach (ModelObject secondary in assembly.GetSecondaries())
                {
                    members.Add(secondary);
                }
                foreach (ModelObject member in members)
                {
                    if (member == null)
                    {
                        continue;
                    }
                    AABB next = GetBoundingBox(member);
                    box = box == null ? next : new AABB(
                        new Point(Math.Min(box.MinPoint.X, next.MinPoint.X), Math.Min(box.MinPoint.Y, next.MinPoint.Y), Math.Min(box.MinPoint.Z, next.MinPoint.Z)),
                        new Point(Math.Max(box.MaxPoint.X, next.MaxPoint.X), Math.Max(box.MaxPoint.Y, next.MaxPoint.Y), Math.Max(box.MaxPoint.Z, next.MaxPoint.Z)));
                }
            }
            return box ?? new AABB(new Point(), new Point());
        }

        /// <summary>
        /// Shows the segment defaults in their inputs.
        /// </summary>
        private void LoadReduceAssemblyCostParameters(object sender, EventArgs e)
        {
            SetAttributeValue(textBox14, SequenceRecord.DefaultGroup);
            SetAttributeValue(textBox13, SequenceRecord.DefaultName);
            SetAttributeValue(numericTextBox1, SequenceRecord.DefaultCeiling);
            SetAttributeValue(numericTextBox2, SequenceRecord.DefaultWidth);
            SetAttributeValue(numericTextBox3, SequenceRecord.DefaultCapacity);
            SetAttributeValue(numericTextBox4, SequenceRecord.DefaultLimit);
            SetAttributeValue(numericTextBox5, SequenceRecord.DefaultMargin);
            SetAttributeValue(numericTextBox6, SequenceRecord.DefaultSpacing);
            SetAttributeValue(numericTextBox7, SequenceRecord.DefaultStep);
        }

        /// <summary>
        /// Commits the edits still open in both grids.
        /// </summary>
        private void EndGridEdits()
        {
            resultGrid.EndEdit();
            dataGridView1.EndEdit();
        }

        /// <summary>
        /// Puts the positions back to "no guide line" after a cancel and deletes the temporary
        /// box beams.
        /// </summary>
        private void ResetPartPositions(List<PartPosition> positions)
        {
            ClearSnakedParts(positions);
            foreach (PartPosition position in positions)
            {
                position.numberOfSnake = -1;
                position.distanceOfSnake = double.MaxValue;
            }
        }

        /// <summary>
        /// Orders by guide line, then by distance along it; parts no guide crossed (-1) come
        /// first.
        /// </summary>
        private void SortPartPositions(List<PartPosition> positions)
        {
            positions.Sort(delegate(PartPosition a, PartPosition b)
            {
                if (a.numberOfSnake != b.numberOfSnake)
                {
                    return a.numberOfSnake.CompareTo(b.numberOfSnake);
                }
                return a.distanceOfSnake.CompareTo(b.distanceOfSnake);
            });
        }

        /// <summary>
        /// Selects the rows of the parts selected in the model and scrolls to the first one.
        /// </summary>
        private void ShowSelectedPart()
        {
            List<int> rows = new List<int>();
            ModelObjectEnumerator selected = new Tekla.Structures.Model.UI.ModelObjectSelector().GetSelectedObjects();
            while (selected.MoveNext())
            {
                int index = modelTools.IndexOfGuid(selected.Current.Identifier.GUID.ToString());
                if (index >= 0)
                {
                    rows.Add(index);
                }
            }
            if (rows.Count == 0)
            {
                return;
            }
            ClearRowSelection(resultGrid);
            foreach (int row in rows)
            {
                resultGrid.Rows[row].Selected = true;
            }
            FirstSelectedDelegate(rows[0]);
        }

        /// <summary>
        /// Another model was opened: the lists are emptied and the paths point at the new model.
        /// </summary>
        private void LoadNewModel()
        {
            model = new Model();
            CurrentModelInfo = model.GetInfo();
            modelPath = model.GetInfo().ModelPath;
            modelTools = new PartManager(model);
            RefreshRows(true);
        }

        /// <summary>
        /// The selected parts are shown and the parts shown before are hidden.
        /// </summary>
        private void ActivateFirstAction()
        {
            modelTools.IsTransparent = false;
            modelTools.DefaultTransparency = 0.ToTemporaryTransparency();
            modelTools.ColorState = null;
            modelTools.ApplyVisualization(selectedRows);
        }

        /// <summary>
        /// The selected parts are shown in colour and the parts shown before stay see-through.
        /// </summary>
        private void ActivateSecondAction()
        {
            modelTools.IsTransparent = true;
            modelTools.DefaultTransparency = 0.ToTemporaryTransparency();
            modelTools.SelectedTransparency = 1.ToTemporaryTransparency();
            modelTools.ColorState = 2.ToColor();
            modelTools.ApplyVisualization(selectedRows);
        }

        private void UpdateSelectionInfo()
        {
            UpdateSelectedRows(resultGrid);
        }

        /// <summary>
        /// Selects the parts of the selected rows in the model and shows them.
        /// </summary>
        private void RefreshPartsGrid()
        {
            ArrayList objects = new ArrayList();
            foreach (int row in selectedRows)
            {
                objects.Add(modelTools.Parts[row].ModelObject);
            }
            new Tekla.Structures.Model.UI.ModelObjectSelector().Select(objects);
            modelTools.ApplyVisualization(selectedRows);
        }

        /// <summary>
        /// The lists of the grid's combo columns, in the order their handlers read them, and the
        /// name filters, which are the files of the model's attributes folder.
        /// </summary>
        private void InitializeComboItems()
        {
            string[] categories = new string[] { localization.GetText(ResourceLookup.LookupString(9307)), localization.GetText(ResourceLookup.LookupString(9292)), localization.GetText(ResourceLookup.LookupString(9272)) };
            column48.Items.Clear();
            column48.Items.AddRange(ComboItemsA);
            column49.Items.Clear();
            column49.Items.Add(ResourceLookup.LookupString(12106));
            column49.Items.AddRange(categories);
            column4.Items.Clear();
            column4.Items.AddRange(ComboItemsB);
            column5.Items.Clear();
            column5.Items.Add(string.Empty);
            column5.Items.AddRange(categories);
            nameFilterCombo.Items.Clear();
            string folder = (modelPath + AttributesPath).Replace('\\', Path.DirectorySeparatorChar);
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder))
                {
                    nameFilterCombo.Items.Add(Path.GetFileNameWithoutExtension(file));
                }
            }
        }

        private void InitializeFilterControls()
        {
            FilterControl_Changed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reads the type filter and the volume type from their controls.
        /// </summary>
        private void FilterControl_Changed(object sender, EventArgs e)
        {
            typeFilter = checkBox2.Checked ? (TypeFilters)Math.Max(comboBox1.SelectedIndex, 0) : TypeFilters.None;
            VolumeType = (TypeOfVolume)Math.Max(comboBox10.SelectedIndex, 0);
        }

        /// <summary>
        /// The filter files are in the host's own format, which is not known here, so none is
        /// written.
        /// </summary>
        private void SetFilter()
        {
        }

        /// <summary>
        /// An image embedded in the program under the given name, or null.
        /// </summary>
        private Image GetResourceImage(string name)
        {
            Stream stream = typeof(MainDialog).Assembly.GetManifestResourceStream(name);
            return stream == null ? null : Image.FromStream(stream);
        }

        private void OnImageComboSelectedIndexChanged(object sender, EventArgs e)
        {
            FilterControl_Changed(sender, e);
        }

        /// <summary>
        /// Paints a swatch per segment colour with the segment number.
        /// </summary>
        private void LegendPanel_Paint(object sender, PaintEventArgs e)
        {
            int x = 2;
            foreach (SequenceRecord segment in modelTools.Segments)
            {
                PaletteEntry entry = dialogState.FindEntry(segment.Number);
                if (entry == null || entry.Color == null)
                {
                    continue;
                }
                using (SolidBrush brush = new SolidBrush(entry.Color.Value))
                {
                    e.Graphics.FillRectangle(brush, x, 2, 16, 16);
                }
                e.Graphics.DrawString(segment.Number.ToString(), Font, Brushes.Black, x + 18, 2);
                x += 50;
            }
        }

        private void DataGridView_ResultDrawings_Paint(object sender, PaintEventArgs e)
        {
            panel4.Invalidate();
        }

        /// <summary>
        /// Nothing is drawn over the parts grid.
        /// </summary>
        private void OnOverviewGridPaint(object sender, PaintEventArgs e)
        {
        }

        private void OnSequenceGridPaint(object sender, PaintEventArgs e)
        {
            panel4.Invalidate();
        }
    }
}
