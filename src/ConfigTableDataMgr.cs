/*
 * Reads every configuration table named by the private enum from the data directory into a
 * byte-array slot indexed by that member's ordinal, passes each through ConfigFileDecoder, and
 * then hands each slot to the singleton manager that parses that table. LoadConfigTableData is the
 * entry point: it fills bytesContent, loads a separate loading-tips file, and then calls
 * InitStreamReaders. InitStreamReaders walks the enum in ordinal order through
 * InitStreamReaderByType and finally runs the post-processing steps for the dance tables. A
 * failure during the hand-off or post-processing is reported through StateUpdate with the failing
 * table's name and turns the whole load into false.
 */
using UnityEngine;

public class ConfigTableDataMgr : MonoBehaviour 
{
    /// <summary>
    /// Each member's name is also the file name read from the data directory, and its ordinal is
    /// its slot in bytesContent. Renaming a member changes which file is loaded, and reordering
    /// members moves the slots. Count must stay last because it sizes the array and bounds both
    /// loops.
    /// </summary>
    private enum ConfigTableType
    {
        Item,
        Product,
        Shop,
        Vip_shop,
        Rift_shop,
        Opt_act,
        Opt_act_rule,
        SongInfo,
        Language,
        VIP,
        Sign_in,
        VIP2,
        Fun_config,
        Task_daily,
        Compose,
        Achievement,
        Energy,
        Dance,
        Game_path,
        Global,
        Combo,
        Exp,
        Star,
        Badge_attribute,
        BabyCopy,
        BabyShop,
		BabyCopyBuy,
        Prop_part,
        Babytree_exp,
        Guide,
        Step,
        ScreenTree,
        Babytree_item,
        Casino_zhuanpan_rank,
        Casino_zhuanpan_bonus,
        Task,
        DanceBattle_action,
        Task_family,
        Lottery,
        Family_box,
        Ladder_level,
        Ladder_SeasonStatus,
        Ladder_Bonus,
        Character_host_action,
        Direct,
        Reward_simple,
        Marry_shop,
        Effect,
        OneYearActivityPanel,
        WeddingScene,
        RingInfo,
        /// <summary>
        /// InitStreamReaderByType reads this table through the literal index 51 rather than through
        /// its ordinal. That holds only while exactly 51 members come before it; adding or removing
        /// a member above this one makes that case pick up another table's bytes.
        /// </summary>
        IndexTable,
        Disney_shop,
        Mount_Coordinate,
        protocol, // 配置项
        Supergroup_Scene,
        bianshen_shop,
        Charm,
        /// <summary>
        /// With the members above, Count is 58, one past Charm's ordinal 57. Both loops stop before
        /// it, so no file is ever read under this name.
        /// </summary>
        Count,// 数量
    }
    
    
    /// <summary>
    /// One slot per table, filled by LoadConfigTableData; the same arrays are then passed to the
    /// managers in InitStreamReaderByType.
    /// </summary>
    private byte[][] bytesContent = new byte[(int)ConfigTableDataMgr.ConfigTableType.Count][];

    public ConfigTableDataMgr()
    { 
    }

    /// <summary>
    /// Returns false when assigning a table to its manager or the dance post-processing fails. An
    /// exception while reading a file in the first loop is not caught here and reaches the caller.
    /// Tips-file errors are reported but do not change the result.
    /// </summary>
    public bool LoadConfigTableData()
    {
        Singleton<LogManager>.instance.DebugLog("LoadConfigTableData" + Time.realtimeSinceStartup);
        string path = VersionConfig.GetDataPath();
        // Example: i = 7 gives SongInfo, so the bytes of path + "SongInfo" land in
        // bytesContent[7]. The directory and the name are joined with no separator, so any
        // separator has to come from GetDataPath.
        for (int i = 0, max = (int)ConfigTableType.Count; i < max; i++)
        {
            this.bytesContent[i] = WebFileUtil.ReadBytesFromFile(path + ((ConfigTableType)i).ToString());
            // The value returned by decode, if any, is not kept, so the managers receive whatever
            // this call leaves in the array itself.
            ConfigFileDecoder.decode(this.bytesContent[i]);
        }
        //加载提示
        LoadTip(path);
        // The tips file is loaded just before this, and its outcome plays no part in the returned
        // value.
        return InitStreamReaders();
    }

    /// <summary>
    /// 加载提示文件
    /// </summary>
    private void LoadTip(string dir)
    {
        // Any exception from reading, decoding or parsing the tips is caught and reported under
        // the name "Tip". Loading then continues, so a failure here does not stop the tables from
        // being handed over.
        try
        {
            TipsText tt = new TipsText();
            // The tips file sits in the same directory as the tables but has no enum member, so it
            // gets no slot in bytesContent. The TipsText instance is not stored by this class.
            byte[] data = WebFileUtil.ReadBytesFromFile(dir + "Loading_tips");
            ConfigFileDecoder.decode(data);
            tt.importCSVStreamReader(data);
        }
        catch
        {
            string error = "Tip";
            StateUpdate.instance.UpdateErrorMsg(Flow.ConfigTabelUpdate, ErrorCode.ConfigTabelError, ":" + error, false);
        }
    }

    /// <summary>
    /// Hands the bytes at index to the manager that owns that table and returns true. The exception
    /// is a failure in the combined item-and-shop block, which reports the table itself and returns
    /// false. Exceptions from any other case propagate to InitStreamReaders, which reports them.
    /// </summary>
    private bool InitStreamReaderByType(int index)
    {
        ConfigTableType CTT = (ConfigTableType)index;
        Singleton<LogManager>.instance.DebugLog(CTT.ToString() + "- > " + Time.realtimeSinceStartup);
        // Members without a case fall out of the switch and count as success. These include
        // Marry_shop, Disney_shop and bianshen_shop, which the Item case handles, so a newly added
        // table needs its own case to reach a manager.
        switch (CTT)
        {
            case ConfigTableDataMgr.ConfigTableType.IndexTable:
                {
                    Singleton<IndexTableModel>.instance.streamReader = this.bytesContent[51];

                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Item:
                {
                    // CTT_D is moved forward before each assignment, so when one throws, the catch
                    // names exactly the table being assigned. For example, a failure on the
                    // Marry_shop assignment reports ":Marry_shop".
                    ConfigTableType CTT_D = ConfigTableType.Item;
                    try
                    {
                        Singleton<ItemInformationManager>.instance.streamReader = this.bytesContent[(int)CTT_D];

                        CTT_D = ConfigTableType.Product;
                        Singleton<ShopInformationManager>.instance.ProductStreamReader = this.bytesContent[(int)CTT_D];

                        CTT_D = ConfigTableType.Shop;
                        Singleton<ShopInformationManager>.instance.NormalStreamReader = this.bytesContent[(int)CTT_D];

                        CTT_D = ConfigTableType.Vip_shop;
                        Singleton<ShopInformationManager>.instance.VIPStreamReader = this.bytesContent[(int)CTT_D];

                        CTT_D = ConfigTableType.Rift_shop;
                        Singleton<ShopInformationManager>.instance.RiftStreamReader = this.bytesContent[(int)CTT_D];

                        CTT_D = ConfigTableType.Marry_shop;
                        Singleton<ShopInformationManager>.instance.MarryStreamReader = this.bytesContent[(int)CTT_D];

                        CTT_D = ConfigTableType.Disney_shop;
                        Singleton<ShopInformationManager>.instance.DisneyStreamReader = this.bytesContent[(int)CTT_D];

                        CTT_D = ConfigTableType.bianshen_shop;
                        Singleton<ShopInformationManager>.instance.BianShenStreamReader = this.bytesContent[(int)CTT_D];

                    }
                    catch
                    {
                        // Because this block reports its own failure and returns false,
                        // InitStreamReaders stops without a second report from its catch.
                        StateUpdate.instance.UpdateErrorMsg(Flow.ConfigTabelUpdate, ErrorCode.ConfigTabelError, ":" + CTT_D.ToString(), false);
                        return false;
                    }
                    break;
                }
            // These four tables are already assigned in the Item case, which runs first at ordinal
            // 0, so their own turns do nothing.
            case ConfigTableDataMgr.ConfigTableType.Product:
            case ConfigTableDataMgr.ConfigTableType.Shop:
            case ConfigTableDataMgr.ConfigTableType.Vip_shop:
            case ConfigTableDataMgr.ConfigTableType.Rift_shop:
                break;
            case ConfigTableDataMgr.ConfigTableType.Opt_act:
                {
                    Singleton<ActivityInfoTable>.instance.streamReader = this.bytesContent[index];
                    // ActSort runs right after the stream is set, so it works on the freshly
                    // assigned Opt_act table.
                    Singleton<ActivityInfoTable>.instance.ActSort();
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Opt_act_rule:
                {
                    Singleton<ActivityTaskTable>.instance.streamReader = this.bytesContent[index];

                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.SongInfo:
                {
                    Singleton<MusicInfoManager>.instance.streamReader = this.bytesContent[index];

                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Sign_in:
                {
                    Singleton<CheckmonthManger>.instance.streamReader = this.bytesContent[index];

                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.VIP2:
                {
                    Singleton<VIPNewManager>.instance.streamReader = this.bytesContent[index];

                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.VIP:
                {
                    Singleton<VIPManager>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Fun_config:
                {
                    Singleton<SystemOpenManager>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Task_daily:
                {
                    Singleton<DailyTaskManager>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Compose:
                {
                    Singleton<ComposeInformationManager>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Achievement:
                {
                    // Here (int)CTT equals index, so this reads the same slot the other cases
                    // read.
                    Singleton<AchieveInformationManager>.instance.streamReader = this.bytesContent[(int)CTT];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Energy:
                {
                    Singleton<EnergyInfoManager>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Dance:
                {
                    Singleton<DanceListManager>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Game_path:
                {
                    Singleton<DancePathManager>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            // Language has ordinal 8, so in the loop it is handled before every table from VIP
            // onward. MessageErrorHandler.Init is called only after the language stream has been
            // set.
            case ConfigTableDataMgr.ConfigTableType.Language:
                {
                    //语言转成二进制
                    UserMgr.getInstance.DSLanguageStream = this.bytesContent[index];

                    //初始错误码文本
                    MessageErrorHandler.Init();

                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Global:
                {
                    Singleton<GlobalManager>.instance.streamReader = this.bytesContent[index];
                    // Both follow-up calls run after GlobalManager receives its stream.
                    // SetCheckMsgInterval is given GlobalManager's CoverDesapperTime, which is
                    // read only after that assignment.
                    AvatarUtil.InitMotionPrior();
                    SingletonBehaviour<GameMainControl>.instance.SetCheckMsgInterval(Singleton<GlobalManager>.instance.CoverDesapperTime);
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Combo:
                {
                    Singleton<ComboScoreManager>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Exp:
                {
                    Singleton<ExpMangager>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Star:
                {
                    Singleton<StarLevelManager>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.BabyCopy:
                {
                    Singleton<BabyCopyCsvManager>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.BabyShop:
                {
                    Singleton<BabyShopMangager>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.BabyCopyBuy:
                {
                    Singleton<CopyBuyCsvManager>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Badge_attribute:
                {
                    Singleton<BadgeCSVData>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Prop_part:
                {

                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Babytree_exp:
                {
                    Singleton<BabyTreeExpManager>.instance.streamReader = this.bytesContent[index];

                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Guide:
                {
                    Singleton<GuideCsvManager>.instance.streamReader = this.bytesContent[index];

                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Step:
                {
                    Singleton<StepCsvManager>.instance.streamReader = this.bytesContent[index];

                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.ScreenTree:
                {
                    Singleton<ScreenTreeCsvManager>.instance.streamReader = this.bytesContent[index];

                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Babytree_item:
                {
                    Singleton<BabyTreeFragmentManager>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Casino_zhuanpan_rank:
                {
                    Singleton<StateCasinoRankPrizeCSVModel>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Casino_zhuanpan_bonus:
                {
                    Singleton<StateCasinoBonusCSVModel>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Task:
                {
                    Singleton<TaskInfomationManager>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.DanceBattle_action:
                {
                    Singleton<DanceBattleCSVManager>.instance.streamReader=this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Task_family:
                {
                    Singleton<FamilyTaskManager>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Lottery:
                {
                    Singleton<NiuDanContainsTable>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Family_box:
                {
                    Singleton<Family_boxCSVModel>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Ladder_Bonus:
                {
                    Singleton<LadderCSVBonus>.instance.streamReader=this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Ladder_level:
                Singleton<LadderCSVLevel>.instance.streamReader = this.bytesContent[index];
                break;
            case ConfigTableDataMgr.ConfigTableType.Ladder_SeasonStatus:
                {
                    Singleton<LadderCSVSeasonStatus>.instance.streamReader = this.bytesContent[index];
                }
                break;
            case ConfigTableDataMgr.ConfigTableType.Character_host_action:
                {
                    Singleton<CharactorHostActionModel>.instance.streamReader = this.bytesContent[index];
                }
                break;
            case ConfigTableDataMgr.ConfigTableType.Direct:
                {
                    Singleton<DirectModel>.instance.streamReader=this.bytesContent[index];
                }
                break;
            case ConfigTableDataMgr.ConfigTableType.Reward_simple:
                {
                    Singleton<RewardSimpleCSVModel>.instance.streamReader=this.bytesContent[index];
                }
                break;

            case ConfigTableDataMgr.ConfigTableType.Effect:
                {
                    Singleton<EffectInfoModel>.instance.streamReader=this.bytesContent[index];
                }
                break;
            case ConfigTableDataMgr.ConfigTableType.OneYearActivityPanel:
                {
                    Singleton<OneYearActivityPanelModel>.instance.streamReader=this.bytesContent[index];
                }
                break;
            case ConfigTableDataMgr.ConfigTableType.WeddingScene:
                {
                    Singleton<WeddingSceneModel>.instance.streamReader = this.bytesContent[index];
                }
                break;
            case ConfigTableDataMgr.ConfigTableType.RingInfo:
                {
                    Singleton<RingModel>.instance.streamReader = this.bytesContent[index];
                }
                break;
            case ConfigTableDataMgr.ConfigTableType.Mount_Coordinate:
                {
                    Singleton<AchieveMountCoordinate>.instance.streamReader = this.bytesContent[index];
                }
                break;
            case ConfigTableDataMgr.ConfigTableType.protocol:
                {
                    Singleton<ProtocolModel>.instance.streamReader = this.bytesContent[index];
                    break;
                }
            case ConfigTableDataMgr.ConfigTableType.Supergroup_Scene:
                {
                    Singleton<SuperGroupSceneTable>.instance.streamReader = this.bytesContent[index];
                }
                break;

            //魅力值字典 单次对应数值
            case ConfigTableDataMgr.ConfigTableType.Charm:
                {
                    Singleton<CharmTableData>.instance.streamReader = this.bytesContent[index];
                }
                break;
        }
        // Reaching this point means the table was either handed over or had nothing to do in this
        // switch.
        return true;
    }
    /// <summary>
    /// Walks ordinals 0 to Count - 1 in order, stopping at the first false or exception. It runs
    /// the dance post-processing only if every table was handled.
    /// </summary>
    private bool InitStreamReaders()
    {
        int CTT_Count = (int)ConfigTableType.Count;
        int n = 0;
        try
        {
            while (n < CTT_Count)
            {
                // n is incremented before the call runs, so inside the catch n - 1 is the ordinal
                // that threw. An exception in Opt_act (5) happens with n already at 6, and the
                // report reads ":Opt_act".
                if (!this.InitStreamReaderByType(n++))
                {
                    return false;
                }
            }           

        }
        catch
        {
            // This catch sees only exceptions from cases other than the Item block, because that
            // block catches its own and returns false instead.
            ConfigTableType CTT_D = (ConfigTableType)(n - 1);
            StateUpdate.instance.UpdateErrorMsg(Flow.ConfigTabelUpdate, ErrorCode.ConfigTabelError, ":" + CTT_D.ToString(), false);
            return false;
        }

        // error holds the name of the step about to run, so the catch can report which processData
        // call failed.
        string error = string.Empty;
        try
        {
            //处理需要后续计算的数据文件
            error = "DanceListManager";
            // These calls come after the loop, so every manager already holds its stream when they
            // run. If DanceListManager throws, DancePathManager is not processed and the report
            // names DanceListManager.
            Singleton<DanceListManager>.instance.processData();
            error = "DancePathManager";
            Singleton<DancePathManager>.instance.processData();

        }
        catch
        {
            StateUpdate.instance.UpdateErrorMsg(Flow.ConfigTabelUpdate, ErrorCode.ConfigTabelError, ":" + error, false);
            return false;
        }

        // True only when every table was handled and both processData calls returned without
        // throwing.
        return true;
    }
}
