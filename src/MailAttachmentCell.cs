/*
 * Shows one attachment of the currently selected mail. The cell's content value is its attachment
 * index, and that attachment's name, count and item code fill the labels and icon resource.
 */
using UnityEngine;

public class MailAttachmentCell : ResourceCell
{
		[SerializeField]
		private ResourceLoad m_Avatar;
		[SerializeField]
		private UILabel m_lblName;
		[SerializeField]
		private UILabel m_lblCount;

		public override void RefreshValue()
		{
				base.RefreshValue ();				
				int cell = (int)_ResourceGridReadReceiver.content;
				MailInfo mMailInfo = DataShortcut.M_MailData.GetMailInfo (DataShortcut.M_MailData.GetSelectId ());
				MailAttachment mMailAttackment = mMailInfo.GetMailAttachmentInfo (cell);
				m_lblName.text = mMailAttackment.M_ItemName;
				m_lblCount.text = mMailAttackment.M_Cpunt;
				m_Avatar.resourceName = mMailAttackment.M_ItemCode.ToString ();
		}

}
