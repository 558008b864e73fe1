using System;
using System.IO;
using GZipStream = System.IO.Compression.GZipStream;
using CompressionMode = System.IO.Compression.CompressionMode;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Files of the update: the download folders under the persistent data path, HTTP downloads and
/// zip extraction on background threads (callbacks and progress run on those threads), MD5 checks,
/// gzip, and small text files.
/// </summary>
public static class WebFileUtil
{
    public delegate void OnProcessing(float percent);

    const int BufferSize = 8192;

    public static string GetDownloadPackageDir()
    {
        return VersionConfig.GetBasePath() + "Download/Package/";
    }

    public static string GetDownloadConfigTabelsDir()
    {
        return VersionConfig.GetBasePath() + "Download/ConfigTabels/";
    }

    public static string GetDownloadResDir()
    {
        return VersionConfig.GetBasePath() + "Download/Res/";
    }

    public static byte[] ReadBytesFromFile(string path)
    {
        return File.ReadAllBytes(path);
    }

    public static string ReadStringFromFile(string path)
    {
        return File.ReadAllText(path, Encoding.UTF8);
    }

    public static void SavaStringToFile(string content, string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, content, new UTF8Encoding(false));
    }

    public static void SaveIntToFile(int value, string path)
    {
        SavaStringToFile(value.ToString(), path);
    }

    /// <summary>
    /// The gzip data unpacked, or null when it is not gzip.
    /// </summary>
    public static byte[] UnzipBytes(byte[] gzip)
    {
        try
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (GZipStream input = new GZipStream(new MemoryStream(gzip), CompressionMode.Decompress))
                {
                    input.CopyTo(output);
                }
                return output.ToArray();
            }
        }
        catch (Exception e)
        {
            Singleton<LogManager>.instance.DebugLogException(e);
            return null;
        }
    }

    /// <summary>
    /// True when the file's MD5 (hex, any case) is md5; false when it differs or there is no file.
    /// </summary>
    public static bool CheckMD5(string file, string md5)
    {
        if (string.IsNullOrEmpty(file) || !File.Exists(file) || md5 == null)
        {
            return false;
        }
        using (MD5 hash = MD5.Create())
        using (FileStream stream = File.OpenRead(file))
        {
            string value = BitConverter.ToString(hash.ComputeHash(stream)).Replace("-", string.Empty);
            return string.Equals(value, md5.Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// The size the server gives for url (kept per URL), 0 when it cannot be had.
    /// </summary>
    public static long GetDownloadFileSize(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return 0;
        }
        long size;
        if (PatchDownloadCtrl.contentLengthTable.TryGetValue(url, out size))
        {
            return size;
        }
        try
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "HEAD";
            using (WebResponse response = request.GetResponse())
            {
                size = Math.Max(0, response.ContentLength);
            }
            PatchDownloadCtrl.contentLengthTable[url] = size;
            return size;
        }
        catch (Exception e)
        {
            Singleton<LogManager>.instance.DebugLog("GetDownloadFileSize " + url + ": " + e.Message);
            return 0;
        }
    }

    /// <summary>
    /// Downloads url to dir + fileName; progress gets the part done (0..1).
    /// </summary>
    public static Thread DownloadFile(string url, string dir, string fileName, Action sucess, Action<string, string> failure, OnProcessing progress)
    {
        return WebRequestUtil.StartBackground("DownloadFile", url, () =>
        {
            Directory.CreateDirectory(dir);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            using (WebResponse response = request.GetResponse())
            using (Stream input = response.GetResponseStream())
            using (FileStream output = File.Create(Path.Combine(dir, fileName)))
            {
                long total = response.ContentLength;
                long done = 0;
                byte[] buffer = new byte[BufferSize];
                int length;
                while ((length = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, length);
                    done += length;
                    if (progress != null && total > 0)
                    {
                        progress((float)done / total);
                    }
                }
            }
            if (progress != null)
            {
                progress(1f);
            }
            sucess();
        }, failure);
    }

    /// <summary>
    /// True when file is a zip archive that can be read.
    /// </summary>
    public static bool CanUnzip(string file)
    {
        try
        {
            using (ZipFile zip = new ZipFile(file))
            {
                return zip.TestArchive(false);
            }
        }
        catch (Exception e)
        {
            Singleton<LogManager>.instance.DebugLog("CanUnzip " + file + ": " + e.Message);
            return false;
        }
    }

    /// <summary>
    /// The size of the archive's content once extracted.
    /// </summary>
    public static long GetUnzipSize(string file)
    {
        long size = 0;
        using (ZipFile zip = new ZipFile(file))
        {
            foreach (ZipEntry entry in zip)
            {
                size += Math.Max(0, entry.Size);
            }
        }
        return size;
    }

    /// <summary>
    /// Extracts the archive file into toDir, overwriting; progress gets the part of the entries done.
    /// An entry that would land outside toDir fails the whole extraction.
    /// </summary>
    public static Thread Unzip(string file, string toDir, Action sucess, Action<string, string> failure, OnProcessing progress)
    {
        return WebRequestUtil.StartBackground("Unzip", file, () =>
        {
            string root = Path.GetFullPath(toDir);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            using (ZipFile zip = new ZipFile(file))
            {
                long count = zip.Count;
                long done = 0;
                byte[] buffer = new byte[BufferSize];
                foreach (ZipEntry entry in zip)
                {
                    string target = Path.GetFullPath(Path.Combine(root, entry.Name));
                    if (!target.StartsWith(root, StringComparison.Ordinal))
                    {
                        throw new IOException("Zip entry outside the target folder: " + entry.Name);
                    }
                    if (entry.IsDirectory)
                    {
                        Directory.CreateDirectory(target);
                    }
                    else if (entry.IsFile)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        using (Stream input = zip.GetInputStream(entry))
                        using (FileStream output = File.Create(target))
                        {
                            int length;
                            while ((length = input.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                output.Write(buffer, 0, length);
                            }
                        }
                    }
                    done++;
                    if (progress != null)
                    {
                        progress((float)done / count);
                    }
                }
            }
            sucess();
        }, failure);
    }
}
