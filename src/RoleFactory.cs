/*
 * Scene-wide singleton holding the adult, baby and UI prefabs. Each create call builds a fresh
 * GameObject named "RoleGroup", adds a RoleGroup, calls its Init, and then passes the role data to
 * the matching RoleGroup method. OnAwake prepares part bone properties through AvatarUtil once.
 */
using System.Collections.Generic;
using UnityEngine;


public class RoleFactory : SingletonBehaviour<RoleFactory> {

    //save basic characters
    public GameObject ManPrefab;
    public GameObject WomenPrefab;
    public GameObject[] BabyManPrefabs;
    public GameObject[] BabyWomanPrefabs;

    public GameObject UIInfoPrefab = null;

    private List<RoleGroup> m_Players = new List<RoleGroup>();


    protected override void OnAwake()
    {
        AvatarUtil.InitPartsBoneProrperty();
    }

    /// <summary>
    /// With autoControlMotion, this goes through CreateRoles with no second role, so a null c1
    /// returns null; without it, c1 is passed to a new group as is.
    /// </summary>
    public RoleGroup CreateRole(RoleInfo c1, bool autoControlMotion, RoleShowRule showRule)
    {
        RoleGroup group = null;
        if (autoControlMotion)
        {
            group = CreateRoles(c1, null, showRule);
        }
        else
        {
            group = GetRoleGroup();
            group.Create(c1, showRule);
        }
        
        return group;
    }

    /// <summary>
    /// A null group is ignored.
    /// </summary>
    public void DeleteRole(RoleGroup roleGroup)
    {
        if (roleGroup != null)
        {
            roleGroup.DestroyAll();
        }
    }

    public RoleGroup CreateBaby(AvatarInfo aInfo,int babyPrefabType, RoleShowRule showRule)
    {
        RoleGroup group = GetRoleGroup();
        group.CreateBabySingle(aInfo, babyPrefabType, showRule);
        return group;
    }

    public RoleGroup CreateHost(int itemcode)
    {
        RoleGroup group = GetRoleGroup();
        group.CreateHostSingle(itemcode);
        
        return group;
    }

    public RoleGroup CreateRoles(RoleInfo c1, RoleInfo c2, RoleShowRule showRule, bool isAutoMotion = true)
    {
        // Null only when both roles are missing; either one alone may be null.
        if (c1 == null && c2 == null)
        {
            return null;
        }

        RoleGroup group = GetRoleGroup();
        group.Create(c1, c2, showRule, isAutoMotion);
        return group;
    }

    /// <summary>
    /// Every call makes a new group, and none are reused.
    /// </summary>
    private RoleGroup GetRoleGroup()
    {
        GameObject roleGroupGo = new GameObject("RoleGroup");

        RoleGroup roleGroup = roleGroupGo.AddComponent<RoleGroup>();
        roleGroup.Init();

        return roleGroup;
    }
   
    /// <summary>
    /// babyIndex must lie within the chosen gender's baby array; any gender other than Female gets
    /// the male prefab.
    /// </summary>
    public GameObject GetPlayerPrefab(Gender gender, bool isBaby, int babyIndex)
    {
        if (isBaby)
        {
            return gender == Gender.Female ? BabyWomanPrefabs[babyIndex] : BabyManPrefabs[babyIndex];
        }

        return gender == Gender.Female ? WomenPrefab : ManPrefab;
    }
}
