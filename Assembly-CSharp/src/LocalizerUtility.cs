/// <summary>
/// Adds string extension methods that send text through the shared Localizer lookup.
/// </summary>
public static class LocalizerUtility
{
    public static string Localized(this string str)
    {
        return Localizer.Get ().Localize (str);
    }

    public static string L(this string str)
    {
        return Localizer.Get ().Localize (str);
    }
}
