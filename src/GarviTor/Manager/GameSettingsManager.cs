namespace GarviTor.Manager
{
    /// <summary>
    /// Holds the connection endpoints and the client version string sent to the server.
    /// </summary>
    public class GameSettingsManager
    {
        private const string httpServerAddress = "http://203.0.113.10:4538/";

        private string serverTestAddress = "203.0.113.10";
        private ushort serverTestPort = 7828;

        private string serverAddress = "192.168.15.110";

        private ushort serverPort = 7822;

        private string clientVersion = "410";

        public string httpAddress_image_php = "http://203.0.113.10:4538/media/image.php";
        public string httpAddress_uploads_image = "http://203.0.113.10:4538/media/uploadsimage/";
        public string httpAddress_media_php = "http://203.0.113.10:4538/media/media.php";
        public string httpAddress_uploads_media = "http://203.0.113.10:4538/media/uploads/";

        public GameSettingsManager()
        {
        }

        /// <summary>
        /// Does nothing; the values set in the field initializers are the ones used.
        /// </summary>
        public void LoadSettings()
        {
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
