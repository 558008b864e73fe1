/*
 * Keeps the pending applications to the family, keyed by nickname, and refills them from each
 * apply-list reply. The reply handler also sets FamilyManager's auto-pass flag and turns each
 * applicant's experience into a level through ExpMangager, so that table must be loaded for the
 * levels to be found.
 */
using System.Collections.Generic;
using Common.Utility;

public class FamilyApplicationLetterManager : Singleton<FamilyApplicationLetterManager>, ICollectionSingleton
{
    public class ApplicationLetter
    {
        public int userindex;
        public string nickname;
        public byte gender;
        public byte level;
    }

    public Dictionary<string, ApplicationLetter> _applicationLetters = new Dictionary<string, ApplicationLetter>();

    public ApplicationLetter this[string nickname]
    {
        get
        {
            return _applicationLetters.ContainsKey(nickname) ? _applicationLetters[nickname] : null;
        }
    }

    public List<string> nicknames
    {
        get
        {
            // Builds a new list on each call, so count allocates too, and edits to the returned
            // list leave the dictionary untouched.
            return new List<string>(_applicationLetters.Keys);
        }
    }

    public int count
    {
        get
        {
            return nicknames.Count;
        }
    }

    public void Clear()
    {
        _applicationLetters.Clear();
    }

    public void FAMILY_APPLY_LIST_ACK(Message msg)
    {
        _applicationLetters.Clear();

        int allCount = 0;
        int FamilyIndex = 0;
        byte isApplyOn = 0;
        int applicationCount = 0;

        int userindextemp = 0;
        byte gendertemp = 0;
        string nicknametemp = string.Empty;
        int exptemp = 0;

        // After these four header fields, isApplyOn 0 or 1 sets autoPass, and any other value
        // leaves it as it was.
        msg.Pop(ref allCount).Pop(ref FamilyIndex).Pop(ref isApplyOn).Pop(ref applicationCount);

        //自动审核状态
        if (isApplyOn == 0)
            Singleton<FamilyManager>.instance.autoPass = false;
        else if (isApplyOn == 1)
            Singleton<FamilyManager>.instance.autoPass = true;

        for (int i = 0; i < applicationCount; ++i)
        {
            msg.Pop(ref userindextemp).Pop(ref gendertemp).Pop(ref nicknametemp).Pop(ref exptemp);

            ApplicationLetter application = new ApplicationLetter();
            application.userindex = userindextemp;
            application.nickname = nicknametemp;
            application.gender = gendertemp;
            application.level = (byte)Singleton<ExpMangager>.instance.GetLevel(exptemp);

            // Add throws if two entries share a nickname.
            _applicationLetters.Add(nicknametemp, application);
        }
    }
}
