/*
 * Builds the two header rows of the part report sheet from an ordered list of field keys and a set
 * of per-field selection flags. The first pass writes a group row. In that row most selected
 * fields only advance past their column. Assembly number, the geometry and bolt fields, and
 * user-defined and template fields get a group caption instead. The second pass starts with the
 * caller's caption, then writes each selected field's localized caption, or for UDA_ and Template_
 * keys the key text after its prefix. Both passes test the same conditions in the same order, so
 * each selected key makes exactly one writer call per row.
 */
using pelnovel;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Tekla.Structures.Dialog;
using Tekla.Structures.Model;
using Tekla.Structures;
using Tekla.Structures.Datatype;
using System.Data.SQLite;
using System.Data.SQLite;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        /// <summary>
        /// Writes the two header rows of the part report
        /// </summary>
        /// <param name="writer">Sheet writer of the report</param>
        /// <param name="list">Ordered field keys of the report</param>
        /// <param name="hp">Selected header fields</param>
        /// <param name="includeGeometryMode">Whether the geometry and bolt fields are written</param>
        /// <param name="header">Caption of the first cell in the second header row</param>
        private int WriteHeaderFields(ExcelSheetWriter writer, List<string> list, PartHeader hp, bool includeGeometryMode, string header)
        {
            // Counts the UDA and template columns met in the first pass; it becomes the method's
            // result, with one more added at the end when geometry mode is on.
            int x = 0;
            // Skips the first column of the group row, the one the second row fills with the
            // header caption, so field columns start one to the right in both rows.
            writer.NextColumn();
            // Group row pass: each selected key takes one writer call, either a plain skip or a
            // bold right-aligned group caption, while keys whose flag is off get no call at all.
            for(int n = 0; n < list.Count; n++)
            {
                switch(list[n])
                {
                    // Part ID has no group caption; its column is only skipped here and receives
                    // its caption in the second row.
                    case "ID":
                        if(hp.partsId)
                            writer.NextColumn();
                        break;
                    // Object type gets no caption in either row; it is skipped here and skipped
                    // again in the second pass.
                    case "OBJECT_TYPE":
                        if(hp.originNew)
                            writer.NextColumn();
                        break;
                    // Assembly number is the first of the fields that carry a group caption in
                    // this row.
                    case "ASSEMBLY_NUMBER":
                        if(hp.assemblyNumber)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_f_1"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    case "PHASE":
                        if(hp.phase)
                            writer.NextColumn();
                        break;
                    case "PROFILE":
                        if(hp.profile)
                            writer.NextColumn();
                        break;
                    case "MATERIAL":
                        if(hp.material)
                            writer.NextColumn();
                        break;
                    case "LENGTH":
                        if(hp.length)
                            writer.NextColumn();
                        break;
                    case "WEIGHT":
                        if(hp.weight)
                            writer.NextColumn();
                        break;
                    case "VOLUME":
                        if(hp.volume)
                            writer.NextColumn();
                        break;
                    case "SURFACE_AREA":
                        if(hp.area)
                            writer.NextColumn();
                        break;
                    case "NAME":
                        if(hp.name)
                            writer.NextColumn();
                        break;
                    case "FINISH":
                        if(hp.finish)
                            writer.NextColumn();
                        break;
                    case "USER_CLASS":
                        if(hp.classNumber)
                            writer.NextColumn();
                        break;
                    // The geometry and bolt fields need both their own flag and
                    // includeGeometryMode; with the mode off they get no writer call even when
                    // selected.
                    case "REFERENCE_LINE":
                        if(hp.referenceLine && includeGeometryMode)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_13"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    case "GEOMETRY_LOCAL":
                        if(hp.geometryLocal && includeGeometryMode)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_13_1"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    // Local and global geometry share the same group caption text.
                    case "GEOMETRY_GLOBAL":
                        if(hp.geometryGlobal && includeGeometryMode)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_13_1"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    case "THIS_BOLTS_CHANGED":
                        if(hp.boltsChanged && includeGeometryMode)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_14"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    // Keys not matched above are tested for the two prefixes; any other key is
                    // dropped and gets no writer call.
                    default:
                        // The UDA_ test upper-cases the key, so uda_ or Uda_ also match, while the
                        // Template_ test below is case-sensitive; a key is tried as UDA first.
                        if(hp.uda && list[n].ToUpper().StartsWith("UDA_"))
                        {
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_30"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                            // Each UDA or template column adds one to the result here; the second
                            // pass does not count them again.
                            x++;
                        }
                        else if(hp.template && list[n].StartsWith("Template_"))
                        {
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_31"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                            x++;
                        }
                        break;
                }
            }
            // Moves to the field caption row; the header text goes into the column skipped at the
            // start of the first pass.
            writer.NextRow();
            // The caller's caption is written with WriteCell rather than WriteHighlightedCell, in
            // the same right-aligned bold style.
            writer.WriteCell(header, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });

            // Caption pass over the same list with the same conditions as the first pass, which
            // keeps each caption under its group cell.
            for(int i = 0; i < list.Count; i++)
            {
                switch(list[i])
                {
                    case "ID":
                        // ID gets its caption only here; its group cell above was left empty.
                        if(hp.partsId)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_1"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    case "OBJECT_TYPE":
                        // Object type again only advances, leaving its caption cell empty.
                        if(hp.originNew)
                            writer.NextColumn();
                        break;
                    case "ASSEMBLY_NUMBER":
                        if(hp.assemblyNumber)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_3"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    case "PHASE":
                        if(hp.phase)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_4"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    case "PROFILE":
                        if(hp.profile)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_5"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    case "MATERIAL":
                        if(hp.material)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_6"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    case "LENGTH":
                        if(hp.length)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_7"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    case "WEIGHT":
                        if(hp.weight)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_8"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    case "VOLUME":
                        if(hp.volume)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_9"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    case "SURFACE_AREA":
                        if(hp.area)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_10"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    case "NAME":
                        if(hp.name)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_11"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    case "FINISH":
                        if(hp.finish)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_12"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    case "USER_CLASS":
                        if(hp.classNumber)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_28"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    case "REFERENCE_LINE":
                        // Same two-condition rule as in the group row, so a geometry caption
                        // appears only where a group caption was written above it.
                        if(hp.referenceLine && includeGeometryMode)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_40"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    case "GEOMETRY_LOCAL":
                        if(hp.geometryLocal && includeGeometryMode)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_geoml"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    case "GEOMETRY_GLOBAL":
                        if(hp.geometryGlobal && includeGeometryMode)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_geomg"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    case "THIS_BOLTS_CHANGED":
                        if(hp.boltsChanged && includeGeometryMode)
                            writer.WriteHighlightedCell(csLocalization.GetText("t_report_part_45"), true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        break;
                    default:
                        if(hp.uda && list[i].ToUpper().StartsWith("UDA_"))
                        {
                            // Drops the four-character prefix whatever its case, so the key
                            // UDA_COMMENT is captioned COMMENT.
                            string s = list[i].Substring(4);
                            writer.WriteHighlightedCell(s, true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        }
                        else if(hp.template && list[i].StartsWith("Template_"))
                        {
                            // Drops the nine characters of Template_, so the key Template_WEIGHT
                            // is captioned WEIGHT.
                            string s = list[i].Substring(9);
                            writer.WriteHighlightedCell(s, true, new ExcelSheetWriter.CellStyle[] { ExcelSheetWriter.CellStyle.Right, ExcelSheetWriter.CellStyle.Bold });
                        }
                        break;
                }
            }
            // Geometry mode adds one to the result whether or not any geometry field was selected.
            // Example: keys UDA_A, Template_B and PROFILE, with uda, template and profile selected
            // and geometry mode on, give 1 + 1 + 1 = 3.
            if(includeGeometryMode == true)
                x++;
            return x;
        }
    }
}
