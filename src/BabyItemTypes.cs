/// <summary>
/// Big types of the baby bag: its clothes are AvatarType.Baby_Avatar and its props
/// AvatarType.Baby_Stuff.
/// </summary>
public enum ItemType
{
    Avatar = AvatarType.Baby_Avatar,
    Prop = AvatarType.Baby_Stuff,
}

/// <summary>
/// Small types of the baby's clothes (the baby shop's tabs 0, 2, 4 and 5).
/// </summary>
public enum SmallType
{
    Hat = 0,
    Body = 2,
    Shoes = 4,
    Decoration = 5,
}

/// <summary>
/// Small types of girls' clothes are the boys' plus 100.
/// </summary>
public enum AvatarOffset
{
    Male = 0,
    Female = 100,
}
