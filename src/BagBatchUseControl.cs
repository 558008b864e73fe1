/*
 * Controller for the batch-use panel. BAGBATCHUSE_VIEW_CREATE stores the item code in
 * BagBatchUseData and loads the prefab when no view exists. View init then reads the maximum
 * count, current count, icon and name from that data. Count changes are written back, and the use
 * click sends HODblClickReq with the item and count. Reset returns the count to 1 and unloads the
 * prefab.
 */
using UnityEngine;
using System;

public class BagBatchUseControl : BaseViewControl<BagBatchUseView>
{
    private const string ResourceFolder = "Data/Prefabs/Bag";
    private const string ResoucreName = "PanelBagBatchUse";
	
	protected override void OnInit()
    {
 
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.BAGBATCHUSE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.BAGBATCHUSE_VIEW_CLOSE);
        AddCustomerEvent(GameEvent.BAGBATCHUSE_VIEW_CREATE, new EventHandler(OnCreateView));

        AddSingleViewEvent(GameEvent.BAGBATCHUSE_CURCOUNT_CHANGE, new EventHandler(ChangeCurCount));
        AddSingleViewEvent(GameEvent.BAGBATCHUSE_USE_CLICK, new EventHandler(OnBtnUseClick));
    }

    protected override void OnInitView(params object[] objs)
    {
        if (kg != null)
        {
            kg.InitMaxCount(DataShortcut.M_BagBatchUseData.M_MaxUseCount);
            kg.RefreshCountWidget(DataShortcut.M_BagBatchUseData.M_UseCount);
            kg.RefreshItemIcon(DataShortcut.M_BagBatchUseData.M_CurBatchUseItem);
            kg.RefreshItemNameLabel(Singleton<ItemInformationManager>.instance[DataShortcut.M_BagBatchUseData.M_CurBatchUseItem].itemName);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("BagBatchUse View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {
        DataShortcut.M_BagBatchUseData.Reset();
        Singleton<AssetManager<GameObject>>.instance.Unload(ResoucreName, OnLoadFinish);
    }

    private void OnCreateView(params object[] objs)
    {
        // objs[0] must be an int item code. Setting it also recomputes the maximum count at once.
        DataShortcut.M_BagBatchUseData.SetCurBatchUseItem((int)objs[0]);
        if (kg == null)
        {
            LoadAsset();
        }
    }

    private void LoadAsset()
    {
        Singleton<AssetManager<GameObject>>.instance.folder = ResourceFolder;
        Singleton<AssetManager<GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, ResoucreName, OnLoadFinish);
    }

    /// <summary>
    /// The instantiated object is not stored by this method.
    /// </summary>
    private void OnLoadFinish(GameObject asset, params object[] objs)
    {
        GameObject uiRoot = UnityEngine.Object.Instantiate(asset) as GameObject;
    }

    private void OnBtnUseClick(params object[] objs)
    {
        BackPackMessage.HODblClickReq(DataShortcut.M_BagBatchUseData.M_CurBatchUseItem, DataShortcut.M_BagBatchUseData.M_UseCount);
    }

    private void OnBtnCancelClick(params object[] objs)
    {
        UnityEngine.Object.DestroyImmediate(kg.gameObject);
    }

    private void ChangeCurCount(params object[] objs)
    {
        // objs[0] must be an int. The value is stored as given, with no clamp to the maximum count
        // here.
        DataShortcut.M_BagBatchUseData.SetCurUseCount((int)objs[0]);
    }
	
}
