/*
 * Prompt that asks the player to leave a review and shows the reward amount in its text. Each of
 * the three click handlers records a choice index and the click time in JumpToCommentClientFile
 * and writes them to its file. Only the comment-now choice also notifies the server and jumps to
 * the target read from the language table.
 */
using UnityEngine;

public class JumpToComment : EventBehaviour
{

    public UILabel descriptionText;

    private void Start()
    {
        // Fills the localized template with GlobalManager.commentRewardValue as its single
        // argument.
        descriptionText.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_996], Singleton<GlobalManager>.instance.commentRewardValue.ToString());
    }

    private void Update()
    {

    }

    private void ClickCommentNow()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)MajorProtocol.MISCELLANEOUS,
                                                    (int)MiscellaneousProtocol.MISC_COMMENT_REQ
                                                    );
        // Choice codes: 1 for comment now, 2 for later, 3 for refuse.
        Singleton<JumpToCommentClientFile>.instance.clickIndex = 1;
        Singleton<JumpToCommentClientFile>.instance.clickTime = System.DateTime.Now;
        Singleton<JumpToCommentClientFile>.instance.WriteCommentFile(
            Singleton<JumpToCommentClientFile>.instance.clickIndex,
            Singleton<JumpToCommentClientFile>.instance.clickTime
            );
        // The jump target is the localized string stored under the IOS_APP_STROE key.
        Singleton<JumpToCommentClientFile>.instance.JumpNow(
            UserMgr.getInstance.languageReader["IOS_APP_STROE"]
            );
    }

    private void ClickLater()
    {
        Singleton<JumpToCommentClientFile>.instance.clickIndex = 2;
        Singleton<JumpToCommentClientFile>.instance.clickTime = System.DateTime.Now;
        Singleton<JumpToCommentClientFile>.instance.WriteCommentFile(
            Singleton<JumpToCommentClientFile>.instance.clickIndex,
            Singleton<JumpToCommentClientFile>.instance.clickTime
            );
    }

    private void ClcikRefuse()
    {
        Singleton<JumpToCommentClientFile>.instance.clickIndex = 3;
        Singleton<JumpToCommentClientFile>.instance.clickTime = System.DateTime.Now;
        Singleton<JumpToCommentClientFile>.instance.WriteCommentFile(
            Singleton<JumpToCommentClientFile>.instance.clickIndex,
            Singleton<JumpToCommentClientFile>.instance.clickTime
            );
    }

}
