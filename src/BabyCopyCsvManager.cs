/// <summary>
/// Keyed collection of baby copy table rows. Each row holds a level requirement, experience values,
/// rewards and a picture. The int key comes from the base collection, and indexerFieldID returns 1.
/// </summary>
public class BabyCopyCsvManager : CollectionSingleton<BabyCopyCsvManager, BabyCopyCsvManager.BabyCopyCsv, int>
{
    public class BabyCopyCsv
    {
        public int gkcode;
        public string gkname = string.Empty;
        public int lesslv;
        public int exptimes;
        public int exptime;
        public int expval;
        public int reward1;
        public int reward2;
        public string rewardkey = string.Empty;
        public string pic = string.Empty;

        #region 属性

        public string LockNameLabel
        {
            get
            {
                // Inserts lesslv into the localized unlock template that is read from the language
                // table.
                string label = string.Format(UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_JIESUO], lesslv);
                return label;
            }
        }
        #endregion
    }
    #region 常规函数

    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }
    #endregion
}
