/*
 * Stores SocialInformation by nickname and also keeps a separate key list; sorting changes only
 * that list's order. Add, Remove and Clear update the dictionary and the list together.
 */
using System.Collections.Generic;

public class SocialDataCollection : CollectionSingleton<SocialDataCollection, SocialInformation, string>
{
    protected List<string> stringKeys = new List<string>();
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }

    public override List<string> keys
    {
        get
        {
            return stringKeys;
        }
    }

    public override void Clear()
    {
        base.Clear();
        stringKeys.Clear();
    }

    public void Add(string nickName, SocialInformation info)
    {
        if (!_informations.ContainsKey(nickName))
        {
            _informations.Add(nickName, info);
            stringKeys.Add(nickName);
        }
    }

    public void Remove(string nickName)
    {
        if (_informations.ContainsKey(nickName))
        {
            _informations.Remove(nickName);
            stringKeys.Remove(nickName);
        }
    }

    public void SortByNumberVip()
    {
        // Sorts in descending order of member level, because s2 is compared with s1.
        stringKeys.Sort(delegate(string s1, string s2)
        {
            return _informations[s2].byNumberVip.CompareTo(_informations[s1].byNumberVip);
        });
    }

    public void SortByOnLineNumberVipSex()
    {
        // Sorts by a score in descending order: member level, plus 1000 when online, plus 100 for
        // female. An online male of level 3 scores 1003 and an offline female of level 9 scores
        // 109. Online players always lead, since a byte level adds at most 255.
        stringKeys.Sort(delegate(string s1, string s2)
        {
            int a = _informations[s2].byNumberVip + (_informations[s2].state ==
                (int)SocialData.LineState.Online ? 1000 : 0) + (_informations[s2].sex == (int)Gender.Female ? 100 : 0);
            return a.CompareTo(_informations[s1].byNumberVip + (_informations[s1].state ==
                (int)SocialData.LineState.Online ? 1000 : 0) + (_informations[s1].sex == (int)Gender.Female ? 100 : 0));
        });
    }
}
