using System.Collections.Generic;

namespace GarbeTia
{
    /// <summary>
    /// One assembly report row: its values in column order (ti) and the ids of the objects it
    /// stands for (tj).
    /// </summary>
    public class ReportItem
    {
        public List<string> ti;
        public List<int> tj;

        public ReportItem()
        {
            ti = new List<string>();
            tj = new List<int>();
        }
    }
}
