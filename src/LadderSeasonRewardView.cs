/*
 * Shows the ladder season reward panel. On enable it registers with the popup mask, announces
 * itself on the game event bus, hooks the reward list and tips popup, and fills the title and
 * crown sprites from the season's CSV row. Reward cell clicks and the back button are forwarded as
 * events. ShowTips stores its text, raises the tips popup to the Notice layer and pins it at the
 * pointer, and the popup's finish callbacks fill its labels and return the mask to Dialog1.
 */
using UnityEngine;

public class LadderSeasonRewardView : BaseView
{
		public GameObject titleSprite;
		public UILabel timeLabel;
		[SerializeField]
		private UISprite m_AvatarSprite;//皇冠图片（奖励限定动画）
		[SerializeField]
		private UIDataView m_RewardDataView;

		[SerializeField]
		private Popup m_RewardTips;
		[SerializeField]
		private PopupMask m_PopupMask;

		private RoleGroup m_RoleGroup;
		private string m_TipsTitle = string.Empty;
		private string m_TipsContent = string.Empty;

		void OnEnable()
		{
				PopupMask.instance.Add (TransCache,string.Empty);
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.LADDER_SEASONREWARD_OPEN, this);
				// Handlers are added on every enable and removed in OnDisable, so re-enabling does
				// not attach them twice.
				m_RewardDataView.ItemClicked += OnRewardDataViewCellClicked;
				m_RewardTips.CloseFinished += OnPupupClose;
				m_RewardTips.PopupFinished += OnPupupDidLoaded;

				LadderData _LadderData = DataShortcut.M_LadderData;
				byte seasonId = 0;

				// The season ID minus one is the CSV row index. When switching seasons the next ID
				// is used, so a next ID of 4 reads row 3; otherwise a current ID of 3 reads row 2.
				if(_LadderData.M_IsSwitchToNextSeason)
				{
						seasonId =(byte)(_LadderData.M_CurSeasonInfo.GetNextSeasonID() - 1);
				}
				else
				{
						seasonId =(byte)(_LadderData.M_CurSeasonInfo.GetSeasonID() - 1);
				}

				LadderCSVSeasonStatusNode node = Singleton<LadderCSVSeasonStatus>.instance.GetDataValueAt(seasonId);
				if(node != null)
				{			
					titleSprite.GetComponent<UISprite>().spriteName = node.bonusTitle;
					m_AvatarSprite.spriteName = node.rewardShowIconName1;
					// Icon 1 is the default, and icon 2 replaces it only when the row's mode is 0
					// and the player's gender value is 0.
					if(node.mode == 0 && (int)DataShortcut.GetMyDatail().M_Gender == 0)
					{
					 	m_AvatarSprite.spriteName = node.rewardShowIconName2;
					}
				}
		}

		void OnDisable()
		{
				PopupMask.instance.Remove (TransCache);
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.LADDER_SEASONREWARD_CLOSE);
				m_RewardDataView.ItemClicked -= OnRewardDataViewCellClicked;
				m_RewardTips.CloseFinished -= OnPupupClose;
				m_RewardTips.PopupFinished -= OnPupupDidLoaded;
		}

		public void SetStateTime(string time)
		{
				timeLabel.text = time;
		}

		public void ClickBackBtn()
		{
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.LADDER_SEASONREWARD_CLICK_CLOSE);
		}

		public void OnRewardDataViewCellClicked(int cellIndex,int dataIndex,string message)
		{
				// message carries the reward index as text, and int.Parse throws if it is not a
				// whole number.
				int index = int.Parse (message);
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.LADDER_REWARD_CELL_CLICKED,dataIndex,index);
		}

		public void ShowTips(string title, string tips)
		{
			// Title and content are kept in fields because the labels are filled later, in
			// OnPupupDidLoaded, once the popup has finished opening.
			m_TipsTitle = title;
			m_TipsContent = tips;

			PopupMask.autoCheckUp = false;
			m_PopupMask.gameObject.layer = LayerMask.NameToLayer ("Notice");
			foreach(Transform child in m_PopupMask.GetComponentsInChildren<Transform>())
			{
				child.gameObject.layer = LayerMask.NameToLayer ("Notice");
			}
			m_RewardTips.Open ();
			m_RewardTips.gameObject.layer = LayerMask.NameToLayer ("Notice");
			// After opening, the popup is shifted so the top-right corner of its absolute widget
			// bounds lands on the pointer: with bounds max at (0.5, 0.2) and the pointer at (0.1,
			// 0.0), it moves by (-0.4, -0.2).
			Bounds mBounds = NGUIMath.CalculateAbsoluteWidgetBounds (m_RewardTips.transform,false,false);
			Vector3 cameraPosition = UICamera.currentCamera.ScreenToWorldPoint (Input.mousePosition);
			m_RewardTips.transform.position = m_RewardTips.transform.position + new Vector3 (cameraPosition.x - mBounds.max.x, cameraPosition.y - mBounds.max.y);
		}

		void OnPupupDidLoaded(GameObject go)
		{
				UILabel title = null;
				UILabel tips = null;
				UIButton sure = null;
				UIButton cancle = null;
				foreach (UILabel child in m_RewardTips.GetComponentsInChildren<UILabel>())
				{
						// Children are matched by object name. If several share a name, the last
						// one found wins, and missing ones are skipped.
						if(child.name == "Labelname")
						{
								title = child;
						}
						if(child.name == "LabelTips")
						{
								tips = child;
						}
				}
				foreach (UIButton child in m_RewardTips.GetComponentsInChildren<UIButton>()) {
						if (child.name == "ButtonUse") {
								sure = child;
						}
						if (child.name == "ButtonUnUse") {
								cancle = child;
						}
				}
				if(sure != null)
				{			
						sure.gameObject.SetActive(false);
				}
				if(cancle != null)
				{
						cancle.gameObject.SetActive(false);
				}
				if (title != null) {
						title.text = m_TipsTitle;
				}
				if (tips != null) {
						tips.text = m_TipsContent;
				}
		}

		void OnPupupClose(GameObject go) {
				m_PopupMask.gameObject.layer = LayerMask.NameToLayer ("Dialog1");
				foreach (Transform child in m_PopupMask.GetComponentsInChildren<Transform>()) {
						child.gameObject.layer = LayerMask.NameToLayer ("Dialog1");
				}
		}
}
