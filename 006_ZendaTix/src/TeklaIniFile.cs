namespace ZendaTix
{
    using System.IO;

    /// <summary>
    /// Class TeklaIniFile.
    /// </summary>
    internal class TeklaIniFile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TeklaIniFile" /> class.
        /// </summary>
        /// <param name="path">The path.</param>
        public TeklaIniFile(string path)
        {
            this.File = new FileInfo(path);
        }

        public FileInfo File { get; private set; }

        /// <summary>
        /// Gets the attributte.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <returns>System.String.</returns>
        public string GetAttributte(string attribute)
        {
            // Returns an empty string when the file is missing or no line matches.
            string returnValue = string.Empty;
            if (this.File.Exists)
            {
                string line = string.Empty;
                using (StreamReader streamReader = new StreamReader(this.File.FullName))
                {
                    while ((line = streamReader.ReadLine()) != null)
                    {
                        // Every matching line overwrites the result, so the last one wins. With
                        // attribute "XS_DIR", the line "set XS_DIR=C:\X" gives "C:\X". A line that
                        // merely contains the name, such as "set XS_DIR2=...", is also matched and
                        // comes back unchanged.
                        if (line.Contains("set " + attribute))
                        {
                            returnValue = line.Replace("set " + attribute + "=", "");
                        }
                    }
                }
            }

            return returnValue;
        }
    }
}
