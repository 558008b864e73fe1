/// <summary>
/// SignUp starts at 100, so CreateBadge takes 101.
/// </summary>
internal enum RoleEvent
{
    SignUp = 100,
    CreateBadge,
};
