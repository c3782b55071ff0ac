/*
 * Writes the header rows and the per-part rows of a change report into an ExcelSheetWriter.
 * AppendHeaderLines walks the column keys in texts twice. The first pass writes a row of group
 * captions, and the second writes the column captions beneath them. A column appears only when its
 * PartHeader flag is set. AppendPartRows then takes one report group and, for each name in it,
 * loads ids and queries part values twice. It passes both result lists to FormatChangedRow,
 * sharing the writer and tLastSave by reference.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using pelnovel;
using Tekla.Structures.Dialog;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Model;
using Tekla.Structures;
using Tekla.Structures.Datatype;
using Tekla.Structures.Dialog.UIControls;
using CellStyle = ExcelSheetWriter.CellStyle;

namespace GarbeTia
{
	public partial class MainForm : ApplicationFormBase
	{
		/// <summary>
		/// Returns how many UDA- or template-keyed columns were written in the caption row; fixed
		/// columns are not counted. For example, texts holding two keys with the UDA prefix and
		/// ph.uda set gives 2. Both passes test the same keys and flags in the same order, so a key
		/// takes a column in both rows or in neither. Changing one branch without its partner
		/// shifts every later caption.
		/// </summary>
		private int AppendHeaderLines(ref ExcelSheetWriter outPutDocument, List<string> texts, PartHeader ph, string fieldNotification)
		{
			// Increased only in the second pass, so each extra column is counted once.
			int textCounter = 0;
			for (int i = 0; i < texts.Count; i++)
			{
				string text = texts[i];
				// First pass. Columns with no group caption call NextColumn, which leaves a blank
				// cell so that later group captions stay above their columns. Keys are matched
				// with ordinal, case-sensitive equality. A key repeated in texts produces a
				// repeated column.
				if (text == StringTable.Decode(18914)) { if (ph.partsId) { outPutDocument.NextColumn(); } }
				else if (text == StringTable.Decode(18925)) { if (ph.originNew) { outPutDocument.NextColumn(); } }
				else if (text == StringTable.Decode(39783)) { if (ph.partNumber) { outPutDocument.NextColumn(); } }
				else if (text == StringTable.Decode(18928)) { if (ph.assemblyNumber) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(18975)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(18816)) { if (ph.phase) { outPutDocument.NextColumn(); } }
				else if (text == StringTable.Decode(18830)) { if (ph.profile) { outPutDocument.NextColumn(); } }
				else if (text == StringTable.Decode(18838)) { if (ph.material) { outPutDocument.NextColumn(); } }
				else if (text == StringTable.Decode(18847)) { if (ph.length) { outPutDocument.NextColumn(); } }
				else if (text == StringTable.Decode(18854)) { if (ph.weight) { outPutDocument.NextColumn(); } }
				else if (text == StringTable.Decode(18861)) { if (ph.volume) { outPutDocument.NextColumn(); } }
				else if (text == StringTable.Decode(18868)) { if (ph.area) { outPutDocument.NextColumn(); } }
				else if (text == StringTable.Decode(18865)) { if (ph.name) { outPutDocument.NextColumn(); } }
				else if (text == StringTable.Decode(18878)) { if (ph.finish) { outPutDocument.NextColumn(); } }
				else if (text == StringTable.Decode(19013)) { if (ph.classNumber) { outPutDocument.NextColumn(); } }
				else if (text == StringTable.Decode(19011)) { if (ph.referenceLine) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(18989)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(19034)) { if (ph.geometryLocal) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(19150)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(19057)) { if (ph.geometryGlobal) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(19150)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(18953)) { if (ph.boltsChanged) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(19195)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(40053)) { if (ph.partCount) { outPutDocument.NextColumn(); } }
				else
				{
					// The UDA test upper-cases the key before checking its prefix, while the
					// template test is case-sensitive. A key that passes both goes to the UDA
					// branch because it is tested first. A key matching nothing writes no cell and
					// takes no column, here and in the second pass alike.
					if (ph.uda && texts[i].ToUpper().StartsWith(StringTable.Decode(19091))) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(19103)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); }
					else if (ph.template && texts[i].StartsWith(StringTable.Decode(19104))) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(19113)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); }
				}
			}
			// Ends the group-caption row, so the second pass writes its captions on the following
			// row.
			outPutDocument.NextRow();
			for (int i = 0; i < texts.Count; i++)
			{
				string text = texts[i];
				// Second pass. Each branch writes the caption for the same key and flag as the
				// matching first-pass branch.
				if (text == StringTable.Decode(18914)) { if (ph.partsId) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(5691)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(18925)) { if (ph.originNew) { outPutDocument.WriteCell(csLocalization.GetText(StringTable.Decode(39995)), new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(39783)) { if (ph.partNumber) { outPutDocument.WriteCell(csLocalization.GetText(fieldNotification), new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(18928)) { if (ph.assemblyNumber) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(6102)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(18816)) { if (ph.phase) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(5860)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(18830)) { if (ph.profile) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(5871)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(18838)) { if (ph.material) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(5884)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(18847)) { if (ph.length) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(5762)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(18854)) { if (ph.weight) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(5782)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(18861)) { if (ph.volume) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(5786)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(18868)) { if (ph.area) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(5806)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(18865)) { if (ph.name) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(5700)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(18878)) { if (ph.finish) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(5808)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(19013)) { if (ph.classNumber) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(5958)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(19011)) { if (ph.referenceLine) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(19004)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(19034)) { if (ph.geometryLocal) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(19164)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(19057)) { if (ph.geometryGlobal) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(19183)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(18953)) { if (ph.boltsChanged) { outPutDocument.WriteHighlightedCell(csLocalization.GetText(StringTable.Decode(19086)), true, new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else if (text == StringTable.Decode(40053)) { if (ph.partCount) { outPutDocument.WriteCell(csLocalization.GetText(StringTable.Decode(40151)), new CellStyle[] { CellStyle.New, CellStyle.Bold }); } }
				else
				{
					if (ph.uda && texts[i].ToUpper().StartsWith(StringTable.Decode(19091)))
					{
						// The caption is the key text after its first four characters, written as
						// is without localization.
						outPutDocument.WriteHighlightedCell(texts[i].Substring(4), true, new CellStyle[] { CellStyle.New, CellStyle.Bold });
						textCounter++;
					}
					else if (ph.template && texts[i].StartsWith(StringTable.Decode(19104)))
					{
						// Same as the UDA case, but the caption starts after the first nine
						// characters of the key.
						outPutDocument.WriteHighlightedCell(texts[i].Substring(9), true, new CellStyle[] { CellStyle.New, CellStyle.Bold });
						textCounter++;
					}
				}
			}
			// Closes the caption row, so rows written next by the caller start below the header.
			outPutDocument.NextRow();
			return textCounter;
		}

		/// <summary>
		/// Writes rows for the name group at index report. Each name at position k pairs with the
		/// id list at TripleGroups[report][k], so both collections must stay parallel. Rows go out
		/// through FormatChangedRow, and tLastSave is threaded through every call by reference.
		/// </summary>
		private void AppendPartRows(ref ExcelSheetWriter outPutDocument, List<string> texts, PartHeader ph, List<int> highestRev, MainForm.ReportData changedParts, string modelPath, int report, List<int> repIdCollector, ref List<int> tLastSave, string modelname, RevisionReportParser group)
		{
			// Returns with no rows when there is no name group at the requested report index.
			if (changedParts.NameGroups.Count <= report) return;
			// The selected indices are read once and used for every part. The right index is
			// paired with modelname, and the left index with the part name.
			int leftIndex = GetListBoxSelectedIndex(leftListBox);
			int rightIndex = GetListBoxSelectedIndex(rightListBox);
			List<string> Secondlist = changedParts.NameGroups[report];
			for (int k = 0; k < Secondlist.Count; k++)
			{
				string partName = Secondlist[k];
				// Copying the id list means LoadIdsFromDatabase can change ids through ref without
				// altering changedParts.
				List<int> ids = new List<int>(changedParts.TripleGroups[report][k]);
				List<int> changedPartIndices = new List<int>();
				// Fills changedPartIndices and may change ids. Each list is handled separately
				// below, and if both end up empty, this name writes no row.
				LoadIdsFromDatabase(ref changedPartIndices, ref ids, repIdCollector);
				if (ids.Count > 0)
				{
					// The group row queries values only for the first remaining id, but
					// FormatChangedRow still receives the whole ids list.
					int tempcount = ids[0];
					List<string> Output = new List<string>();
					// Two queries for the same id: first with modelname and the right index, then
					// with the part name and the left index. The results are passed to
					// FormatChangedRow in that order.
					QueryPartValues(ref Output, modelPath, tempcount, repIdCollector, modelname, rightIndex);
					List<string> TO = new List<string>();
					QueryPartValues(ref TO, modelPath, tempcount, repIdCollector, partName, leftIndex);
					FormatChangedRow(ref outPutDocument, Output, texts, ph, ids, ref tLastSave, TO, tempcount, group);
				}
				// Each id in changedPartIndices gets its own row, with a one-element id list. The
				// two queries follow the same model and part-name pairing as the group row.
				for (int j1 = 0; j1 < changedPartIndices.Count; ++j1)
				{
					int id = changedPartIndices[j1];
					List<int> tempid = new List<int>();
					tempid.Add(id);
					List<string> Otext = new List<string>();
					QueryPartValues(ref Otext, modelPath, id, repIdCollector, modelname, rightIndex);
					List<string> Ttext = new List<string>();
					QueryPartValues(ref Ttext, modelPath, id, repIdCollector, partName, leftIndex);
					FormatChangedRow(ref outPutDocument, Otext, texts, ph, tempid, ref tLastSave, Ttext, id, group);
				}
			}
		}
	}
}
