/*
 * Static tables of animation clip names, with getters that choose among them by gender, baby flag
 * or the genders of a pair. The idle getters return whole arrays, and the Ex variants return
 * one-clip arrays holding the first idle clip of the same set. Pair getters set two out values,
 * one per participant, and order the mixed-gender case by which participant is male. Callers
 * receive the stored arrays themselves rather than copies, so writing into a returned array
 * changes it for every later caller.
 */
using UnityEngine;


public class MotionConfig
{
    public const string CONST_MOTION_RES_PATH = "Motion/";
    public const string CONST_WEDDING_MOTION_RES_PATH = "Motion/";
    public const string CONST_ITEM_MOTION_RES_PATH = "Motion/Item";  //item相关的Motion的目录
    public const string CONST_CHANGEMODE_MOTION_RES_PATH = "Motion/ChangeMode";  //切换形象相关的Motion的目录

    public const float CONST_CrossFadeTime = 0.2f;
    #region 01Motions

    #region Idle
    /// <summary>
    /// There are six adult idle clips per gender, numbered 00 to 05; the baby sets hold five clips
    /// numbered 01 to 05.
    /// </summary>
    private static readonly string[] ManIdleAnimNames = new string[] {
        "man_daiji_00",
        "man_daiji_01",
        "man_daiji_02",
        "man_daiji_03",
        "man_daiji_04",
        "man_daiji_05"
    };

    private static readonly string[] WomanIdleAnimNames = new string[] {
        "woman_daiji_00",
        "woman_daiji_01",
        "woman_daiji_02",
        "woman_daiji_03",
        "woman_daiji_04",
        "woman_daiji_05"
    };

    private static readonly string[] BabyManIdleAnimNames = new string[] {
        "man_body_01",
        "man_body_02",
        "man_body_03",
        "man_body_04",
        "man_body_05"
    };
    private static readonly string[] BabyWomanIdleAnimNames = new string[] {
        "woman_body_01",
        "woman_body_02",
        "woman_body_03",
        "woman_body_04",
        "woman_body_05"
    };

    //Ex
    private static readonly string[] ManIdleAnimNamesEx = new string[] 
    {
        "man_daiji_00",
    };

    private static readonly string[] WomanIdleAnimNamesEx = new string[] 
    {
        "woman_daiji_00",
    };

    private static readonly string[] BabyManIdleAnimNamesEx = new string[] 
    {
        "man_body_01",
    };
    private static readonly string[] BabyWomanIdleAnimNamesEx = new string[] 
    {
        "woman_body_01",
    };
    #endregion

    #region 广播
    /// <summary>
    /// Index-aligned with femaleMotions: entry i in each list is the same motion for the other
    /// gender, and both lists hold nine names.
    /// </summary>
    public static readonly string[] maleMotions = new string[] {
        "man_wubu",
        "man_miss",
        "m_kaichang",
        "m_jieshu",
        "m_yaobaidaiji",
        
        "m_zhanshi_1",
        "m_zhanshi_2",
        "m_zhanshi_3",
        "m_shenglizhanshi"
    };

    public static readonly string[] femaleMotions = new string[] {
        "woman_wubu",
        "woman_miss",
        "w_kaichang",
        "w_jieshu",
        "w_yaobaidaiji",
        "w_zhanshi_1",
        "w_zhanshi_2",
        "w_zhanshi_3",
        "w_shenglizhanshi"
    };
    #endregion

    #region 婚礼
    /// <summary>
    /// Each wedding list holds six clips in the same step order, so the same index in a pair's two
    /// lists gives matching clips for the two participants.
    /// </summary>
    private static readonly string[] WeddingMotions_MM_L = new string[] {
        "wedding_MM_ML_duili",
        "wedding_MM_ML_qinwen",
        "wedding_MM_ML_jiezhi",
        "wedding_MM_ML_daiji",
        "wedding_MM_ML_baozhuan",
        "wedding_MM_ML_zhuanxianghuishou"
    };

    private static readonly string[] WeddingMotions_MM_R = new string[] {
        "wedding_MM_MR_duili",
        "wedding_MM_MR_qinwen",
        "wedding_MM_MR_jiezhi",
        "wedding_MM_MR_daiji",
        "wedding_MM_MR_baozhuan",
        "wedding_MM_MR_zhuanxianghuishou"
    };

    private static readonly string[] WeddingMotions_WW_L = new string[] {
        "wedding_WW_WL_duili",
        "wedding_WW_WL_qinwen",
        "wedding_WW_WL_jiezhi",
        "wedding_WW_WL_daiji",
        "wedding_WW_WL_baozhuan",
        "wedding_WW_WL_zhuanxianghuishou"
    };

    private static readonly string[] WeddingMotions_WW_R = new string[] {
        "wedding_WW_WR_duili",
        "wedding_WW_WR_qinwen",
        "wedding_WW_WR_jiezhi",
        "wedding_WW_WR_daiji",
        "wedding_WW_WR_baozhuan",
        "wedding_WW_WR_zhuanxianghuishou"
    };

    /// <summary>
    /// The only public wedding list. A mixed pair uses it for the male participant and
    /// WeddingMotions_MW_WR for the female one.
    /// </summary>
    public static readonly string[] WeddingMotions_MW_ML = new string[] {
        "wedding_MW_ML_duili",
        "wedding_MW_ML_qinwen",
        "wedding_MW_ML_jiezhi",
        "wedding_MW_ML_daiji",
        "wedding_MW_ML_baozhuan",
        "wedding_MW_ML_zhuanxianghuishou"
    };

    private static readonly string[] WeddingMotions_MW_WR = new string[] {
        "wedding_MW_WR_duili",
        "wedding_MW_WR_qinwen",
        "wedding_MW_WR_jiezhi",
        "wedding_MW_WR_daiji",
        "wedding_MW_WR_baozhuan",
        "wedding_MW_WR_zhuanxianghuishou"
    };
    #endregion

    #region 达人
    /// <summary>
    /// The female clip is at index 0 and the male clip at index 1; GetTalentAnimNameByGender reads
    /// them.
    /// </summary>
    private static readonly string[] TalentSingleMotions = new string[] { "woman_talent_00" , "man_talent_00" };
    /// <summary>
    /// Clips pair by index: 0 and 1 for two men, 2 and 3 for two women, and 4 and 5 for a mixed
    /// couple.
    /// </summary>
    private static readonly string[] TalentDoubleMotions = new string[] { "pose_MM_L_0", "pose_MM_R_0", "pose_WW_L_0", "pose_WW_R_0", "pose_man_qing_0", "pose_woman_qing_0" };

    /// <summary>
    /// Same index layout as TalentDoubleMotions, with names lacking the _0 suffix.
    /// </summary>
    private static readonly string[] CoupleMotions = new string[] { "pose_MM_L", "pose_MM_R", "pose_WW_L", "pose_WW_R", "pose_man_qing", "pose_woman_qing" };

    #region Member
    public static string GetMembershipMotionNameByGender(Gender gender)
    {
        return gender == Gender.Female ? "VIP_woman" : "VIP_man";
    }
    #endregion
    #endregion



    #region GetData
    /// <summary>
    /// Any gender other than Female gets the male set.
    /// </summary>
    public static string[] GetIdleAnimNames(Gender gender, bool isBaby)
    {
        if (isBaby)
        {
            return gender == Gender.Female ? BabyWomanIdleAnimNames : BabyManIdleAnimNames;
        }
        else
        {
            return gender == Gender.Female ? WomanIdleAnimNames : ManIdleAnimNames;
        }
    }

    public static string[] GetIdleAnimNamesEx(Gender gender, bool isBaby)
    {
        if (isBaby)
        {
            return gender == Gender.Female ? BabyWomanIdleAnimNamesEx : BabyManIdleAnimNamesEx;
        }
        else
        {
            return gender == Gender.Female ? WomanIdleAnimNamesEx : ManIdleAnimNamesEx;
        }
    }

    /// <summary>
    /// Two men get the R list first and the L list second, and two women do likewise; male then
    /// female gives ML then WR. Any other pairing, such as female first and male second, falls to
    /// the last branch, which swaps the lists so each participant still gets the list for their own
    /// gender.
    /// </summary>
    public static void GetWeddingAnimNames(Gender gender1,Gender gender2,out string[] motionList1, out string[] motionList2)
    {
        if ((gender1 == Gender.Male) && (gender2 == Gender.Male))
        {
            motionList1 = WeddingMotions_MM_R;
            motionList2 = WeddingMotions_MM_L;
        }
        else if ((gender1 == Gender.Female) && (gender2 == Gender.Female))
        {
            motionList1 = WeddingMotions_WW_R;
            motionList2 = WeddingMotions_WW_L;
        }
        else if ((gender1 == Gender.Male) && (gender2 == Gender.Female))
        {
            motionList1 = WeddingMotions_MW_ML;
            motionList2 = WeddingMotions_MW_WR;
        }
        else
        {
            motionList1 = WeddingMotions_MW_WR;
            motionList2 = WeddingMotions_MW_ML;
        }
    }

    public static string GetTalentAnimNameByGender(Gender gender)
    {
        return gender == Gender.Female ? TalentSingleMotions[0] : TalentSingleMotions[1];
    }

    /// <summary>
    /// For a female-then-male pair, the last branch swaps indices 4 and 5, so each participant
    /// still receives the clip matching their own gender.
    /// </summary>
    public static void GetTalentAnimNames(Gender gender1, Gender gender2, out string motion1, out string motion2)
    {
        if ((gender1 == Gender.Male) && (gender2 == Gender.Male))
        {
            motion1 = TalentDoubleMotions[0];
            motion2 = TalentDoubleMotions[1];
        }
        else if ((gender1 == Gender.Female) && (gender2 == Gender.Female))
        {
            motion1 = TalentDoubleMotions[2];
            motion2 = TalentDoubleMotions[3];
        }
        else if ((gender1 == Gender.Male) && (gender2 == Gender.Female))
        {
            motion1 = TalentDoubleMotions[4];
            motion2 = TalentDoubleMotions[5];
        }
        else
        {
            motion1 = TalentDoubleMotions[5];
            motion2 = TalentDoubleMotions[4];
        }
    }
    /// <summary>
    /// Same branching as GetTalentAnimNames, but reading CoupleMotions.
    /// </summary>
    public static void GetCoupleAnimNames(Gender gender1, Gender gender2, out string motion1, out string motion2)
    {
        if ((gender1 == Gender.Male) && (gender2 == Gender.Male))
        {
            motion1 = CoupleMotions[0];
            motion2 = CoupleMotions[1];
        }
        else if ((gender1 == Gender.Female) && (gender2 == Gender.Female))
        {
            motion1 = CoupleMotions[2];
            motion2 = CoupleMotions[3];
        }
        else if ((gender1 == Gender.Male) && (gender2 == Gender.Female))
        {
            motion1 = CoupleMotions[4];
            motion2 = CoupleMotions[5];
        }
        else
        {
            motion1 = CoupleMotions[5];
            motion2 = CoupleMotions[4];
        }
    }
    #endregion
    #endregion

}
