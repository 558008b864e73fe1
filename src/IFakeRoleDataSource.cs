/*
 * Implementers supply the PlayerField array that sets parameters on fake role avatars.
 */
using UnityEngine;

// 伪角色界面（除talkdlg外）数据来源接口，实现此接口按需设置各个角色头像上的各种参数
public interface IFakeRoleDataSource
{
    PlayerField[] GetFakePlayerField();
}
