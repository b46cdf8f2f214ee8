/// <summary>
/// Holds the code's hidden strings. SERT hands its first argument back as it is: nothing here decodes them.
/// </summary>
public static class Module1
{
    public static string SERT(string text, int key) => text;
}
