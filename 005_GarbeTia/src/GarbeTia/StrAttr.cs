namespace GarbeTia
{
    /// <summary>
    /// Fixed texts of the part text report (MainForm.PartLogHeader.cs): quote and space marks, column-key
    /// prefixes and the localization keys of the change captions.
    /// </summary>
    internal static class StrAttr
    {
        public const string string_Quotes = "\"";
        public const string string_Space = " ";
        public const string string_changed = " changed";
        public const string string_Count = "COUNT";
        public const string report_UDA = "UDA_";
        public const string report_Template = "Template_";
        public const string loc_NoChange = "NoChange";
        public const string loc_StatusChange = "changed";
        public const string loc_CurrentStatus = "current";
    }
}
