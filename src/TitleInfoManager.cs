/// <summary>
/// Holds the title text that StateLogin loads from the "Charm" text asset (Data bundles).
/// </summary>
public class TitleInfoManager : Singleton<TitleInfoManager>
{
    public string streamReader { get; set; }
}
