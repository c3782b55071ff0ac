namespace BelriRen
{
    /// <summary>
    /// The object values that AttributeMap reads through report properties.
    /// </summary>
    public enum AttributeTypes
    {
        Name,
        Class,
        AssemblyPosition,
        Profile,
        BottomLevel,
        TopLevel,
        COGX,
        COGY,
        COGZ,
        Matrial,
        Weight,
        Volume,
        Length,
        Height,
        Width
    }
}
