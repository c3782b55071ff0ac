namespace GarbeTia
{
    /// <summary>
    /// Separators of the part text report (MainForm.PartTextGroups.cs): cells are closed by a tab, lines
    /// inside a cell are broken by a line feed.
    /// </summary>
    internal static class Constants
    {
        public const string TAB_SPACING = "\t";
        public const string COLON = ":";
        public const string HEADER_NEW_LINE = "\n";
        public const string CURLY_LINE_BREAK = "\r\n";
        public const string HUN_UNDER = ": ";
    }
}
