namespace pelnovel
{
    /// <summary>
    /// Holds the name of the licence library and the licence file that Security is given.
    /// </summary>
    public class Settings
    {
        private readonly string libraryName;

        public Settings(string libraryName)
        {
            this.libraryName = libraryName;
        }

        public string FileName { get; set; }
    }
}
