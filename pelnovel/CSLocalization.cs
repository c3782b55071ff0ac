using System;
using System.IO;

namespace pelnovel
{
    /// <summary>
    /// The localization the parts use by the name of its .ail file. Texts are looked up as in
    /// ZendaTix.CSLocalization; without the file the table is empty and texts stay their keys.
    /// </summary>
    public class CSLocalization : ZendaTix.CSLocalization
    {
        public CSLocalization(string ailFile)
            : base(ZendaTix.Constants.ELanguage.enu, OpenAil(ailFile))
        {
        }

        private static Stream OpenAil(string ailFile)
        {
            // The name is taken beside the program when it is not a full path.
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ailFile);
            if (!path.EndsWith(".ail", StringComparison.OrdinalIgnoreCase))
            {
                path += ".ail";
            }

            return File.Exists(path) ? File.OpenRead(path) : null;
        }
    }
}
