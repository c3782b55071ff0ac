/// <summary>
/// The hash that C# compilers use for a switch on strings (32-bit FNV-1a over the UTF-16 chars);
/// the report switches compare it with fixed case values computed the same way.
/// </summary>
internal static class StringHasher
{
    public static uint ComputeHash(string text)
    {
        uint hash = 2166136261u;
        if (text != null)
        {
            for (int i = 0; i < text.Length; i++)
            {
                hash = (text[i] ^ hash) * 16777619u;
            }
        }
        return hash;
    }
}
