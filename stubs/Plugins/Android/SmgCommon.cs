// Shared work of the com.mojing.smgmedia plug-in stand-ins: local folders, user-data strings, the silent WAV and blank PNG files, and HTTP transfers to the media service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using UnityEngine;

namespace com.mojing.smgmedia
{
    /// <summary>
    /// The media service protocol (the plug-in's side): an upload is
    /// POST &lt;php address&gt;?name=&lt;file name&gt; with the file's bytes as the body; the reply
    /// body is the file's address (absolute, or relative to the uploads address; empty means
    /// uploads address + file name). A download is GET of the address (a bare name is taken
    /// relative to the uploads address).
    /// </summary>
    internal static class SmgCommon
    {
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        private static long lastStamp;

        /// <summary>
        /// &lt;persistentDataPath&gt;/&lt;package&gt;/&lt;sub&gt;, created.
        /// </summary>
        public static string ValidRootPath(string packageName, string subPath)
        {
            string baseDir = Application.persistentDataPath;
            if (string.IsNullOrEmpty(baseDir))
            {
                baseDir = Path.GetTempPath();
            }
            string path = Path.Combine(baseDir, packageName ?? string.Empty, subPath ?? string.Empty);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// The folder given at init, or a temporary one when none was given; created.
        /// </summary>
        public static string Folder(string root, string fallbackName)
        {
            string path = string.IsNullOrEmpty(root) ? Path.Combine(Path.GetTempPath(), fallbackName) : root;
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// A name part unique within the run: yyyyMMddHHmmssfff, bumped when two calls share it.
        /// </summary>
        public static string Stamp()
        {
            lock (http)
            {
                long now = long.Parse(DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                lastStamp = now > lastStamp ? now : lastStamp + 1;
                return lastStamp.ToString();
            }
        }

        /// <summary>
        /// Splits "type,para1,para2,para3,path" at its first four commas (the path may hold more).
        /// Null when there are fewer than four.
        /// </summary>
        public static string[] Split(string userData)
        {
            if (string.IsNullOrEmpty(userData))
            {
                return null;
            }
            string[] parts = userData.Split(new char[] { ',' }, 5);
            return parts.Length == 5 ? parts : null;
        }

        public static string Join(string[] parts, string path)
        {
            return parts[0] + "," + parts[1] + "," + parts[2] + "," + parts[3] + "," + path;
        }

        /// <summary>
        /// The last part of an address or path, without any query.
        /// </summary>
        public static string FileNameOfUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }
            int query = url.IndexOfAny(new char[] { '?', '#' });
            if (query >= 0)
            {
                url = url.Substring(0, query);
            }
            int slash = url.LastIndexOfAny(new char[] { '/', '\\' });
            return Uri.UnescapeDataString(url.Substring(slash + 1));
        }

        public static string Absolute(string url, string uploadsAddress)
        {
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                return url;
            }
            return (uploadsAddress ?? string.Empty) + url;
        }

        /// <summary>
        /// Posts the file; its address on the service, or empty when that fails.
        /// </summary>
        public static string Upload(string phpAddress, string uploadsAddress, string localPath)
        {
            try
            {
                string name = Path.GetFileName(localPath);
                ByteArrayContent body = new ByteArrayContent(File.ReadAllBytes(localPath));
                body.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, phpAddress + "?name=" + Uri.EscapeDataString(name));
                request.Content = body;
                using (HttpResponseMessage response = http.Send(request))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        Debug.LogWarning("upload of " + localPath + " failed: " + (int)response.StatusCode);
                        return string.Empty;
                    }
                    string reply;
                    using (StreamReader reader = new StreamReader(response.Content.ReadAsStream()))
                    {
                        reply = reader.ReadToEnd().Trim();
                    }
                    return Absolute(reply.Length > 0 ? reply : Uri.EscapeDataString(name), uploadsAddress);
                }
            }
            catch (Exception ex)
            {
                Debug.LogWarning("upload of " + localPath + " failed: " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Fetches the address into localPath; false when that fails.
        /// </summary>
        public static bool Download(string url, string uploadsAddress, string localPath)
        {
            try
            {
                using (HttpResponseMessage response = http.Send(new HttpRequestMessage(HttpMethod.Get, Absolute(url, uploadsAddress))))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        Debug.LogWarning("download of " + url + " failed: " + (int)response.StatusCode);
                        return false;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(localPath));
                    string part = localPath + ".part";
                    using (Stream input = response.Content.ReadAsStream())
                    using (FileStream output = File.Create(part))
                    {
                        input.CopyTo(output);
                    }
                    File.Move(part, localPath, true);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Debug.LogWarning("download of " + url + " failed: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes a silent 8 kHz 16-bit mono WAV file of the given length.
        /// </summary>
        public static void WriteSilentWav(string path, float seconds)
        {
            const int rate = 8000;
            int dataBytes = (int)(seconds * rate) * 2;
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(new char[] { 'R', 'I', 'F', 'F' });
                w.Write(36 + dataBytes);
                w.Write(new char[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
                w.Write(16);
                w.Write((short)1);
                w.Write((short)1);
                w.Write(rate);
                w.Write(rate * 2);
                w.Write((short)2);
                w.Write((short)16);
                w.Write(new char[] { 'd', 'a', 't', 'a' });
                w.Write(dataBytes);
                w.Write(new byte[dataBytes]);
            }
        }

        /// <summary>
        /// The length in seconds of a WAV file (from its byte rate and data size); 0 when the file
        /// is not one.
        /// </summary>
        public static float WavSeconds(string path)
        {
            try
            {
                byte[] b = File.ReadAllBytes(path);
                if (b.Length < 44 || b[0] != 'R' || b[1] != 'I' || b[2] != 'F' || b[3] != 'F' || b[8] != 'W' || b[9] != 'A' || b[10] != 'V' || b[11] != 'E')
                {
                    return 0f;
                }
                int byteRate = BitConverter.ToInt32(b, 28);
                int pos = 12;
                while (pos + 8 <= b.Length)
                {
                    int size = BitConverter.ToInt32(b, pos + 4);
                    if (b[pos] == 'd' && b[pos + 1] == 'a' && b[pos + 2] == 't' && b[pos + 3] == 'a')
                    {
                        return byteRate > 0 ? (float)size / byteRate : 0f;
                    }
                    pos += 8 + size + (size & 1);
                }
                return 0f;
            }
            catch (IOException)
            {
                return 0f;
            }
        }

        /// <summary>
        /// Writes a blank image as PNG, encoded by the engine as any texture is.
        /// </summary>
        public static void WriteBlankPng(string path, int width, int height)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, new Texture2D(width, height).EncodeToPNG());
        }
    }

    /// <summary>
    /// One HTTP plug-in's state: the service addresses, the local root, and the finished jobs
    /// waiting to be polled. Transfers run when they are asked for; their results are collected
    /// by the next poll, one per poll.
    /// </summary>
    internal sealed class SmgTransfers
    {
        public string phpAddress = string.Empty;
        public string uploadsAddress = string.Empty;
        public string rootPath = string.Empty;

        private readonly Queue<string> uploaded = new Queue<string>();
        private readonly Queue<string> downloaded = new Queue<string>();

        public bool Init(string php, string uploads, string root)
        {
            phpAddress = php ?? string.Empty;
            uploadsAddress = uploads ?? string.Empty;
            rootPath = root ?? string.Empty;
            if (rootPath.Length > 0)
            {
                Directory.CreateDirectory(rootPath);
            }
            return true;
        }

        public void Release()
        {
            lock (this)
            {
                uploaded.Clear();
                downloaded.Clear();
            }
        }

        public string LocalPath(string url, string subFolder)
        {
            string dir = SmgCommon.Folder(rootPath, "SmgMedia");
            if (!string.IsNullOrEmpty(subFolder))
            {
                dir = Path.Combine(dir, subFolder);
            }
            return Path.Combine(dir, SmgCommon.FileNameOfUrl(url));
        }

        /// <summary>
        /// Uploads the file named in the user data; the result carries the address (empty on
        /// failure) in place of the path.
        /// </summary>
        public bool DoUpload(string userData)
        {
            string[] parts = SmgCommon.Split(userData);
            if (parts == null || !File.Exists(parts[4]))
            {
                return false;
            }
            string url = SmgCommon.Upload(phpAddress, uploadsAddress, parts[4]);
            lock (this)
            {
                uploaded.Enqueue(SmgCommon.Join(parts, url));
            }
            return true;
        }

        /// <summary>
        /// Downloads the address in the user data to localPath; the result carries the local path
        /// (empty on failure) in place of the address.
        /// </summary>
        public bool DoDownload(string userData, string localPath)
        {
            string[] parts = SmgCommon.Split(userData);
            if (parts == null || string.IsNullOrEmpty(parts[4]))
            {
                return false;
            }
            bool ok = SmgCommon.Download(parts[4], uploadsAddress, localPath);
            lock (this)
            {
                downloaded.Enqueue(SmgCommon.Join(parts, ok ? localPath : string.Empty));
            }
            return true;
        }

        public string NextUploaded()
        {
            lock (this)
            {
                return uploaded.Count > 0 ? uploaded.Dequeue() : string.Empty;
            }
        }

        public string NextDownloaded()
        {
            lock (this)
            {
                return downloaded.Count > 0 ? downloaded.Dequeue() : string.Empty;
            }
        }
    }
}
