using System.Reflection;

/// <summary>
/// The assembly that holds the NewGuide* step handlers HandllerFactory creates by name.
/// </summary>
public static class _NewGuideDef
{
    public static readonly Assembly currentAssembly = typeof(_NewGuideDef).Assembly;
}
