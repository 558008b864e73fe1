using Common.Log;
using Common.Utility;

/// <summary>
/// Empty singleton with no members.
/// </summary>
public class FamilyInvitationLetterManager : Singleton<FamilyInvitationLetterManager>, ICollectionSingleton
{
}
