/// <summary>
/// The members of the player's family as the member list reply gives them.
/// </summary>
public class FamilyMemberManager
{
    public class MemberInformation
    {
        public string nickname = string.Empty;
        public byte gender;
        public int userindex;
        public byte power;
        public byte level;
        public int arpu;
        public int arpuYTD;
        public int offlineHours;
    }
}
