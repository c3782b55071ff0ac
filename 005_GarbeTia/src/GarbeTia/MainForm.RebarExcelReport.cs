/*
 * Builds an Excel revision report of reinforcement changes and saves it to the given path.
 * btnExport_Click writes a title block and the two list box selections. It then writes up to three
 * sections (changed, new and deleted), each gated by its checkbox and a non-empty list, and each
 * headed by a row from addMainHeaderTitles. Row values come from the shared changedReinforcements,
 * newReinforcements and deletedReinforcements lists. They are written column by column through
 * WriteCellValue, walking attributeNames in the same order as the headers. Text summaries of
 * changed and new rows are collected and stored in reportSections after the save.
 */
using Tekla.Structures.Model;
using Tekla.Structures.Datatype;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Model.Operations;
using Tekla.Structures.Dialog;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.Windows;
using System.Windows.Forms;

using Excel = Microsoft.Office.Interop.Excel;
using pelnovel;

namespace GarbeTia
{
  public partial class MainForm : ApplicationFormBase
  {
    private void btnExport_Click(string excelFilePath)
    {
      // preparer is only handed on to WriteCellValue; this method calls nothing on it itself.
      RevisionReportParser preparer = new RevisionReportParser(this);
			// reportSections is a field replaced on every export, so the sections of an earlier
			// export are dropped before the new lists are added at the end.
			reportSections = new ArrayList();
			List<string> fittingsList = new List<string>();
			List<string> newElementsList = new List<string>();
			// description is shared by the changed and new loops. It is restarted only when the
			// fitting_1477 column is reached; every other column appends its value and a line
			// break to whatever it already holds.
			string description = string.Empty;

      ExcelSheetWriter xls = new ExcelSheetWriter();

      xls.Workbook.Author = "%USERNAME%";
      xls.Workbook.Title = "%USERNAME%";
      // The sheet name comes from the localization table, so it follows the UI language.
      xls.Worksheet.Name = csLocalization.GetText("REVISION_REPORT_WS");

      //Title
      xls.NextRow();
      xls.NextRow();

      xls.WriteCell(csLocalization.GetText("Revision Report"));
      // Six column moves place the date label and value further along the title row; the model row
      // below uses five before its generation time.
      xls.NextColumn();
      xls.NextColumn();
      xls.NextColumn();
      xls.NextColumn();
      xls.NextColumn();
      xls.NextColumn();

      xls.WriteCell(csLocalization.GetText("TITLE_CU"));
      xls.WriteCell(DateTime.Now.Date.ToString(csLocalization.GetText("TITLE_DATE_FORMAT")));

      xls.NextRow();

      xls.WriteCell(csLocalization.GetText("TITLE_MODEL") + "\n");
      // Only the part of the model name before the first dot is written, e.g. "Bridge.db1" gives
      // "Bridge"; a name with no dot is written whole.
      xls.WriteCell(model.GetInfo().ModelName.Split('.')[0]);

      xls.NextColumn();
      xls.NextColumn();
      xls.NextColumn();
      xls.NextColumn();
      xls.NextColumn();

      xls.WriteCell(csLocalization.GetText("REPORT_GENERATED"));
      xls.WriteCell(DateTime.Now.ToString(csLocalization.GetText("REPORT_GENERATED_FORMAT")));

      xls.NextRow();

      // Both selected items are split on spaces and their first two parts are written below, so
      // each item's text must contain at least one space or reading index 1 throws
      // IndexOutOfRangeException.
      string[] rightItemParts = GetListBoxSelectedItem(this.rightListBox).ToString().Split(' ');
      string[] leftItemParts = GetListBoxSelectedItem(this.leftListBox).ToString().Split(' ');

      xls.WriteCell(csLocalization.GetText("REPORT_CU") + "\n");
      xls.NextRow();
      xls.NextRow();
      
      xls.WriteCell(csLocalization.GetText("REPORT_TYPE") + "\n");
      xls.NextRow();
      xls.WriteCell(csLocalization.GetText("REPORT_REINFORCEMENT_TYPE"));
      xls.NextColumn();
      xls.WriteCell(rightItemParts[0].ToString());
      xls.WriteCell(rightItemParts[1].ToString());
      xls.NextRow();

      xls.WriteCell(csLocalization.GetText("REPORT_NAME"));
      xls.NextColumn();
      xls.WriteCell(leftItemParts[0].ToString());
      xls.WriteCell(leftItemParts[1].ToString());
      xls.NextRow();
      xls.NextRow();

      // The section needs both the checkbox and at least one entry; with an empty list no title or
      // header row is written for it.
      if (this.changedCheckBox.Checked && changedReinforcements.Count > 0)
      {
        xls.WriteCell(csLocalization.GetText("REPORT_CHANGED"));
        xls.NextRow();

        addMainHeaderTitles(xls);

        xls.NextRow();

        //loop through changedReinforcements ArrayList, start with the oldReinforcement and then the newReinforcement 
        for (int k = 0; k < changedReinforcements.Count; k += 2)
        {
          // changedReinforcements holds pairs: the old row at an even index and its new row right
          // after it. The loop steps by two, so an odd count makes changedReinforcements[k + 1]
          // throw on the last pair.
          ArrayList oldReinforcements = changedReinforcements[k] as ArrayList;
          ArrayList newReinforcementRow = changedReinforcements[k + 1] as ArrayList;

          int m = 0;

          // When attributeNames has no fitting_1477, the row index starts at 1, so row element 0
          // is never written and attribute j reads element j + 1. Example: attributeNames =
          // [general_1477, number_1477] reads elements 1 and 2.
          if (!attributeNames.Contains("fitting_1477"))
          {
            m = 1;
          }

          // Both rows lose their last element before any column is written. A shortened copy is
          // used, so the shared lists keep all their entries for a second pass.
          oldReinforcements = new ArrayList(oldReinforcements.GetRange(0, oldReinforcements.Count - 1));
          // GetRange(0, Count - 1) throws ArgumentOutOfRangeException on an empty row. The
          // shortened row must still hold attributeNames.Count elements, plus one when the offset
          // above applies.
          newReinforcementRow = new ArrayList(newReinforcementRow.GetRange(0, newReinforcementRow.Count - 1));

          for (int j = 0; j < attributeNames.Count; j++)
          {
            // The old row is passed as both row arguments here, so it is written on its own line
            // first.
            WriteCellValue(j, m, xls, oldReinforcements, oldReinforcements, false, preparer, reinforcementHeader);

            m++;
          }
          xls.NextRow();

          // m is reset with the same offset so the new row is read from the same positions as the
          // old one.
          m = 0;

          if (!attributeNames.Contains("fitting_1477"))
          {
            m = 1;
          }

          for (int j = 0; j < attributeNames.Count; j++)
          {
            // Here the old row goes in alongside the new one, giving WriteCellValue both rows for
            // the same attribute position.
            WriteCellValue(j, m, xls, oldReinforcements, newReinforcementRow, false, preparer, reinforcementHeader);

            if (attributeNames[j] == "fitting_1477")
            {
              description = csLocalization.GetText("VALUE_FITTING") + "\n";
            }

            // The description is built from the new row only; old values never enter fittingsList.
            description += newReinforcementRow[m].ToString() + "\n";

            m++;
          }

          xls.NextRow();
          // One description is added per pair, so fittingsList ends with half as many entries as
          // changedReinforcements has rows.
          fittingsList.Add(description);
        }
      }

      if (this.newCheckBox.Checked && newReinforcements.Count > 0)
      {
        // The spacer row depends only on the changed checkbox, so it is added even when the
        // changed section wrote nothing because its list was empty.
        if (this.changedCheckBox.Checked) { xls.NextRow(); }

        xls.WriteCell(csLocalization.GetText("REPORT_NEW"));
        xls.NextRow();

        addMainHeaderTitles(xls);

        xls.NextRow();

        //loop through newReinforcements ArrayList
        for (int k = 0; k < newReinforcements.Count; k++)
        {
          ArrayList reinf = newReinforcements[k] as ArrayList;

          // New rows lose their last element in a copy, like changed rows. Deleted rows below are
          // written without this step.
          reinf = new ArrayList(reinf.GetRange(0, reinf.Count - 1));

          int m = 0;

          if (!attributeNames.Contains("fitting_1477"))
          {
            m = 1;
          }

          for (int j = 0; j < attributeNames.Count; j++)
          {
            // true is passed for new and deleted rows, false for both rows of a changed pair.
            WriteCellValue(j, m, xls, reinf, reinf, true, preparer, reinforcementHeader);

            if (attributeNames[j] == "fitting_1477")
            {
              description = csLocalization.GetText("VALUE_FITTING") + "\n";
            }

            description += reinf[m].ToString() + "\n";

            m++;
          }

          // One entry per new row, taken from description as it stands after the last column.
          newElementsList.Add(description);

          xls.NextRow();
        }
      }

      if (this.deletedCheckBox.Checked && deletedReinforcements.Count > 0)
      {
        // Only add new lines if any reinforcments were listed earlier on
        if (this.changedCheckBox.Checked || this.newCheckBox.Checked) { xls.NextRow(); }

        xls.WriteCell(csLocalization.GetText("REPORT_DELETED"));
        xls.NextRow();

        addMainHeaderTitles(xls);

        xls.NextRow();

        //loop through deletedReinforcements ArrayList
        for (int k = 0; k < deletedReinforcements.Count; k++)
        {
          // Deleted rows are not shortened before writing, and no description is collected for
          // them.
          ArrayList reinf = deletedReinforcements[k] as ArrayList;

          // Same offset rule as the other sections: without fitting_1477, element 0 is skipped.
          int m = 0;

          if (!attributeNames.Contains("fitting_1477"))
          {
            m = 1;
          }

          for (int j = 0; j < attributeNames.Count; j++)
          {
            WriteCellValue(j, m, xls, reinf, reinf, true, preparer, reinforcementHeader);

            m++;
          }

          xls.NextRow();
        }
      }

      //save the report
      try { xls.SaveWorkbook(excelFilePath); }
      catch (Exception x)
      {
        x.ToString();

        // Any exception from SaveWorkbook is caught and shown as a localized message; the method
        // then goes on to the open step and to filling reportSections.
        System.Windows.Forms.MessageBox.Show(csLocalization.GetText("MESSAGE_EXCEL_WINDOW_OPEN"), "TITLE_WARNING",
        MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      //open the report
      if (this.aboutLogCheckBox.Checked)
      {
        // Runs whenever aboutLogCheckBox is checked, whether or not the save above succeeded.
        System.Diagnostics.Process.Start(excelFilePath);
      }

      // Consumers read reportSections by position: fittings first, then new elements, then the message key.
      // Keep this order.
      reportSections.Add(fittingsList);
      reportSections.Add(newElementsList);
      // The third section is a plain message key string, not a list.
      reportSections.Add("MESSAGE_NO_RESULTS");
    }

    /// <summary>
    /// Headers are written in attributeNames order. This matches the order in which WriteCellValue walks attributeNames,
    /// so each header sits over its values. A header that matches no case, and is not an accepted
    /// UDA or template name, writes no cell.
    /// </summary>
    private void addMainHeaderTitles(ExcelSheetWriter xls)
    {
      // Each matched header writes one cell with the localized text for its key, in the same order
      // as the row loops walk attributeNames.
      foreach (string header in attributeNames)
      {
        switch (header)
        {
          case "fitting_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_FITTING"));
            break;
          case "general_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_POSITION"));
            break;
          case "number_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_NUMBER"));
            break;
          case "additional_number_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_QUANTITY"));
            break;
          case "diameter_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_DIAMETER"));
            break;
          case "steelGrade_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_STEEL_GRADE"));
            break;
          case "name_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_NAME"));
            break;
          case "grade_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_MARK"));
            break;
          case "class_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_CLASS"));
            break;
          case "classification_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_GRADE_NUMBER"));
            break;
          case "group_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_GROUP"));
            break;
          case "cut_length_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_CUT_LENGTH"));
            break;
          case "length_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_SECTION_LENGTH"));
            break;
          case "development_length_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_OUTER_DIAMETER"));
            break;
          case "inner_diameter_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_INNER_DIAMETER"));
            break;
          case "net_length_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_NET_LENGTH"));
            break;
          case "fitting_angle_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_ARC_ANGLE"));
            break;
          case "layoutOrientation_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_LAYOUT_AND_ORIENTATION"));
            break;
          case "cover_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_COVER_POSITION"));
            break;
          case "requiredLength_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_REQUIRED_LENGTH"));
            break;
          case "alignment_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_ALIGNMENT"));
            break;
          case "service_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_SERVICE"));
            break;
          case "ruleName_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_RULE_NAME"));
            break;
          case "layer_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_LAYER"));
            break;
          case "numberOfBars_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_NUMBER_PER_BAR_LENGTH"));
            break;
          case "notes_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_NOTES"));
            break;
          case "annotation_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_ANNOTATION"));
            break;
          case "type_1477":
            xls.WriteCell(csLocalization.GetText("DRAWING_TITLE_TYPE"));
            break;
          case "partNumber_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_PART_NUMBER"));
            break;
          case "comment_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_COMMENT"));
            break;
          case "cr_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_CHANGE_REQUEST_ID"));
            break;
          case "weight_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_WEIGHT"));
            break;
          case "total_weight_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_TOTAL_WEIGHT"));
            break;
          case "shape_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_SHAPE"));
            break;
          case "bending_radius_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_BENDING_RADIUS"));
            break;
          case "hook_start_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_HOOK_START"));
            break;
          case "hook_end_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_HOOK_END"));
            break;
          case "spacing_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_SPACING"));
            break;
          case "phase_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_PHASE"));
            break;
          case "prefix_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_PREFIX"));
            break;
          case "start_number_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_START_NUMBER"));
            break;
          case "dim_a_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_DIM_A"));
            break;
          case "dim_b_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_DIM_B"));
            break;
          case "dim_c_1477":
            xls.WriteCell(csLocalization.GetText("VALUE_DIM_C"));
            break;
          default:
            // The UDA_ prefix test ignores case through ToUpper, and reinforcementHeader.uda must
            // also be set. The name keeps its original case: "uda_Length" writes the UDA label, a
            // line break and "Length", since Substring(4) drops the four prefix characters.
            if (reinforcementHeader.uda && header.ToUpper().StartsWith("UDA_"))
            {
              string udaName = header.Substring(4, header.Length - 4);
              xls.WriteCell(csLocalization.GetText("VALUE_UDA") + "\n" + udaName);
            }
            else if (reinforcementHeader.template && header.StartsWith("TEMPLATE_"))
            {
              // The TEMPLATE_ test is case-sensitive and needs reinforcementHeader.template;
              // Substring(9) drops the nine prefix characters, so "TEMPLATE_Weight" writes the
              // template label, a line break and "Weight".
              string templateName = header.Substring(9, header.Length - 9);
              xls.WriteCell(csLocalization.GetText("VALUE_TEMPLATE") + "\n" + templateName);
            }
            break;
        }
      }
    }
  }
}
