// Stands in for the Java plug-in class `com.mojing.smgmedia.SmgImageHttpApi` (photo uploads and downloads, local image names), reached through AndroidJavaClass.
namespace com.mojing.smgmedia
{
    /// <summary>
    /// Moves images to and from the media service over HTTP (protocol in SmgCommon). A downloaded
    /// image is kept under the root by the file name of its address (movie pictures, type "moive",
    /// in the "moive" folder), the same place GetImageNameByUrl / GetMoiveImageNameByUrl name.
    /// </summary>
    public static partial class SmgImageHttpApi
    {
        private const string MovieType = "moive";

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

        public static string GetImageNameByUrl(string url)
        {
            return transfers.LocalPath(url, null);
        }

        public static string GetMoiveImageNameByUrl(string url)
        {
            return transfers.LocalPath(url, MovieType);
        }

        public static bool DoUpload(string userData)
        {
            return transfers.DoUpload(userData);
        }

        public static string OnImageUploadOk()
        {
            return transfers.NextUploaded();
        }

        public static bool DoDownload(string userData)
        {
            string[] parts = SmgCommon.Split(userData);
            if (parts == null)
            {
                return false;
            }
            string local = parts[0] == MovieType ? GetMoiveImageNameByUrl(parts[4]) : GetImageNameByUrl(parts[4]);
            return transfers.DoDownload(userData, local);
        }

        public static string OnImageDownloadOk()
        {
            return transfers.NextDownloaded();
        }
    }
}
