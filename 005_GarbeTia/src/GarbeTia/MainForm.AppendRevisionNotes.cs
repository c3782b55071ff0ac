/*
 * Builds a block of revision notes for one assembly by appending a header line and then one
 * localized line per entry in a list of change keys, gated by flags on the assembly header. The
 * text grows through the ref string, so calls made one after another add to the same notes. Only
 * UDA and template entries are counted in the returned number.
 */
using System;
using System.Windows.Forms;
using pelnovel;
using Tekla.Structures.Model;
using Tekla.Structures.Dialog;
using Tekla.Structures.Dialog.UIControls;
using System.Data.SQLite;
using System.Collections.Generic;
using Tekla.Structures.Datatype;

namespace GarbeTia
{
  public partial class MainForm : ApplicationFormBase
  {
    private int AppendRevisionNotes(ref string str, AssemblyHeader aH, List<string> changesList, bool excluder, string cont)
    {
      // Counts only the UDA and template lines written below; the fixed-key lines are never
      // counted.
      int elementsChanged = 0;
      // The header text goes first so every block starts on its own line, even when no entry
      // matches.
      str = str + cont + "\n";
      // Lines come out in list order, and a key that occurs twice is written twice; keys that
      // match no branch are ignored.
      foreach (var changeStr in changesList)
      {
        var curStr = changeStr;
        if (curStr == "AssemblyMemberId")
        {
          if (aH.id)
          {
            str = str + csLocalization.GetText("AssemblyMemberId") + "\n";
          }
        }
        else if (curStr == "AssemblyMemberPosition")
        {
          if (aH.newOrigin)
          {
            str = str + csLocalization.GetText("AssemblyMemberPosition") + "\n";
          }
        }
        else if (curStr == "AssemblyMemberPartName")
        {
          if (aH.name)
          {
            str = str + csLocalization.GetText("AssemblyMemberPartName") + "\n";
          }
        }
        else if (curStr == "AssemblyMemberPartPrefix")
        {
          if (aH.prefix)
          {
            str = str + csLocalization.GetText("AssemblyMemberPartPrefix") + "\n";
          }
        }
        else if (curStr == "AssemblyMemberStartNumber")
        {
          if (aH.startNumber)
          {
            str = str + csLocalization.GetText("AssemblyMemberStartNumber") + "\n";
          }
        }
        else if (curStr == "AssemblyPartsMoved")
        {
          // Part-level changes are written only when the caller passes excluder as true, so
          // passing false hides these four kinds while the member-level ones still appear.
          if (aH.moved && excluder)
          {
            str = str + csLocalization.GetText("AssemblyPartsMoved") + "\n";
          }
        }
        else if (curStr == "AssemblyPartsChanged")
        {
          if (aH.changed && excluder)
          {
            str = str + csLocalization.GetText("AssemblyPartsChanged") + "\n";
          }
        }
        else if (curStr == "AssemblyPartsWeldChanged")
        {
          if (aH.weldChanged && excluder)
          {
            str = str + csLocalization.GetText("AssemblyPartsWeldChanged") + "\n";
          }
        }
        else if (curStr == "AssemblyPartsBoltChanged")
        {
          if (aH.boltChanged && excluder)
          {
            str = str + csLocalization.GetText("AssemblyPartsBoltChanged") + "\n";
          }
        }
        else if (curStr == "AssemblyPartMainRemoved")
        {
          // The four added and removed keys need no header flag; their presence in the list alone
          // writes the line.
          str = str + csLocalization.GetText("AssemblyPartMainRemoved") + "\n";
        }
        else if (curStr == "AssemblyPartSubRemoved")
        {
          str = str + csLocalization.GetText("AssemblyPartSubRemoved") + "\n";
        }
        else if (curStr == "AssemblyPartMainAdded")
        {
          str = str + csLocalization.GetText("AssemblyPartMainAdded") + "\n";
        }
        else if (curStr == "AssemblyPartSubAdded")
        {
          str = str + csLocalization.GetText("AssemblyPartSubAdded") + "\n";
        }
        else if (aH.uda && curStr.ToUpper().StartsWith("UDA_"))
        {
          var udaName = curStr.Substring(4, curStr.Length - 4);
          str = str + csLocalization.GetText("AssemblyPartsUDA") + " " + udaName + "\n";
          elementsChanged++;
        }
        else if (aH.template && curStr.StartsWith("ATTRIBUTE_"))
        {
          // Drops the first nine characters of the key; this prefix test, unlike the UDA one, is
          // case-sensitive.
          var tempName = curStr.Substring(9, curStr.Length - 9);
          str = str + csLocalization.GetText("AssemblyPartsTemplate") + " " + tempName + "\n";
          elementsChanged++;
        }
      }
      return elementsChanged;
    }
  }
}
