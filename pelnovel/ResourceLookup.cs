/// <summary>
/// Hidden strings of 001. The texts are not in the code base: each id gives its token, the letter r
/// and the id (for example r11995), never the text.
/// </summary>
public static class ResourceLookup
{
    public static string LookupString(int id)
    {
        return "r" + id;
    }
}
