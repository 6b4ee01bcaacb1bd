namespace GarviTor.Unit
{
    /// <summary>
    /// Plays one voice message by URL. The clip is fetched through the media module, whose
    /// Update starts playing it once the download is done and nothing else is playing.
    /// </summary>
    public class VoiceChatPlayer
    {
        /// <summary>
        /// Download type of voice messages between players, the one their recorder uploads with.
        /// </summary>
        public static readonly string VOICE_TYPE = "private";

        private string sourceURL = string.Empty;

        public string SourceURL
        {
            get { return sourceURL; }
            set { sourceURL = value; }
        }

        public void Init()
        {
            sourceURL = string.Empty;
        }

        /// <summary>
        /// Stops the clip that is playing so the new one is picked up, then asks for the voice at
        /// SourceURL. An empty URL plays nothing.
        /// </summary>
        public void Play()
        {
            if (string.IsNullOrEmpty(sourceURL))
            {
                return;
            }

            if (Game.Instance().UnitManager.Media.IsPlay())
            {
                Game.Instance().UnitManager.Media.StopPlay();
            }
            Game.Instance().UnitManager.Media.DoDownload(VOICE_TYPE, string.Empty, string.Empty, string.Empty, sourceURL);
        }
    }
}
