/// <summary>
/// Exposes three ShowPanelBuy overloads that forward their arguments unchanged to the control given
/// to the constructor. Also declares PanelBuyType, which the control stores and passes to the
/// view's SetViewType; BuyOnly hides the send and pay checkboxes there. The default layer string
/// matches the control's Default_Layer.
/// </summary>
public class PanelBuySystem : BaseSystem<PanelBuySingleControl>
{
    public enum PanelBuyType
    {
        Default = 0,//可购买、赠送、代付
        BuyOnly     //仅购买
    }

    public PanelBuySystem(PanelBuySingleControl control) : base(control)
    {
        
    }

    #region 接口
    /// <summary>
    /// 显示
    /// 注:由于PanelBuy是公用界面且是单例，所以只能通过系统传递数据。不能用OpenView()
    /// </summary>
    public void ShowPanelBuy(int itemCode,ShopType shopType, PanelBuySingleControl.OnBuyCancle onBuyCancle = null)
    {
        control.ShowPanelBuy(itemCode, shopType, onBuyCancle);
    }

    /// <summary>
    /// 显示
    /// 注:由于PanelBuy是公用界面且是单例，所以只能通过系统传递数据。不能用OpenView()
    /// </summary>
    public void ShowPanelBuy(int itemCode, ShopType shopType, string layerName, PanelBuySingleControl.OnBuyCancle onBuyCancle = null)
    {
        control.ShowPanelBuy(itemCode, shopType,layerName, onBuyCancle);
    }

    /// <summary>
    /// 显示
    /// 注:由于PanelBuy是公用界面且是单例，所以只能通过系统传递数据。不能用OpenView()
    /// </summary>
    public void ShowPanelBuy(int itemCode, ShopType shopType,PanelBuyType panelType, string layerName = "Dialog1", PanelBuySingleControl.OnBuyCancle onBuyCancle = null)
    {
        control.ShowPanelBuy(itemCode, shopType, panelType,layerName, onBuyCancle);
    }
    #endregion
}
