/*
 * Room rename dialog. It prefills the current room name, locks the name field for wedding rooms,
 * and sends the name and password in a rename request.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class RoomReNameDlg : EventBehaviour
{
    public UIInput RoomNameInput;
    public UIInput RoomPwdInput;

    void Awake()
    {
        RoomNameInput.text =DataShortcut.M_RoomData.GetRoomName();
        //婚礼房暂时不能修改房间名
        if (DataShortcut.M_RoomData.M_RoomType == ROOM_TYPE.WEDDING)
        {
            RoomNameInput.enabled = false;
        }
    }


    public void Confirm()
    {
            if (DataShortcut.M_RoomData.M_RoomType == ROOM_TYPE.WEDDING)
            {
                RoomMessage.XG_ROOM_RENAME_REQ(RoomNameInput.text, RoomPwdInput.text);
            }else
            {
                // A name containing a bracketed six-hex-digit tag such as [ff0000] is refused with
                // a prompt; wedding rooms skip this check.
                if (Regex.IsMatch(RoomNameInput.text, "\\[[a-fA-F0-9]{6}\\]"))
                PromptDlg.getInstance.initSimple(LanguageKey.CREATE_ROOM_COLOR, -250);
                else
                RoomMessage.XG_ROOM_RENAME_REQ(RoomNameInput.text, RoomPwdInput.text);
            }

    }
}
