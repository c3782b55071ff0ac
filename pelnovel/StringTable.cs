/// <summary>
/// Hidden strings of 003 and 005. The texts are not in the code base: each id gives its token, the
/// letter s and the id (for example s4798), never the text.
/// </summary>
public static class StringTable
{
    public static string aju(int id)
    {
        return Decode(id);
    }

    public static string Decode(int id)
    {
        return "s" + id;
    }
}
