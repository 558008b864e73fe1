/*
 * Wedding shop screen. It forwards suit and scene checkbox changes, and its own open and close,
 * onto the game event bus. It exposes methods the listener calls to set the gold and diamond
 * counts, refresh the shop grid, build the preview role and change that role's avatar. Checkbox
 * handlers are added in OnEnable and removed in OnDisable, so they do not pile up across enables.
 * OnDisable also deletes the preview role before announcing the close.
 */
using UnityEngine;

//weddingshop view
public class WeddingShopView : ShopBaseView
{
	[SerializeField]	UICheckbox m_CkbSuit;
    [SerializeField]	UICheckbox m_CkbScene;

    [SerializeField]	Vector3 m_PosRole;
	[SerializeField]	RoleShowRule m_ShowRule;
	[SerializeField]	UIEventListener m_BtnExit;
	[SerializeField]	RenderShow m_RenderShow;
    [SerializeField]    GameObject m_ObjPopupMessageNode;
    [SerializeField]  float m_Offset = 1f;
    [SerializeField]	UILabel m_LabelDiamond;
	[SerializeField]	UILabel m_LabelGold;

	//mask layer setting
	float m_MaskDepth;
	int m_MaskLayer;
	
	#region Unity MonoBehaviour
	void OnEnable()
	{


		m_CkbSuit.onStateChange += OnCkbSuitSel;
		m_CkbScene.onStateChange += OnCkbSceneSel;
        // The view passes itself along, so whatever handles WEDDING_SHOPVIEW_OPEN gets this
        // instance to call the methods below.
        Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_SHOPVIEW_OPEN , this);

	}
	
	void OnDisable()
	{
		m_CkbSuit.onStateChange -= OnCkbSuitSel;
		m_CkbScene.onStateChange-= OnCkbSceneSel;

        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_SHOPVIEW_CLOSE);

	}
	#endregion

	#region on checkbox selection
	void OnCkbSuitSel(bool isChecked)
	{
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_SHOPCKBSUIT_SEL, isChecked);
	}
	
	void OnCkbSceneSel(bool isChecked)
	{
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_SHOPCKBSCENE_SEL, isChecked);
	}
	#endregion
	#region Internal Interface
	public void SetGoldCount(int goldCount)
	{
		m_LabelGold.text = goldCount.ToString();
	}

	public void SetDiamondCount(int diamondCount)
	{
		m_LabelDiamond.text = diamondCount.ToString();
	}

	public void RefreshShopCells()
	{

        resGridShopList.RefreshCells();
    }

    public void CreatRole(RoleInfo roleInfo) {

        // Any previous role is deleted first, so passing null simply clears the preview.
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);

        if (roleInfo != null) {
            m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo,true, m_ShowRule);
            RoleShowHelper.Link(m_RoleGroup, m_RenderShow, null);
            m_RoleGroup.AllowScale();
        }
    }

    public void RefreshRoleAvatar(AvatarInfo avatarInfo) {

        // Does nothing until CreatRole has built a role. The avatar info is adjusted for the
        // wedding before being applied to MAIN_ROLE_1.
        if (m_RoleGroup != null) {
            avatarInfo.MotifyRoleInfoWhenWedding();
            m_RoleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, avatarInfo, true);
        }
    }

    public void PopupMessage(string message) {

        PromptDlg.getInstance.initSimple(message, "Notice");
    }
    #endregion
}
