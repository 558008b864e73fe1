/*
 * Holds reward entries keyed by int, each giving an item code, a repeat count and a day count, and
 * builds display text for them. itemName resolves the code through ItemInformationManager, and
 * unit turns the times and days fields into a label using the language table.
 */
using System.Runtime.CompilerServices;
using LanlaLix;

public class RewardsManager : CollectionSingleton<RewardsManager, RewardsManager.RewardInformation, int>
{
    public class RewardInformation
    {
        public int itemCode;

        public int times;

        public int days;

        public string itemName
        {
            get
            {
                ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[this.itemCode];
                // An unknown item code yields an empty name rather than null.
                return (itemInformation != null) ? itemInformation.itemName : string.Empty;
            }
        }

        public string unit
        {
            get
            {
                // Both fields at -1 select the LANGUUAGE_KEY_17 text; times alone at -1 gives days
                // plus the LANGUUAGE_KEY_18 text, e.g. days 7 gives "7" followed by that text;
                // otherwise times 3 gives "x3".
                if (this.times == -1 && this.days == -1)
                {
                    return UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_17];
                }
                if (this.times == -1)
                {
                    return this.days + UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_18];
                }
                return "x" + this.times;
            }
        }
    }

    protected override int indexerFieldID
    {
        get
        {
            return 0;
        }
    }
}
