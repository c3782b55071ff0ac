/*
 * Builds the body of a revision comparison report as comma-separated text lines, one line per
 * group of element ids. AppendHeaderLines extends the header line with column labels. ClassifyIds
 * places each id in exactly one of sixteen lists of an ItemSelection, chosen by whether the id
 * appears in four form-level collections. BuildHeaderRow writes a summary line for a whole
 * RevisionGroup and records its ids on the last ExportedRows entry. WriteBucketRows then walks the
 * non-empty lists in a fixed order and calls QueryAndWriteRow for each one. QueryAndWriteRow reads
 * the two stored records for one id from the SQLite connection, compares them column by column in
 * _headerList order, writes the line, and appends a ReportItem to changedItems.
 */
using System;
using System.IO;
using System.Linq;
using System.Data.SQLite;
using System.Windows;
using System.Windows.Forms;
using System.Collections.Generic;
using Tekla.Structures.Dialog;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;

namespace GarbeTia
{
    public partial class MainForm : ApplicationFormBase
    {
        // 제목 작성
        private void AppendHeaderLines(AssemblyHeader _header, List<string> _headerList, ref string _new_line)
        {
            new RevisionReportParser(this);

            // 공통제목
            string comm_header = string.Empty;

            // Each selected name is first passed to ExecuteQueryLogged with "Header" and then
            // framed by a comma on each side, so names A and B give ",A,,B,". An empty
            // selectedNames leaves comm_header empty. The result is only added further down, and
            // the labels are appended to the caller's _new_line rather than replacing it.
            foreach (string item in selectedNames)
            {
                string _comm = item;
                ExecuteQueryLogged("Header", _comm);
                comm_header = comm_header + "," + _comm + ",";
            }

            // Template 별로 작성
            for (int i = 0; i < _headerList.Count; i++)
            {
                // Labels come out in _headerList order, not in the order of the cases. Only the
                // eight headers handled in this switch produce a label, so id, origin, moved,
                // changed, weld, bolt, count and any other entry add nothing to this line.
                var item = _headerList[i];

                switch (item)
                {
                    case AssemblyHeader.checkPointNameAttHeader:
                        // Name, position type, prefix and start number labels depend on their
                        // AssemblyHeader flag. The length, weight, volume and profile labels below
                        // are written no matter which flags are set.
                        if (_header.name) _new_line += AssemblyHeader.checkPointNameAttHeader + ",";
                        break;

                    case AssemblyHeader.checkPointPosTypeHeader:
                        if (_header.posNumber) _new_line += AssemblyHeader.checkPointPosTypeHeader + ",";
                        break;

                    case AssemblyHeader.checkPointPrefixHeader:
                        if (_header.prefix) _new_line += AssemblyHeader.checkPointPrefixHeader + ",";
                        break;

                    case AssemblyHeader.checkPointStartNoHeader:
                        if (_header.startNumber) _new_line += AssemblyHeader.checkPointStartNoHeader + ",";
                        break;

                    case AssemblyHeader.checkPointLengthHeader:
                        _new_line += AssemblyHeader.checkPointLengthHeader + ",";
                        break;

                    case AssemblyHeader.checkPointWeightHeader:
                        _new_line += AssemblyHeader.checkPointWeightHeader + ",";
                        break;

                    case AssemblyHeader.checkPointVolumeHeader:
                        _new_line += AssemblyHeader.checkPointVolumeHeader + ",";
                        break;

                    case AssemblyHeader.checkPointProfileHeader:
                        _new_line += AssemblyHeader.checkPointProfileHeader + ",";
                        break;
                }
            }

            // 변경이력
            if (_header.uda || _header.template)
            {
                // comm_header already carries its own leading and trailing commas, so no separator
                // is added here. When both uda and template are false, the selected names never
                // reach the header line.
                _new_line += comm_header;
            }

            // Revision 제목 확인
            _new_line += AssemblyHeader.checkLastRevisionHeader + ",";
        }

        // 상태 정리
        private void ClassifyId(int _id, ItemSelection _rev)
        {
            // The four flags are tested in this order: membership in LineCounts, then in
            // PositionIds or PartCounts, then in AssemblyIds, then in SelectedIds. WriteBucketRows
            // passes back the same pattern, in the same order, as the _moved, _changed,
            // _weldChanged and _boltChanged arguments of QueryAndWriteRow.
            bool _moved = LineCounts.Contains(_id);
            bool _changed = PositionIds.Contains(_id) || PartCounts.Contains(_id);
            bool _weldChanged = AssemblyIds.Contains(_id);
            bool _boltChanged = SelectedIds.Contains(_id);

            // The sixteen branches cover every true/false combination of the four flags once each,
            // so every id lands in exactly one list of _rev. For example, an id found only in
            // LineCounts and AssemblyHeader-independent AssemblyIds, the pattern true, false,
            // true, false, goes to ProfileIds.
            if (_moved && _changed && _weldChanged && _boltChanged)
            {
                _rev.ReinforcementIds.Add(_id);
            }
            else if (_moved == false && _changed == false && _weldChanged == false && _boltChanged == false)
            {
                // None of the four collections contains the id. These ids end up in ObjectIds,
                // which is the last list WriteBucketRows writes.
                _rev.ObjectIds.Add(_id);
            }
            else if (_moved && _changed == false && _weldChanged == false && _boltChanged == false)
            {
                _rev.PartIds.Add(_id);
            }
            else if (_moved && _changed == false && _weldChanged && _boltChanged == false)
            {
                _rev.ProfileIds.Add(_id);
            }
            else if (_moved && _changed == false && _weldChanged && _boltChanged)
            {
                _rev.MaterialIds.Add(_id);
            }
            else if (_moved && _changed == false && _weldChanged == false && _boltChanged)
            {
                _rev.GradeIds.Add(_id);
            }
            else if (_moved && _changed && _weldChanged == false && _boltChanged == false)
            {
                _rev.BoltIds.Add(_id);
            }
            else if (_moved && _changed && _weldChanged && _boltChanged == false)
            {
                _rev.WeldIds.Add(_id);
            }
            else if (_moved && _changed && _weldChanged == false && _boltChanged)
            {
                _rev.ComponentIds.Add(_id);
            }
            else if (_moved == false && _changed && _weldChanged == false && _boltChanged == false)
            {
                // Not being in LineCounts but being in PositionIds or PartCounts is enough for
                // CountIds. An id found in both PositionIds and PartCounts is treated the same as
                // one found in only one of them.
                _rev.CountIds.Add(_id);
            }
            else if (_moved == false && _changed && _weldChanged && _boltChanged == false)
            {
                _rev.LevelIds.Add(_id);
            }
            else if (_moved == false && _changed && _weldChanged && _boltChanged)
            {
                _rev.GridIds.Add(_id);
            }
            else if (_moved == false && _changed && _weldChanged == false && _boltChanged)
            {
                _rev.ZoneIds.Add(_id);
            }
            else if (_moved == false && _changed == false && _weldChanged && _boltChanged == false)
            {
                _rev.SystemIds.Add(_id);
            }
            else if (_moved == false && _changed == false && _weldChanged && _boltChanged)
            {
                _rev.ErrorIds.Add(_id);
            }
            else if (_moved == false && _changed == false && _weldChanged == false && _boltChanged)
            {
                _rev.WarningIds.Add(_id);
            }

        }

        // 상태 정리
        private void ClassifyIds(List<int> _list, ref ItemSelection _rev)
        {
            // Each entry of _list is classified in order. An empty list leaves _rev untouched, and
            // a repeated id is handed to ClassifyId again each time it occurs.
            for (int i = 0; i < _list.Count; i++)
            {
                int alist = _list[i];

                ClassifyId(alist, _rev);
            }

        }

        /// <summary>
        /// Writes the summary line for a whole RevisionGroup. Only three cells carry data: the id
        /// list, a localized label under position type, and the id count. Every other enabled
        /// column becomes an empty cell. When RowIds is empty, nothing is written and ExportedRows
        /// is not touched, not even with a blank line. _status, _count, _rv and _countAssem are not
        /// read here.
        /// </summary>
        private void BuildHeaderRow(ref StreamWriter _wr, AssemblyHeader _header, List<string> _headerList, RevisionGroup _data,
            string _status, List<int> _count, ref List<int> _rv, ref int _countAssem)
        {
            int rv_count = _data.RowIds.Count;

            if (rv_count > 0)
            {
                // ExportedRows must already hold at least one entry, because index Count - 1 is
                // read here and written back at the end of this block.
                ReportItem _at = ExportedRows[ExportedRows.Count - 1];
                string _new_line = string.Empty;

                // 우선 Sort
                _data.RowIds.Sort();
                // RowIds is sorted in place before being appended. The ids therefore appear in
                // ascending order both in the tj list of the exported entry and in the Id cell
                // built below, and the caller's RevisionGroup keeps the sorted order afterwards.
                _at.tj.AddRange(_data.RowIds);

                for (int k = 0; k < _headerList.Count; k++)
                {
                    string _filter = _headerList[k];

                    switch (_filter)
                    {
                        case AssemblyHeader.checkPointIdHeader:
                            if (_header.id)
                            {
                                string _id = string.Empty;

                                // The ids are joined with " ㅣ " between them and no separator
                                // after the last one. For example, RowIds [12, 3, 7] is sorted to
                                // [3, 7, 12] and gives the cell "3 ㅣ 7 ㅣ 12".
                                for (int j = 0; j < _data.RowIds.Count; j++)
                                {
                                    _id = _id + _data.RowIds[j];

                                    if (j != _data.RowIds.Count - 1)
                                    { _id += " ㅣ "; }
                                }

                                _new_line = _new_line + _id + ",";
                            }
                            break;

                        case AssemblyHeader.checkPointOriginHeader:
                            // An enabled origin flag, like the name, prefix, start number, moved,
                            // changed, weld and bolt flags below, only reserves an empty cell on
                            // this line. A disabled flag leaves out the cell entirely.
                            if (_header.newOrigin) _new_line = _new_line + ",";
                            break;

                        case AssemblyHeader.checkPointNameAttHeader:
                            if (_header.name) _new_line = _new_line + ",";
                            break;

                        case AssemblyHeader.checkPointPosTypeHeader:
                            // On the summary line, the position type cell holds fixed localized
                            // text taken from csLocalization rather than a value from the group.
                            if (_header.posNumber) _new_line = _new_line + csLocalization.GetText("TABLE_Ew_AS_PanelWeight") + ",";
                            break;

                        case AssemblyHeader.checkPointPrefixHeader:
                            if (_header.prefix) _new_line = _new_line + ",";
                            break;

                        case AssemblyHeader.checkPointStartNoHeader:
                            if (_header.startNumber) _new_line = _new_line + ",";
                            break;

                        case AssemblyHeader.checkPointMovedHeader:
                            if (_header.moved) _new_line = _new_line + ",";
                            break;

                        case AssemblyHeader.checkPointChangedHeader:
                            if (_header.changed) _new_line = _new_line + ",";
                            break;

                        case AssemblyHeader.checkPointWeldHeader:
                            if (_header.weldChanged) _new_line = _new_line + ",";
                            break;

                        case AssemblyHeader.checkPointBoltHeader:
                            if (_header.boltChanged) _new_line = _new_line + ",";
                            break;

                        case AssemblyHeader.checkPointCountHeader:
                            // The count cell is the number of ids in the group. For example, three
                            // ids give "3,".
                            if (_header.assemblyCount) _new_line = _new_line + _data.RowIds.Count + ",";
                            break;

                        case AssemblyHeader.checkPointLengthHeader:
                            // The length, weight, volume and profile cells are always emitted,
                            // even empty, just as AppendHeaderLines always writes those four
                            // labels.
                            _new_line = _new_line + ",";
                            break;

                        case AssemblyHeader.checkPointWeightHeader:
                            _new_line = _new_line + ",";
                            break;

                        case AssemblyHeader.checkPointVolumeHeader:
                            _new_line = _new_line + ",";
                            break;

                        case AssemblyHeader.checkPointProfileHeader:
                            _new_line = _new_line + ",";
                            break;

                        default:
                            // && binds tighter than ||, so an empty cell is added in two cases.
                            // The first is when uda is on and the header starts with UDA_ in any
                            // letter case, since only the header is upper-cased. The second is
                            // when template is on and the header starts with Weight\ with exact
                            // case.
                            if (_header.uda && _headerList[k].ToUpper().StartsWith(@"UDA_") ||
                               _header.template && _headerList[k].StartsWith(@"Weight\"))
                            {
                                _new_line = _new_line + ",";
                            }
                            break;
                    }
                }

                // The entry updated with the group's ids is stored back in the last slot of
                // ExportedRows.
                ExportedRows[ExportedRows.Count - 1] = _at;

                // 파일 저장
                if (_wr != null)
                {
                    // With a null writer the line is simply not written. The ExportedRows update
                    // above still happens.
                    _wr.WriteLine(_new_line);
                }
            }
        }

        // 정리
        private void WriteBucketRows(ref StreamWriter _wr, AssemblyHeader _header, List<string> _headerList, RevisionGroup _data,
            string _status, List<int> _count, ref List<int> _rv, ref int _countAssem, ItemSelection _sel, RevisionReportParser _parser)
        {
            // Each non-empty list gets one line through QueryAndWriteRow, and this fixed order
            // sets the order of both the file lines and changedItems. The four booleans repeat the
            // membership pattern that put ids into that list in ClassifyId; for example, PartIds
            // came from true, false, false, false. Empty lists produce no line and no ReportItem.
            if (_sel.PartIds.Count > 0)
            {
                QueryAndWriteRow(_sel.PartIds, ref _wr, _header, _headerList, _data, _status, _count, ref _countAssem, true, false, false, false, _parser);
            }

            if (_sel.BoltIds.Count > 0)
            {
                // BoltIds, WeldIds, ReinforcementIds and ComponentIds share the first two flags
                // true. They differ only in the last two flags, which match the weld and bolt
                // membership tested in ClassifyId.
                QueryAndWriteRow(_sel.BoltIds, ref _wr, _header, _headerList, _data, _status, _count, ref _countAssem, true, true, false, false, _parser);
            }

            if (_sel.WeldIds.Count > 0)
            {
                QueryAndWriteRow(_sel.WeldIds, ref _wr, _header, _headerList, _data, _status, _count, ref _countAssem, true, true, true, false, _parser);
            }

            if (_sel.ReinforcementIds.Count > 0)
            {
                QueryAndWriteRow(_sel.ReinforcementIds, ref _wr, _header, _headerList, _data, _status, _count, ref _countAssem, true, true, true, true, _parser);
            }

            if (_sel.ComponentIds.Count > 0)
            {
                QueryAndWriteRow(_sel.ComponentIds, ref _wr, _header, _headerList, _data, _status, _count, ref _countAssem, true, true, false, true, _parser);
            }

            if (_sel.ProfileIds.Count > 0)
            {
                QueryAndWriteRow(_sel.ProfileIds, ref _wr, _header, _headerList, _data, _status, _count, ref _countAssem, true, false, true, false, _parser);
            }

            if (_sel.MaterialIds.Count > 0)
            {
                QueryAndWriteRow(_sel.MaterialIds, ref _wr, _header, _headerList, _data, _status, _count, ref _countAssem, true, false, true, true, _parser);
            }

            if (_sel.GradeIds.Count > 0)
            {
                QueryAndWriteRow(_sel.GradeIds, ref _wr, _header, _headerList, _data, _status, _count, ref _countAssem, true, false, false, true, _parser);
            }

            if (_sel.CountIds.Count > 0)
            {
                // From CountIds onward, every list comes from ids that were not in LineCounts, so
                // the first flag passed is false.
                QueryAndWriteRow(_sel.CountIds, ref _wr, _header, _headerList, _data, _status, _count, ref _countAssem, false, true, false, false, _parser);
            }

            if (_sel.LevelIds.Count > 0)
            {
                QueryAndWriteRow(_sel.LevelIds, ref _wr, _header, _headerList, _data, _status, _count, ref _countAssem, false, true, true, false, _parser);
            }

            if (_sel.GridIds.Count > 0)
            {
                QueryAndWriteRow(_sel.GridIds, ref _wr, _header, _headerList, _data, _status, _count, ref _countAssem, false, true, true, true, _parser);
            }

            if (_sel.ZoneIds.Count > 0)
            {
                QueryAndWriteRow(_sel.ZoneIds, ref _wr, _header, _headerList, _data, _status, _count, ref _countAssem, false, true, false, true, _parser);
            }

            if (_sel.SystemIds.Count > 0)
            {
                QueryAndWriteRow(_sel.SystemIds, ref _wr, _header, _headerList, _data, _status, _count, ref _countAssem, false, false, true, false, _parser);
            }

            if (_sel.ErrorIds.Count > 0)
            {
                QueryAndWriteRow(_sel.ErrorIds, ref _wr, _header, _headerList, _data, _status, _count, ref _countAssem, false, false, true, true, _parser);
            }

            if (_sel.WarningIds.Count > 0)
            {
                QueryAndWriteRow(_sel.WarningIds, ref _wr, _header, _headerList, _data, _status, _count, ref _countAssem, false, false, false, true, _parser);
            }

            if (_sel.ObjectIds.Count > 0)
            {
                // ObjectIds holds ids found in none of the four collections, so all four flags are
                // false and every status cell gets the unchanged label.
                QueryAndWriteRow(_sel.ObjectIds, ref _wr, _header, _headerList, _data, _status, _count, ref _countAssem, false, false, false, false, _parser);
            }
        }

        /// <summary>
        /// Produces one report line and one ReportItem for a list of ids. The data comes from the
        /// records of a single id, and the line's Id and count cells describe the whole list. ti
        /// collects the new values in the order they are visited, and tj gets the sorted ids.
        /// Nothing is written and changedItems is not touched unless at least two records come
        /// back.
        /// </summary>
        private void QueryAndWriteRow(List<int> _rv, ref StreamWriter _wr, AssemblyHeader _header, List<string> _headerList, RevisionGroup _data,
            string _status, List<int> _count, ref int _countAssem, bool _moved, bool _changed, bool _weldChanged, bool _boltChanged, RevisionReportParser _parser)
        {
            // A double quote marks a cell whose old and new values differ. Unchanged cells are
            // written bare. The comma ends every cell, so each line also ends with a comma.
            string txt_f_delimiter = "\"";
            string txt_f_del = ",";
            string txt_no_item = " ㅣ ";

            SQLiteCommand cmd = new SQLiteCommand();
            cmd.Connection = dbConnection;
            // The table name is taken from _status. CW and PW are the _count entries at the
            // indices selected in rightListBox and leftListBox. Id is _rv[0], read before _rv is
            // sorted below, so the first id added to the list is the only one queried.
            cmd.CommandText = "SELECT * From " + _status + " Where CW=" + _count[GetListBoxSelectedIndex(rightListBox)].ToString() + " And PW=" + _count[GetListBoxSelectedIndex(leftListBox)].ToString() + " And Id=" + _rv[0];

            ReportItem _item = new ReportItem();
            List<object> list = new List<object>();

            try
            {
                // Every field of every returned record is stored as a string, in the table's
                // column order, and one list is made per record.
                SQLiteDataReader reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    List<string> row = new List<string>();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        row.Add(reader[i].ToString());
                    }
                    list.Add(row);
                }
                reader.Close();
            }
            catch (Exception ex) { System.Windows.Forms.MessageBox.Show(ex.ToString()); }

            // When the query throws, the exception text is shown in a message box and execution
            // continues with the rows read so far. With fewer than two rows, nothing is output.
            // The first record returned is taken as the old one and the second as the new one; any
            // further records are ignored.
            if (list.Count > 1)
            {

                List<string> old_data = list[0] as List<string>;
                List<string> new_data = list[1] as List<string>;
                string txt_data = string.Empty;

                // count_date is the column cursor shared by both records. Column 0 is always
                // compared, and each header that reads data advances it by one. The table's
                // remaining columns must therefore follow the same order as those headers. A
                // mismatch shifts every later value, and too few columns throws an
                // ArgumentOutOfRangeException.
                int count_date = 0;

                if (old_data[count_date] != new_data[count_date])
                {
                    string txt_data_Moved = "\"" + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_19") + "\"";
                    // When column 0 differs, one cell holds three parts: the new value in quotes,
                    // then the localized label in quotes, then the old value. For example, old B1
                    // and new B2 give "B2", the quoted label and B1 run together, followed by a
                    // comma.
                    txt_data = txt_data + txt_f_delimiter + new_data[count_date] + txt_f_delimiter + txt_data_Moved + old_data[count_date] + txt_f_del;
                    _item.ti.Add(new_data[count_date]);
                }
                else
                {
                    txt_data = txt_data + new_data[count_date] + txt_f_del;
                    _item.ti.Add(new_data[count_date]);
                }
                count_date++;
                // The caller's list is sorted in place. This happens after the query, so it does
                // not change which id was read.
                _rv.Sort();
                _item.tj.AddRange(_rv);
                for (int i = 0; i < _headerList.Count; i++)
                {
                    string header = _headerList[i];

                    switch (header)
                    {
                        case AssemblyHeader.checkPointIdHeader: 
                            if (_header.id)
                            {
                                string _no_item = string.Empty;

                                // The Id cell lists every id of the list, sorted and joined with "
                                // ㅣ ". For example, [9, 4] becomes "4 ㅣ 9".
                                for (int j = 0; j < _rv.Count; j++)
                                {
                                    _no_item = _no_item + _rv[j];

                                    if (j != _rv.Count - 1)
                                    { _no_item += txt_no_item; }
                                }

                                txt_data = txt_data + _no_item + txt_f_del;
                            }
                            break;

                        case AssemblyHeader.checkPointOriginHeader:
                            // The origin cell is always empty and reads no column, so count_date
                            // does not move.
                            if (_header.newOrigin)
                                txt_data = txt_data + txt_f_del;
                            break;

                        case AssemblyHeader.checkPointNameAttHeader:
                            if (_header.name)
                            {
                                // Name, prefix and start number read a column only when their flag
                                // is on. A disabled flag neither writes a cell nor advances
                                // count_date, which keeps the later columns aligned with the
                                // enabled headers.
                                if (old_data[count_date] != new_data[count_date])
                                {
                                    txt_data = txt_data + txt_f_delimiter + new_data[count_date] + txt_f_delimiter + txt_f_del;
                                    _item.ti.Add(new_data[count_date]);
                                }
                                else
                                {
                                    txt_data = txt_data + new_data[count_date] + txt_f_del;
                                    _item.ti.Add(new_data[count_date]);
                                }
                                count_date++;
                            }
                            break;

                        case AssemblyHeader.checkPointPrefixHeader:
                            if (_header.prefix)
                            {
                                if (old_data[count_date] != new_data[count_date])
                                {
                                    txt_data = txt_data + txt_f_delimiter + new_data[count_date] + txt_f_delimiter + txt_f_del;
                                    _item.ti.Add(new_data[count_date]);
                                }
                                else
                                {
                                    txt_data = txt_data + new_data[count_date] + txt_f_del;
                                    _item.ti.Add(new_data[count_date]);
                                }
                                count_date++;
                            }
                            break;

                        case AssemblyHeader.checkPointStartNoHeader:
                            if (_header.startNumber)
                            {
                                if (old_data[count_date] != new_data[count_date])
                                {
                                    txt_data = txt_data + txt_f_delimiter + new_data[count_date] + txt_f_delimiter + txt_f_del;
                                    _item.ti.Add(new_data[count_date]);
                                }
                                else
                                {
                                    txt_data = txt_data + new_data[count_date] + txt_f_del;
                                    _item.ti.Add(new_data[count_date]);
                                }
                                count_date++;
                            }
                            break;

                        case AssemblyHeader.checkPointMovedHeader:
                            if (_header.moved)
                            {
                                // The moved, changed, weld and bolt cells come from the list flags
                                // rather than the database. They read no column. A true flag
                                // writes one localized label in quotes, and a false flag writes
                                // the other label bare.
                                if (_moved == true)
                                {
                                    txt_data = txt_data + txt_f_delimiter + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_07") + txt_f_delimiter + txt_f_del;
                                    _item.ti.Add(csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_07"));
                                }
                                else
                                {
                                    txt_data = txt_data + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_04") + txt_f_del;
                                    _item.ti.Add(csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_04"));
                                }
                            }
                            break;

                        case AssemblyHeader.checkPointChangedHeader:
                            if (_header.changed)
                            {
                                if (_changed == true)
                                {
                                    txt_data = txt_data + txt_f_delimiter + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_07") + txt_f_delimiter + txt_f_del;
                                    _item.ti.Add(csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_07"));
                                }
                                else
                                {
                                    txt_data = txt_data + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_04") + txt_f_del;
                                    _item.ti.Add(csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_04"));
                                }
                            }
                            break;

                        case AssemblyHeader.checkPointWeldHeader:
                            if (_header.weldChanged)
                            {
                                if (_weldChanged == true)
                                {
                                    txt_data = txt_data + txt_f_delimiter + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_07") + txt_f_delimiter + txt_f_del;
                                    _item.ti.Add(csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_07"));
                                }
                                else
                                {
                                    txt_data = txt_data + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_04") + txt_f_del;
                                    _item.ti.Add(csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_04"));
                                }
                            }
                            break;

                        case AssemblyHeader.checkPointBoltHeader:
                            if (_header.boltChanged)
                            {
                                if (_boltChanged == true)
                                {
                                    txt_data = txt_data + txt_f_delimiter + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_07") + txt_f_delimiter + txt_f_del;
                                    _item.ti.Add(csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_07"));
                                }
                                else
                                {
                                    txt_data = txt_data + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_04") + txt_f_del;
                                    _item.ti.Add(csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_04"));
                                }
                            }
                            break;

                        case AssemblyHeader.checkPointCountHeader:
                            if (_header.assemblyCount)
                            {
                                // The count cell is the size of the list, and it is also added to
                                // the caller's running total. For example, lists of 3 and 2 ids
                                // raise _countAssem by 5 when the count header is enabled.
                                txt_data = txt_data + _rv.Count + txt_f_del;
                                _countAssem = _countAssem + _rv.Count;
                            }
                            break;

                        case AssemblyHeader.checkPointLengthHeader:
                            {
                                // With the advanced option checked, the cell shows the new value
                                // formatted by FormatRoundedValue with this column's unit and
                                // decimal setting, quoted when it changed. Otherwise the cell
                                // shows only the changed or unchanged label. In both cases the raw
                                // new value goes into ti and the column is consumed.
                                if (advancedCheckBox.Checked == true)
                                {
                                    if (old_data[count_date] != new_data[count_date])
                                    {
                                        txt_data = string.Concat(new object[]
                                        {
                                            txt_data,
                                            txt_f_delimiter,
                                            _parser.FormatRoundedValue(_header.lengthUnit, new_data[count_date].ToString(), _header.lengthDec),
                                            txt_f_delimiter,
                                            txt_f_del
                                        });
                                    }
                                    else
                                    {
                                        // Only the new value is formatted. The old value is used
                                        // only for the comparison and never appears in the cell.
                                        txt_data = txt_data + _parser.FormatRoundedValue(_header.lengthUnit, new_data[count_date].ToString(), _header.lengthDec) + txt_f_del;
                                    }
                                }
                                else
                                {
                                    if (old_data[count_date] != new_data[count_date])
                                    {
                                        txt_data = txt_data + txt_f_delimiter + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_07") + txt_f_delimiter + txt_f_del;
                                    }
                                    else
                                    {
                                        txt_data = txt_data + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_04") + txt_f_del;
                                    }
                                }
                                _item.ti.Add(new_data[count_date]);
                                count_date++;
                            }
                            break;

                        case AssemblyHeader.checkPointWeightHeader:
                            {
                                // Weight follows the same rules as length, using weightUnit and
                                // weightDec from the header settings.
                                if (advancedCheckBox.Checked == true)
                                {
                                    if (old_data[count_date] != new_data[count_date])
                                    {
                                        txt_data = string.Concat(new object[]
                                        {
                                            txt_data,
                                            txt_f_delimiter,
                                            _parser.FormatRoundedValue(_header.weightUnit, new_data[count_date].ToString(), _header.weightDec),
                                            txt_f_delimiter,
                                            txt_f_del
                                        });
                                    }
                                    else
                                    {
                                        txt_data = txt_data + _parser.FormatRoundedValue(_header.weightUnit, new_data[count_date].ToString(), _header.weightDec) + txt_f_del;
                                    }
                                }
                                else
                                {
                                    if (old_data[count_date] != new_data[count_date])
                                    {
                                        txt_data = txt_data + txt_f_delimiter + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_07") + txt_f_delimiter + txt_f_del;
                                    }
                                    else
                                    {
                                        txt_data = txt_data + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_04") + txt_f_del;
                                    }
                                }
                                _item.ti.Add(new_data[count_date]);
                                count_date++;
                            }
                            break;

                        case AssemblyHeader.checkPointVolumeHeader:
                            {
                                // Volume follows the same rules as length, using volumeUnit and
                                // volumeDec from the header settings.
                                if (advancedCheckBox.Checked == true)
                                {
                                    if (old_data[count_date] != new_data[count_date])
                                    {
                                        txt_data = string.Concat(new object[]
                                        {
                                            txt_data,
                                            txt_f_delimiter,
                                            _parser.FormatRoundedValue(_header.volumeUnit, new_data[count_date].ToString(), _header.volumeDec),
                                            txt_f_delimiter,
                                            txt_f_del
                                        });
                                    }
                                    else
                                    {
                                        txt_data = txt_data + _parser.FormatRoundedValue(_header.volumeUnit, new_data[count_date].ToString(), _header.volumeDec) + txt_f_del;
                                    }
                                }
                                else
                                {
                                    if (old_data[count_date] != new_data[count_date])
                                    {
                                        txt_data = txt_data + txt_f_delimiter + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_07") + txt_f_delimiter + txt_f_del;
                                    }
                                    else
                                    {
                                        txt_data = txt_data + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_04") + txt_f_del;
                                    }
                                }
                                _item.ti.Add(new_data[count_date]);
                                count_date++;
                            }
                            break;

                        case AssemblyHeader.checkPointProfileHeader:
                            {
                                // Profile follows the same advanced and plain branches, but the
                                // new value is written as stored, without FormatRoundedValue.
                                if (advancedCheckBox.Checked == true)
                                {
                                    if (old_data[count_date] != new_data[count_date])
                                    {
                                        txt_data = string.Concat(new object[]
                                        {
                                            txt_data,
                                            txt_f_delimiter,
                                            new_data[count_date],
                                            txt_f_delimiter,
                                            txt_f_del
                                        });
                                    }
                                    else
                                    {
                                        txt_data = txt_data + new_data[count_date] + txt_f_del;
                                    }
                                }
                                else
                                {
                                    if (old_data[count_date] != new_data[count_date])
                                    {
                                        txt_data = txt_data + txt_f_delimiter + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_07") + txt_f_delimiter + txt_f_del;
                                    }
                                    else
                                    {
                                        txt_data = txt_data + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_04") + txt_f_del;
                                    }
                                }
                                _item.ti.Add(new_data[count_date]);
                                count_date++;
                            }
                            break;

                        default:
                            // UDA Report 
                            if (_header.uda && header.ToUpper().StartsWith(@"UDA_"))
                            {
                                // A UDA_ column, matched in any letter case, always shows its raw
                                // new value, whatever the advanced option, and is quoted when it
                                // differs from the old value.
                                if (old_data[count_date] != new_data[count_date])
                                {
                                    txt_data = string.Concat(new object[]
                                    {
                                        txt_data,
                                        txt_f_delimiter,
                                        new_data[count_date],
                                        txt_f_delimiter,
                                        txt_f_del
                                    });
                                    _item.ti.Add(new_data[count_date]);
                                }
                                else
                                {
                                    txt_data = txt_data + new_data[count_date] + txt_f_del;
                                    _item.ti.Add(new_data[count_date]);
                                }
                                count_date++;
                            }
                            // Template Report 
                            else if (_header.template && header.StartsWith(@"Weight\"))
                            {
                                // A Weight\ template column shows the raw value only in advanced
                                // mode. Without advanced mode it shows the changed or unchanged
                                // label and adds nothing to ti, so ti then has fewer entries than
                                // the columns read. A header that matches no case at all writes no
                                // cell and reads no column.
                                if (advancedCheckBox.Checked == true)
                                {
                                    if (old_data[count_date] != new_data[count_date])
                                    {
                                        txt_data = string.Concat(new object[]
                                        {
                                            txt_data,
                                            txt_f_delimiter,
                                            new_data[count_date],
                                            txt_f_delimiter,
                                            txt_f_del
                                        });
                                        _item.ti.Add(new_data[count_date]);
                                    }
                                    else
                                    {
                                        txt_data = txt_data + new_data[count_date] + txt_f_del;
                                        _item.ti.Add(new_data[count_date]);
                                    }
                                }
                                else
                                {
                                    if (old_data[count_date] != new_data[count_date])
                                    {
                                        txt_data = txt_data + txt_f_delimiter + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_07") + txt_f_delimiter + txt_f_del;
                                    }
                                    else
                                    {
                                        txt_data = txt_data + csLocalization.GetText("SOLNERIO_le_artwork_png_lv_icons_dds_04") + txt_f_del;
                                    }
                                }
                                count_date++;
                            }
                            break;
                    }
                }


                if (_wr != null)
                {
                    // With a null writer, the line is built but discarded.
                    _wr.WriteLine(txt_data);
                }

                // The item is added even when no file is written, so changedItems holds one entry
                // for every list that returned at least two records.
                changedItems.Add(_item);
            }
        }
    }
}
