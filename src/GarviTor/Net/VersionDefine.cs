/*
 * Holds the server, client and network protocol version numbers (all 112) and a platform label as
 * mutable static fields.
 */
namespace GarviTor.Net
{
    public class VersionDefine
    {
        public VersionDefine()
        {    
        }

        // 服务器版本号
        public static int c_nServerVersion = 112;

        // 客户端版本号
        public static int c_nClientVersion = 112;

        // 网络协议版本号
        public static int c_nNetProtocolVersion = 112;

        // 操作平台
        public static string c_strPlatformName = "Type:\"Windows\"";

    }
}
