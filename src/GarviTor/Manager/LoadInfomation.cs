/*
 * Two plain data holders: VersionInfo records an asset's name, CRC, size, version number and
 * whether it ships in the APK, and TextureDownloadInfo pairs a WWW download with a UITexture.
 */
using UnityEngine;

namespace GarviTor.Manager
{
    public class VersionInfo
    {
        static public int nDefaultVersionNum = 0;       // HTTPにしてからはバージョン情報はいらないので、デフォルトを0にする

        public string strAssetName;
        public uint nCrc;
        public int nSize;
        public int nVersionNum;
        public bool bInApk;
    }

    public class TextureDownloadInfo
    {
        public WWW wwwTexture;
        public UITexture uiTexture;
    }
}
