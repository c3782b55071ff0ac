// Stand-in for the Tekla Structures API (not the real product): catalogs read from TeklaCatalog.txt beside this assembly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Tekla.Structures.Catalogs
{
    public class CatalogHandler
    {
        private static List<string[]> rows;

        // The rows of the catalog file: a kind, then its fields, split by blanks; # starts a comment.
        internal static List<string[]> Rows(string kind)
        {
            if (rows == null)
            {
                string file = Path.Combine(Path.GetDirectoryName(new Uri(typeof(CatalogHandler).Assembly.CodeBase).LocalPath), "TeklaCatalog.txt");
                rows = File.Exists(file)
                    ? File.ReadAllLines(file).Select(l => l.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)).Where(r => r.Length > 0).ToList()
                    : new List<string[]>();
            }
            return rows.Where(r => r[0] == kind).ToList();
        }

        internal static List<RebarItem> Rebars()
        {
            return Rows("REBAR").Select(r => new RebarItem
            {
                Size = r[1],
                Grade = r[2],
                Usage = r[3],
                NominalDiameter = double.Parse(r[4], CultureInfo.InvariantCulture),
                ActualDiameter = double.Parse(r[5], CultureInfo.InvariantCulture),
            }).ToList();
        }

        /// <summary>
        /// Unlike the real API, nothing here connects to or checks a running Tekla Structures. The
        /// rows are read from the file once and cached for the whole process, so later edits to the
        /// file are not seen, and a missing file gives no items.
        /// </summary>
        public RebarItemEnumerator GetRebarItems()
        {
            return new RebarItemEnumerator(Rebars());
        }

        public MaterialItemEnumerator GetMaterialItems()
        {
            // Each MATERIAL row yields an item that carries no data. Tekla's material items
            // describe the catalog material, such as its name.
            return new MaterialItemEnumerator(Rows("MATERIAL").Select(r => new MaterialItem()).ToList());
        }
    }

    public class RebarItemEnumerator : ItemEnumerator<RebarItem>
    {
        internal RebarItemEnumerator(List<RebarItem> items)
            : base(items)
        {
        }
    }

    public class MaterialItemEnumerator : ItemEnumerator<MaterialItem>
    {
        internal MaterialItemEnumerator(List<MaterialItem> items)
            : base(items)
        {
        }
    }

    public class RebarItem
    {
        public string Size { get; set; }
        public string Grade { get; set; }
        public string Usage { get; set; }
        public double NominalDiameter { get; set; }
        public double ActualDiameter { get; set; }
    }

    public class MaterialItem
    {
    }

    public class ProfileItem
    {
        public enum ProfileItemTypeEnum
        {
            PROFILE_UNKNOWN,
            PROFILE_I,
            PROFILE_L,
            PROFILE_U,
            PROFILE_D,
            PROFILE_PD,
            PROFILE_PL,
        }

        public ProfileItemTypeEnum ProfileItemType { get; set; }

        // PROFILE rows: name (a prefix for parametric profiles), type, and "parametric" or "library".
        internal bool Select(string profileString, bool parametric)
        {
            foreach (string[] r in CatalogHandler.Rows("PROFILE"))
            {
                bool match = parametric
                    ? r[3] == "parametric" && profileString.StartsWith(r[1], StringComparison.Ordinal)
                        && profileString.Length > r[1].Length && char.IsDigit(profileString[r[1].Length])
                    : r[3] == "library" && profileString == r[1];
                if (match)
                {
                    ProfileItemType = (ProfileItemTypeEnum)Enum.Parse(typeof(ProfileItemTypeEnum), r[2]);
                    return true;
                }
            }
            return false;
        }
    }

    public class ParametricProfileItem : ProfileItem
    {
        public bool Select(string profileString)
        {
            return Select(profileString ?? string.Empty, true);
        }
    }

    public class LibraryProfileItem : ProfileItem
    {
        public bool Select(string profileString)
        {
            return Select(profileString ?? string.Empty, false);
        }
    }
}
