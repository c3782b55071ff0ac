namespace pelnovel.FP.CUT.BOLT
{
    /// <summary>Name prefixes of the bolt report columns.</summary>
    public static class BS
    {
        // Prefix of a template column (nine characters, cut off before the template name).
        public const string prefixBDHP = "Template_";
    }
}
