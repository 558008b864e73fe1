using UnityEngine;
/**
 * 
 * 聊天
 */
public class ChatControl : SingletonBehaviour<ChatControl>{


    #region 游戏相关events

    //接受广播聊天信息
    private void OnXGDalabaAck(Message message) {
        //慎用 这边使用到参数引用传递出来
        Singleton<ChatManager>.instance.OnXGDalabaAck(message);
    }

    //转发普通聊天信息
    private void OnXGChatTAck(Message message) {
        //慎用 这边使用到参数引用传递出来---当存在多个消息传递的时候修改 
        Singleton<ChatManager>.instance.OnXGChatTAck(message);
    }

    //转发房间聊天信息
    private void OnRMChatTAck(Message message) {
        //慎用 这边使用到参数引用传递出来
        Singleton<ChatManager>.instance.OnRMChatTAck(message);
    }

    //接收地区聊天信息
    private void OnFamilyChatAck(Message message) {
        //慎用 这边使用到参数引用传递出来
        Singleton<ChatManager>.instance.OnFamilyChatAck(message);
    }

    //接收玩家信息
    private void OnXGUserInfoAck(Message message) {
        //慎用 这边使用到参数引用传递出来
        Singleton<ChatManager>.instance.OnXGUserInfoAck(message);
    }

    //赠送鲜花回复
    private void OnXGSendFlowerAck(Message message) {
        //慎用 这边使用到参数引用传递出来
        Singleton<ChatManager>.instance.OnXGSendFlowerAck(message);
    }

    //房间中玩家点击 点歌 按钮
    private void OnRMTalkUploadAck(Message message) {
        //慎用 这边使用到参数引用传递出来
        Singleton<ChatManager>.instance.OnRMTalkUploadAck(message);
    }

    //房间中玩家点击 私聊 按钮
    private void OnXGPrivateTalkAck(Message message) {
        //慎用 这边使用到参数引用传递出来
        Singleton<ChatManager>.instance.OnXGPrivateTalkAck(message);
    }

    //赠送物品，向朋友请求点歌
    private void OnSHBuyItemAck(Message message) {
        //慎用 这边使用到参数引用传递出来
        Singleton<ChatManager>.instance.OnSHBuyItemAck(message);
    }

    //接收好友列表
    private void OnXGFriendListAck(Message message) {
        //慎用 这边使用到参数引用传递出来
        Singleton<ChatManager>.instance.OnXGFriendListAck(message);
    }

    //发送私聊信息给服务段 接受失败返回
    private void OnPrivateERRAck(Message message) {
        //慎用 这边使用到参数引用传递出来
        Singleton<ChatManager>.instance.OnPrivateERRAck(message);
    }


    //请求离线消息的返回
    private void OnXGOfflineMessageAck(Message message) {
        //慎用 这边使用到参数引用传递出来
        Singleton<ChatManager>.instance.OnXGOfflineMessageAck(message);
    }

    /// <summary>
    /// Every handler here forwards the same Message to ChatManager, which reads it further.
    /// </summary>
    private void OnXGChatTOfflineResAck(Message message) {
        Singleton<ChatManager>.instance.OnXGChatTOfflineResAck(message);
    }

    //推送给其他人 自己离开的时候  龙虾的内容不传递
    private void OnRMOutofAck(Message message) {
        //慎用 这边使用到参数引用传递出来
        Singleton<ChatManager>.instance.OnRMOutofAck(message);
    }
    #endregion
}
