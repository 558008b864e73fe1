/// <summary>
/// Holds fixed item codes with static tests against them, plus arithmetic that derives material
/// item codes from MATERIAL_ITEM_CODE. Materials sit in blocks of five consecutive codes per
/// quality, so quality q starts at 900100 + 5*(q-1). The slot within a block comes from the item's
/// smallType, or is fixed at 2 for GetMat2ItemCode.
/// </summary>
public class ItemHelper
{
    public const int ITEMCODE_DALABA = 900001;
    public const int ITEMCODE_1RMB_COUPON = 900006;
    public const int ITEMCODE_100RMB_COUPON = 900007;
    public const int ITEMCODE_GARDEN_MATERIAL_BAOSHI = 800064;
    public const int ITEMCODE_GARDEN_MATERIAL_ZHONGZI = 800065;
    public const int ITEMCODE_GARDEN_MATERIAL_HUAFEI = 800066;
    public const int ITEMCODE_RENAMECARD = 900301;
    public const int MATERIAL_ITEM_CODE = 900100;
    public const int ITEM_TOP_QUALITY = 6;

    public static bool IsDALABA(int value)
    {
        return value == ITEMCODE_DALABA;
    }
    public static bool IsDeduction(int value) {
        // True for either coupon code; IsSmallDeduction and IsBigDeduction each test just one of
        // them.
        return value == ITEMCODE_1RMB_COUPON || value == ITEMCODE_100RMB_COUPON;
    }
    public static bool IsSmallDeduction(int value) {
        return value == ITEMCODE_1RMB_COUPON;
    }
    public static bool IsBigDeduction(int value) {
        return value == ITEMCODE_100RMB_COUPON;
    }
    public static int GetSmallDeductionItemcode() {
        return ITEMCODE_1RMB_COUPON;
    }
    public static int GetBigDeductionItemcode() {
        return ITEMCODE_100RMB_COUPON;
    }
    public static int GetRenameCardItemcode() {
        return ITEMCODE_RENAMECARD;
    }
    public static bool IsGardenMaterial(int value)
    {
        return value == ITEMCODE_GARDEN_MATERIAL_BAOSHI
            || value == ITEMCODE_GARDEN_MATERIAL_ZHONGZI
            || value == ITEMCODE_GARDEN_MATERIAL_HUAFEI;
    }
    /// <summary>
    /// 获取材料1物品ItemCode
    /// </summary>
    public static int GetMat1ItemCode(int itemCode, int quality)
    {
        // The slot depends on smallType % 100: 0 gives 0, 2 gives 1, 3 gives 2, 4 gives 3, and any
        // other remainder, including 1, gives 4. For example, smallType 302 at quality 3 gives
        // 900100 + 10 + 1 = 900111.
        if (Singleton<ItemInformationManager>.instance[itemCode].smallType % 100 == 0)
        {
            return MATERIAL_ITEM_CODE + 5*(quality - 1);
        }
        else if (Singleton<ItemInformationManager>.instance[itemCode].smallType % 100 == 2)
        {
            return MATERIAL_ITEM_CODE + 5 * (quality - 1) + 1;
        }
        else if (Singleton<ItemInformationManager>.instance[itemCode].smallType % 100 == 3)
        {
            return MATERIAL_ITEM_CODE + 5 * (quality - 1) + 2;
        }
        else if (Singleton<ItemInformationManager>.instance[itemCode].smallType % 100 == 4)
        {
            return MATERIAL_ITEM_CODE + 5 * (quality - 1) + 3;
        }
        else
        {
            return MATERIAL_ITEM_CODE + 5 * (quality - 1) + 4;
        }

    }
    /// <summary>
    /// 获取材料2物品ItemCode,此方法用于进阶
    /// </summary>
    public static int GetMat2ItemCode(int quality)
    {
        // The slot is always 2, the same code GetMat1ItemCode returns for a smallType remainder of
        // 3. Quality 1 gives 900102 and quality 6 (ITEM_TOP_QUALITY) gives 900127.
        return MATERIAL_ITEM_CODE + 5 * (quality - 1)+2;
    }
}
