namespace QuareTix
{
    public partial class PartInAssembly
    {
        /// <summary>
        /// The format of the string forms: one digit after the point, as the values are rounded.
        /// </summary>
        private const string defautStrFrmt = "0.0";
    }
}
