// The game server stand-in, media HTTP service: voice and photo files uploaded and downloaded (/media/media.php, /media/uploads/, /media/image.php, /media/uploadsimage/), and the download site of download mode (/media/download/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GarviTor.GameServer
{
    /// <summary>
    /// Plain HTTP/1.1 on loopback, one request per connection. Upload: POST /media/media.php?name=F
    /// (voice) or POST /media/image.php?name=F (photo) with the file's bytes as the body; the reply
    /// body is the file's address, http://127.0.0.1:port/media/uploads/F or .../uploadsimage/F.
    /// Download: GET that address. Files are kept in Folder/uploads and Folder/uploadsimage.
    /// </summary>
    public class MediaService
    {
        private const int MaxBody = 64 * 1024 * 1024;

        private TcpListener listener;
        private Thread acceptThread;
        private volatile bool running;

        /// <summary>
        /// Files go under this folder; a new temporary folder when none is given.
        /// </summary>
        public MediaService(string folder)
        {
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Path.GetTempPath(), "garvitor-media-" + Guid.NewGuid().ToString("N"));
            }
            Folder = folder;
        }

        public string Folder { get; private set; }

        public int Port { get; private set; }

        /// <summary>
        /// http://127.0.0.1:port/ (with the trailing slash).
        /// </summary>
        public string BaseAddress
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        public int Start(int port)
        {
            if (running)
            {
                return Port;
            }
            Directory.CreateDirectory(Path.Combine(Folder, "uploads"));
            Directory.CreateDirectory(Path.Combine(Folder, "uploadsimage"));
            WriteCinemaMovies();
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            running = true;
            acceptThread = new Thread(AcceptLoop);
            acceptThread.IsBackground = true;
            acceptThread.Name = "MediaService accept";
            acceptThread.Start();
            return Port;
        }

        public void Stop()
        {
            if (!running)
            {
                return;
            }
            running = false;
            try
            {
                listener.Stop();
            }
            catch (SocketException)
            {
            }
            if (acceptThread != null)
            {
                acceptThread.Join(2000);
            }
        }

        /// <summary>
        /// The cinema's movies and adverts (Data/cinema.txt) as blank placeholders in Folder/movies,
        /// served at /media/movies/: each file's text is its length in seconds.
        /// </summary>
        private void WriteCinemaMovies()
        {
            string movies = Path.Combine(Folder, "movies");
            Directory.CreateDirectory(movies);
            CinemaProgramme programme = CinemaProgramme.Load();
            foreach (GarviTor.Common.MovieInfo m in programme.Movies)
            {
                File.WriteAllText(Path.Combine(movies, m.strURL), m.nDuration.ToString());
            }
            foreach (GarviTor.Common.AdMovieInfo a in programme.Ads)
            {
                File.WriteAllText(Path.Combine(movies, a.strURL), a.nDuration.ToString());
            }
        }

        private void AcceptLoop()
        {
            while (running)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    break;
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
                Thread worker = new Thread(() => Serve(client));
                worker.IsBackground = true;
                worker.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    client.ReceiveTimeout = 20000;
                    NetworkStream stream = client.GetStream();
                    string method;
                    string target;
                    Dictionary<string, string> headers;
                    if (!ReadHead(stream, out method, out target, out headers))
                    {
                        return;
                    }
                    byte[] body = ReadBody(stream, headers);
                    if (body == null)
                    {
                        Respond(stream, 400, "Bad Request", "text/plain", Encoding.UTF8.GetBytes("bad body"));
                        return;
                    }
                    Handle(stream, method, target, body);
                }
                catch (IOException)
                {
                }
                catch (SocketException)
                {
                }
            }
        }

        private void Handle(Stream stream, string method, string target, byte[] body)
        {
            string path = target;
            string query = string.Empty;
            int q = target.IndexOf('?');
            if (q >= 0)
            {
                path = target.Substring(0, q);
                query = target.Substring(q + 1);
            }
            path = Uri.UnescapeDataString(path);

            if (method == "POST" && (path == "/media/media.php" || path == "/media/image.php"))
            {
                string sub = path == "/media/media.php" ? "uploads" : "uploadsimage";
                string name = SafeName(QueryValue(query, "name"));
                if (name == null)
                {
                    Respond(stream, 400, "Bad Request", "text/plain", Encoding.UTF8.GetBytes("name missing"));
                    return;
                }
                File.WriteAllBytes(Path.Combine(Folder, sub, name), body);
                string address = BaseAddress + "media/" + sub + "/" + Uri.EscapeDataString(name);
                Respond(stream, 200, "OK", "text/plain", Encoding.UTF8.GetBytes(address));
                return;
            }
            if ((method == "GET" || method == "HEAD") && path.StartsWith("/media/download/"))
            {
                ServeDownload(stream, method, path.Substring(path.LastIndexOf('/') + 1));
                return;
            }
            if (method == "GET" || method == "HEAD")
            {
                string sub = null;
                string rest = null;
                if (path.StartsWith("/media/uploads/"))
                {
                    sub = "uploads";
                    rest = path.Substring("/media/uploads/".Length);
                }
                else if (path.StartsWith("/media/uploadsimage/"))
                {
                    sub = "uploadsimage";
                    rest = path.Substring("/media/uploadsimage/".Length);
                }
                else if (path.StartsWith("/media/movies/"))
                {
                    sub = "movies";
                    rest = path.Substring("/media/movies/".Length);
                }
                string name = SafeName(rest);
                if (sub != null && name != null)
                {
                    string file = Path.Combine(Folder, sub, name);
                    if (File.Exists(file))
                    {
                        byte[] data = File.ReadAllBytes(file);
                        Respond(stream, 200, "OK", ContentType(name), method == "HEAD" ? null : data, data.Length);
                        return;
                    }
                }
                Respond(stream, 404, "Not Found", "text/plain", Encoding.UTF8.GetBytes("not found"));
                return;
            }
            Respond(stream, 405, "Method Not Allowed", "text/plain", Encoding.UTF8.GetBytes("not allowed"));
        }

        /// <summary>
        /// The download site (buildall.xml download="true", downloadUrl = this address +
        /// "media/download/"; the client adds its platform folder, which is ignored): version.txt
        /// lists Data/downloads.txt as "name,crc,size,version", and each listed bundle is a blank
        /// placeholder of its size, sent at about 1 MB a second so that the client's progress shows.
        /// </summary>
        private static void ServeDownload(Stream stream, string method, string name)
        {
            StringBuilder version = new StringBuilder();
            foreach (string[] f in ServerData.Records("downloads.txt"))
            {
                version.Append(f[0]).Append(",0,").Append(f[1]).Append(',').Append(f[2]).Append("\r\n");
                if (f[0] != name)
                {
                    continue;
                }
                int size = int.Parse(f[1]);
                Respond(stream, 200, "OK", "application/octet-stream", null, size);
                byte[] piece = new byte[32768];
                for (int sent = 0; method == "GET" && sent < size; sent += piece.Length)
                {
                    stream.Write(piece, 0, Math.Min(piece.Length, size - sent));
                    Thread.Sleep(31);
                }
                return;
            }
            if (name == "version.txt")
            {
                byte[] list = Encoding.UTF8.GetBytes(version.ToString());
                Respond(stream, 200, "OK", "text/plain", method == "HEAD" ? null : list, list.Length);
                return;
            }
            Respond(stream, 404, "Not Found", "text/plain", Encoding.UTF8.GetBytes("not found"));
        }

        /// <summary>
        /// A plain file name (no folders, no "..") or null.
        /// </summary>
        private static string SafeName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (name.IndexOfAny(new char[] { '/', '\\' }) >= 0 || name == "." || name == ".." || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                return null;
            }
            return name;
        }

        private static string QueryValue(string query, string key)
        {
            foreach (string pair in query.Split('&'))
            {
                int eq = pair.IndexOf('=');
                string k = eq >= 0 ? pair.Substring(0, eq) : pair;
                if (Uri.UnescapeDataString(k.Replace('+', ' ')) == key)
                {
                    return eq >= 0 ? Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' ')) : string.Empty;
                }
            }
            return null;
        }

        private static string ContentType(string name)
        {
            string ext = Path.GetExtension(name).ToLowerInvariant();
            switch (ext)
            {
                case ".png":
                    return "image/png";
                case ".jpg":
                case ".jpeg":
                    return "image/jpeg";
                case ".wav":
                    return "audio/wav";
                case ".amr":
                    return "audio/amr";
                default:
                    return "application/octet-stream";
            }
        }

        private static bool ReadHead(Stream stream, out string method, out string target, out Dictionary<string, string> headers)
        {
            method = null;
            target = null;
            headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string requestLine = ReadLine(stream);
            if (string.IsNullOrEmpty(requestLine))
            {
                return false;
            }
            string[] parts = requestLine.Split(' ');
            if (parts.Length < 2)
            {
                return false;
            }
            method = parts[0].ToUpperInvariant();
            target = parts[1];
            if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                int slash = target.IndexOf('/', "http://".Length);
                target = slash >= 0 ? target.Substring(slash) : "/";
            }
            string line;
            while (!string.IsNullOrEmpty(line = ReadLine(stream)))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
            }
            return true;
        }

        /// <summary>
        /// One header line (ASCII up to CRLF), null at the end of the stream.
        /// </summary>
        private static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            while (true)
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    return line.Length > 0 ? line.ToString() : null;
                }
                if (b == '\n')
                {
                    break;
                }
                if (b != '\r')
                {
                    line.Append((char)b);
                }
                if (line.Length > 16384)
                {
                    throw new IOException("header line too long");
                }
            }
            return line.ToString();
        }

        /// <summary>
        /// The body by Content-Length or chunked transfer; empty when there is none; null when it
        /// is malformed or too big.
        /// </summary>
        private static byte[] ReadBody(Stream stream, Dictionary<string, string> headers)
        {
            string value;
            if (headers.TryGetValue("Transfer-Encoding", out value) && value.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                MemoryStream all = new MemoryStream();
                while (true)
                {
                    string sizeLine = ReadLine(stream);
                    if (sizeLine == null)
                    {
                        return null;
                    }
                    int semi = sizeLine.IndexOf(';');
                    if (semi >= 0)
                    {
                        sizeLine = sizeLine.Substring(0, semi);
                    }
                    int size;
                    if (!int.TryParse(sizeLine.Trim(), System.Globalization.NumberStyles.HexNumber, null, out size) || size < 0 || all.Length + size > MaxBody)
                    {
                        return null;
                    }
                    if (size == 0)
                    {
                        while (!string.IsNullOrEmpty(ReadLine(stream)))
                        {
                        }
                        return all.ToArray();
                    }
                    byte[] chunk = ReadExactly(stream, size);
                    if (chunk == null)
                    {
                        return null;
                    }
                    all.Write(chunk, 0, chunk.Length);
                    ReadLine(stream);
                }
            }
            if (headers.TryGetValue("Content-Length", out value))
            {
                long length;
                if (!long.TryParse(value, out length) || length < 0 || length > MaxBody)
                {
                    return null;
                }
                return ReadExactly(stream, (int)length);
            }
            return new byte[0];
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] data = new byte[count];
            int done = 0;
            while (done < count)
            {
                int read = stream.Read(data, done, count - done);
                if (read <= 0)
                {
                    return null;
                }
                done += read;
            }
            return data;
        }

        private static void Respond(Stream stream, int status, string reason, string contentType, byte[] body)
        {
            Respond(stream, status, reason, contentType, body, body != null ? body.Length : 0);
        }

        private static void Respond(Stream stream, int status, string reason, string contentType, byte[] body, int length)
        {
            string head = "HTTP/1.1 " + status + " " + reason + "\r\n"
                + "Content-Type: " + contentType + "\r\n"
                + "Content-Length: " + length + "\r\n"
                + "Connection: close\r\n\r\n";
            byte[] headBytes = Encoding.ASCII.GetBytes(head);
            stream.Write(headBytes, 0, headBytes.Length);
            if (body != null)
            {
                stream.Write(body, 0, body.Length);
            }
            stream.Flush();
        }
    }
}
