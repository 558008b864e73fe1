/// <summary>
/// The player's family state: his family (myFamily, 0 for none), a pending invitation, and the
/// level a family's experience gives.
/// </summary>
public class FamilyManager : Singleton<FamilyManager>
{
    public int myFamily;
    public bool hasFamily;
    /// <summary>The family list shows the families that invited the player.</summary>
    public bool invitation;
    /// <summary>The family whose invitation is open.</summary>
    public int inviteFamily;
    public bool isLeader;
    /// <summary>Applications to the player's family pass without the leader.</summary>
    public bool autoPass;

    public bool noFamily
    {
        get { return !hasFamily; }
    }

    /// <summary>
    /// Level L holds experience from experienceTable[L - 1] below experienceTable[L]; the last
    /// level has no top.
    /// </summary>
    public int GetLevel(int exp)
    {
        int[] table = FamilyInformationManager.experienceTable;
        int level = 1;
        while (level < table.Length - 1 && exp >= table[level])
        {
            ++level;
        }
        return level;
    }
}
