/*
 * Singleton type with no members of its own.
 */
using Common.Utility;

public class FamilyDetailManager : Singleton<FamilyDetailManager>
{

}
