/// <summary>
/// String helpers.
/// </summary>
public static class StringKit
{
    public static string CombineString(params string[] strs)
    {
        return string.Concat(strs);
    }
}
