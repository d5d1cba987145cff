/// <summary>
/// The version is a static readonly string, so callers read it at runtime rather than having it
/// compiled in as a const would be.
/// </summary>
public static class CurrentBundleVersion
{
    public static readonly string version = "1.0.0";
}
