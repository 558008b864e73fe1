using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The player's answer to the rating prompt (1 rate now, 2 later, 3 refuse) and when he gave it,
/// kept in a file so it lasts between sessions; JumpNow opens a store or page URL.
/// </summary>
public class JumpToCommentClientFile : Singleton<JumpToCommentClientFile>
{
    public int clickIndex;
    public DateTime clickTime;

    private static string CommentFilePath
    {
        get { return Application.persistentDataPath + "/comment.txt"; }
    }

    /// <summary>Writes "index" and the time's ticks, one a line.</summary>
    public void WriteCommentFile(int index, DateTime time)
    {
        File.WriteAllText(CommentFilePath, index + "\n" + time.Ticks);
    }

    public void JumpNow(string url)
    {
        Application.OpenURL(url);
    }
}
