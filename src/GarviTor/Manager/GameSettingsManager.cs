/*
 * Holds the game server and test server endpoints, the media addresses and the client version,
 * with defaults in the field initializers. LoadSettings replaces them from settings.xml in
 * streaming assets; SetTestSeverIP then copies the test endpoint over the main one, and other code
 * reads the getters. Call SetTestSeverIP after LoadSettings so that it copies the test values read
 * from the file.
 */
using System.IO;
using System.Xml;
using UnityEngine;

namespace GarviTor.Manager
{
    public class GameSettingsManager
    {
        private const string httpServerAddress = "http://203.0.113.10:4538/";

        private string serverTestAddress = "203.0.113.10";
        private ushort serverTestPort = 7828;

        private string serverAddress = "192.168.15.110";

        private ushort serverPort = 7822;

        /// <summary>
        /// Not read from the settings file; only this initializer sets it.
        /// </summary>
        private string clientVersion = "410";

        public string httpAddress_image_php = "http://203.0.113.10:4538/media/image.php";
        public string httpAddress_uploads_image = "http://203.0.113.10:4538/media/uploadsimage/";
        public string httpAddress_media_php = "http://203.0.113.10:4538/media/media.php";
        public string httpAddress_uploads_media = "http://203.0.113.10:4538/media/uploads/";

        public GameSettingsManager()
        {
        }

        /// <summary>
        /// Reads settings.xml beside the tables; an attribute it holds replaces the value set in
        /// the field initializers.
        /// </summary>
        public void LoadSettings()
        {
            WWW tempWWW = new WWW(UpdateManager.GetUrlPrefix(ELoadFileInfo.LoadFileInfo_Apk) + Application.streamingAssetsPath + "/settings.xml");
            // LoadSettings does not return until the file read has finished.
            while (!tempWWW.isDone)
            {
            }

            XmlDocument xmldoc = new XmlDocument();
            // No resolver is set, so the parser fetches no external DTD or entity.
            xmldoc.XmlResolver = null;
            try
            {
                // Missing bytes become an empty stream, which fails to parse and returns with
                // every default intact.
                xmldoc.Load(new MemoryStream(tempWWW.bytes ?? new byte[0]));
            }
            catch (XmlException)
            {
                return;
            }
            XmlElement node = xmldoc.DocumentElement;
            serverAddress = Setting(node, "server", serverAddress);
            // A port attribute must parse as a ushort; a bad one throws here, after the server
            // address has already been replaced.
            serverPort = ushort.Parse(Setting(node, "port", serverPort.ToString()));
            serverTestAddress = Setting(node, "testserver", serverTestAddress);
            serverTestPort = ushort.Parse(Setting(node, "testport", serverTestPort.ToString()));
            httpAddress_image_php = Setting(node, "image_php", httpAddress_image_php);
            httpAddress_uploads_image = Setting(node, "uploads_image", httpAddress_uploads_image);
            httpAddress_media_php = Setting(node, "media_php", httpAddress_media_php);
            httpAddress_uploads_media = Setting(node, "uploads_media", httpAddress_uploads_media);
        }

        /// <summary>
        /// Whether the attribute is present, not its content, decides: a present attribute always
        /// replaces the default.
        /// </summary>
        private static string Setting(XmlElement node, string name, string value)
        {
            return node.HasAttribute(name) ? node.GetAttribute(name) : value;
        }


        //测试账号用测试服务器
        public void SetTestSeverIP()
        {
            serverAddress = serverTestAddress;
            serverPort = serverTestPort;
        }


        /// <summary>
        /// 服务器地址
        /// </summary>
        public string ServerAddress
        {
            get
            {
                return serverAddress;
            }
        }

        /// <summary>
        /// 服务器端口号
        /// </summary>
        public ushort ServerPort
        {
            get
            {
                return serverPort;
            }
        }

        /// <summary>
        /// 客户端版本
        /// </summary>
        public string ClientVersion
        {
            get
            {
                return clientVersion;
            }
        }
    }
}
