/*
 * Loads chat photos from a local directory into textures, first downloading any file that is
 * missing, and caches one ChatPhoto entry per name. LoadImage decides, per name, whether to answer
 * from the cache, restart a load that finished without a photo, or add the callback to an entry
 * that is still loading. New or restarted loads run WWWLoadPhoto as a coroutine on the ChatControl
 * behaviour. That coroutine checks that the path stays inside the photo directory, waits for a
 * download thread when the file is absent, then reads the file and fires both the entry's queued
 * callbacks and the caller's own.
 */
using UnityEngine;
using System;
using System.IO;
using System.Threading;
using System.Collections;
using System.Collections.Generic;

public class ChatPhotoManager : Singleton<ChatPhotoManager>
{
    /// <summary>
    /// Keyed by photo name; an entry whose isDone is false is a load still in flight.
    /// </summary>
    private Dictionary<string, ChatPhoto> chatPhotoes = new Dictionary<string, ChatPhoto>();

    private string photoDirectory
    {
        get
        {
            return PictureModel.selfIconPathNoName;
        }
    }

    public void Clear()
    {
        chatPhotoes.Clear();
    }

    /// <summary>
    /// If an entry exists and the callback is null, nothing happens. A new entry is added before
    /// its load starts, so later calls for the same name join it instead of starting a second
    /// coroutine.
    /// </summary>
    public void LoadImage(string photoName, Action<Texture2D, string> LoadSuccessed)
    {
        if (chatPhotoes.ContainsKey(photoName))
        {
            if (LoadSuccessed != null)
            {
                ChatPhoto chatPhoto = chatPhotoes[photoName];
                if (chatPhoto.isDone && chatPhoto.photo != null)
                {
                    LoadSuccessed(chatPhoto.photo, photoName);
                }
                else if (chatPhoto.isDone)
                {
                    // A finished entry with no texture means the last attempt gave no photo, so
                    // the entry is reopened and loaded again.
                    chatPhoto.isDone = false;
                    LoadPhoto(photoName, LoadSuccessed);
                }
                else
                {
                    // Joins the running load; the coroutine invokes this delegate when the texture
                    // arrives.
                    chatPhoto.LoadSuccessed += LoadSuccessed;
                }
            }
        }
        else
        {
            ChatPhoto chatPhoto = new ChatPhoto();
            chatPhotoes.Add(photoName, chatPhoto);
            LoadPhoto(photoName, LoadSuccessed);
        }
    }

    //------------------------------ private ------------------------------

    private bool IsInPhotoDirectory(string path)
    {
        try
        {
            string baseDirectory = string.IsNullOrEmpty(photoDirectory)
                ? Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar
                : Path.GetFullPath(photoDirectory);
            string fullPath = Path.GetFullPath(string.IsNullOrEmpty(photoDirectory) ? Path.Combine(Directory.GetCurrentDirectory(), path) : path);
            // The resolved path must be strictly longer than the base directory and start with it,
            // so a name such as "../x" that resolves outside is rejected. Any exception while
            // resolving also yields false.
            return fullPath.Length > baseDirectory.Length && fullPath.StartsWith(baseDirectory, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    private void LoadPhoto(string photoName, Action<Texture2D, string> LoadSuccessed)
    {
        ChatControl chatControl = SingletonBehaviour<ChatControl>.instance;
        chatControl.StartCoroutine(WWWLoadPhoto(photoName, LoadSuccessed));
    }

    private IEnumerator WWWLoadPhoto(string photoName, Action<Texture2D, string> LoadSuccessed)
    {
        string path = photoDirectory + photoName;
        if (!IsInPhotoDirectory(path))
        {
            // A rejected path still marks the entry done, so a later LoadImage retries instead of
            // queueing a callback that never fires.
            chatPhotoes[photoName].isDone = true;
            yield break;
        }

        if (!File.Exists(path))
        {
            int result = -1;
            Thread thread = Singleton<PictureChatManager>.instance.DownloadFile(photoName, arg =>
            {
                result = arg;
                return;
            });
            // Polls once per frame until the download thread ends or its callback reports a
            // result.
            while (thread.IsAlive && result == -1)
            {
                yield return 1;
            }

            ChatPhoto chatPhoto = chatPhotoes[photoName];
            if (chatPhoto == null)
            {
                yield break;
            }
            // A result of 1 ends the load without reading the file, leaving the entry done with no
            // photo.
            if (result == 1)
            {
                chatPhoto.isDone = true;
                yield break;
            }
        }
        
        string url = "file:///" + path;
        using (WWW www = new WWW(url))
        {
            yield return www;

            ChatPhoto chatPhoto = chatPhotoes[photoName];
			if (chatPhoto != null)
			{
				if (www.isDone && string.IsNullOrEmpty(www.error))
				{
					chatPhoto.photo = www.texture;
					if (chatPhoto.LoadSuccessed != null)
					{
						chatPhoto.LoadSuccessed(chatPhoto.photo, photoName);
					}

					if (LoadSuccessed != null)
					{
						LoadSuccessed(chatPhoto.photo, photoName);
					}
				}

				// Marked done even when the read fails, leaving photo null so the next request
				// loads again.
				chatPhoto.isDone = true;
			}
        }
    }
}

public class ChatPhoto
{
    public Texture2D photo;
    public Action<Texture2D, string> LoadSuccessed;
    public bool isDone;
}
