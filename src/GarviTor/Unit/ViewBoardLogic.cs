namespace GarviTor.Unit
{
    /// <summary>
    /// Remembers what the visitor board last showed: its parameter (the name of the player it
    /// shows, read back as the receiver of a voice message left from the board) and that
    /// player's voice URL.
    /// </summary>
    public class ViewBoardLogic
    {
        public object Parameter
        {
            get;
            set;
        }

        public string URL
        {
            get;
            set;
        }

        public void Init()
        {
            Parameter = null;
            URL = string.Empty;
        }
    }
}
