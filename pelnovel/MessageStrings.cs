/// <summary>
/// Hidden strings of 002. The texts are not in the code base: each id gives its token, the letter m
/// and the id (for example m120), never the text.
/// </summary>
public static class MessageStrings
{
    public static string bcn(int id)
    {
        return "m" + id;
    }
}
