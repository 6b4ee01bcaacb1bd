// Stands in for the Java plug-in class `com.mojing.smgmedia.SmgHttpApi` (voice clip uploads and downloads), reached through AndroidJavaClass.
namespace com.mojing.smgmedia
{
    /// <summary>
    /// Moves voice clips to and from the media service over HTTP (protocol in SmgCommon). User data
    /// is "type,para1,para2,para3,path-or-address"; the poll methods return it with the address
    /// (after an upload) or the local file (after a download) last, or "" when nothing finished.
    /// </summary>
    public static partial class SmgHttpApi
    {
        private static readonly SmgTransfers transfers = new SmgTransfers();

        public static string GetValidRootPath(string packageName, string subPath)
        {
            return SmgCommon.ValidRootPath(packageName, subPath);
        }

        public static bool InitWithPath(string phpAddress, string uploadsAddress, string rootPath)
        {
            return transfers.Init(phpAddress, uploadsAddress, rootPath);
        }

        public static void Release()
        {
            transfers.Release();
        }

        public static bool DoUpload(string userData)
        {
            return transfers.DoUpload(userData);
        }

        public static string OnUploadOk()
        {
            return transfers.NextUploaded();
        }

        /// <summary>
        /// The clip is saved under the root by the file name of its address.
        /// </summary>
        public static bool DoDownload(string userData)
        {
            string[] parts = SmgCommon.Split(userData);
            if (parts == null)
            {
                return false;
            }
            return transfers.DoDownload(userData, transfers.LocalPath(parts[4], null));
        }

        public static string OnDownloadOk()
        {
            return transfers.NextDownloaded();
        }
    }
}
