using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The roles of one login, for the account panel of the login scene (PanelStateAccount). The
/// multi-user reply lists the roles' ids and brings their brief info (600/GW_BRIEF_USERINFO_REQ);
/// the panel's children (buttons with a label) name them in that order, and tapping one sends
/// 600/GW_SELECT_USER_REQ. Once the server agrees the panel closes and the server carries the login
/// on as for one role (GW_CHANNELSEL_ACK); if it refuses, the login scene is loaded again.
///
/// GW_MULTI_USER_ACK: int count, then count times cstring userId.
/// GW_BRIEF_USERINFO_ACK: int count, then count times (cstring userId, cstring nickname,
/// ushort level).
/// GW_SELECT_USER_ACK: int result, 0 = selected.
/// </summary>
public class StateAccountManager : Singleton<StateAccountManager>
{
    public class Account
    {
        public string userId = string.Empty;
        public string nickname = string.Empty;
        public ushort level;
    }

    /// <summary>
    /// The roles in the order of the multi-user reply; the brief info fills in their names.
    /// </summary>
    public List<Account> accounts = new List<Account>();

    public void GW_MULTI_USER_ACK(Message msg)
    {
        msg.Clear();
        accounts.Clear();
        int count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            Account account = new Account();
            msg.Pop(ref account.userId);
            accounts.Add(account);
        }
        Singleton<ClientSocket>.instance.SendMessage((int)Major.GW_BASE, (int)GW_BASE.GW_BRIEF_USERINFO_REQ);
    }

    public void GW_BRIEF_USERINFO_ACK(Message msg)
    {
        msg.Clear();
        int count = 0;
        msg.Pop(ref count);
        for (int i = 0; i < count; i++)
        {
            Account brief = new Account();
            msg.Pop(ref brief.userId).Pop(ref brief.nickname).Pop(ref brief.level);
            Account account = accounts.Find(a => a.userId == brief.userId);
            if (account == null)
            {
                accounts.Add(brief);
            }
            else
            {
                account.nickname = brief.nickname;
                account.level = brief.level;
            }
        }
        ShowAccounts();
    }

    /// <summary>
    /// Child i of the account panel shows role i; children without a role are hidden.
    /// </summary>
    private void ShowAccounts()
    {
        Transform panel = StateLogin.instance.PanelStateAccount.transform;
        for (int i = 0; i < panel.childCount; i++)
        {
            int index = i;
            GameObject role = panel.GetChild(i).gameObject;
            role.SetActive(i < accounts.Count);
            if (i < accounts.Count)
            {
                role.GetComponentInChildren<UILabel>().text = accounts[i].nickname;
                UIEventListener.Get(role).onClick = go => SelectUser(index);
            }
        }
    }

    /// <summary>
    /// Asks the server to switch to the role at this place of the list.
    /// </summary>
    public void SelectUser(int index)
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.GW_BASE, (int)GW_BASE.GW_SELECT_USER_REQ, accounts[index].userId);
    }

    public void GW_SELECT_USER_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result == 0)
        {
            StateLogin.instance.PanelStateAccount.SetActive(false);
        }
        else
        {
            StateLogin.instance.AccountToLogin();
        }
    }
}
