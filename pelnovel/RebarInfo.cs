using System.Collections;
using System.Globalization;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Model;

namespace pelnovel
{
    /// <summary>
    /// One bar of a reinforcement, read as the summary type asks: its catalog nominal diameter.
    /// </summary>
    public class RebarInfo
    {
        public enum SummaryType
        {
            RealTeklaLength
        }

        public RebarInfo(Reinforcement reinforcement, int index, SummaryType summaryType)
        {
            ArrayList geometries = reinforcement.GetRebarGeometries(false);
            RebarGeometry geometry = geometries[index] as RebarGeometry;
            double diameter = geometry.Diameter;
            string size = reinforcement is RebarGroup ? (reinforcement as RebarGroup).Size : (reinforcement as SingleRebar)?.Size;
            RebarItemEnumerator items = new CatalogHandler().GetRebarItems();
            while (items.MoveNext())
            {
                RebarItem item = items.Current;
                if (item.Size == size && item.Grade == reinforcement.Grade && item.Usage == "ReinforcingBar")
                {
                    diameter = item.NominalDiameter;
                    break;
                }
            }
            NominalDiameter = diameter.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The catalog nominal diameter of the bar's size and grade, else the bar's own diameter.
        /// </summary>
        public string NominalDiameter { get; private set; }
    }
}
